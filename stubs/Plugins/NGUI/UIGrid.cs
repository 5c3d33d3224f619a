// Replaces NGUI's UIGrid: lays its children out in cells of a fixed size, in rows of maxPerLine, ordered by name unless sorting is off.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Sorting
	{
		None,
		Alphabetic,
	}

	/// <summary>
	/// Cells in a row before the next row starts; 0 puts every child in one row.
	/// </summary>
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool repositionNow = false;
	public Sorting sorting = Sorting.Alphabetic;
	public bool hideInactive = true;

	public bool sorted
	{
		get { return sorting == Sorting.Alphabetic; }
		set { sorting = value ? Sorting.Alphabetic : Sorting.None; }
	}

	void Start ()
	{
		Reposition();
	}

	void Update ()
	{
		if (repositionNow) Reposition();
	}

	/// <summary>
	/// The children that the grid lays out (the active ones, unless hideInactive is off), in layout order.
	/// </summary>
	public List<Transform> GetChildList ()
	{
		Transform myTrans = transform;
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < myTrans.childCount; ++i)
		{
			Transform child = myTrans.GetChild(i);
			if (!hideInactive || NGUITools.GetActive(child.gameObject)) list.Add(child);
		}
		if (sorting == Sorting.Alphabetic) list = list.OrderBy(t => t.name, StringComparer.Ordinal).ToList();
		return list;
	}

	public Transform GetChild (int index)
	{
		List<Transform> list = GetChildList();
		return (index >= 0 && index < list.Count) ? list[index] : null;
	}

	public void AddChild (Transform trans)
	{
		if (trans == null) return;
		trans.parent = transform;
		ResetPosition(GetChildList());
	}

	/// <summary>
	/// Lays out the other children as if the given one were gone; it stays where it is.
	/// </summary>
	public bool RemoveChild (Transform t)
	{
		List<Transform> list = GetChildList();
		if (!list.Remove(t)) return false;
		ResetPosition(list);
		return true;
	}

	public void Reposition ()
	{
		repositionNow = false;
		ResetPosition(GetChildList());
	}

	void ResetPosition (List<Transform> list)
	{
		for (int i = 0; i < list.Count; ++i)
		{
			int x = (maxPerLine > 0) ? i % maxPerLine : i;
			int y = (maxPerLine > 0) ? i / maxPerLine : 0;
			Transform t = list[i];
			t.localPosition = new Vector3(cellWidth * x, -cellHeight * y, t.localPosition.z);
		}
	}
}
