/*
 * Converts a number into a letter rank using lower thresholds kept for each rank type.
 * cStatusRankTable1 holds one map from rank to threshold. Its GetRank walks the ranks from T down
 * to F and returns the first one whose threshold the value reaches, with G as the fallback.
 * cStatusRankTables keeps one such table per eRankType in a static dictionary, built lazily on the
 * first GetRank call. Doll1 and Item1 come from the StatusRankTables asset, and DollAnd5Item and
 * Total are derived from those two.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class cStatusRankTable1
{
	private Dictionary<cStatusInfo.eRank, int> m_table;
	public cStatusRankTable1()
	{
		m_table = new Dictionary<cStatusInfo.eRank, int>();
	}
	public Dictionary<cStatusInfo.eRank, int> Table
	{
		get
		{
			return m_table;
		}
	}
	public static cStatusRankTable1 Create(oStatusRankTable1 tbl0)
	{
		cStatusRankTable1 tbl = new cStatusRankTable1();
		foreach (oStatusRank1 rank1 in tbl0.Table)
		{
			// Dictionary.Add throws if the source lists the same rank twice.
			tbl.m_table.Add(rank1.Rank, rank1.Lower);
		}
		return tbl;
	}
	public int GetThreshold(cStatusInfo.eRank rank0)
	{
		if (m_table.ContainsKey(rank0))
		{
			return m_table[rank0];
		}
		else
		{
			return -1;
		}
	}
	private bool Check(cStatusInfo.eRank rank0, int val0)
	{
		if (!m_table.ContainsKey(rank0))
		{
			// A rank absent from the table never matches, so GetRank moves on to the next lower
			// rank.
			return false;
		}
		if (m_table[rank0] <= val0)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	public cStatusInfo.eRank GetRank(int val0)
	{
		// Highest rank first, so a value gets the best rank it qualifies for. Example with A=100,
		// B=50 and no T or S entries: 70 fails A and passes B, giving B. 30 passes none and falls
		// through to G, whose own threshold is never read.
		if (Check(cStatusInfo.eRank.T, val0))
		{
			return cStatusInfo.eRank.T;
		}
		if (Check(cStatusInfo.eRank.S, val0))
		{
			return cStatusInfo.eRank.S;
		}
		if (Check(cStatusInfo.eRank.A, val0))
		{
			return cStatusInfo.eRank.A;
		}
		if (Check(cStatusInfo.eRank.B, val0))
		{
			return cStatusInfo.eRank.B;
		}
		if (Check(cStatusInfo.eRank.C, val0))
		{
			return cStatusInfo.eRank.C;
		}
		if (Check(cStatusInfo.eRank.D, val0))
		{
			return cStatusInfo.eRank.D;
		}
		if (Check(cStatusInfo.eRank.E, val0))
		{
			return cStatusInfo.eRank.E;
		}
		if (Check(cStatusInfo.eRank.F, val0))
		{
			return cStatusInfo.eRank.F;
		}
		return cStatusInfo.eRank.G;
	}
}
public class cStatusRankTables
{
	private static Dictionary<eRankType, cStatusRankTable1> m_tables;
	private static oStatusRankTables LoadTables()
	{
		oStatusRankTables tbls = null;
		var factory = new FactoryAssetFromAssetBundle<oStatusRankTables>();
		tbls = factory.load("Data", "StatusRankTables");
		if (tbls == null)
		{
			Debug.LogError("no StatusRankTables.");
		}
		return tbls;
	}
	private static void InitTables()
	{
		oStatusRankTables tbls = LoadTables();
		if (tbls == null) return;
		m_tables = new Dictionary<eRankType, cStatusRankTable1>();
		// add-table
		cStatusRankTable1 tbl1_0 = cStatusRankTable1.Create(tbls.Doll1);
		m_tables.Add(eRankType.Doll1, tbl1_0);
		cStatusRankTable1 tbl1_1 = cStatusRankTable1.Create(tbls.Item1);
		m_tables.Add(eRankType.Item1, tbl1_1);
		// -- create doll+item=5
		cStatusRankTable1 tbl1_d5_i1 = new cStatusRankTable1();
		Dictionary<cStatusInfo.eRank, int> table_d5_i1 = tbl1_d5_i1.Table;
		// -- create total-table
		cStatusRankTable1 tbl1_tot1 = new cStatusRankTable1();
		Dictionary<cStatusInfo.eRank, int> table_tot1 = tbl1_tot1.Table;
		// -- each rank
		Array arr = Enum.GetValues(typeof(cStatusInfo.eRank));
		// Enum.GetValues yields every eRank value, so both derived tables get an entry for each
		// rank, G included.
		foreach (cStatusInfo.eRank rnk in arr)
		{
			// calc val
			int dollLower = tbl1_0.GetThreshold(rnk);
			int itemLower = tbl1_1.GetThreshold(rnk);
			// Example: doll 10 and item 20 give DollAnd5Item 10 + 20*5 = 110, and Total 110*5 =
			// 550.
			int val_d5_i1 = dollLower + itemLower * 5;
			int val_tot1 = val_d5_i1 * 5;
			// add value
			table_d5_i1.Add(rnk, val_d5_i1);
			table_tot1.Add(rnk, val_tot1);
		}
		// add tables
		m_tables.Add(eRankType.DollAnd5Item, tbl1_d5_i1);
		m_tables.Add(eRankType.Total, tbl1_tot1);
	}
	public static cStatusInfo.eRank GetRank(eRankType type0, int val0)
	{
		cStatusInfo.eRank res = cStatusInfo.eRank.G;
		if (m_tables == null)
		{
			InitTables();
		}
		cStatusRankTable1 tbl = !m_tables.ContainsKey(type0) ? null : m_tables[type0];
		if (tbl != null)
		{
			res = tbl.GetRank(val0);
		}
		else
		{
			Debug.LogError("no RankTable. type:" + type0);
		}
		return res;
	}
}
