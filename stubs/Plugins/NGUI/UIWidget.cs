// Replaces NGUI's UIWidget: the base of the drawn elements; it keeps its colour, size and pivot (nothing is drawn).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	protected Color mColor = Color.white;
	protected Pivot mPivot = Pivot.Center;
	protected int mWidth = 100;
	protected int mHeight = 100;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public float alpha
	{
		get { return mColor.a; }
		set { Color c = mColor; c.a = value; mColor = c; }
	}

	public Pivot pivot
	{
		get { return mPivot; }
		set { mPivot = value; }
	}

	public virtual int width
	{
		get { return mWidth; }
		set { mWidth = value; }
	}

	public virtual int height
	{
		get { return mHeight; }
		set { mHeight = value; }
	}

	/// <summary>
	/// Centre of the widget's rectangle in its own local space: the pivot lies at the origin.
	/// </summary>
	internal Vector3 localCenter
	{
		get
		{
			int p = (int)mPivot;
			float x = (p % 3 == 0) ? mWidth * 0.5f : (p % 3 == 2) ? -mWidth * 0.5f : 0f;
			float y = (p / 3 == 0) ? -mHeight * 0.5f : (p / 3 == 2) ? mHeight * 0.5f : 0f;
			return new Vector3(x, y, 0f);
		}
	}
}
