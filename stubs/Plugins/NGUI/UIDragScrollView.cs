// Replaces NGUI's UIDragScrollView: passes the presses, drags and wheel turns on its object to a scroll view.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	void Start ()
	{
		if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
	}

	void OnPress (bool pressed)
	{
		if (scrollView != null && NGUITools.GetActive(this)) scrollView.Press(pressed);
	}

	void OnDrag (Vector2 delta)
	{
		if (scrollView != null && NGUITools.GetActive(this)) scrollView.Drag();
	}

	void OnScroll (float delta)
	{
		if (scrollView != null && NGUITools.GetActive(this)) scrollView.Scroll(delta);
	}
}
