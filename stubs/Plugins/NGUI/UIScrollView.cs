// Replaces NGUI's UIScrollView: moves its content, with the clip region of its panel held in place; there is no touch device, so drags and the wheel never arrive.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement
	{
		Horizontal,
		Vertical,
	}

	public Movement movement = Movement.Horizontal;
	public bool disableDragIfFits = false;
	public UIProgressBar verticalScrollBar;

	/// <summary>
	/// The UICenterOnChild below the view, which sets itself here while it is enabled.
	/// </summary>
	public UICenterOnChild centerOnChild;

	bool mStartKept = false;
	Vector3 mStartPosition;

	void Awake ()
	{
		KeepStart();
	}

	void KeepStart ()
	{
		if (mStartKept) return;
		mStartKept = true;
		mStartPosition = transform.localPosition;
	}

	/// <summary>
	/// A press on the view's content: it stops the spring that is moving the view.
	/// </summary>
	public void Press (bool pressed)
	{
		if (!pressed) return;

		SpringPanel sp = GetComponent<SpringPanel>();
		if (sp != null) sp.enabled = false;
	}

	/// <summary>
	/// A drag of the content: its movement is the touch's, which UICamera tracks; with no touch
	/// device there is none, so the view stays.
	/// </summary>
	public void Drag ()
	{
	}

	/// <summary>
	/// A turn of the mouse wheel: with no wheel it never comes, and the view stays.
	/// </summary>
	public void Scroll (float delta)
	{
	}

	/// <summary>
	/// Moves the content; the clip region stays where it is on the screen, so its centre and offset
	/// move the other way in the panel's space.
	/// </summary>
	public void MoveRelative (Vector3 relative)
	{
		transform.localPosition += relative;

		UIPanel panel = GetComponent<UIPanel>();
		if (panel == null) return;
		Vector4 range = panel.clipRange;
		range.x -= relative.x;
		range.y -= relative.y;
		panel.clipRange = range;
		panel.clipOffset = panel.clipOffset - new Vector2(relative.x, relative.y);
	}

	/// <summary>
	/// Puts the content back where it started and the scroll bar at its top.
	/// </summary>
	public void ResetPosition ()
	{
		KeepStart();

		SpringPanel sp = GetComponent<SpringPanel>();
		if (sp != null) sp.enabled = false;

		MoveRelative(mStartPosition - transform.localPosition);
		if (verticalScrollBar != null) verticalScrollBar.value = 0f;
	}

	/// <summary>
	/// The bars would follow the content's extent, which nothing measures, so they keep their values.
	/// </summary>
	public void UpdateScrollbars (bool recalculateBounds)
	{
	}
}
