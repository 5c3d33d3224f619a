// Replaces NGUI's UIButton: a button that runs its onClick delegates when clicked, and shows the sprite and colour of its state.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIButtonColor
{
	/// <summary>
	/// The button whose onClick delegates are running, while they run.
	/// </summary>
	static public UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;

	string mNormalSprite;

	public string normalSprite
	{
		get { return mNormalSprite; }
		set
		{
			mNormalSprite = value;
			if (mState == State.Normal) SetSprite(value);
		}
	}

	/// <summary>
	/// A button takes clicks while it is enabled and its collider, if it has one, is enabled.
	/// </summary>
	public bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider col = collider;
			return col == null || col.enabled;
		}
		set
		{
			Collider col = collider;
			if (col != null) col.enabled = value;
			else enabled = value;
			SetState(value ? State.Normal : State.Disabled, false);
		}
	}

	public override void SetState (State state, bool instant)
	{
		base.SetState(state, instant);

		switch (state)
		{
			case State.Hover: SetSprite(hoverSprite); break;
			case State.Pressed: SetSprite(pressedSprite); break;
			case State.Disabled: SetSprite(disabledSprite); break;
			default: SetSprite(mNormalSprite); break;
		}
	}

	void SetSprite (string sprite)
	{
		if (string.IsNullOrEmpty(sprite)) return;
		UISprite target = GetComponent<UISprite>();
		if (target != null) target.spriteName = sprite;
	}

	/// <summary>
	/// The click, as the UI camera sends it: runs the onClick delegates with current set to this button.
	/// </summary>
	public void OnClick ()
	{
		if (!isEnabled) return;

		UIButton before = current;
		current = this;
		EventDelegate.Execute(onClick);
		current = before;
	}
}
