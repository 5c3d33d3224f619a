// Replaces NGUI's TweenPosition: tweens the local position of its object.
using UnityEngine;

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Vector3 value
	{
		get { return transform.localPosition; }
		set { transform.localPosition = value; }
	}

	public Vector3 position
	{
		get { return value; }
		set { this.value = value; }
	}

	protected override void OnUpdate (float factor, bool isFinished)
	{
		value = Vector3.Lerp(from, to, factor);
	}
}
