using System;
using UnityEngine;

/// <summary>
/// スキルブックのウィンドウ: lists the skills of the open tab as buttons, owned skills enabled.
/// In selectable mode one skill at a time can be picked (an owned one not used elsewhere), and
/// the decide and cancel buttons hand the pick to the scene.
/// </summary>
public class cSkillBookWindowView : MonoBehaviour
{
	private const string TabObjectName		= "Tab";
	private const string DecideButtonName	= "cmn_button(decide)";
	private const string CancelButtonName	= "cmn_button(cancel)";

	private cSkillBookInfo				mInfo;
	private cScrSkillBook				mScene;
	private cScrSkillBook.eTabType		mCurrentTab;
	private cSkillInfo					mSelectedSkill;

	/// <summary>
	/// 情報をセット: opens the tab info.SelectedTab.
	/// </summary>
	public void SetInfo(cSkillBookInfo info)
	{
		mInfo = info;
		mCurrentTab = (cScrSkillBook.eTabType)info.SelectedTab;

		// The tab buttons are named after the tab types.
		GameObject tabObj = cGameObjectUtl.FindInChildren(gameObject, TabObjectName);
		if (tabObj != null)
		{
			cTabInfoView tab = cGameObjectUtl.AddComponentOnce<cTabInfoView>(tabObj);
			tab.AddButtonEvent();
			tab.NowTabType = mCurrentTab.ToString();
			tab.ChangeTab(mCurrentTab.ToString());
			tab.OnChangedCallback = ChangeTab;
		}

		ListSkills();
	}

	public cScrSkillBook.eTabType GetCurrentTab()
	{
		return mCurrentTab;
	}

	/// <summary>
	/// 選択可能モードで初期化
	/// </summary>
	public void InitSelectableMode(cScrSkillBook scene)
	{
		mScene = scene;
		cButtonUtl.AddButtonEvent(cGameObjectUtl.FindInChildren(gameObject, DecideButtonName), OnDecide);
		cButtonUtl.AddButtonEvent(cGameObjectUtl.FindInChildren(gameObject, CancelButtonName), scene.onCancelButton);
	}

	/// <summary>
	/// A skill button was pressed: in selectable mode it becomes the pick, or is let go when it
	/// already is.
	/// </summary>
	public void onClickSkill(cSkillButtonInfoView button)
	{
		if (mInfo == null || !mInfo.Selectable)
		{
			return;
		}

		cSkillInfo skill = button.SkillInfo;
		bool select = (skill != mSelectedSkill);

		mInfo.Skills.ClearSelect();
		foreach (cSkillButtonInfoView view in GetComponentsInChildren<cSkillButtonInfoView>())
		{
			view.InitButton();
		}

		mSelectedSkill = select ? skill : null;
		if (select)
		{
			skill.setSelected();
			button.NormalButtonAction();
		}
	}

	private void OnDecide()
	{
		if (mScene != null)
		{
			mScene.onDecideButton(mSelectedSkill);
		}
	}

	private void ChangeTab(string tabType, bool is_tutorial)
	{
		mCurrentTab = (cScrSkillBook.eTabType)Enum.Parse(typeof(cScrSkillBook.eTabType), tabType);
		ListSkills();
	}

	/// <summary>
	/// スキル一覧を作る
	/// </summary>
	private void ListSkills()
	{
		cScrollInfoView scroll = cNguiUtl.GetScrollInfoView(gameObject);
		if (scroll == null)
		{
			return;
		}
		scroll.DeleteScrollObjectAll();

		cInfoViewButtonCreator creator = cInfoViewButtonCreator.GetCreator();
		foreach (cSkillInfo skill in mInfo.Skills.GetTabbedList(mCurrentTab))
		{
			GameObject obj = creator.CreatePassiveSkillButton(skill.SkillData, null);
			if (obj == null)
			{
				continue;
			}
			scroll.AddScrollObject(obj, true);

			cSkillButtonInfoView view = obj.GetComponent<cSkillButtonInfoView>();
			view.InitButton_forSkillBook(this, skill);
			// A skill used in another slot cannot be picked again.
			view.EnableButton(skill.isHave() && !(mInfo.Selectable && skill.isUsed()));
			if (skill.isSelected())
			{
				mSelectedSkill = skill;
				view.NormalButtonAction();
			}
		}

		scroll.InitScrollViewPosion();
	}
}
