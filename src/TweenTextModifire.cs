/*
 * Tweens an integer shown in a child UILabel, truncating each value: from 10 to 20 at factor 0.55
 * gives 15.5, shown as 15.
 */
using UnityEngine;


//
// TextModifire Tween Script
// (For Number)
//
[AddComponentMenu("NGUI/Tween/Tween Text Modifire")]
public class TweenTextModifire : UITweener
{
	public int from;
	public int to;
	
	Transform mTrans;
	UIWidget mWidget;
	Material mMat;
	Light mLight;
	UILabel mLabel;
	
	public int Int
	{
		get
		{
			if (mLabel != null) return int.Parse (mLabel.text);
			
			return 0;
			
		}
		set
		{
			if (mLabel != null) mLabel.text = value.ToString ();
		}
	}
	
	void Awake ()
	{
		mLabel = GetComponentInChildren<UILabel>();
	}
	
	protected override void OnUpdate (float factor, bool isFinished)
	{
		int add = to - from;
		
		Int = (int)(from + add * factor);
	}
	
	/// <summary>
	/// Starts from the label's current number. A non-positive duration jumps straight to the end
	/// value.
	/// </summary>
	static public TweenTextModifire Begin (GameObject go, float duration, int _to)
	{
		TweenTextModifire comp = UITweener.Begin<TweenTextModifire>(go, duration);

		comp.from = comp.Int;
		comp.to = _to;

		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
