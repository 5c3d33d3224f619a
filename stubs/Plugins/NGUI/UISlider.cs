// Replaces NGUI's UISlider: a progress bar that the player can drag, or tap when tapControlMode is on; no touch device moves it.
using UnityEngine;

public class UISlider : UIProgressBar
{
	/// <summary>
	/// When on, a tap on the bar sets the value where it lands, besides dragging the thumb.
	/// </summary>
	public bool tapControlMode = false;
}
