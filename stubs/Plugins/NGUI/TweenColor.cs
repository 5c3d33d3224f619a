// Replaces NGUI's TweenColor: tweens the colour of the widget on its object.
using UnityEngine;

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	UIWidget mWidget;
	Color mColor = Color.white;

	/// <summary>
	/// The widget's colour; without a widget the tween keeps the value itself.
	/// </summary>
	public Color value
	{
		get
		{
			if (mWidget == null) mWidget = GetComponent<UIWidget>();
			return (mWidget != null) ? mWidget.color : mColor;
		}
		set
		{
			if (mWidget == null) mWidget = GetComponent<UIWidget>();
			mColor = value;
			if (mWidget != null) mWidget.color = value;
		}
	}

	protected override void OnUpdate (float factor, bool isFinished)
	{
		value = Color.Lerp(from, to, factor);
	}
}
