/*
 * Draws an event rank of 0 to 10 as up to five stars, two points per full star. Each call first
 * hides every numbered star child, then shows the full stars and, for an odd rank, one smaller
 * star after them.
 */
using UnityEngine;

/// <summary>
/// イベントランクを星で表示する。
/// </summary>
[System.Serializable]
[AddComponentMenu( "obrerix/InfoView/Panel/cEvRankStarView" )]
public class cEvRankStarView : MonoBehaviour
{
	/// <summary>
	/// 子オブジェクトの星を表示する実装。
	/// 星は、0～10。10は星5つとして描写されています。
	/// </summary>
	public void SetStars( int nStar )
	{
		GameObject me = this.gameObject;
		int nIdx = 0;

		// オブジェクトの総数を数える
		int size = me.transform.childCount;

		// Sprite(cmn_EvRank)1 ～ 星が5つまであるんじゃい
		var names = new string[size];
		// Sized from the child count; the loop then looks up children named "Sprite(cmn_EvRank)1",
		// "2" and so on.
		var stars = new GameObject[size];

		// オブジェクトを、あらかじめnames、starsに流し込んでおくよ。
		// 配列オブジェクトをしまうあれ。
		for( nIdx = 0; nIdx < size; nIdx++ )
		{
			// Sprite(cmn_EvRank)1 ～ 星が5つまであるんじゃい
			names[nIdx] = "Sprite(cmn_EvRank)" + (nIdx + 1);
			var star = cScene.FindObj( me, names[nIdx] );
			if( star == null )
			{
				Debug.LogError( "obj=null " + names[nIdx] );
				continue;
			}

			// Every star is hidden first, so stars from an earlier call never remain.
			star.SetActive( false );
			stars[nIdx] = star;
		}

		// min関数。どの星まで等倍で表示するかをここでだしてます
		var nMax = Mathf.Min( nStar / 2, size * 2 );
		// A half star is added only for odd ranks below the maximum. With five children and rank
		// 7: nMax is 3, flag is true, so three full stars and a fourth at 0.7 scale. Rank 10 gives
		// five full stars and no half star.
		var flag = (nStar & 1) != 0 && nStar < size * 2;

		//----------------------------------------------------------------------------
		// 等倍で表示する星の数だけ、くり返す。
		for( nIdx = 0; nIdx < nMax; nIdx++ )
		{
			stars[ nIdx ].transform.localScale = Vector3.one;
			stars[ nIdx ].SetActive( true );
		}

		// 星が奇数個
		if( flag )	// 縮小して表示
		{
			stars[ nMax ].transform.localScale = Vector3.one * 0.7f;
			stars[ nMax ].SetActive( true );
		}
	}
}
