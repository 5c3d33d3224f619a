using UnityEngine;
using System;

/// <summary>
/// ヤリスギ抽選1行: skills from Level up win with a chance of Rate out of 100.
/// </summary>
[Serializable]
public class oYarisugiProbability1
{
    [SerializeField] private int m_level;
    [SerializeField] private int m_rate;

    /// <summary>
    /// スキルレベル(下限)
    /// </summary>
    public int Level
    {
        get { return m_level; }
    }

    /// <summary>
    /// 当選率(%)
    /// </summary>
    public int Rate
    {
        get { return m_rate; }
    }
}
