using UnityEngine;
using System;

/// <summary>
/// ランク表1つ
/// </summary>
[Serializable]
public class oStatusRankTable1
{
    [SerializeField] private oStatusRank1[] m_table = new oStatusRank1[0];

    /// <summary>
    /// ランク毎の下限値
    /// </summary>
    public oStatusRank1[] Table
    {
        get { return m_table; }
    }
}
