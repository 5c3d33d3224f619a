/*
 * Lets the player pick one passive skill for a single slot from the main doll's inherit skills,
 * then hands the choice back through a callback. The request arrives as a SelectInfo that another
 * scene leaves in temporary storage. Init reads it, starts DstSkillKey as the slot's current skill
 * and fills the scroll view. Each tap on a skill changes DstSkillKey once CanSelectSkill has
 * checked the slot limits, and UpdateSkillView redraws the highlight, the greyed state and the
 * description. Decide passes the slot's original key and DstSkillKey to DecideCallback; decide,
 * cancel and back all close the scene through EndScene.
 */
using System;
using System.Collections.Generic;
using EvviNix.Game.Const;
using Common.Game.Const;
using GameSys.Data.IDB.Impl;
using Skill;
using UnityEngine;

public class cScrCustomizeSkillSelect : cScene {
	private const Int32 DISPLAY_NUM = 10;

	/// <summary>
	/// Skills the doll owns, filled once in Init; only the passive ones are shown in the list.
	/// </summary>
	private PossessionSkillList PossessionSkills;

	private Int32 CurrentPage;

	/// <summary>
	/// Pending choice for the slot; null means the slot is to be left empty. It starts as the
	/// slot's current skill and reaches the caller only when decide is pressed.
	/// </summary>
	private cSkillKey DstSkillKey;

	/// <summary>
	/// Request read from temporary storage in Init: the slot's current key, the keys of all filled
	/// slots, the scenario limit and the decide callback.
	/// </summary>
	private SelectInfo SelectingSkillInfo;

	/// <summary>
	/// Scene the skill list returns to, captured at boot; Init uses it to tell whether this
	/// selection was opened from a race page.
	/// </summary>
	private cChangeScene BackSceneName;

	/// <summary>
	/// Paths are relative to the root object, and the method names are bound by name in
	/// SceneStartNortifyMessage, so renaming a handler unhooks its button.
	/// </summary>
	cButtonEvent[] mButtonList = new cButtonEvent[]
	{
		new cButtonEvent( "Anchor(center)/center_scale/cmn_button07(ok)", "OnClickDecideButton")
,		new cButtonEvent( "Anchor(center)/center_scale/cmn_button07(cancel)", "OnClickCancelButton")
	};

	public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
	{
		base.ListenSceneBootPhaseWaitMessage(listener);
		if ((mGUIObjectNames != null) && (0 < mGUIObjectNames.Length))
		{
			InitRoot(mGUIObjectNames[0]);
		}
		// Reads the return target from the back button of the CustomSkillList scene, so that scene
		// must already be loaded in the Mission group when this scene boots.
		cScrBackButton cScrBackButton = cSceneLoader.GetMan().GetSceneObject(cSceneGroup.Group.Mission, "CustomSkillList").GetComponent<cScrBackButton>();
		BackSceneName = cScrBackButton.mBackScene;
	}

	public override void ListenSceneStartingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneStartingWaitMessage(listener);
		// The footer select button is moved to the Doll group only when the skill list is in page
		// mode 0.
		if ((cScrCustomizeSkillList.PageMode == 0))
		{
			cScrNavigation.SetFooterSelectButton(cSceneGroup.Group.Doll);
		}
	}

	public override void SceneStartNortifyMessage(IWaitListener listener)
	{
		base.SceneStartNortifyMessage(listener);
		// Init runs before the buttons are wired, so SelectInfo and the list are in place before
		// any click can arrive.
		Init();
		foreach (cButtonEvent be in mButtonList)
		{
			cButtonUtl.AddButtonEvent(mGUIObjectNames[0] + "/" + be.buttonName, this, be.methodName);
		}
	}

	public override void ListenSceneEndingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneEndingWaitMessage(listener);
	}

	public override void ListenSceneShutdownWaitMessage(IWaitListener listener)
	{
		base.ListenSceneShutdownWaitMessage(listener);
	}

	public override void SceneEndNortifyMessage(IWaitListener listener)
	{
		base.SceneEndNortifyMessage(listener);
	}

	private void Init()
	{
		// The cast yields null if storage holds some other type, and the next line reads from the
		// result, so the opening scene must store a SelectInfo first.
		SelectingSkillInfo = SingletonFactory<cTemporaryStorage>.getInstance(false).Load(eTemporaryStorage.CUSTOM_SKILL_SELECT_INFO) as Skill.SelectInfo;
		DstSkillKey = SelectingSkillInfo.SelectSkillKey;
		CurrentPage = 0;
		cMenuDoll mainDoll = cDollUtl.GetMainDoll();
		cMissionInfoCache cMissionInfoCache = cMissionManager.LoadMissionCache();
		// The competition snapshot's inherit skills are listed only when all three hold: the scene
		// was opened from a Mission-group page, the mission is of kind Compe, and CheckUseAlbum
		// passes. Otherwise the doll's own inherit skills are listed.
		if ((!IsRacePage(BackSceneName)) || (cMissionInfoCache.MissionType != eMissionKind.Compe) || (!cMissionInfoCache.CheckUseAlbum()))
		{
			PossessionSkills = cCustomSkillUtl.GetPossessionSkillList(mainDoll.ParamInfo, PossessionSkillList.eSkillType.Inherit);
		}
		else
		{
			PossessionSkills = cCustomSkillUtl.GetPossessionSkillList((Dictionary<string, cSkillKey>)null, cCompeUtl.GetStoredSnapshot(mainDoll.ParamInfo.DollPid).dollDetail.GetInheritSkillList());
		}
		SetPossessionSkillListButton(CurrentPage);
		// With no possessed skills, the Info panel shows the guide text in place of the list;
		// otherwise the panel is hidden.
		Boolean flag = PossessionSkills.Count <= 0;
		GameObject gameObject = FindUIObject(mGUIObjectNames[0] + "/Anchor(center)/center_scale/Info");
		gameObject.SetActive(flag);
		if (flag)
		{
			UILabel componentInChildren = gameObject.GetComponentInChildren<UILabel>();
			if (componentInChildren != null)
			{
				componentInChildren.text = cText.get("guide_text.CustomSkillList");
			}
		}
	}

	/// <summary>
	/// Rebuilds the scroll list from scratch. It clears the old entries, hooks up the page label
	/// and fills the list with passive skills wired to OnClickSkillButton. Once filled, it resets
	/// the scroll position and highlights DstSkillKey.
	/// </summary>
	private void SetPossessionSkillListButton(Int32 page)
	{
		cSkillScrollInfoView scrollInfoView = GetScrollInfoView();
		if (scrollInfoView == null)
		{
			return;
		}
		scrollInfoView.DeleteScrollObjectAll(false);
		GameObject gameObject = FindUIObject(mGUIObjectNames[0] + "/Anchor(center)/center_scale/cmn_window01/line01/cmn_font(page)");
		UILabel uILabel = gameObject.GetComponent<UILabel>();
		scrollInfoView.PageLabel = uILabel;
		List<cSkillData> list = MakePossessionSkillDataList(page);
		scrollInfoView.SetInfoView(cSkillScrollInfoView.eType.PassiveButton, list, new EventDelegate.Callback(OnClickSkillButton), delegate
		{
			scrollInfoView.InitScrollViewPosion();
			UpdateSkillView(DstSkillKey);
		});
	}

	/// <summary>
	/// Loads each possessed skill's data record by id and level. Records that fail to load or are
	/// not passive are dropped, so the result can be shorter than PossessionSkills.
	/// </summary>
	private List<cSkillData> MakePossessionSkillDataList(Int32 page)
	{
		List<cSkillData> list = new List<cSkillData>();
		foreach (PossessionSkill possessionSkill in PossessionSkills)
		{
			cSkillData cSkillData = cDataContainerUtl.LoadData<cSkillData>(new object[]
			{
				possessionSkill.Id,
				possessionSkill.Level
			});
			if ((!(cSkillData == null)) && (cSkillData.SkillType.Equals(eSkillType.Passive)))
			{
				list.Add(cSkillData);
			}
		}
		return list;
	}

	private cSkillScrollInfoView GetScrollInfoView()
	{
		GameObject gameObject = base.FindUIObject(mGUIObjectNames[0] + "/Anchor(center)/center_scale/cmn_window01/Incentive/Scroll View");
		if (gameObject == null)
		{
			return null;
		}
		// AddComponentOnce keeps repeated calls on one cSkillScrollInfoView instead of stacking
		// new components.
		return cGameObjectUtl.AddComponentOnce<cSkillScrollInfoView>(gameObject);
	}

	private void OnClickDecideButton()
	{
		// SelectSkillKey is the slot's skill as it was when the screen opened. DstSkillKey is the
		// new choice and is null when the player cleared the slot.
		if (SelectingSkillInfo.DecideCallback != null)
		{
			SelectingSkillInfo.DecideCallback(SelectingSkillInfo.SelectSkillKey, DstSkillKey);
		}
		EndScene();
	}

	private void OnClickCancelButton()
	{
		EndScene();
	}

	private void EndScene()
	{
		// Ends this scene in the Mission group, then sends a back-key message to the Doll group.
		cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Mission, "CustomSkillSelect", "OnEndScene", string.Empty, false);
		cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Doll, true, string.Empty);
	}

	/// <summary>
	/// Handles a tap on a skill entry. Tapping the skill already chosen clears the choice. Tapping
	/// one that CanSelectSkill rejects only shows its description and leaves the choice unchanged.
	/// Any other tap makes that skill the choice, and the view is then redrawn.
	/// </summary>
	private void OnClickSkillButton()
	{
		SoundController.Instance.PlaySfx(SoundController.SfxSituation.Decide, false);
		// UIButton.current is the button that fired this callback; without it there is no entry to
		// read data from.
		UIButton uIButton = UIButton.current;
		if (uIButton == null)
		{
			return;
		}
		cSkillData data = uIButton.GetComponent<cSkillInfoView>().GetData();
		cSkillKey skillKey = new cSkillKey
		{
			id = data.SkillId,
			lv = ((UInt32)data.SkillLevel)
		}
		;
		// A match needs both id and level, so the same skill at another level counts as a
		// different choice.
		if ((DstSkillKey != null) && (DstSkillKey.id.Equals(skillKey.id)) && (DstSkillKey.lv == skillKey.lv))
		{
			DstSkillKey = null;
		}
		else
		{
			if (!CanSelectSkill(data))
			{
				ViewSkillDescription(data);
				return;
			}
			DstSkillKey = skillKey;
		}
		UpdateSkillView(DstSkillKey);
	}

	/// <summary>
	/// Fills the description and skill-type labels under the root; a null skill blanks both labels.
	/// </summary>
	private void ViewSkillDescription(cSkillData skill)
	{
		GameObject gameObject = FindUIObject(mGUIObjectNames[0]);
		if (gameObject == null)
		{
			return;
		}
		String text = (!(skill != null)) ? string.Empty : skill.Description;
		GameObject gameObject2 = cGameObjectUtl.FindInChildren(gameObject, "cmn_font(Description)");
		cNguiUtl.SetLabel(gameObject2, text);
		String skillTypeName = GetSkillTypeName(skill);
		GameObject gameObject3 = cGameObjectUtl.FindInChildren(gameObject, "cmn_font(SkillTypeName)");
		cNguiUtl.SetLabel(gameObject3, skillTypeName);
	}

	private String GetSkillTypeName(cSkillData skill)
	{
		if (skill == null)
		{
			return string.Empty;
		}
		MstSkillList db = cIDBAssessor<MstSkillList>.Get(GameSys.Data.IDB.eIDBD.m_skill);
		// The master table is keyed by id and level joined with a dot, so skill 120 at level 3 is
		// looked up as "120.3".
		MstSkill mstSkill = db[skill.SkillId + "." + skill.SkillLevel];
		if (mstSkill == null)
		{
			return string.Empty;
		}
		ParameterTypeList typeList = mstSkill.TypeList;
		return typeList.GetTypeName();
	}

	/// <summary>
	/// Shows the description of select, then walks every entry in the scroll view. An entry's
	/// Select marker turns on only when its id and level match select. Its SelectedColor overlay
	/// turns on when CanSelectSkill rejects that skill.
	/// </summary>
	private void UpdateSkillView(cSkillKey select)
	{
		if (select != null)
		{
			cSkillData data = cDataContainerUtl.LoadData<cSkillData>(new object[]
			{
				select.id,
				select.lv
			});
			ViewSkillDescription(data);
		}
		else
		{
			ViewSkillDescription(null);
		}
		List<cSkillData> list = new List<cSkillData>();
		foreach (cSkillKey key in SelectingSkillInfo.SkillList)
		{
			cSkillData cSkillData = cDataContainerUtl.LoadData<cSkillData>(new object[]
			{
				key.id,
				key.lv
			});
			if (!(cSkillData == null))
			{
				list.Add(cSkillData);
			}
		}
		cSkillScrollInfoView scrollInfoView = GetScrollInfoView();
		scrollInfoView.GetScrollObjectAll().ForEach(delegate(GameObject obj)
		{
			cSkillData data2 = obj.GetComponent<cSkillInfoView>().GetData();
			// The key's unsigned level is widened to Int64 before it is compared with the data's
			// level.
			Boolean activeValue = select != null && data2.SkillId.Equals(select.id) && data2.SkillLevel == (Int64)((UInt64)select.lv);
			TransformUtl.SetActiveChild(obj.transform, "Select", activeValue);
			SetSkillButtonColor(obj, data2);
		});
	}

	private void SetSkillButtonColor(GameObject objButton, cSkillData targetSkillData)
	{
		GameObject gameObject = base.FindUIObject(objButton, "SelectedColor");
		if (gameObject != null)
		{
			gameObject.SetActive(!CanSelectSkill(targetSkillData));
		}
	}

	private Boolean IsExistsOtherSkillColumn(cSkillData targetSkillData)
	{
		Boolean result = false;
		foreach (cSkillKey cSkillKey in SelectingSkillInfo.SkillList)
		{
			if (targetSkillData.SkillId.Equals(cSkillKey.id))
			{
				if (targetSkillData.SkillLevel == (Int64)((UInt64)cSkillKey.lv))
				{
					if (SelectingSkillInfo.SelectSkillKey == null || !targetSkillData.SkillId.Equals(SelectingSkillInfo.SelectSkillKey.id) || targetSkillData.SkillLevel != (Int64)((UInt64)SelectingSkillInfo.SelectSkillKey.lv))
					{
						result = true;
						break;
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Decides whether target may go into the slot, treating the slot's current skill as replaced.
	/// A skill that already sits in a filled slot is allowed only if it is this slot's own skill.
	/// Otherwise, count the filled slots, take off one if this slot is occupied and add one for the
	/// target; the total must not exceed 6. With 6 filled and this slot occupied, 6-1+1=6 passes;
	/// with 6 filled and this slot empty, the total is 7 and fails.
	/// </summary>
	private Boolean CanSelectSkill(cSkillData target)
	{
		List<cSkillData> list = new List<cSkillData>();
		// Keys whose data cannot be loaded are left out, so they count toward neither limit.
		foreach (cSkillKey key in SelectingSkillInfo.SkillList)
		{
			cSkillData cSkillData = cDataContainerUtl.LoadData<cSkillData>(new object[]
			{
				key.id,
				key.lv
			});
			if (!(cSkillData == null))
			{
				list.Add(cSkillData);
			}
		}
		cSkillKey selectSkillKey = SelectingSkillInfo.SelectSkillKey;
		Boolean selected = selectSkillKey != null && selectSkillKey.id.Equals(target.SkillId) && (Int64)((UInt64)selectSkillKey.lv) == target.SkillLevel;
		Boolean flag = list.Exists(delegate(cSkillData v)
		{
			if (v.SkillId.Equals(target.SkillId))
			{
				return v.SkillLevel == target.SkillLevel;
			}
			return false;
		});
		if (flag)
		{
			return selected;
		}
		Int32 num = list.Count;
		if (selectSkillKey != null)
		{
			num--;
		}
		if (target != null)
		{
			num++;
		}
		if (6 < num)
		{
			return false;
		}
		// A negative ScenarioMax turns this second limit off, and the limit applies only when
		// target has a positive YarisugiId. Filled-slot skills with a positive YarisugiId are
		// counted, leaving out the slot's own skill if it is one. The target is rejected once that
		// count reaches ScenarioMax. With ScenarioMax 2 and two such skills, one of them in this
		// slot, the count is 1 and the target passes.
		Int32 scenarioMax = SelectingSkillInfo.ScenarioMax;
		if (0 <= scenarioMax && target != null && 0 < target.YarisugiId)
		{
			Int32 num2 = 0;
			foreach (cSkillData cSkillData2 in list)
			{
				if (0 < cSkillData2.YarisugiId)
				{
					num2++;
				}
			}
			if (selectSkillKey != null)
			{
				cSkillData cSkillData3 = cDataContainerUtl.LoadData<cSkillData>(new object[]
				{
					selectSkillKey.id,
					selectSkillKey.lv
				});
				if (cSkillData3 != null && 0 < cSkillData3.YarisugiId)
				{
					num2--;
				}
			}
			if (scenarioMax - 1 < num2)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// True when the return scene lies in the Mission group, which Init treats as having come from
	/// a race page.
	/// </summary>
	private Boolean IsRacePage(cChangeScene scene)
	{
		cSceneGroup.Group sceneGroup = scene.sceneGroup;
		return sceneGroup == cSceneGroup.Group.Mission;
	}

	/// <summary>
	/// Back acts only in the Main state with a root, and is ignored while any TweenScale is still
	/// running. It plays the sound of the first expand button whose situation is neither Decide nor
	/// Cancel, then behaves exactly like the cancel button.
	/// </summary>
	protected override void OnBackButton()
	{
		if (this.m_state== eState.Main && m_root != null)
		{
			TweenScale[] componentsInChildren = m_root.GetComponentsInChildren<TweenScale>();
			if (componentsInChildren != null)
			{
				foreach (TweenScale tweenScale in componentsInChildren)
				{
					if (tweenScale.enabled)
					{
						return;
					}
				}
			}
			cButtonExpand[] componentsInChildren2 = m_root.GetComponentsInChildren<cButtonExpand>();
			if (componentsInChildren2 != null)
			{
				foreach (cButtonExpand cButtonExpand in componentsInChildren2)
				{
					SoundController.SfxSituation situation = cButtonExpand.Situation;
					if (situation != SoundController.SfxSituation.Decide && situation != SoundController.SfxSituation.Cancel)
					{
						cButtonExpand.SendMessage("PlaySE");
						break;
					}
				}
			}
			base.SendMessage("OnClickCancelButton");
		}
	}
}
