/*
 * Runs the passive skill selection screen: on boot it loads the menu atlas and, when entered from
 * the Home menu, wipes any stored selection; on start it binds the next button, rebuilds the skill
 * buttons from the selection kept in cTemporaryStorage and fills the title, count and
 * refresh-count labels. The selection lives in storage under SELECT_SKILL_LIST between scenes, so
 * tapping a slot saves a SelectInfo and jumps to SkillBook2, and the swap callback SetBringSkill
 * writes the new list back and redraws. Leaving for the confirm scene stores mSelectMax first;
 * leaving for any scene other than SkillBook2 clears the used-skill list.
 */
using UnityEngine;
using System.Collections.Generic;
using Common.Game.Const;

public class cScrPassiveSkillSelect : cScrSkillSelect{

    // 更新対象
    private const string mRootPath = "/Anchor(center)";

    // トゥイーン対象
    private const string mTweenBGAlpha = "/Anchor(center)/right_slide/NextButtonBg/Sprite(cmn_bg10)";
    private const string mTweenArrowL = "/Anchor(center)/right_slide/NextButtonBg/Sprite(cmn_bg_arrow2_l)";
    private const string mTweenArrowR = "/Anchor(center)/right_slide/NextButtonBg/Sprite(cmn_bg_arrow2_r)";

    //リストの最大値
    private const int mButtonNumMax = 8;

    // 所持数、上限
    private int mSelectNum;
    /// <summary>
    /// Number of skills that may be chosen; Init sets it from the main doll's alternation count,
    /// and each completed unlock in OpenUnlockDialog adds one.
    /// </summary>
    private int mSelectMax;

    //選択中リストを保存
    private List<cSkillData> SkillDataList;

    // ボタンイベント情報
    cButtonEvent[] mButtonList =
    {
        new cButtonEvent("cmn_button07(next)", "OpenConfirm")
    };

    // シーンロード完了待ち通知
    public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
    {
        base.ListenSceneBootPhaseWaitMessage(listener);

        // テクスチャアトラス
        cAtlasManager atlasManager = cAtlasManager.GetManager();
        if (atlasManager != null)
        {
            atlasManager.SetMenuTexture(cAtlasManager.eSceneType.Refresh);
        }

        // Only an entry from the Home group's Menu scene starts a fresh selection: the stored list
        // and max are dropped and used skills cleared. Returning from SkillBook2 or any other
        // scene keeps the stored selection so SetSkillButton can rebuild it.
        cSceneLoader.SceneChangeContext context = cSceneLoader.GetContext();
        if (context.sceneFromGroup == cSceneGroup.Group.Home && context.sceneFrom == "Menu")
        {
            cTemporaryStorage temporaryStorage = cTemporaryStorage.getInstance();
            temporaryStorage.Remove(eTemporaryStorage.SELECT_SKILL_LIST);
            temporaryStorage.Remove(eTemporaryStorage.SELECT_SKILL_LIST_MAX);

            cSkillInfoList skillInfoList = cSkillInfoList.Instance;
            skillInfoList.ClearUsed();
        }
    }

    // シーン遷移待受け通知
    public override void ListenSceneStartingWaitMessage(IWaitListener listener)
    {
        base.ListenSceneStartingWaitMessage(listener);
    }

    // シーン開始通知
    public override void SceneStartNortifyMessage(IWaitListener listener)
    {
        base.SceneStartNortifyMessage(listener);

        // Each entry pairs an NGUI button name with a method name given as a string, so
        // OpenConfirm must keep that exact name to stay bound.
        foreach (cButtonEvent buttonEvent in mButtonList)
        {
            cButtonUtl.AddButtonEvent(buttonEvent.buttonName, this, buttonEvent.methodName);
        }

        Init();
    }

    // シーン終了待受け通知
    public override void ListenSceneEndingWaitMessage(IWaitListener listener)
    {
        base.ListenSceneEndingWaitMessage(listener);

        End();
    }

    // シーン遷移シャットダウン通知
    public override void ListenSceneShutdownWaitMessage(IWaitListener listener)
    {
        base.ListenSceneShutdownWaitMessage(listener);
    }

    // シーン終了通知
    public override void SceneEndNortifyMessage(IWaitListener listener)
    {
        base.SceneEndNortifyMessage(listener);

        // SkillBook2 is where OnClickSkillButton sends the player to pick a skill; the used list
        // is kept for that trip and cleared for any other destination.
        cSceneLoader.SceneChangeContext context = cSceneLoader.GetContext();
        if (context.sceneCurrent != "SkillBook2")
        {
            // 所持スキルリストクリア
            cSkillInfoList skillInfoList = cSkillInfoList.Instance;
            skillInfoList.ClearUsed();
        }

        // テクスチャアトラス
        cAtlasManager atlasManager = cAtlasManager.GetManager();
        if (atlasManager != null)
        {
            atlasManager.DeleteTexture(cAtlasManager.eSceneType.Refresh);
        }
    }

    //初期化
    private void Init()
    {
        //選べるだけ選択出来る数初期化
        mSelectNum = 0;
        //上限値
        mSelectMax = (int)cDollUtl.GetAlternationCountMainDoll();

        // SetSkillButton must run before SetCount because it sets mSelectNum from the stored list;
        // SetTitleBody and SetCount both read the mSelectMax set just above.
        SetSkillButton();
        SetTitleBody();
        SetCount();
        SetRefreshCount();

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
        // Without the scroll view there are no buttons to delete, so End does nothing.
        cSkillScrollInfoView scrollInfoView = this.GetScrollInfoView();
        if (scrollInfoView == null)
        {
            return;
        }
        scrollInfoView.DeleteScrollObjectAll();
    }

    // スキルボタンの作成
    private void SetSkillButton()
    {
        cSkillScrollInfoView scrollInfoView = this.GetScrollInfoView();
        if (scrollInfoView == null)
        {
            return;
        }

        // Old buttons are removed first because this method runs again from SetBringSkill after
        // every swap.
        scrollInfoView.DeleteScrollObjectAll();

        //最大値取得
        object maxRes = cTemporaryStorage.getInstance().Load(Common.Game.Const.eTemporaryStorage.SELECT_SKILL_LIST_MAX);


        //リストの初期化
        SkillDataList = new List<cSkillData>();

        //リストの取得
        object res = cTemporaryStorage.getInstance().Load(Common.Game.Const.eTemporaryStorage.SELECT_SKILL_LIST);

        // With nothing stored, as on a fresh entry from the menu, the list stays empty and
        // mSelectNum becomes 0.
        if (res != null)
        {
            SkillDataList = res as List<cSkillData>;
        }

        cMenuDollParameterInfo info = cMenuDollManager.GetManager().GetMainDoll().ParamInfo;
        SelectingSkills = LoadBringingSkillList(info);

        SelectingSkills.Clear();

        // SelectingSkills is refilled from SkillDataList in the same order, so slot i here is the
        // index OnClickSkillButton parses from a button name.
        foreach (var item in SkillDataList)
        {
            SelectingSkills.Add(new Skill.cSkillKey()
            {
                id = item.SkillId,
                lv = (uint)item.SkillLevel
            });
        }

        mSelectNum = SkillDataList.Count;

        scrollInfoView.SetInfoView(
            cSkillScrollInfoView.eType.PassiveButton,
            SkillDataList,
            OnClickSkillButton, null);

        // The doll's age goes to the select-button row along with the selected count, and that row
        // gets OpenUnlockDialog as its unlock callback.
        uint age = info.Age;
        scrollInfoView.SetSelectSkillButtonInfoView(mSelectNum, age, OnClickSkillButton, this.OpenUnlockDialog);
    }

    // スキル情報スクロールビューの取得
    private cSkillScrollInfoView GetScrollInfoView()
    {
        // Returns null when the panel is not found, which End and SetSkillButton both treat as
        // nothing to do.
        GameObject root = this.FindUIObject(mGUIObjectNames[0] + "/Anchor(center)/right_slide/cmn_window01/UIPanel");
        if (root == null)
        {
            return null;
        }

        return cGameObjectUtl.AddComponentOnce<cSkillScrollInfoView>(root);
    }

    private void SetTitleBody()
    {
        // Text entry 1 is the title and entry 2 a format string whose {0} takes mSelectMax, e.g. a
        // max of 3 puts 3 into the body.
        string[] messages = cMenuTextManager.GetManager().GetMenuTexts("AlternationSkillSelect");
        string mTitle = messages[1];
        string mBody = string.Format(messages[2], mSelectMax);

        GameObject root = this.FindUIObject(mGUIObjectNames[0] + "/Anchor(center)/right_slide/cmn_window01/cmn_font(title)");
        cNguiUtl.SetLabel(root, mTitle);

        root = this.FindUIObject(mGUIObjectNames[0] + "/Anchor(center)/right_slide/cmn_window01/cmn_font");
        cNguiUtl.SetLabel(root, mBody);

    }
    private void SetCount()
    {
        GameObject root = this.FindUIObject(mGUIObjectNames[0] + "/Anchor(center)/right_slide/cmn_window01/cmn_font(count)");
        // Shows selected over maximum, e.g. two chosen out of three gives "2/3" followed by the
        // counter suffix.
        cNguiUtl.SetLabel(root, string.Format("{0}/{1}コ", mSelectNum, mSelectMax));
    }

    private void SetRefreshCount()
    {
        GameObject root = this.FindUIObject(mGUIObjectNames[0] + "/Anchor(center)/right_slide/RefreshCount/DollTexture");
        UITexture texture = root.GetComponent<UITexture>();
        cMenuDollParameterInfo info = cMenuDollManager.GetManager().GetMainDoll().ParamInfo;
        texture.mainTexture = cDollImageUtl.LoadTexture(info.DollId, eIconSize.Icon128);
        // The doll icon is loaded at 128 size and shown at 90 by 90.
        texture.width = 90;
        texture.height = 90;

        int refreshCount = cDollUtl.GetRefreshCount();

        // テキスト情報
        string[] messages = cMenuTextManager.GetManager().GetMenuTexts("AlternationCount");

        root = this.FindUIObject(mGUIObjectNames[0] + "/Anchor(center)/right_slide/RefreshCount/Header/Font(header)");
        cNguiUtl.SetLabel(root, messages[1]);

        root = this.FindUIObject(mGUIObjectNames[0] + "/Anchor(center)/right_slide/RefreshCount/Count/Font(count)");

        // Entry 2 of the AlternationCount texts is overwritten in the array with its formatted
        // form before it is used.
        messages[2] = string.Format(messages[2], refreshCount);
        cNguiUtl.SetLabel(root, messages[2]);
    }

    //選択ボタンの処理(使っていないかもしれない)
    private void ButtonEvent()
    {
        // SE
        SoundController.Instance.PlaySfx(SoundController.SfxSituation.Decide, false);

        cTemporaryStorage.getInstance().Save(eTemporaryStorage.SELECT_SKILL_LIST_MAX, mSelectMax);
        

        cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Doll, "PassiveSkillSelectList", false, true);
    }

	private void OpenUnlockDialog()
	{
        // UIButton.current is read now because the unlock callback runs later, when current may
        // point at another button or none.
        var button = UIButton.current;

		cScrSkillSelectUnlock.Boot(() => 
		{
            // On a completed unlock the tapped button's parent is hidden, one more slot is allowed
            // and the labels that show the max and refresh count are redrawn.
            button.transform.parent.gameObject.SetActive(false);
			mSelectMax += 1;
			this.SetTitleBody();
			this.SetCount();
            this.SetRefreshCount();
		});
	}

    private void OpenConfirm()
    {
        // mSelectMax is saved before the scene change; the selection list itself is already in
        // storage, written there by SetBringSkill.
        cTemporaryStorage.getInstance().Save(eTemporaryStorage.SELECT_SKILL_LIST_MAX, mSelectMax);
        cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Doll, "PassiveSkillSelectListConfirm", false, true);
    }

    #region インターフェース中継
    /// <summary>
    /// Receives the SkillBook2 pick: swaps before for after in SelectingSkills, then saves the
    /// rebuilt list before calling SetSkillButton, since SetSkillButton reloads the selection from
    /// storage and would otherwise redraw the old one.
    /// </summary>
    protected override void SetBringSkill(Skill.cSkillKey before, Skill.cSkillKey after)
    {
        SelectingSkills.Swap(before, after);
        this.SkillDataList = this.SelectingSkills.GetSkillDataList();
        cTemporaryStorage.getInstance().Save(eTemporaryStorage.SELECT_SKILL_LIST, this.SkillDataList);
        this.SetSkillButton();
        this.SetCount();
    }
    protected override int GetSelectableScenarioNum()
    {
        // This value is passed into each SelectInfo built by OnClickSkillButton.
        return -1;
    }
    protected override void OnStartScene(object parameter)
    {
        // OnStartScene turns the back button off; OnEndScene turns it back on only for a null or
        // empty sender name.
        cScrBackButton backButton = GetComponent<cScrBackButton>();
        if (backButton != null)
        {
            backButton.BackOff = true;
        }
    }
    protected override void OnEndScene(object parameter)
    {
        // The parameter is cast to string, so a non-string value throws here.
        string senderName = (string)parameter;
        cScrBackButton backButton = GetComponent<cScrBackButton>();
        if (backButton != null && string.IsNullOrEmpty(senderName))
        {
            backButton.BackOff = false;
        }
    }
    protected override void OnClickSkillButton()
    {
        SoundController.Instance.PlaySfx(SoundController.SfxSituation.Decide, false);

        UIButton button = UIButton.current;
        if (button == null)
        {
            return;
        }
        // The slot index is the first four characters of the button name, e.g. a name starting
        // "0002" gives 2; a slot at or past SelectingSkills.Count, such as 3 with three skills
        // chosen, is an empty slot and gets a null target.
        int idx = int.Parse(button.name.Substring(0, 4));
        Skill.cSkillKey targetSkill = SelectingSkills.Count <= idx ? null : SelectingSkills[idx];
        Skill.SelectInfo info = new Skill.SelectInfo(SelectingSkills, targetSkill, this.SetBringSkill, GetSelectableScenarioNum());
        // The SelectInfo carries SetBringSkill as its callback and is stored under
        // CUSTOM_SKILL_SELECT_INFO before the change to SkillBook2.
        cTemporaryStorage.getInstance().Save(Common.Game.Const.eTemporaryStorage.CUSTOM_SKILL_SELECT_INFO, info);
        cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Doll, "SkillBook2", false, true);
    }
    #endregion 中継
}
