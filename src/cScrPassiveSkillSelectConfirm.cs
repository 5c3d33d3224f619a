/*
 * Shows the confirmation screen for a passive skill refresh: it lists the selection stored under
 * SELECT_SKILL_LIST as panels, and uses a cRefreshInfo built at boot from the main doll's
 * parameters to fill the five stat rows and the refresh-count and rating bonus rows. The decide
 * button runs CheckEnoughCost, which either opens a shop dialog or builds a cDollAlternationInfo
 * with before and after stats and sends it through cScrDollAlternation. The footer is lowered at
 * boot and raised at the end notification, and the menu atlas is loaded and released in those same
 * two phases.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Common.Game.Const;

using Skill;

public class cScrPassiveSkillSelectConfirm : cScene {

    // 更新対象
    private const string mRootPath = "/Anchor(center)";

    // トゥイーン対象
    private const string mTweenBGAlpha = "/Anchor(center)/right_slide/NextButtonBg/Sprite(cmn_bg10)";
    private const string mTweenArrowL = "/Anchor(center)/right_slide/NextButtonBg/Sprite(cmn_bg_arrow2_l)";
    private const string mTweenArrowR = "/Anchor(center)/right_slide/NextButtonBg/Sprite(cmn_bg_arrow2_r)";

    // 更新情報
    private cRefreshInfo RefreshInfo;
    /// <summary>
    /// Crystal amount passed to CheckEnoughCrystal by CheckEnoughCost.
    /// </summary>
    private uint mCost;

    /// <summary>
    /// Selected skills read from storage by SetSkillButton; OpenStaging passes them, and their
    /// count, into the alternation request.
    /// </summary>
    private List<cSkillData> mSkillDataList = new List<cSkillData>();

    // ボタンイベント情報
    cButtonEvent[] mButtonList =
    {
        new cButtonEvent("cmn_button08(decide)", "CheckEnoughCost")
    };

    // シーンロード完了待ち通知
    public override void ListenSceneBootPhaseWaitMessage( IWaitListener listener ){
        base.ListenSceneBootPhaseWaitMessage(listener);

        // テクスチャアトラス
        cAtlasManager atlasManager = cAtlasManager.GetManager();
        if (atlasManager != null)
        {
            atlasManager.SetMenuTexture(cAtlasManager.eSceneType.Refresh);
        }

        // RefreshInfo is built here, before Init runs, so every display method reads the doll's
        // parameters as they were at boot.
        this.RefreshInfo = new cRefreshInfo(cMenuDollManager.GetManager().GetMainDoll().ParamInfo);
        cScrNavigation.DownFooter();
    }

    // シーン遷移待受け通知
    public override void ListenSceneStartingWaitMessage( IWaitListener listener ){
        base.ListenSceneStartingWaitMessage(listener);
    }

    // シーン開始通知
    public override void SceneStartNortifyMessage( IWaitListener listener ){
        base.SceneStartNortifyMessage(listener);

        foreach (cButtonEvent buttonEvent in mButtonList)
        {
            cButtonUtl.AddButtonEvent(buttonEvent.buttonName, this, buttonEvent.methodName);
        }

        Init();
    }

    // シーン終了待受け通知
    public override void ListenSceneEndingWaitMessage( IWaitListener listener ){
        base.ListenSceneEndingWaitMessage(listener);

        End();
    }

    // シーン遷移シャットダウン通知
    public override void ListenSceneShutdownWaitMessage( IWaitListener listener ){
        base.ListenSceneShutdownWaitMessage(listener);
    }

    // シーン終了通知
    public override void SceneEndNortifyMessage( IWaitListener listener ){
        base.SceneEndNortifyMessage(listener);
        // Raises the footer lowered during boot.
        cScrNavigation.UpFooter();

        // テクスチャアトラス
        cAtlasManager atlasManager = cAtlasManager.GetManager();
        if (atlasManager != null)
        {
            atlasManager.DeleteTexture(cAtlasManager.eSceneType.Refresh);
        }
    }

    // 初期化
    private void Init()
    {
        // スキルリスト
        this.SetSkillButton();

        // 更新値の設定
        this.SetRefreshAfterParameter();

        // PARAMETER BONUS の設定
        this.SetParameterBonus();

        // トゥイーン再生
        InitTweens(
            mTweenBGAlpha,
            mTweenArrowL,
            mTweenArrowR
            );
    }

    //終了
    private void End()
    {
        cSkillScrollInfoView scrollInfoView = this.GetScrollInfoView();

        if (scrollInfoView == null)
        {
            return;
        }
        scrollInfoView.DeleteScrollObjectAll();
    }

    // 更新後の数値の設定
    private void SetRefreshAfterParameter()
    {
        GameObject root = this.FindUIObject(mGUIObjectNames[0] + "/Anchor(center)/right_slide/Para/status");

        // Each row shows the base value and its rank, with the bonus from CalcBonusParameter as
        // the up or down mark; rows GameObject01 to 05 are Power, Speed, Technique, Stamina and
        // Mental in that order.
        cStatusInfo baseInfo = this.RefreshInfo.CalcBaseParameter();
        cStatusInfo bonusInfo = this.RefreshInfo.CalcBonusParameter();

        this.SetParameter(root, "GameObject01", baseInfo.Power, bonusInfo.Power);
        this.SetParameter(root, "GameObject02", baseInfo.Speed, bonusInfo.Speed);
        this.SetParameter(root, "GameObject03", baseInfo.Technique, bonusInfo.Technique);
        this.SetParameter(root, "GameObject04", baseInfo.Stamina, bonusInfo.Stamina);
        this.SetParameter(root, "GameObject05", baseInfo.Mental, bonusInfo.Mental);
    }

    // PARAMETER BONUS の設定
    private void SetParameterBonus()
    {
        this.SetRefreshCount(this.RefreshInfo.GetRefreshCount());
        this.SetRating(this.RefreshInfo.GetRating());
    }

    private void SetRefreshCount(int refreshCount)
    {
        string[] datas = cMenuTextManager.GetManager().GetMenuTexts("AlternationCount");

        GameObject root = this.FindUIObject(mGUIObjectNames[0] + "/Anchor(center)/right_slide/ParaBonus/UIGrid/Refresh");

        Transform child = root.transform.FindChild("Sprite(cmn_bg17)/cmn_font(RefNumber)");
        // Entry 2 of the AlternationCount texts is a format string filled with the refresh count;
        // the bonus beside it goes through AppendSign.
        datas[2] = string.Format(datas[2], refreshCount.ToString());
        cNguiUtl.SetLabel(child, datas[2]);

        int countBonus = this.RefreshInfo.GetRefreshCountBonus();

        child = root.transform.FindChild("Sprite(cmn_bg20)/cmn_font(ParaPlus)");
        cNguiUtl.SetLabel(child, this.AppendSign(countBonus));
    }

    private void SetRating(cRatingInfo rating)
    {
        GameObject root = this.FindUIObject(mGUIObjectNames[0] + "/Anchor(center)/right_slide/ParaBonus/UIGrid/Evaluate");

        Transform child = root.transform.FindChild("Sprite(cmn_bg17)/Sprite(medal)");
        // The medal sprite name and the level both come from the rating returned by GetRating.
        cSpriteUtl.SetSprite(child, rating.MakeMedalIconName());

        child = root.transform.FindChild("Sprite(cmn_bg17)/Sprite(medal)/cmn_font(Lv)");
        cNguiUtl.SetLabel(child, rating.GetLevel().ToString());

        int bonus = this.RefreshInfo.GetRatingBonus();
        child = root.transform.FindChild("Sprite(cmn_bg20)/cmn_font(ParaPlus)");
        cNguiUtl.SetLabel(child, this.AppendSign(bonus));
    }

    private string AppendSign(int param)
    {
        // Zero and positive values get an UP prefix, e.g. 3 gives "UP3" and 0 gives "UP0";
        // negative values keep their own minus sign, e.g. -2 gives "-2".
        if (param >= 0)
        {
            return "UP" + param;
        }
        return string.Empty + param;
    }

    private void SetParameter(GameObject root, string objectName, int param, int bonus)
    {
        // A missing root or row leaves that row unchanged.
        if (root == null)
        {
            return;
        }

        GameObject target = cGameObjectUtl.FindInChildren(root, objectName);
        if (target == null)
        {
            return;
        }

        Transform child = target.transform.FindChild("cmn_font(before)");
        cNguiUtl.SetLabel(child, param.ToString());

        child = target.transform.FindChild("cmn_font(plus)");
        // The rank label is derived from the base value alone, cast to uint.
        cStatusInfo.eRank rank = cStatusInfo.GetRank((uint)param);
        cNguiUtl.SetLabel(child, rank.ToString());

        Transform offset = target.transform.FindChild("UpDown");
        // The UpDown group is hidden when the bonus is 0, and all its children are deactivated
        // before one of them is turned back on.
        TransformUtl.SetActive(offset, (bonus == 0) ? false : true);
        TransformUtl.SetActiveChildren(offset, false);

        // A positive bonus shows the UP sprite, e.g. 4 as "UP4"; a negative one shows the Down
        // sprite with the magnitude, e.g. -4 as "DM4".
        if (bonus >= 0)
        {
            Transform upOrDown = offset.FindChild("Sprite(UP)");
            TransformUtl.SetActive(upOrDown, true);
            cNguiUtl.SetLabel(upOrDown, "UP" + bonus);
        }
        else
        {
            Transform upOrDown = offset.FindChild("Sprite(Down)");
            TransformUtl.SetActive(upOrDown, true);
            cNguiUtl.SetLabel(upOrDown, "DM" + Mathf.Abs(bonus));
        }
    }

    // スキルボタンの作成
    private void SetSkillButton()
    {
        cSkillScrollInfoView scrollInfoView = this.GetScrollInfoView();
        if (scrollInfoView == null)
        {
            return;
        }

        // Clears any earlier panels before the list is rebuilt.
        scrollInfoView.DeleteScrollObjectAll();

        //リストの初期化
        this.mSkillDataList = new List<cSkillData>();

        //リストの取得
        object res = cTemporaryStorage.getInstance().Load(Common.Game.Const.eTemporaryStorage.SELECT_SKILL_LIST);

        // With nothing stored the panel list stays empty.
        if (res != null)
        {
            this.mSkillDataList = res as List<cSkillData>;
        }

        // Panels get no click callbacks, so the list here is display only.
        scrollInfoView.SetInfoView(
            cSkillScrollInfoView.eType.PassivePanel,
            this.mSkillDataList,
            null, null);
    }

    // スキル情報スクロールビューの取得
    private cSkillScrollInfoView GetScrollInfoView()
    {
        GameObject root = this.FindUIObject(mGUIObjectNames[0] + "/Anchor(center)/right_slide/cmn_window01/UIPanel");
        if (root == null)
        {
            return null;
        }

        return cGameObjectUtl.AddComponentOnce<cSkillScrollInfoView>(root);
    }

    // 金額計算
    private void CheckEnoughCost()
    {
        //金額計算
		bool isEnough = cUserDataManager.GetManager().CheckEnoughCrystal((int)this.mCost);
        // Only with enough crystals does the request start; otherwise the shop dialog opens
        // instead.
        if (isEnough)
        {
            // 足りている
            this.OpenStaging();
        }
        else
        {
            // 足りない
            this.OpenDialog();
        }
    }

    // ダイアログを開く
    private void OpenDialog()
    {
        // テキスト情報
        string[] messages = cMenuTextManager.GetManager().GetMenuTexts("AlternationCostOver");
        // Missing texts fall back to empty strings; the dialog's only non-null callback opens the
        // shop merchandise view.
        string title = messages[1] == null ? string.Empty : messages[1];
        string body = messages[2] == null ? string.Empty : messages[2];
        cScrCommon.ShowDialogYesNo(title, body, null, null, () =>
        {
            cShopUtl.ViewMerchandise(1u, null);
        });
    }

    // 演出を開くシーン
    private void OpenStaging()
    {
        // Nothing happens while IsAlternationApiRequest is set, so a repeated decide tap during
        // that time sends no second request.
        if (cScrDollAlternation.IsAlternationApiRequest)
        {
            return;
        }

        // 戻るボタンを消す（キーイベント抑制）
        cScrBackButton backButton = GetComponent<cScrBackButton>();
        if (backButton != null)
        {
            backButton.BackOff = true;
        }

		cMenuDollParameterInfo mParamInfo = cMenuDollManager.GetManager().GetMainDoll().ParamInfo;
        // The before stats are copied from TotalParam now, and a fresh cRefreshInfo on the current
        // parameters gives the after stats, rather than the RefreshInfo made at boot.
        cStatusInfo beforeParam = new cStatusInfo(mParamInfo.TotalParam);
        cRefreshInfo mRefreshInfo = new cRefreshInfo(mParamInfo);

        cStatusInfo afterParam = mRefreshInfo.CalcRefreshAfterParameter();

        // The request carries the level, both stat sets, the doll id, an expansion count derived
        // from how many skills are selected, and the skill list itself.
        cDollAlternationInfo info = new cDollAlternationInfo(
            mParamInfo.LevelInfo.Level,
            beforeParam,
            afterParam,
            mParamInfo.DollId,
            cDollUtl.GetAlternationExpansionCount((uint)mSkillDataList.Count),
            this.mSkillDataList);

        cScrDollAlternation.DollAlternationRequest(info);
    }
}
