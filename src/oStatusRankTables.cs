using UnityEngine;
using System;

/// <summary>
/// ステータスランク表("Data"バンドルの StatusRankTables)
/// </summary>
[Serializable]
public class oStatusRankTables : ScriptableObject
{
    [SerializeField] private oStatusRankTable1 m_doll1;
    [SerializeField] private oStatusRankTable1 m_item1;

    /// <summary>
    /// ドール1体分
    /// </summary>
    public oStatusRankTable1 Doll1
    {
        get { return m_doll1; }
    }

    /// <summary>
    /// アイテム1個分
    /// </summary>
    public oStatusRankTable1 Item1
    {
        get { return m_item1; }
    }
}
