using UnityEngine;

/// <summary>
/// A camera that the panels carrying cUIDragCameraAddOffset drag: each drag adds its offset, in
/// world units, to the camera's position (the view follows the finger), and the scroll wheel
/// adds scrollWheelFactor per step.
/// </summary>
public class cUIDraggableCameraAddOffset : MonoBehaviour
{
	/// <summary>
	/// Share of the drag applied on each axis; 0 locks the axis.
	/// </summary>
	public Vector2 scale = Vector2.one;

	public float scrollWheelFactor = 0f;

	private Camera mCam;
	private bool mPressed;

	void Awake ()
	{
		mCam = GetComponent<Camera>();
	}

	public void Press (bool isPressed)
	{
		mPressed = isPressed;
	}

	public void Drag (Vector2 delta)
	{
		if (!mPressed)
		{
			return;
		}
		AddOffset(new Vector2(delta.x * scale.x, delta.y * scale.y));
	}

	public void Scroll (float delta)
	{
		AddOffset(new Vector2(0f, delta * scrollWheelFactor * scale.y));
	}

	/// <summary>
	/// Moves the camera against the screen offset, so the panels move with it.
	/// </summary>
	void AddOffset (Vector2 screenOffset)
	{
		// An orthographic camera shows 2 * orthographicSize world units over the screen height.
		float unitsPerPixel = (mCam != null && Screen.height > 0) ? (mCam.orthographicSize * 2f / Screen.height) : 1f;
		transform.position -= new Vector3(screenOffset.x * unitsPerPixel, screenOffset.y * unitsPerPixel, 0f);
	}
}
