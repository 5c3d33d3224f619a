/*
 * Builds a table of the experience needed per dress level from three coefficients. It is keyed by
 * level as a string. GetNeedExp reads one entry and CalcTotalExp sums entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class cDressLevelMap
{
	private const int MAX_LEVEL = 106;

	private Dictionary<string, uint>	m_levelMap;

	// コンストラクタ
	public cDressLevelMap(float k1, float k2, float n)
    {
        m_levelMap = new Dictionary<string, uint>();

        m_levelMap.Clear();
		// Loop runs lvl 1 to 106 and stores keys "2" to "107", so there are 106 entries and no key
		// "1".
		for(int n0 = 0 ; n0 < MAX_LEVEL ; ++n0)
		{
			int lvl = n0 + 1;
			uint exp;
			double p = System.Math.Pow( k2, lvl );
			double q = lvl * k1 * p / 100;
			// Example with k1=2.0, k2=1.059, n=10 at lvl 1: p=1.059, q=0.02118, Ceiling gives 1,
			// times lvl gives 1, plus 10 gives 11, stored under key "2".
			exp = (uint)( (int)( System.Math.Ceiling( q ) * lvl ) + n );

			string sKey = string.Empty + ( lvl + 1 );
			m_levelMap.Add( sKey, exp );
		}
	}

	/// <summary>
	/// ドレスレベルハッシュを取得します。
	/// </summary>
	/// <value>The level map.</value>
	public Dictionary<string, uint> LevelMap
    {
        get { return m_levelMap; }
    }

	public int GetNeedExp( int nLevel )
	{
		if( m_levelMap == null )
			return -1;

		// Levels above 106 read key "106". A level with no key, such as 1 or below, returns 0.
		if( nLevel > MAX_LEVEL )
			nLevel = MAX_LEVEL;

		string sKey = string.Empty + nLevel;
		return (int)((m_levelMap.ContainsKey(sKey))?m_levelMap[sKey]:0);
	}

	public int CalcTotalExp( int nLevel )
	{
		int n1;
		int exp0 = 0;
		// Sums the per-level costs from level 2 up to nLevel. An nLevel below 2 gives 0.
		for( n1 = 2 ; n1 <= nLevel ; ++n1 )
		{
			exp0 += GetNeedExp( n1 );
		}

		return exp0;
	}
}
