/*
 * Fills the player's competition record panel: the main doll's name and tall icon from cDollUtl,
 * the current rank mark, best time, time to next rank, item and medal bonuses, and ranking text.
 * It also wires three buttons by method name to open the ranking scene or webviews. Every child is
 * located by a fixed path under this transform.
 */
using UnityEngine;

public class cCompeRecordInfoView : MonoBehaviour
{
    public void SetCompeRecordInfo(cCompeRecordInfo info)
    {
        // A main doll must exist, because its ParamInfo is read without a null check.
        cMenuDoll menuDoll = cDollUtl.GetMainDoll();
        SetDollName(menuDoll.ParamInfo.Name);
        SetCharaIcon(menuDoll.ParamInfo.DollId);
        SetNowRank(info.GetNowRunLevelInfo());
        SetBestTime(info.BestTimeText);
        SetNextRankTime(info);
        SetRankBonus(info);
        SetRanking(info.RankingText);
        SetRankingButtonEvent();
        SetRewardButtonEvent();
        SetRankButtonEvent();
    }

    private void SetDollName(string dollName)
    {
        // ドール名.
        Transform nameT = transform.Find("Icon/Name/cmn_font(Name)");
        cNguiUtl.SetLabel(nameT, dollName);
    }

    private void SetCharaIcon(string dollId)
    {
        // ドールのアイコン.
        Transform iconT = transform.Find("Icon/Texture");
        cNguiUtl.SetTexture(iconT, cDollImageUtl.LoadTexture(dollId, eIconSize.IconTall3));
    }

    private void SetNowRank( cRunLevelInfo info)
    {
        Transform root = transform.Find("01_RankMark/Rank/Sprite(Rank)");
        // info must not be null; both sprites come from the current run-level info.
        cSpriteUtl.SetSprite(root, info.IconName);

        root = transform.Find("01_RankMark/Rank/Sprite(RankBG)");
        cSpriteUtl.SetSprite(root, info.BgIconName);
    }

    private void SetBestTime(string bestText)
    {
        Transform bestTimeT = transform.Find("02_BestTime/cmn_font(BestTimeNum)");
        cNguiUtl.SetLabel(bestTimeT, bestText);
    }

    private void SetNextRankTime(cCompeRecordInfo info)
    {
        Transform nextRankT = transform.Find("03_NextRank/cmn_font(NextRankNum)");
        cNguiUtl.SetLabel(nextRankT, info.NextRankTimeText);
        nextRankT = transform.Find("03_NextRank/cmn_font");
        if (nextRankT != null){
            // The label under 03_NextRank is visible only when the current rank needs a
            // next-rank-up time.
            nextRankT.gameObject.SetActive(info.GetNowRunLevelInfo().IsNeedNextRankUpTimeFlag);
        }
    }

    private void SetRankBonus(cCompeRecordInfo info)
    {
        Transform recordT = null;
        bool medalFlag = info.GetNowRank() > cRunLevelInfo.eRank.G;

        recordT = transform.Find("04_RankBonus/Sprite(cmn_bg17)/Item/Sprite(cmn_ico90)");
        recordT = transform.Find("04_RankBonus/Sprite(cmn_bg17)/Medal/Sprite(cmn_ico01_medal)");
        // recordT ends on the item count label, which receives ItemBonusText; the next Find moves
        // it to the medal count label.
        recordT = transform.Find("04_RankBonus/Sprite(cmn_bg17)/Item/cmn_font(ItemNum)");
        string bonusText = info.ItemBonusText;
        cNguiUtl.SetLabel(recordT, bonusText);
        recordT = transform.Find("04_RankBonus/Sprite(cmn_bg17)/Medal/cmn_font(MedalNum)");
        string medalText = info.MedalBonusText;
        cNguiUtl.SetLabel(recordT, medalText);
    }

    private void SetRanking(string rankingText)
    {
        Transform recordT = transform.Find("05_Rank/Sprite(cmn_bg17)/cmn_font(Curve)");
        cNguiUtl.SetLabel(recordT, rankingText);
    }

    private void SetRankingButtonEvent(){
         Transform rankingT = transform.Find("cmn_button07(Ranking)");
         // The handler is bound by method name on this component, so the strings here must match
         // the private methods below exactly; renaming them breaks the wiring. These Finds assume
         // the buttons exist.
         cButtonUtl.AddButtonEvent(rankingT.gameObject, this, "OpenRanking");
    }
    private void SetRewardButtonEvent(){
        Transform rewardT = transform.Find("cmn_button07(Reward)");
        cButtonUtl.AddButtonEvent(rewardT.gameObject,this,"OpenReward");
    }
    private void SetRankButtonEvent(){
        Transform rankT = transform.Find("cmn_button07(RankList)");
        cButtonUtl.AddButtonEvent(rankT.gameObject,this,"OpenRankList");
    }

    /// <summary>
    /// ランキングを開く
    /// </summary>
    private void OpenRanking(){
         // Changes scene to "Ranking" in the VS group through the scene loader.
         cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.VS, "Ranking", false, true);
    }

    /// <summary>
    /// 報酬リストを開く
    /// </summary>
    private void OpenReward(){
        // Opens the reward-list webview in the Mission group, then sends a back-key message with
        // the same name so the back key is tied to that view.
        cScrWebviewBase.StartWebView(cSceneGroup.Group.Mission, "MissionCompeRewardList");
        cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Mission, false, "MissionCompeRewardList");
    }

    private void OpenRankList(){
        // Same pattern as OpenReward, for the rank-list webview.
        cScrWebviewBase.StartWebView(cSceneGroup.Group.Mission, "MissionCompeRankList");
        cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Mission, false, "MissionCompeRankList");
    }
    
}
