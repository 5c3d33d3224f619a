/*
 * Shows the training list for one category, chosen earlier through temporary storage under
 * "category", together with the main doll's parameter ranks and a predicted parameter gain. On
 * start it plays tutorial steps, places at most one help icon and starts the Listing coroutine.
 * Listing reads training master data and achievement flags, picks one visible level per
 * enhancement group, sorts by order number and adds one button per shown training over successive
 * frames. CreateButtonInfo decides each row's lock state or hides the row, SetTrainingInfoView
 * hands that state to the row, and clicking a row feeds OutcomePrediction.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameSys.Data;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;


/// <summary>
/// シーン：調教内容紹介
/// </summary>
public class cScrTrainingDetail : cScene
{
    /// <summary>調教紹介のPathのRoot</summary>
    private const string mRootPath = "/Anchor(right)/right_slide";

    /// <summary>能力欄パス</summary>
    private const string mDollParamPath = "/Anchor(right)/right_slide/Sprite(cmn_bg09)/status";

    /// <summary>Help</summary>
    private const string mTutorialHelpPath = "/Anchor(right)/right_slide/Help";

    /// <summary>Help1</summary>
    private const string mTutorialSelectHelpPath = "/Anchor(right)/right_slide/Help/Help1";

    /// <summary>Help2</summary>
    private const string mTutorialRareHelpPath = "/Anchor(right)/right_slide/Help/Help2";

    /// <summary>Help3</summary>
    private const string mTutorialUnlockHelpPath = "/Anchor(right)/right_slide/Help/Help3";

    /// <summary>調教情報</summary>
    private List<MstTraining> m_button_list;

    /// <summary>
    /// Holds the help icon created at start; the null checks keep a second one from being made, and
    /// the ending phase destroys it.
    /// </summary>
    GameObject m_tutorial_help_obj;

    /// <summary>
    /// 起動
    /// </summary>
    public override void SceneStartNortifyMessage(IWaitListener listener)
    {
        base.SceneStartNortifyMessage(listener);
        // InitRoot takes the first GUI object name, the same prefix every path constant in this
        // class is appended to.
        InitRoot(mGUIObjectNames[0]);

        //チュートリアルで表示させる(訓練詳細)
        if (cTutorial.Instance.IsTrainingList()) {
            cTutorial.Instance.PlayTutorial(cTutorial.enmType.TrainingList);
        }

        // ヘルプ表示
        if (cTutorial.Instance.IsTrainingListHelpTap()) {
            // The help branches are exclusive, so at most one icon is made: list-select help wins
            // over the unlock help, which wins over the rare-training help.
            if (m_tutorial_help_obj == null) {
                m_tutorial_help_obj = this.CreateHelpIcon(mGUIObjectNames[0] + mTutorialSelectHelpPath, 1, true);
            }
        }
        // チュートリアルでプロフィール開放のみ表示（行動報告書・プロフィール開放）
        else if (cTutorial.Instance.IsStuminaUnlock()) {
            if (m_tutorial_help_obj == null) {
                m_tutorial_help_obj = this.CreateHelpIcon(mGUIObjectNames[0] + mTutorialUnlockHelpPath, 1, true);
            }
        }
        else if(cTutorial.Instance.IsRareTrainingOnly())
        {
            if(m_tutorial_help_obj == null)
            {
                m_tutorial_help_obj = this.CreateHelpIcon(mGUIObjectNames[0] + mTutorialRareHelpPath, 1, true);
            }
        }

        //リスティング開始
        StartCoroutine("Listing");
    }

    /// <summary>終了</summary>
    public override void ListenSceneEndingWaitMessage(IWaitListener listener)
    {
        base.ListenSceneEndingWaitMessage(listener);

        // The help icon is destroyed before the scene leaves, and the field is reset so a later
        // start can create a new one.
        if (m_tutorial_help_obj != null) {
            Destroy(m_tutorial_help_obj);
            m_tutorial_help_obj = null;
        }

        // 調教結果へ遷移する場合はフッターボタンを無効にする
        cSceneLoader.SceneChangeContext ctxt = cSceneLoader.GetContext();
        // When the loader reports TrainingResult as the current scene, all five footer groups are
        // disabled.
        if (ctxt != null && !string.IsNullOrEmpty(ctxt.sceneCurrent) && ctxt.sceneCurrent == "TrainingResult") {
            cScrNavigation.ActivateFooterButton(cSceneGroup.Group.Home, false);
            cScrNavigation.ActivateFooterButton(cSceneGroup.Group.Training, false);
            cScrNavigation.ActivateFooterButton(cSceneGroup.Group.Mission, false);
            cScrNavigation.ActivateFooterButton(cSceneGroup.Group.Doll, false);
            cScrNavigation.ActivateFooterButton(cSceneGroup.Group.Gacha, false);
        }

        if (m_root != null) {
            // Each row view under the root is told to End; only active rows are found, and with no
            // rows the loop does nothing.
            cTrainingInfoView[] views = m_root.GetComponentsInChildren<cTrainingInfoView>();
            if (views != null) {
                foreach (cTrainingInfoView view in views) {
                    view.End();
                }
            }
        }
    }

    /// <summary>終了</summary>
    public override void ListenSceneShutdownWaitMessage(IWaitListener listener)
    {
        base.ListenSceneShutdownWaitMessage(listener);
    }

    /// <summary>終了</summary>
    public override void SceneEndNortifyMessage(IWaitListener listener)
    {
        base.SceneEndNortifyMessage(listener);
        // With the list cleared, a late row click reaching OutcomePrediction does nothing because
        // it checks for null first.
        m_button_list = null;

        cSceneLoader.SceneChangeContext ctxt = cSceneLoader.GetAutoSaveContext();
        // The training atlas is released only when leaving the Training group; moving between
        // training scenes keeps it loaded.
        if (ctxt.sceneFromGroup == cSceneGroup.Group.Training && ctxt.sceneCurrentGroup != cSceneGroup.Group.Training) {
            cAtlasManager.GetManager().DeleteTexture(cAtlasManager.eSceneType.Training);
        }
    }

    /// <summary>読み込んだ情報をListingし、セットする</summary>
    public System.Collections.IEnumerator Listing()
    {
        //カテゴリーを取得
        int category = (int)(SingletonFactory<cTemporaryStorage>.getInstance().Load("category"));

        //訓練情報を取得
        var MTL = cIDBAssessor<MstTrainingList>.Get(eIDBD.m_training);
        // Both flag lists are looked up by a training's manageNo: achieveList gates rare trainings
        // and level choice, and together with achieveUnlock decides the locked and notPurchased
        // states in CreateButtonInfo.
        var achieveList = cIDBAssessor<UserAchievementTrainingDataList>.Get(eIDBD.flags_training); 
        var achieveUnlock = cIDBAssessor<UserAchievementTrainingUnlockDataList>.Get(eIDBD.flags_training_unlock); 

        //DollParam
        GameObject root_obj = GameObject.Find(mGUIObjectNames[0]);
        cMenuDoll doll = cMenuDollManager.GetManager().GetMainDoll();
        string paramPath = mGUIObjectNames[0] + mDollParamPath;
        // Parameters are recalculated before the ranks are drawn, and the prediction is reset to
        // all zeros until a row is clicked.
        doll.ParamInfo.CalcParameters(null);
        base.SetDollParameterRanks(paramPath, doll.ParamInfo, true);
        base.SetDollParameterOutcomePrediction(paramPath, 0, 0, 0, 0, 0);

        //Tableの情報Set (訓練部分)
        cScrollInfoView infoView = cGameObjectUtl.FindInChildren(root_obj, "Scroll View").GetComponent<cScrollInfoView>();
        // The scroll component is added when missing, and the list is emptied before rows are
        // added again.
        if (infoView == null)
            infoView = cGameObjectUtl.FindInChildren(root_obj, "Scroll View").AddComponent<cScrollInfoView>();
        infoView.DeleteScrollObjectAll();

        m_button_list = new List<MstTraining>();
        var enhance_group = new Dictionary<uint, Dictionary<uint, uint>>();
        var enhance_sorted = new Dictionary<uint, List<Enhance>>();
        foreach(MstTraining training in MTL)  {
            var trainingData = cDataContainerUtl.LoadData<cTrainingData>((int)training.id); 
            // The order number comes from the training's cTrainingData, or 0 when none loads,
            // which sorts such trainings ahead of any with positive order numbers.
            training.OrderNo = (trainingData == null) ? 0 : trainingData.OrderNo;
            m_button_list.Add(training);

            // 強化の場合の処理
            if (training.groupId != 0 && training.IsEnhance()) {

                // Every enhancement level, visible or not, is recorded: enhance_group marks which
                // levels exist per group (the value 1 is only a marker) and enhance_sorted
                // collects one Enhance per level.
                uint group_id = training.groupId;
                if (!enhance_group.ContainsKey(group_id)) {
                    enhance_group[group_id] = new Dictionary<uint, uint>();
                    enhance_sorted[group_id] = new List<Enhance>();
                }

                Enhance enhance = new Enhance();
                enhance.id = training.id;
                enhance.manage_no = training.manageNo;
                enhance.group_id = training.groupId;
                enhance.level = training.level;
                enhance.next_level = training.level + 1;
                enhance.has_next = false;
                // Level 1 always counts as raised and unlockable; higher levels need their
                // manageNo flag in the unlock list and the achievement list respectively.
                enhance.isRaised = (training.level == 1) ? true : achieveUnlock.CheckFlag((int)training.manageNo);
                enhance.can_unlock = (training.level == 1) ? true : achieveList.CheckFlag((int)training.manageNo);

                enhance_group[group_id][training.level] = 1;
                enhance_sorted[group_id].Add(enhance);
            }
        }

        //群毎の未取得レベルと、存在するレベルを調べる
        var enhance_list = new Dictionary<uint, Enhance>();
        // Each group is sorted highest level first and the first level with both flags set is
        // chosen. Example: levels 1, 2, 3 with both flags on 2 but not on 3 give order 3, 2, 1; 3
        // fails, 2 is chosen and has_next is true because level 3 exists. A group with no
        // qualifying level gets no entry, and its trainings then pass through CreateButtonInfo as
        // ordinary rows.
        foreach(var group in enhance_sorted)  {
            group.Value.Sort(delegate(Enhance x, Enhance y) {
                return (int)(y.level - x.level);
            });
            foreach(Enhance enhance in group.Value) {
                if (enhance.isRaised && enhance.can_unlock) {
                    enhance.has_next = enhance_group[group.Key].ContainsKey(enhance.next_level);
                    enhance_list[group.Key] = enhance;
                    break;
                }
            }
        }

        // リストをソートする
        m_button_list.Sort(delegate(MstTraining x, MstTraining y) {
            // Ascending by OrderNo; List.Sort is not stable, so trainings with equal order numbers
            // have no guaranteed relative order.
            return x.OrderNo - y.OrderNo;
        });

        //表示対象のみ調教情報を表示する (強化は見えないだけ)
        cGameTurnInfo gameTurn = new cGameTurnInfo(cUserDataManager.GetManager().GetGameDateTimeInfoNowTurn());
        cDollTurnInfo dollTurn = doll.ParamInfo.TurnInfo;
        bool is_tutorial = cTutorial.Instance.CloseLockTraining();
        foreach(var training in m_button_list)
        {
            // Only trainings of the chosen category that are open at this turn are considered, and
            // rare ones also need their achievement flag.
            if (training.category == category && training.IsOpening(gameTurn, dollTurn))
            {
                if (training.IsRare() && !achieveList.CheckFlag((int)training.manageNo)) {
                    continue;
                }

                // A row of an enhancement group gets the group's chosen Enhance; CreateButtonInfo
                // returns null for the group's other levels and for hidden rows.
                Enhance enhance = (enhance_list.ContainsKey(training.groupId)) ? enhance_list[training.groupId] : null;
                ButtonInfo button_info = CreateButtonInfo(enhance, training, achieveList, achieveUnlock, is_tutorial);
                if (button_info == null) {
                    continue;
                }

                GameObject buttonObj = cInfoViewButtonCreator.GetCreator().CreateButtonTraining(null, training.IsRare());
				if (buttonObj != null) {
	                SetTrainingInfoView(buttonObj, button_info, training, achieveList, doll);
	                // Links the row's drag handler to the list so that dragging a row scrolls the
	                // whole list.
	                SetRowParentObject(infoView.gameObject, buttonObj);
				}

                // Rows are added, repositioned and the view reset once per row before waiting a
                // frame, so the list fills in over several frames.
                infoView.AddScrollObject(buttonObj, false);
                infoView.RePositionExe();
                infoView.InitScrollViewPosion();
                yield return null;
            }
        }
        // Runs once more after the loop, which also covers a category where no row was added.
        infoView.InitScrollViewPosion();
        yield break;
    }

    /// <summary>
    /// Per-level record for one enhancement training: next_level (level + 1) drives the has_next
    /// lookup, and isRaised and can_unlock must both be true for the level to become its group's
    /// visible row.
    /// </summary>
    class Enhance
    {
        public uint id;
        public uint manage_no;
        public uint group_id;
        public uint level;
        public uint next_level; 
        public bool isRaised;
        public bool can_unlock; 
        public bool has_next;
    }

    /// <summary>
    /// Result of CreateButtonInfo copied onto the row view; next_level and group_id are set only
    /// for enhanceable rows and stay 0 otherwise.
    /// </summary>
    class ButtonInfo
    {
        public uint training_id;
        public uint next_level;
        public uint group_id;
        public bool tutorial_not_level_up;
        public cTrainingInfoView.LockedStatus locked_status;
    }

    /// <summary>鍵状態</summary>
    public enum LockedStatus
    {
        unlocked = 0,
        locked = 1,
        notPurchased = 2,
        enhanceable = 3,
        maxLevel = 4,
    }

    /// <summary>
    /// Points the row's UIDragScrollView at the list's UIScrollView; nothing changes when either
    /// component is missing.
    /// </summary>
    private void SetRowParentObject(GameObject parent,GameObject rowObject)
    {
        UIDragScrollView drag_scroll_view = rowObject.GetComponent<UIDragScrollView>();
        UIScrollView scroll_view = parent.GetComponent<UIScrollView>();
        if( (scroll_view != null) && (drag_scroll_view != null) )
        {
            drag_scroll_view.scrollView = scroll_view;
        }
    }

    /// <summary>
    /// 訓練情報からボタン設定情報を作成する
    /// </summary>
    /// <param name="enhance"></param>
    /// <param name="training"></param>
    /// <param name="training_flag"></param>
    /// <param name="training_unlock_flag"></param>
    /// <param name="is_tutorial"></param>
    private ButtonInfo CreateButtonInfo(Enhance enhance, MstTraining training, UserAchievementTrainingDataList training_flag, UserAchievementTrainingUnlockDataList training_unlock_flag, bool is_tutorial)
    {
        ButtonInfo info = new ButtonInfo();
        // Starts unlocked; the enhancement step may change it, and the unlock check below runs
        // afterwards and can overwrite that result.
        info.locked_status = cTrainingInfoView.LockedStatus.unlocked;

        // 強化の場合
        if (training.groupId != 0 && training.IsEnhance() && enhance != null) {

            // どの強化のランクを表示するのか
            if (enhance.id == training.id) {
                // Only the group's chosen level gets a row. With no higher level it shows
                // maxLevel; otherwise enhanceable with the target level and group, unless the
                // tutorial forbids levelling up, in which case it stays unlocked with
                // tutorial_not_level_up set.
                if (!enhance.has_next) {
                    info.locked_status = cTrainingInfoView.LockedStatus.maxLevel; // MAX
                }
                else if (!cTutorial.Instance.IsNotLevelUp()) {
                    info.locked_status = cTrainingInfoView.LockedStatus.enhanceable; // 強化
                    info.next_level = training.level + 1;
                    info.group_id = training.groupId;
                }
                else {
                    info.tutorial_not_level_up = true;
                }
            }
            else {
                // Any other level of the same group is hidden.
                return null; //非表示
            }
        }

        //解放条件のチェック
        if (training.IsUnlock())
        {
            // For trainings with an unlock condition: both flags set keeps the current status,
            // achievement without unlock flag gives notPurchased, and no achievement flag gives
            // locked.
            if (training_flag.CheckFlag((int)training.manageNo))
            {
                if (!training_unlock_flag.CheckFlag((int)training.manageNo)) {
                   info.locked_status = cTrainingInfoView.LockedStatus.notPurchased; //表示する鍵状態が変わる 
                }
            }
            else 
            {				
                info.locked_status = cTrainingInfoView.LockedStatus.locked; //表示のみ 
            }
        }

		//ソワレを教えるチュートリアル
		bool draw = (training.id != 1) && (!(is_tutorial && info.locked_status == cTrainingInfoView.LockedStatus.locked));
		// Training id 1 is never listed, and while CloseLockTraining reports true, locked rows are
		// hidden as well.
		if (!draw) {
			return null; //非表示
		}

        return info;
    }


    private void SetTrainingInfoView(GameObject buttonObj, ButtonInfo info, MstTraining training, UserAchievementTrainingDataList achieveList, cMenuDoll doll)
    {
        // Nothing is set when the row lacks a cTrainingInfoView or the training has no
        // cTrainingData.
        cTrainingInfoView infoView = buttonObj.GetComponent<cTrainingInfoView>();
        if (infoView != null)
        {
            cTrainingData trainingData = cDataContainerUtl.LoadData<cTrainingData>((int)training.id);
            if (trainingData != null)
            {
                infoView.locked_status = info.locked_status;
                infoView.next_level = info.next_level;
                infoView.group_id = info.group_id;
                infoView.tutorial_not_level_up = info.tutorial_not_level_up;
                infoView.training_id = training.id;
                infoView.training_cost = training.consumeContainer.getCoinQty();
                // Clicking the row calls OutcomePrediction with this training's id.
                infoView.OnClickCallback = OutcomePrediction;
                infoView.SetInfoView(training, trainingData, achieveList, doll);
            }
        }
    }

    /// <summary>ボタンをクリックした時の処理</summary>
    private void OutcomePrediction(uint training_id)
    {
        if (m_button_list != null) {
            // The id is looked up among the listed trainings, so a click after the list is
            // cleared, or an id not found there, changes nothing.
            var training = m_button_list.Find(x => x.id == training_id);
            if (training != null) {
                string param_path = mGUIObjectNames[0] + mDollParamPath;

                // Predicted gains start from the training's base effects and add the aptitude
                // bonus for this training and the main doll when one exists; example: base power
                // 10 with a bonus of 3 shows 13.
                int p = training.effectStruct.Power;
                int s = training.effectStruct.Speed;
                int t = training.effectStruct.Technique;
                int st = training.effectStruct.Stamina;
                int m = training.effectStruct.Mental;

                // 適性を反映
                MstGoodTrainingList mGoodtList = SingletonBehaviour<IDBManager>.Instance[eIDBD.m_good_training] as MstGoodTrainingList;
                MstGoodTraining good = mGoodtList.GetGoodTraining(training.id, cDollUtl.GetMainDoll().DollData.dollId);
                if (good != null) {
                    p += (int)good.power;
                    s += (int)good.speed;
                    t += (int)good.technic;
                    st += (int)good.stamina;
                    m += (int)good.mental;
                }
                SetDollParameterOutcomePrediction(param_path, p, s, t, st, m);
            }
        }
    }

    /// <summary>パネルオブジェクトを取得する</summary>
    /// <returns></returns>
    private GameObject GetPanelView()
    {
        GameObject mRoot = GameObject.Find(mGUIObjectNames[0]);
        GameObject scrollView = cGameObjectUtl.FindInChildren(mRoot, "Scroll View");
        GameObject mDollWindowObj = cGameObjectUtl.FindInChildren(scrollView, "Sprite(doll_image02)");
        // Returns the doll image sprite under the scroll view, or null when it is not found.
        if (mDollWindowObj == null)
        {
            return null;
        }
        return mDollWindowObj;
    }

    // ScreenScene

    /// <summary>起動</summary>
    protected override void OnStartScene(System.Object parameter)
    {
        // The back button is switched off while this scene is shown.
        cScrBackButton button = gameObject.GetComponent<cScrBackButton>();
        if (button != null)
            button.BackOff = true;
    }

    /// <summary>終了</summary>
    protected override void OnEndScene(System.Object parameter)
    {
        // Back is re-enabled only when the end parameter is null or empty; a parameter that is not
        // a string makes the cast throw.
        string Context = (string)parameter;
        cScrBackButton button = gameObject.GetComponent<cScrBackButton>();
        if ((button != null) && string.IsNullOrEmpty(Context))
            button.BackOff = false;
    }
}
