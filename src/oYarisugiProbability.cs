using UnityEngine;
using System;

/// <summary>
/// ヤリスギ抽選表("Data"バンドルの YarisugiProbabilityTable)
/// </summary>
[Serializable]
public class oYarisugiProbability : ScriptableObject
{
    [SerializeField] private oYarisugiProbability1[] m_table;

    public int Count
    {
        get { return this.m_table == null ? 0 : this.m_table.Length; }
    }

    /// <summary>
    /// Returns null only when there is no table; an index outside the range throws.
    /// </summary>
    public oYarisugiProbability1 Get(int nIdx)
    {
        return this.m_table == null ? null : this.m_table[nIdx];
    }

    /// <summary>
    /// レベルの高い順に並べる. Each row then covers the levels below the row before it.
    /// </summary>
    public void Sort()
    {
        if (this.m_table == null)
        {
            return;
        }
        Array.Sort(this.m_table, (a, b) => b.Level - a.Level);
    }
}
