using UnityEngine;

/// <summary>
/// Star thresholds. c_rating[i] is the point count at which star i+1 begins.
/// </summary>
public class cSkillStar
	{
	/// <summary>ポイントから 星の数 を求める</summary>
	private static int[] c_rating = { 2, 4, 6, 8, 10, 12, 14, 16 };
	/// <summary>
	/// The star count is the number of thresholds in c_rating that the points reach.
	/// </summary>
	public static int GetStar( int nPnt ) { int n = 0; while( n < c_rating.Length && c_rating[n] <= nPnt ) n++; return n; }
	/// <summary>その星までの最大閾値</summary>
	/// <returns>ポイント最大値。上位がなければ-1</returns>
	public static int GetMaxThreshold( int nStar )
		{
		// Returns the top point for star nStar, e.g. star 0 gives 1 and star 7 gives 15. Returns
		// -1 from star 8 on.
		if( nStar < 0 )
			nStar = 0;
		int n0 = c_rating.Length;
		if( n0 <= nStar )
			return -1;
		return c_rating[nStar] - 1;
		}
	/// <summary>その星までの最小閾値</summary>
	public static int GetMinThreshold( int nStar )
		{
		// Returns the lowest point for star nStar, e.g. star 1 gives 2. Stars above 8 clamp to 16.
		if( nStar <= 0 )
			return 0;
		int n0 = c_rating.Length;
		if( n0 < nStar )
			nStar = n0;
		return c_rating[nStar - 1];
		}

	}
