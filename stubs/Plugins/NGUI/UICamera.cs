// Replaces NGUI's UICamera: the camera that sends touches to the widgets of its layers; there is no touch device, so it keeps only its settings.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public LayerMask eventReceiverMask = -1;
}
