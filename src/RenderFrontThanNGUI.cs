/*
 * Sets the render queue of this object's material and its direct children's materials to rQueue at
 * start.
 */
using UnityEngine;

public class RenderFrontThanNGUI : MonoBehaviour
{
	[SerializeField]int rQueue = 4000;

	void Start ()
	{
		gameObject.renderer.material.renderQueue = rQueue;

		Transform ts = transform;
		for (int i=0, max = ts.childCount; i < max; ++i)
		{
			Transform child = ts.GetChild(i);
			child.gameObject.renderer.material.renderQueue = rQueue;
		}
	}
}
