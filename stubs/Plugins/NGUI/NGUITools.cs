// Replaces NGUI's NGUITools: the helpers that the game calls (active state, finding a parent's component, sizing a widget's collider).
using UnityEngine;

static public class NGUITools
{
	static public bool GetActive (GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}

	static public bool GetActive (Behaviour mb)
	{
		return mb != null && mb.enabled && mb.gameObject.activeInHierarchy;
	}

	static public void SetActive (GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}

	/// <summary>
	/// The first component of the type on the object or on one of its parents.
	/// </summary>
	static public T FindInParents<T> (GameObject go) where T : Component
	{
		if (go == null) return null;

		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	/// <summary>
	/// Fits the object's box collider to the rectangle of its widget.
	/// </summary>
	static public void UpdateWidgetCollider (GameObject go)
	{
		if (go == null) return;

		BoxCollider box = go.GetComponent<BoxCollider>();
		UIWidget w = go.GetComponent<UIWidget>();
		if (box == null || w == null) return;

		box.center = w.localCenter;
		box.size = new Vector3(w.width, w.height, 0f);
	}
}
