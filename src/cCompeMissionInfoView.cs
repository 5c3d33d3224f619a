/*
 * Extends cMissionInfoView for competition missions. After the base SetMissionInfo fills the
 * common part, it resets the drop-rate, record and ranking widgets to defaults: hidden, "---" and
 * "0". It then hooks the reward and ranking buttons. Each setter returns early when its inspector
 * object is unassigned.
 */
using UnityEngine;

/// <summary>
/// コンペミッション表示用ビュー.
/// </summary>
public class cCompeMissionInfoView : cMissionInfoView
{
    public GameObject mDropRateObject;
    public GameObject mRecordObject;
    public GameObject mRankingObject;
    public GameObject mLevelObject;
    public GameObject mRewardButtonObject;
    public GameObject mRankingButtonObject;

    /// <summary>
    /// Set mission information
    /// </summary>
    /// <param name="info">information</param>
    /// <param name="pickup">true is pickup mission</param>
    public override void SetMissionInfo(cMissionInfo info, bool pickup = false)
    {
        // The as cast yields null rather than throwing when info is another cMissionInfo type.
        cCompeMissionInfo compeMissionInfo = info as cCompeMissionInfo;

        // The base fill runs first so the compe-specific defaults below are applied on top of it.
        base.SetMissionInfo(info, pickup);
        SetDropRateText(string.Empty);
        SetRecordText(string.Empty);
        SetRankingText(0);
        cButtonUtl.AddButtonEvent(mRewardButtonObject, OpenReward);
        cButtonUtl.AddButtonEvent(mRankingButtonObject, OpenRanking);
    }

    /// <summary>
    /// set drop rate text.
    /// </summary>
    /// <param name="dropText">text</param>
    private void SetDropRateText(string dropText)
    {
        if (mDropRateObject == null)
        {
            return;
        }

        // An empty text hides the drop-rate object instead of showing a blank label.
        bool exist = !string.IsNullOrEmpty(dropText);
        mDropRateObject.SetActive(exist);

        if (exist)
        {
            cNguiUtl.SetLabel(mDropRateObject, dropText);
        }
    }

    /// <summary>
    /// set record text.
    /// </summary>
    /// <param name="recordText">text</param>
    private void SetRecordText(string recordText)
    {
        if (mRecordObject == null)
        {
            return;
        }

        // A null or empty record is shown as the placeholder "---".
        string text = string.IsNullOrEmpty(recordText) ? "---" : recordText;
        cNguiUtl.SetLabel(mRecordObject, text);
    }

    /// <summary>
    /// set ranking.
    /// </summary>
    /// <param name="ranking">ranking</param>
    private void SetRankingText(int ranking)
    {
        if (mRankingObject == null)
        {
            return;
        }

        cNguiUtl.SetLabel(mRankingObject, ranking.ToString());
    }

    /// <summary>
    /// set level icon.
    /// </summary>
    /// <param name="level">level</param>
    private void SetLevelIcon(int level)
    {
        if (mLevelObject == null)
        {
            return;
        }

        // The sprite name is the level's decimal text; level 3 selects sprite "3".
        cSpriteUtl.SetSprite(mLevelObject, level.ToString());
    }

    private void OpenReward()
    {
        
    }

    private void OpenRanking()
    {
       
    }
    
}
