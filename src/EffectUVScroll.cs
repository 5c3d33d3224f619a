/*
 * Scrolls this object's main texture offset every fixed step, keeping each axis inside (-1, 1)
 * with % 1.
 */
using UnityEngine;

public class EffectUVScroll : MonoBehaviour {

	public float scrollSpeedX;
	public float scrollSpeedY;
	void FixedUpdate () {
		float x = Time.time * scrollSpeedX % 1;
		float y = Time.time * scrollSpeedY % 1;
		renderer.material.mainTextureOffset = new Vector2(x, y);
	}
}
