// Replaces NGUI's UIRoot: the top of the screen's widgets, sized to a fixed height in virtual pixels.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;

	public int activeHeight
	{
		get { return manualHeight; }
	}

	/// <summary>
	/// Virtual pixels per screen pixel.
	/// </summary>
	public float pixelSizeAdjustment
	{
		get
		{
			int height = Screen.height;
			return (height > 0) ? (float)activeHeight / height : 1f;
		}
	}
}
