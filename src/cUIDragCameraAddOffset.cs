/*
 * Forwards NGUI press, drag and scroll events from this object to a cUIDraggableCameraAddOffset.
 * If none is assigned, one is searched for among the parents in Awake, which also runs in the
 * editor. Events are passed on only while this component is enabled, its object is active and a
 * target was found.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Drag Camera Add Offset")]
[ExecuteInEditMode]
public class cUIDragCameraAddOffset : MonoBehaviour
{
	public cUIDraggableCameraAddOffset draggableCamera;
	
	void Awake ()
	{
		if (draggableCamera == null)
		{
			draggableCamera = NGUITools.FindInParents<cUIDraggableCameraAddOffset>(gameObject);
		}
	}
	
	void OnPress (bool isPressed)
	{
		if (enabled && NGUITools.GetActive(gameObject) && draggableCamera != null)
		{
			draggableCamera.Press(isPressed);
		}
	}
	
	void OnDrag (Vector2 delta)
	{
		if (enabled && NGUITools.GetActive(gameObject) && draggableCamera != null)
		{
			draggableCamera.Drag(delta);
		}
	}

	void OnScroll (float delta)
	{
		if (enabled && NGUITools.GetActive(gameObject) && draggableCamera != null)
		{
			draggableCamera.Scroll(delta);
		}
	}
}
