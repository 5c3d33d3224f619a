/*
 * Sends NGUI press and drag events from this object to a vertical and a horizontal scroll view.
 * For each gesture it picks one view by the drag's dominant axis and keeps using it until release.
 * A drag along one axis is ignored while the other view is still springing to a centered child.
 */
using UnityEngine;

/// <summary>
/// Simple script that interacts with UIScrollView to drag its Scroll View indirectly.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Drag Scroll View Multi")]
public class UIDragScrollViewMulti : MonoBehaviour
{
	/// <summary>
	/// A drag event's delta magnitude must exceed this before it is forwarded.
	/// </summary>
	public float dragMargin;
	public UIScrollView verticalDraggablePanel;
	public UIScrollView horizonalDraggablePanel;
	
    /// <summary>
    /// Holds the view locked for the current gesture and is set back to null on release.
    /// </summary>
    UIScrollView mUseDraggablePanel = null;

	Transform mTrans;
	UIScrollView mScroll;
	bool mAutoFind = false;
	bool mStarted = false;

	void OnEnable () { mTrans = transform; }

	void Start ()
	{
		mStarted = true;
		mAutoFind = false;
	}

	/// <summary>
	/// Press and release both go to both views, and release clears the lock so the next gesture can
	/// choose again.
	/// </summary>
	void OnPress (bool pressed)
	{
        if (pressed)
        {
			if (verticalDraggablePanel != null && base.enabled && NGUITools.GetActive(gameObject))
            {
                verticalDraggablePanel.Press(pressed);
            }
			if (horizonalDraggablePanel != null && base.enabled && NGUITools.GetActive(gameObject))
            {
                horizonalDraggablePanel.Press(pressed);
            }
			
        }
        else
        {
			if (verticalDraggablePanel != null && base.enabled && NGUITools.GetActive(gameObject))
            {
                verticalDraggablePanel.Press(pressed);
            }
			if (horizonalDraggablePanel != null && base.enabled && NGUITools.GetActive(gameObject))
            {
                horizonalDraggablePanel.Press(pressed);
            }
            mUseDraggablePanel = null;
        }
	}

	/// <summary>
	/// Reports true only when the view centers on a child and its SpringPanel is still enabled, or
	/// when its target is more than 10 units away on x. For example, a target x of 120 and a
	/// position x of 105 differ by 15, which counts as moving.
	/// </summary>
	bool checkDraggablePanelMoving(UIScrollView targetScrollView)
	{
		if(targetScrollView == null)
		{
			return false;
		}
		if(targetScrollView.centerOnChild == null)
		{
			return false;
		}
		SpringPanel springPanel = targetScrollView.GetComponent<SpringPanel>();
		if(springPanel == null)
		{
			return false;
		}
		if(springPanel.enabled)
		{
			return true;
		}
		Vector3 vPos = springPanel.target - targetScrollView.transform.localPosition;
		vPos.x = Mathf.Abs(vPos.x);
		if(vPos.x <= 10)
		{
			return false;
		}
		return true;
	}
	void OnDrag(Vector2 delta)
	{
        Vector2 absVec = new Vector2(Mathf.Abs(delta.x), Mathf.Abs(delta.y));
		if (NGUITools.GetActive(this) && delta.magnitude > dragMargin)
		{
			bool isScroll = false;
			// A tie goes to vertical, and a delta of (3, 4) also picks vertical.
			if(absVec.y >= absVec.x)
			{
				if(checkDraggablePanelMoving(horizonalDraggablePanel))
				{
					isScroll = false;
				}
				else
				{
					// The view is set only when empty, so the first direction wins for the whole
					// gesture. A later frame with the other axis still drives the locked view,
					// unless the crossing view is moving.
					if (mUseDraggablePanel == null)
					{
						mUseDraggablePanel = verticalDraggablePanel;
					}
					isScroll = true;
				}
			}
			else
			{
				if(checkDraggablePanelMoving(verticalDraggablePanel))
				{
					isScroll = false;
				}
				else
				{
					if (mUseDraggablePanel == null)
					{
						mUseDraggablePanel = horizonalDraggablePanel;
					}
					isScroll = true;
				}
			}
			if(mUseDraggablePanel != null)
			{
				if(isScroll)
				{
			    	mUseDraggablePanel.Drag();
				}
			}
		}
	}

	/// <summary>
	/// Wheel scrolling goes only to the vertical view.
	/// </summary>
	void OnScroll (float delta)
	{
		if (verticalDraggablePanel && NGUITools.GetActive(this))
			verticalDraggablePanel.Scroll(delta);
	}

	public void OnPan (Vector2 delta)
	{
	}
}
