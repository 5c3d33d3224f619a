// Replaces NGUI's UIStretch: how a widget is sized to its container; nothing is drawn, so it keeps its settings and whether it has started.
using UnityEngine;

public class UIStretch : MonoBehaviour
{
	public enum Style
	{
		None,
	}

	public GameObject container;
	public Style style = Style.None;
	public bool runOnlyOnce = true;
	public Vector2 borderPadding = Vector2.zero;

	bool mStarted;

	public bool isStarted
	{
		get { return mStarted; }
	}

	void Start ()
	{
		mStarted = true;
	}
}
