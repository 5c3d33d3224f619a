using UnityEngine;
using System;

/// <summary>
/// ランク1件: the lowest value that earns the rank.
/// </summary>
[Serializable]
public class oStatusRank1
{
    [SerializeField] private cStatusInfo.eRank m_rank;
    [SerializeField] private int m_lower;

    /// <summary>
    /// ランク
    /// </summary>
    public cStatusInfo.eRank Rank
    {
        get { return m_rank; }
    }

    /// <summary>
    /// 下限値
    /// </summary>
    public int Lower
    {
        get { return m_lower; }
    }
}
