// Replaces NGUI's TweenAlpha: tweens the alpha of the widget on its object.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	UIWidget mWidget;
	float mAlpha = 1f;

	/// <summary>
	/// The widget's alpha; without a widget the tween keeps the value itself.
	/// </summary>
	public float value
	{
		get
		{
			if (mWidget == null) mWidget = GetComponent<UIWidget>();
			return (mWidget != null) ? mWidget.alpha : mAlpha;
		}
		set
		{
			if (mWidget == null) mWidget = GetComponent<UIWidget>();
			mAlpha = value;
			if (mWidget != null) mWidget.alpha = value;
		}
	}

	protected override void OnUpdate (float factor, bool isFinished)
	{
		value = Mathf.Lerp(from, to, factor);
	}
}
