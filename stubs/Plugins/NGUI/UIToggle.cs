// Replaces NGUI's UIToggle: a check box or tab that turns on when clicked; the game only removes it, so it has no state.
using UnityEngine;

public class UIToggle : MonoBehaviour
{
}
