// Replaces NGUI's UIAtlas: the material whose texture holds the sprites of an atlas, or a reference that stands for its replacement atlas (nothing is drawn).
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	// An atlas comes with its material: a blank one until another is set.
	Material mMaterial = new Material();
	UIAtlas mReplacement;

	/// <summary>
	/// The atlas that this one stands for: the sprites that use this atlas use its replacement's material.
	/// </summary>
	public UIAtlas replacement
	{
		get { return mReplacement; }
		set { mReplacement = (value != this) ? value : null; }
	}

	public Material spriteMaterial
	{
		get { return (mReplacement != null) ? mReplacement.spriteMaterial : mMaterial; }
		set
		{
			if (mReplacement != null) mReplacement.spriteMaterial = value;
			else mMaterial = value;
		}
	}
}
