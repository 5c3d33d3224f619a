// Replaces NGUI's UIPanel: the clip region of a group of widgets, which scrolling moves; it tells whether a widget lies inside it.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public int depth;
	public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;

	Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
	Vector2 mClipOffset = Vector2.zero;

	/// <summary>
	/// Centre (x, y) and size (z, w) of the clip region in the panel's local space.
	/// </summary>
	public Vector4 clipRange
	{
		get { return mClipRange; }
		set { mClipRange = value; }
	}

	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set { mClipOffset = value; }
	}

	/// <summary>
	/// True when some part of the widget's rectangle lies inside the clip region, or when the panel
	/// does not clip.
	/// </summary>
	public bool IsVisible (UIWidget w)
	{
		if (w == null || !w.enabled || !NGUITools.GetActive(w.gameObject)) return false;
		if (clipping == UIDrawCall.Clipping.None) return true;

		Vector3 center = transform.InverseTransformPoint(w.transform.TransformPoint(w.localCenter));
		float dx = Mathf.Abs(center.x - mClipRange.x);
		float dy = Mathf.Abs(center.y - mClipRange.y);
		return dx < (mClipRange.z + w.width) * 0.5f && dy < (mClipRange.w + w.height) * 0.5f;
	}
}
