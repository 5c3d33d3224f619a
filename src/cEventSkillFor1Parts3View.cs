/*
 * Lists the trigger-effect stars one equipment slot gives, comparing the current outfit with one
 * where that slot holds pi0. CalcSkillInfo builds the before/after records, and SetInfo turns each
 * record into a row in the grid, or shows the empty notice when there are none.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 1パーツ分表示.
/// </summary>
[AddComponentMenu("obrerix/EventSkill/cEventSkillFor1Parts3View")]
public class cEventSkillFor1Parts3View : cEventSkillFor1PartsView<cEventSkill2InfoView> {
	/// <summary>
	/// スキル表示情報を見る
	/// </summary>
	/// <param name="equip0">Equip0.</param>
	/// <param name="reg0">Reg0.</param>
	/// <param name="pi0">Pi0.</param>
	/// <param name="support0">Support0.</param>
	private cCompositedSkillInfo[] CalcSkillInfo(cMenuDollEquipInfo equip0, cDressType.eDressType reg0, cPartsInfo pi0, cPartsInfo support0 = null){
		// バトル用変数を作る.
		int i, nCnt, val;
		string key;
		cCompositedSkillInfo[] ret0 = null;

		// 装備だけによる情報.
		cMenuDollEquipInfo info0 = new cMenuDollEquipInfo(equip0);
		info0.SetInfo(reg0, null);
		// The copy has the slot emptied, so this tally supplies the point for a key that appears
		// on only one side.
		cSkillActualData_EVT_Tally t0 = info0.Tally(support0);

		// before.
		cPartsInfo before = equip0.GetInfo(reg0);
		Dictionary<string, int> star0 = equip0.CalcTrigStar(reg0, before, support0);

		// after.
		info0.SetInfo(reg0, pi0);
		Dictionary<string, int> star1 = info0.CalcTrigStar(reg0, pi0, support0);

		// A key found in both dictionaries makes only one record, so the trailing slots stay null.
		// For example, star0 {A:3,B:2} and star1 {B:4,C:1} give four slots, filled as A (3 to
		// tally), B (2 to 4), C (tally to 1), then null.
		nCnt = star0.Count + star1.Count;
		ret0 = new cCompositedSkillInfo[nCnt];

		i = 0;
		// before.
		foreach(KeyValuePair<string, int> obj in star0){
			key = obj.Key;
			val = obj.Value;

			// afterと被っていれば処理しない(17以降で被る).
			if(star1.ContainsKey(key)){
				continue;
			}

			cCompositedSkillInfo temp = new cCompositedSkillInfo(key);
			temp.Name = cSkillUtl.GetTriggerEffectName(key, 1);
			// Fixed at 16, matching the cap cEvRank1View puts on stars.
			temp.MaxStar = 16;
			temp.BeforeStar = val;
			temp.AfterStar = t0.GetPoint(key);
			ret0[i] = temp;

			i++;
		}

		// before.
		foreach(KeyValuePair<string, int> obj in star0){
			key = obj.Key;
			val = obj.Value;

			// afterと被っていなければ処理しない.
			if(!star1.ContainsKey(key)){
				continue;
			}

			cCompositedSkillInfo temp = new cCompositedSkillInfo(key);
			temp.Name = cSkillUtl.GetTriggerEffectName(key, 1);
			temp.MaxStar = 16;
			temp.BeforeStar = val;
			temp.AfterStar = star1[key];
			ret0[i] = temp;

			i++;
		}

		// after.
		foreach(KeyValuePair<string, int> obj in star1){
			key = obj.Key;
			val = obj.Value;

			// beforeと被っていれば処理しない(17以降で被る).
			if(star0.ContainsKey(key)){
				continue;
			}

			cCompositedSkillInfo temp = new cCompositedSkillInfo(key);
			temp.Name = cSkillUtl.GetTriggerEffectName(key, 1);
			temp.MaxStar = 16;
			temp.BeforeStar = t0.GetPoint(key);
			temp.AfterStar = val;
			ret0[i] = temp;

			i++;
		}
		return ret0;
	}

	/// <summary>
	/// 情報を設定.
	/// </summary>
	/// <param name="equip0">Equip0.</param>
	/// <param name="reg0">Reg0.</param>
	/// <param name="pi0">Pi0.</param>
	/// <param name="support0">Support0.</param>
	public void SetInfo(cMenuDollEquipInfo equip0, cDressType.eDressType reg0, cPartsInfo pi0, cPartsInfo support0 = null) {
		cCompositedSkillInfo[] info0 = CalcSkillInfo(equip0, reg0, pi0, support0);

		cGameObjectUtl.RemoveChildren(m_uiGrid.gameObject);

		int nSkillCnt = info0.Length;
		for(int i = 0; i < nSkillCnt; i++) {
			// Skips the null slots left by shared keys.
			if(info0[i] == null) {
				continue;
			}
			cEventSkill2InfoView temp = CreateEventSkill<cEventSkill2InfoView>();
			cGameObjectUtl.SetParent(temp.gameObject, m_uiGrid.gameObject, false);
			temp.SetInfo(info0[i]);
		}

		// -1 makes the inherited Update reposition the grid on the second frame instead of the
		// first.
		m_time = -1;

		// なし.
		bool bNone = (nSkillCnt == 0);
		m_noEvent.SetActive(bNone);
		if(bNone) {
			UILabel label0 = m_noEvent.GetComponentInChildren<UILabel>();
			if(label0 != null) {
				label0.text = cText.get("guide_text.EventSkillList");
			}
		}
	}
}
