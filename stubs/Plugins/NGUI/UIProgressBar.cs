// Replaces NGUI's UIProgressBar: a bar that keeps a value from 0 to 1 and runs its onChange delegates when the value changes.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	/// <summary>
	/// The bar whose onChange delegates are running, while they run.
	/// </summary>
	static public UIProgressBar current;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (mValue == v) return;
			mValue = v;

			UIProgressBar before = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = before;
		}
	}
}
