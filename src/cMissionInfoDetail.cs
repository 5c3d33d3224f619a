using UnityEngine;

/// <summary>
/// ミッション詳細情報
/// </summary>
public class cMissionInfoDetail
{
    /// <summary>
    /// ラウンド総予算
    /// </summary>
    public int TotalRoundCost
    {
        get;
        private set;
    }
    /// <summary>
    /// ラウンド総数
    /// </summary>
    public int TotalRoundCount
    {
        get;
        private set;
    }
    /// <summary>
    /// ラウンドパネル情報
    /// </summary>
    public cRoundPanelInfo[] RoundPanelInfo
    {
        get;
        private set;
    }

    /// <summary>
    /// コンストラクター
    /// </summary>
    public cMissionInfoDetail(int roundCost, int roundCount, cRoundPanelInfo[] roundPanelInfo)
    {
        // Stores totals and panels as given; the array is not copied.
        this.TotalRoundCost = roundCost;
        this.TotalRoundCount = roundCount;
        this.RoundPanelInfo = roundPanelInfo;
    }
}
