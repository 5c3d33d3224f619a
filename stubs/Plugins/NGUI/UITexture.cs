// Replaces NGUI's UITexture: a widget that shows a whole texture (nothing is drawn).
using UnityEngine;

public class UITexture : UIWidget
{
	Texture mTexture;
	Material mMaterial;

	public Texture mainTexture
	{
		get { return mTexture; }
		set { mTexture = value; }
	}

	public Material material
	{
		get { return mMaterial; }
		set { mMaterial = value; }
	}

	/// <summary>
	/// Sizes the widget to its texture.
	/// </summary>
	public void MakePixelPerfect ()
	{
		if (mTexture == null) return;
		mWidth = mTexture.width;
		mHeight = mTexture.height;
	}
}
