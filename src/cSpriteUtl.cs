/*
 * Small wrappers that set or read fields of the UISprite on a GameObject or Transform. Each
 * returns quietly, or returns null, when the target or its UISprite is missing, so callers need no
 * null checks of their own. The Transform overloads behave the same as the GameObject ones.
 */
using UnityEngine;
using Common.Game;

public class cSpriteUtl
{
	// Sprite FillAmount更新
	public static void UpdateFillAmount(GameObject target, float ratio)
	{
		if (target == null) return;

		UISprite sprite = target.GetComponent<UISprite>();
		if (sprite == null) return;

		// Clamp01 keeps the fill within 0..1, e.g. 1.5 becomes 1 and -0.2 becomes 0.
		ratio = Mathf.Clamp01(ratio);
		sprite.fillAmount = ratio;
	}

	// Sprite設定
	public static void SetSprite(GameObject target, string spriteName)
	{
		if (target == null) return;
		// A null name leaves the current sprite unchanged.
		if (spriteName == null) return;

		UISprite sprite = target.GetComponent<UISprite>();
		if (sprite == null) return;

		sprite.spriteName = spriteName;
	}
	public static void SetSprite(Transform target, string spriteName)
	{
		if (target == null) return;
		if (spriteName == null) return;

		UISprite sprite = target.GetComponent<UISprite>();
		if (sprite == null) return;
		
		sprite.spriteName = spriteName;
	}

	// Atlas取得
	public static UIAtlas GetAtlas(GameObject target)
	{
		if (target == null) return null;

		UISprite sprite = target.GetComponent<UISprite>();
		if (sprite == null) return null;

		return sprite.atlas;
	}

	// Atlas設定
	public static void SetAtlas(GameObject target, UIAtlas atlas)
	{
		if (target == null) return;

		UISprite sprite = target.GetComponent<UISprite>();
		if (sprite == null) return;

		// A null atlas is assigned as given.
		sprite.atlas = atlas;
	}
	public static void SetAtlas(Transform target, UIAtlas atlas)
	{
		if (target == null) return;

		UISprite sprite = target.GetComponent<UISprite>();
		if (sprite == null) return;

		sprite.atlas = atlas;
	}

	// Color設定
	public static void SetColor(GameObject target, Color color)
	{
		if (target == null) return;

		UISprite sprite = target.GetComponent<UISprite>();
		if (sprite == null) return;

		sprite.color = color;
	}
	public static void SetColor(Transform target, Color color)
	{
		if (target == null) return;

		UISprite sprite = target.GetComponent<UISprite>();
		if (sprite == null) return;

		sprite.color = color;
	}
}
