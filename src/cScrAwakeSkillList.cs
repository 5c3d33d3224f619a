/*
 * Shows the main doll's awake skills in a scroll list and displays the clicked skill's description
 * and type name. It closes back to the mission scene group when the OK button or the back key is
 * pressed. At start notification Init builds a PossessionSkillList of awake skills. It shows a
 * "none" message when the list is empty, fills the scroll view with one button per skill whose
 * data loads, and clears the description labels. A button click moves the "Select" highlight to
 * that button and shows its skill. Every UI lookup is a path under the first entry of
 * mGUIObjectNames.
 */
using UnityEngine;
using System.Collections.Generic;
using GameSys.Data.IDB.Impl;

public class cScrAwakeSkillList : cScene
{
	//-----------------------------------
	// メンバー変数(Field)
	//-----------------------------------
	private cScene.cButtonEvent[] mButtonList = new cButtonEvent[]{
		new cButtonEvent("Anchor(center)/center_scale/cmn_button07(ok)", "OnClickDecideButton"),
	};

	//-----------------------------------
	// シーン共通(Scene)
	//-----------------------------------
	// シーン先読み時
	public override void ListenPreloadSceneWaitMessage(IWaitListener listener){
		base.ListenPreloadSceneWaitMessage(listener);

	}
	
	// シーン起動時
	public override void	ListenSceneBootPhaseWaitMessage(IWaitListener listener){
		base.ListenSceneBootPhaseWaitMessage(listener);

		// The root is only set up when at least one GUI object name exists; later methods index
		// mGUIObjectNames[0] directly.
		if(mGUIObjectNames != null && mGUIObjectNames.Length > 0)
		{
			InitRoot(mGUIObjectNames[0]);
		}

		// ドールバトン
		cScrNavigation.SetFooterSelectButton(cSceneGroup.Group.Doll);

	}

	// シーン入場時
	public override void	ListenSceneStartingWaitMessage(IWaitListener listener){
		base.ListenSceneStartingWaitMessage(listener);
	}
	
	// シーン開始通知
	public override void	SceneStartNortifyMessage(IWaitListener listener){
		base.SceneStartNortifyMessage(listener);

		// Init runs before the OK button is wired, so the list and labels are filled first.
		Init();

		// このシーンのUIについて
		foreach(cScene.cButtonEvent button in mButtonList){
		// Button paths are relative to the scene root, for example the root name followed by
		// "/Anchor(center)/center_scale/cmn_button07(ok)".
		cButtonUtl.AddButtonEvent(mGUIObjectNames[0]+"/"+button.buttonName, this, button.methodName);
		}

	}

	// シーン退場
	public override void	ListenSceneEndingWaitMessage(IWaitListener listener){
		base.ListenSceneEndingWaitMessage(listener);
	}

	// シーン破棄
	public override void	ListenSceneShutdownWaitMessage(IWaitListener listener){
		base.ListenSceneShutdownWaitMessage(listener);
	}
	
	// シーン終了通知
	public override void	SceneEndNortifyMessage(IWaitListener listener){
		base.SceneEndNortifyMessage(listener);
	}

	protected override void SceneUpdate ()
	{
		base.SceneUpdate ();
	}

	//-----------------------------------
	// 独自処理(Manager)
	//-----------------------------------
	private void Init()
	{
		PossessionSkillList skillList = new PossessionSkillList(cMenuDollManager.GetManager().GetMainDoll().ParamInfo, PossessionSkillList.eSkillType.Awake);
		// The "no awake skills" message depends on the possession list count, not on how many
		// skill entries actually load.
		bool isNotExists = (skillList.Count <= 0);

		GameObject setMessageObject = FindUIObject(mGUIObjectNames[0] + "/Anchor(center)/center_scale/cmn_window01/Incentive/NotExistsAwakeSkillMessage");
		setMessageObject.SetActive(isNotExists);
		if (isNotExists)
		{
			UILabel label = setMessageObject.GetComponentInChildren<UILabel>();
			if (label != null)
			{
				label.text = cText.get("guide_text.AwakeSkillList");
			}
		}
		SetSkillButton(skillList);
		// Passing null clears both the description and the skill type labels to empty strings
		// until a skill is picked.
		ViewSkillDescription(null);
	}

	private void SetSkillButton(PossessionSkillList skillList)
	{
		var infoView = GetScrollInfoView();
		// Without the scroll view object the list is left as it was.
		if (infoView == null)
		{
			return;
		}

		// 設定されているスキルボタンを全て削除
		infoView.DeleteScrollObjectAll();

		// クリック時の処理も登録する
		List<cSkillData> skills = MakeSkillDataList(skillList);
		// OnClickSkillButton is handed over as the click handler for each created button.
		infoView.SetInfoView(cSkillScrollInfoView.eType.PassiveButton, skills, OnClickSkillButton);
	}

	private List<cSkillData> MakeSkillDataList(PossessionSkillList list)
	{
		var result = new List<cSkillData>();
		foreach (PossessionSkill skill in list)
		{
			// Skills whose data cannot be loaded for their id and level are skipped, so the list
			// can be shorter than the possession list.
			cSkillData skillData = cDataContainerUtl.LoadData<cSkillData>(skill.Id, skill.Level);
			if (skillData == null)
			{
				continue;
			}
			result.Add(skillData);
		}
		return result;
	}

	private void OnClickSkillButton()
	{
		SoundController.Instance.PlaySfx(SoundController.SfxSituation.Decide, false);

		// NGUI's UIButton.current is the button whose click is being handled; when the handler
		// runs outside a click it is null and nothing happens.
		UIButton button = UIButton.current;
		if (button == null)
		{
			return;
		}

		// If the clicked button has no cSkillInfoView, UpdateSkillView returns at once.
		UpdateSkillView(button.GetComponent<cSkillInfoView>());
	}

	private void  ViewSkillDescription(cSkillData skill)
	{
		GameObject root = FindUIObject(mGUIObjectNames[0]);
		if(root == null)
		{
			return;
		}


		// スキルの説明セット
		string description = (skill != null) ? skill.Description : string.Empty;
		GameObject setMessageObject = cGameObjectUtl.FindInChildren(root,"cmn_font(Description)");
		cNguiUtl.SetLabel(setMessageObject, description);

		// スキルのタイプ名文字列セット
		string skillTypeName = GetSkillTypeName(skill);
		GameObject setSkillMessageObject = cGameObjectUtl.FindInChildren(root,"cmn_font(SkillTypeName)");
		cNguiUtl.SetLabel(setSkillMessageObject, skillTypeName);

	}

	private string GetSkillTypeName(cSkillData skill)
	{
		if (skill == null)
		{
			return string.Empty;
		}
		MstSkillList mstSkill = cIDBAssessor<MstSkillList>.Get(GameSys.Data.IDB.eIDBD.m_skill);
		// The master skill table is keyed by "id.level"; skill 12 at level 3 looks up "12.3".
		MstSkill skillData = mstSkill[skill.SkillId + "." + skill.SkillLevel];
		if (skillData == null)
		{
			return string.Empty;
		}

		var paramList = skillData.TypeList;
		return paramList.GetTypeName();
	}

	private void UpdateSkillView(cSkillInfoView view)
	{
		if (view == null)
		{
			return;
		}
		var infoView = GetScrollInfoView();
		var list = infoView.GetScrollObjectAll();
		// Every "Select" child is turned off first and then only the clicked one is turned on, so
		// exactly one highlight remains.
		list.ForEach(obj => TransformUtl.SetActiveChild(obj.transform, "Select", false));
		TransformUtl.SetActiveChild(view.transform, "Select", true);

		ViewSkillDescription(view.GetData());
	}

	private cSkillScrollInfoView GetScrollInfoView()
	{
		GameObject scrollObject = FindUIObject(mGUIObjectNames[0] + "/Anchor(center)/center_scale/cmn_window01/Incentive/Scroll View");
		if (scrollObject == null)
		{
			return null;
		}
		// Each caller reaches the scroll view's cSkillScrollInfoView through
		// cGameObjectUtl.AddComponentOnce rather than a cached field.
		return cGameObjectUtl.AddComponentOnce<cSkillScrollInfoView>(scrollObject);
	}

	// 確定ボタン
	void	OnClickDecideButton(){
		EndScene();
	}

	//-----------------------------------
	// シーン切り替え(SceneSwitch)
	//-----------------------------------
	private void EndScene()
	{
		// Ends this scene into the Mission group, naming "AwakeSkillList" and the callback
		// "OnEndScene".
		cSceneLoader.GetMan ().EndScene (cSceneGroup.Group.Mission,"AwakeSkillList","OnEndScene", "");
	}

	//------------------------------------
	// ImageScene バックキー処理
	//------------------------------------	
	protected override void OnBackButton()
	{
		// The back key is only handled in the Main state once the root exists.
		if(m_state == eState.Main && m_root != null)
		{
			TweenScale[] scales = m_root.GetComponentsInChildren<TweenScale>();
			if (scales != null)
			{
				foreach (TweenScale sc in scales)
				{
					if (sc.enabled == true)
					{
						// An enabled TweenScale anywhere under the root counts as an animation in
						// progress, and the back key is ignored.
						return;
					}
				}
			}

			cButtonExpand button = m_root.GetComponentInChildren<cButtonExpand>();
			if (button != null)
			{
				button.SendMessage ("PlaySE");
			}
			// Goes through OnClickDecideButton by message, so the back key closes the scene the
			// same way the OK button does.
			SendMessage ("OnClickDecideButton");
		}
	}
}
