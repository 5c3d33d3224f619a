/*
 * A base scene for choosing which skills a doll carries over. Subclasses fill SelectingSkills,
 * give the selectable limit and receive each chosen before/after pair through SetBringSkill. A
 * skill button press packs these into a Skill.SelectInfo, saves it in temporary storage and opens
 * the CustomSkillSelect scene. Both LoadBringingSkillList overloads build a list by keeping only
 * those doll skills whose id and level also appear in a possession list.
 */
using System.Collections.Generic;
using System.Linq;


/// <summary>
/// スキル引き継ぎの継承選択時：カスタマイズから呼ばれたとき は、引き継ぎ後に TOP SKILL SELECT(もう一度確認画面に戻る)。
/// 継承選択時　が、引き継ぎ画面  から呼ばれた場合 それは、本体選択の直後なので、直接   引き継ぎ画面に戻らないといけない。
/// </summary>
public abstract class cScrSkillSelect : cScene {
	/// <summary>
	/// The currently chosen skills. Button indices are read against this list.
	/// </summary>
	protected BringingSkillList SelectingSkills;
	
	/// <summary>
	/// 上限数のゲッター.
	/// </summary>
	protected abstract int GetSelectableScenarioNum();
	
	/// <summary>
	/// 引き継ぎ先を決定した際のコールバック.
	/// </summary>
	protected abstract void SetBringSkill(Skill.cSkillKey before,Skill.cSkillKey after);

	
	/// <summary>
	/// スキル選択ボタン押下時イベント.
	/// </summary>
	protected virtual void OnClickSkillButton(){
		
		SoundController.Instance.PlaySfx(SoundController.SfxSituation.Decide);
		
		UIButton btn = UIButton.current;
		if (btn == null) { return; }
		
		// 各ボタンの先頭にスキルインデックスに対応した番号が付いているのでそれを取得
		int selectedIndex = int.Parse(btn.name.Substring(0, 4));

		// An index at or past Count gives a null source. With two selected skills, button
		// "0002..." therefore opens selection for an empty slot.
		Skill.cSkillKey src = SelectingSkills.Count <= selectedIndex ? null : SelectingSkills[selectedIndex];

		// SetBringSkill is handed over as the callback, so the skill-select scene reports its
		// choice back to the subclass.
		Skill.SelectInfo info = new Skill.SelectInfo(
			SelectingSkills, 
			src,
			SetBringSkill,
			GetSelectableScenarioNum()
		);

		// 一時ストレージにスキル選択情報を保存
		SingletonFactory<cTemporaryStorage>.getInstance(false)
				.Save(Common.Game.Const.eTemporaryStorage.CUSTOM_SKILL_SELECT_INFO, info);

		// スキル選択へ
		cSceneLoader.GetMan().StartScene(cSceneGroup.Group.Mission, "CustomSkillSelect", "OnStartScene", "CustomSkillSelect");

		// バックキー設定
		cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Doll,false,"CustomSkillSelect");
	}
	
	
	/// <summary>
	/// 引き継ぎスキル一覧のロード(ドール一体分)
	/// </summary>
	/// <returns>引き継ぎスキルリスト</returns>
	/// <param name="param">ドールのプロフィール</param>.
	protected BringingSkillList LoadBringingSkillList(cMenuDollParameterInfo param){
		var dollSkills = SystemData.TmpSkillData.FindByDollPid(param.DollPid);
		var possessionSkills = cCustomSkillUtl.GetPossessionSkillList(param,PossessionSkillList.eSkillType.Inherit);
		var skillList = new BringingSkillList(param.DollPid);
		foreach(var bringing in dollSkills.Keys){
			// A skill is kept only when both its id and its level match an owned skill.
			if(possessionSkills.Exists(bringing.id,bringing.lv)){
				skillList.Add(bringing);
			}
		}
		return skillList;
	}
	
	/// <summary>
	/// 引き継ぎスキル一覧のロード(ドール一体分)
	/// </summary>
	/// <returns>引き継ぎスキルリスト</returns>
	/// <param name="dollPid">ドールのPID</param>
	/// <param name="storedNo">保存番号</param>
	/// <param name="inheritSkillList">継承スキル一覧</param>
	protected BringingSkillList LoadBringingSkillList(uint dollPid,uint storedNo,Dictionary<string,Skill.cSkillKey> inheritSkillList){
		var dollSkills = SystemData.TmpSkillData.FindByStoredDollPid(dollPid,storedNo);
		// A null first dictionary is passed, so the possession list is built from inheritSkillList
		// alone.
		var possessionSkills = cCustomSkillUtl.GetPossessionSkillList((Dictionary<string,Skill.cSkillKey>)null,inheritSkillList);
		var skillList = new BringingSkillList(dollPid);
		foreach(var bringing in dollSkills.Keys){
			if(possessionSkills.Exists(bringing.id,bringing.lv)){
				skillList.Add(bringing);
			}
		}
		return skillList;
	}

}
