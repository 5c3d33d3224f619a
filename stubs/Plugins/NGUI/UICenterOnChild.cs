// Replaces NGUI's UICenterOnChild: springs its scroll view so that a chosen child stands at the centre of the clip region, and tells onCenter.
using UnityEngine;

/// <summary>
/// Unlike NGUI's, which also recenters on the child nearest the centre after a drag, this stub
/// centres only when CenterOn is called.
/// </summary>
public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback (GameObject centeredObject);

	public float springStrength = 8f;
	public OnCenterCallback onCenter;

	UIScrollView mScrollView;

	void OnEnable ()
	{
		mScrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
		if (mScrollView != null) mScrollView.centerOnChild = this;
	}

	void OnDisable ()
	{
		if (mScrollView != null && mScrollView.centerOnChild == this) mScrollView.centerOnChild = null;
	}

	public void CenterOn (Transform target)
	{
		if (target == null) return;
		if (mScrollView == null) mScrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
		if (mScrollView == null) return;

		Transform panelTrans = mScrollView.transform;
		UIPanel panel = mScrollView.GetComponent<UIPanel>();
		Vector3 center = (panel != null) ? new Vector3(panel.clipRange.x, panel.clipRange.y, 0f) : Vector3.zero;
		Vector3 offset = panelTrans.InverseTransformPoint(target.position) - center;

		if (mScrollView.movement == UIScrollView.Movement.Horizontal) offset.y = 0f;
		else if (mScrollView.movement == UIScrollView.Movement.Vertical) offset.x = 0f;
		offset.z = 0f;

		SpringPanel.Begin(mScrollView.gameObject, panelTrans.localPosition - offset, springStrength);

		if (onCenter != null) onCenter(target.gameObject);
	}
}
