// Replaces NGUI's UIButtonColor: gives the widget on its object the colour of the button's state (at once; nothing is drawn).
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public enum State
	{
		Normal,
		Hover,
		Pressed,
		Disabled,
	}

	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
	public Color disabledColor = Color.grey;

	protected State mState = State.Normal;

	bool mInitDone = false;
	Color mDefaultColor = Color.white;

	/// <summary>
	/// The colour of the normal state: the widget's own colour until it is set.
	/// </summary>
	public Color defaultColor
	{
		get { Init(); return mDefaultColor; }
		set { Init(); mDefaultColor = value; }
	}

	void Init ()
	{
		if (mInitDone) return;
		mInitDone = true;
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null) mDefaultColor = widget.color;
	}

	public virtual void SetState (State state, bool instant)
	{
		mState = state;
		UpdateColor(instant);
	}

	public void UpdateColor (bool instant)
	{
		Init();
		UIWidget widget = GetComponent<UIWidget>();
		if (widget == null) return;

		switch (mState)
		{
			case State.Hover: widget.color = hover; break;
			case State.Pressed: widget.color = pressed; break;
			case State.Disabled: widget.color = disabledColor; break;
			default: widget.color = mDefaultColor; break;
		}
	}
}
