/*
 * Stores event and banner ID pairs in a ScriptableObject array. Each pair is set only through its
 * constructor and exposes read-only EventId and BannerId.
 */
using UnityEngine;
using System;

[Serializable]
public class oEventBannerTable1
{
    [SerializeField] private int m_eventId;
    [SerializeField] private int m_bannerId;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="evt"></param>
    /// <param name="bnr"></param>
    public oEventBannerTable1(int evt, int bnr)
    {
        this.m_eventId = evt;
        this.m_bannerId = bnr;
    }

    /// <summary>
    /// イベントID
    /// </summary>
    public int EventId
    {
        get
        {
            return m_eventId;
        }
    }

    /// <summary>
    /// バナーID
    /// </summary>
    public int BannerId
    {
        get
        {
            return m_bannerId;
        }
    }
}

[Serializable]
public class oEventBannerTable : ScriptableObject
{
    [SerializeField] private oEventBannerTable1[] m_table;

    /// <summary>
    /// Table returns the stored array itself and its setter replaces it whole, so element changes
    /// made through it affect the asset.
    /// </summary>
    public oEventBannerTable1[] Table
    {
        get
        {
            return m_table;
        }
        set
        {
            m_table = value;
        }
    }
}
