// Replaces NGUI's UIToggledObjects: shows objects while a toggle is on; the game only removes it, so it has no state.
using UnityEngine;

public class UIToggledObjects : MonoBehaviour
{
}
