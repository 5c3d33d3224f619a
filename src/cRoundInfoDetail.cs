/*
 * Extends the round panel data with the opponent's name and level, the boost gauge count and
 * limit, and the race doll info for the user and the opponent.
 */
using UnityEngine;
using System.Collections.Generic;

public class cRoundInfoDetail : cRoundPanelInfo
{
    /// <summary>
    /// 対戦者名
    /// </summary>
    public string EnemyName { get; private set; }

	/// <summary>
	/// NPCレベル
	/// </summary>
	public int EnemyLevel { get; private set; }

    /// <summary>
    /// ブーストゲージ数
    /// </summary>
    public int BoostCount { get; private set; }

    /// <summary>
    /// ブーストゲージ数限界数
    /// </summary>
    public int BoostMax { get; private set; }

    /// <summary>
    /// ドール情報リスト
    /// </summary>
    public Dictionary<bool, cRaceDollInfo> DollDict { get; private set;}
    
    /// <summary>
    /// コンストラクター
    /// </summary>
	public cRoundInfoDetail(int roundNo, int cost, string courseName, cMisteryBoxInfo[] boxList, string enemyName, int enemyLevel, int boostCount, int boostMax)
		:	base(roundNo, cost, courseName, boxList)
	{
		BoostCount = boostCount;
		BoostMax = boostMax;
		EnemyName = enemyName;
		EnemyLevel = enemyLevel;
		// Keyed by a flag for whether the doll is the user's, so the dictionary holds at most two
		// entries.
		DollDict = new Dictionary<bool, cRaceDollInfo>();
	}

    public void AddDollInfo(bool bUser, cRaceDollInfo info)
    {
        // Assigning through the indexer replaces any earlier info for the same flag instead of
        // throwing.
        DollDict[bUser] = info;
    }
}
