// Replaces NGUI's UIImageButton: a button that shows one sprite name per state on its sprite.
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;

	void OnEnable ()
	{
		if (target == null) target = GetComponent<UISprite>();
		if (target == null) return;

		Collider col = collider;
		string sprite = (col == null || col.enabled) ? normalSprite : disabledSprite;
		if (!string.IsNullOrEmpty(sprite)) target.spriteName = sprite;
	}
}
