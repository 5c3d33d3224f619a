// Replaces NGUI's UIViewport: the corners of the screen area that a camera draws into; nothing is drawn, so it keeps them.
using UnityEngine;

public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
}
