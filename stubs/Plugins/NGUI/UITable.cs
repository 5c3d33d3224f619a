// Replaces NGUI's UITable: lays its active children out by name in columns, each cell as large as the largest widget plus the padding.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UITable : MonoBehaviour
{
	/// <summary>
	/// Cells in a row before the next row starts; 0 puts every child in one row.
	/// </summary>
	public int columns = 0;
	public Vector2 padding = Vector2.zero;

	void Start ()
	{
		Reposition();
	}

	public void Reposition ()
	{
		Transform myTrans = transform;
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < myTrans.childCount; ++i)
		{
			Transform child = myTrans.GetChild(i);
			if (NGUITools.GetActive(child.gameObject)) list.Add(child);
		}
		list = list.OrderBy(t => t.name, StringComparer.Ordinal).ToList();

		float width = 0f;
		float height = 0f;
		foreach (Transform t in list)
		{
			UIWidget w = t.GetComponent<UIWidget>();
			if (w == null) continue;
			width = Mathf.Max(width, w.width);
			height = Mathf.Max(height, w.height);
		}
		width += padding.x;
		height += padding.y;

		for (int i = 0; i < list.Count; ++i)
		{
			int x = (columns > 0) ? i % columns : i;
			int y = (columns > 0) ? i / columns : 0;
			Transform t = list[i];
			t.localPosition = new Vector3(width * x, -height * y, t.localPosition.z);
		}
	}
}
