// Replaces NGUI's UIButtonMessage: sends a message by name to a target object when its button is clicked, pressed or released.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger
	{
		OnClick,
		OnPress,
		OnRelease,
	}

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;

	void OnClick ()
	{
		if (enabled && trigger == Trigger.OnClick) Send();
	}

	void OnPress (bool isPressed)
	{
		if (!enabled) return;
		if ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease)) Send();
	}

	void Send ()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		GameObject go = (target != null) ? target : gameObject;
		go.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
