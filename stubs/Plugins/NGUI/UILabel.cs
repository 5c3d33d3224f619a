// Replaces NGUI's UILabel: a widget that keeps its text, font size and effect colour; its height follows the wrapped text.
using UnityEngine;

public class UILabel : UIWidget
{
	public Color effectColor = Color.black;

	string mText = "";
	int mFontSize = 16;

	public string text
	{
		get { return mText; }
		set { mText = (value != null) ? value : ""; UpdateHeight(); }
	}

	public int fontSize
	{
		get { return mFontSize; }
		set { mFontSize = value; UpdateHeight(); }
	}

	public override int width
	{
		get { return mWidth; }
		set { mWidth = value; UpdateHeight(); }
	}

	// Each character is taken as one font size wide; a line longer than the width wraps.
	void UpdateHeight ()
	{
		if (mText.Length == 0) return;

		int lines = 0;
		foreach (string line in mText.Split('\n'))
		{
			int wrapped = (mWidth > 0) ? Mathf.CeilToInt((float)(line.Length * mFontSize) / mWidth) : 1;
			lines += Mathf.Max(1, wrapped);
		}
		mHeight = lines * mFontSize;
	}
}
