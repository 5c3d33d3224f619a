/*
 * Counts drops for each eRoundDropRank in a dictionary; ranks never added read as 0, and the
 * dictionary is recreated if it has been set to null.
 */
using System.Collections.Generic;
using EvviNix.Game.Const;

/// <summary>
/// ドロップカウンター
/// </summary>
public class cMisteryBoxCounter
{
    public Dictionary<eRoundDropRank, int> Counter;

    public cMisteryBoxCounter()
    {
        Counter = new Dictionary<eRoundDropRank, int>();
    }

    /// <summary>
    /// 指定レアリティのドロップ数を取得
    /// </summary>
    public int GetCount(eRoundDropRank rarity)
    {
        if (Counter == null) { return 0; }
        if (!Counter.ContainsKey(rarity)) { return 0; }
        return Counter[rarity];
    }

    /// <summary>
    /// 指定レアリティのドロップ数をインクリメント
    /// </summary>
    public void AddCount(eRoundDropRank rarity, int num = 1)
    {
        if (Counter == null) { Counter = new Dictionary<eRoundDropRank, int>(); }
        // Adds to any existing total: AddCount(A, 2) twice leaves A at 4.
        int count = !Counter.ContainsKey(rarity) ? 0:Counter[rarity];
        count += num;
        Counter[rarity] = count;
    }
}
