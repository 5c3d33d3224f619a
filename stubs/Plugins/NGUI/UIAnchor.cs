// Replaces NGUI's UIAnchor: the object that a widget is placed against; nothing is drawn, so it keeps it.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public GameObject container;
}
