// Replaces NGUI's UIButtonScale: scales a button while it is pressed; nothing is drawn and no touch presses it, so it has no state.
using UnityEngine;

public class UIButtonScale : MonoBehaviour
{
}
