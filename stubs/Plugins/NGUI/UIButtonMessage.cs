// Replaces NGUI's UIButtonMessage: the message by name that a click or press of its button sends to a target object; no touch device presses it, so it keeps them.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger
	{
		OnClick,
		OnPress,
	}

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;
}
