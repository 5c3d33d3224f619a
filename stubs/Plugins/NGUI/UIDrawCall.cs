// Replaces NGUI's UIDrawCall: only its clipping kinds, which a panel keeps (nothing is drawn).
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping
	{
		None,
		SoftClip,
	}
}
