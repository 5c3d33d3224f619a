/*
 * Gathers prize entries for one sheet index, then turns them into an array ordered by ascending
 * order value. Sort needs at least one earlier Add; until it runs, Sorted is null and Count is
 * zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class oStampSheetData1 {
	private int							m_index;
	private int							m_count;
	private GetCompeStampSheet.StampPrizeInfo[]	m_items;
	private List<GetCompeStampSheet.StampPrizeInfo>				m_list;


	public oStampSheetData1(int nIdx) {
		m_index = nIdx;
	}
	public int Index { get {
		return m_index;
	}}
	public int Count { get {
		return m_count;
	}}
	public GetCompeStampSheet.StampPrizeInfo[] Sorted { get {
		return m_items;
	}}

	public void Add(GetCompeStampSheet.StampPrizeInfo dat0) {
		if (m_list == null)
		{
			m_list = new System.Collections.Generic.List<GetCompeStampSheet.StampPrizeInfo>();
		}
		m_list.Add(dat0);
	}

	public void Sort() {
		m_list.Sort(
			delegate(GetCompeStampSheet.StampPrizeInfo a, GetCompeStampSheet.StampPrizeInfo b) {
				// The difference orders ascending: an order of 3 against 5 gives -2, so 3 sorts
				// first.
				return (int)a.order - (int)b.order;
			}
		);
		m_items = m_list.ToArray();
		m_count = m_items.Length;
		m_list.Clear();
		// Dropping the list means a later Add starts a fresh batch, and a later Sort replaces the
		// array with that batch alone.
		m_list = null;
	}
}
