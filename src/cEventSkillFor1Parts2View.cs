/*
 * Shows the event skills of one part before and after a composition, as rows in a grid. SetInfo
 * must run first: it keeps the result and part info and builds one before/after record per skill.
 * SetBefore and SetAfter then turn those records into rows. SetBefore shows each skill's star
 * before the composition against its maximum, while SetAfter shows the change and adds rank-up
 * effects. Both reset m_time so the inherited Update repositions the grid after the new rows are
 * parented.
 */
using UnityEngine;

/// <summary>
/// 1パーツ分の表示.
/// </summary>
[AddComponentMenu("obrerix/EventSkill/cEventSkillFor1Parts2View")]
public class cEventSkillFor1Parts2View : cEventSkillFor1PartsView<cEventSkill3InfoView> {
	/// <summary>
	/// デモ用ランク上昇.
	/// </summary>
	[SerializeField]
	GameObject m_demoRankUp;

	/// <summary>
	/// デモ用レベル上昇.
	/// </summary>
	[SerializeField]
	GameObject m_demoLevelUp;

	/// <summary>
	/// リザルト情報.
	/// </summary>
	cDressCompositionResultInfo m_resultInfo;

	/// <summary>
	/// 装備情報.
	/// </summary>
	cPartsInfo m_partsInfo;

	/// <summary>
	/// 前後の情報.
	/// </summary>
	cCompositedSkillInfo[] m_changeInfo;

	/// <summary>
	/// Makes the change info.
	/// </summary>
	/// <returns>The change info.</returns>
	private cCompositedSkillInfo[] MakeChangeInfo() {
		// Reads m_partsInfo and m_resultInfo, so SetInfo assigns both before calling this.
		cPartsInfo pi = m_partsInfo;
		int nCnt = pi.GetSkillCount();
		
		cCompositedSkillInfo[] ret0 = new cCompositedSkillInfo[nCnt];
		for(int i = 0; i < nCnt; i++) {
			cCompositedSkillInfo info0 = new cCompositedSkillInfo(string.Empty);
			
			info0.SkillId = pi.GetSkillId(i);
			info0.Name = pi.GetSkillName(i);
			info0.Rarity = pi.GetSkillRarity(i);
			// before.
			info0.BeforeLevel = m_resultInfo.PrevInfo.GetSkillLv(i);
			info0.AfterLevel = (int)pi.GetSkillLevel(i);
			
			// The before level comes from the result's previous info and the after level from the
			// current part, and both become star counts through the same skill id.
			info0.BeforeStar = cSkillUtl.GetTrigEffectStar(info0.SkillId, (uint)info0.BeforeLevel);
			info0.AfterStar = cSkillUtl.GetTrigEffectStar(info0.SkillId, (uint)info0.AfterLevel);
			
			// The maximum is the star count at the skill's level limit, and the rows use it as
			// their capacity.
			info0.MaxStar = cSkillUtl.GetTrigEffectStar(info0.SkillId, pi.GetSkillLevelLimit(i));
			
			ret0[i] = info0;
		}
		return ret0;
	}

	/// <summary>
	/// 合成結果とパーツ情報を設定します.
	/// </summary>
	/// <param name="info0">Info0.</param>
	/// <param name="pi0">Pi0.</param>
	public void SetInfo(cDressCompositionResultInfo info0, cPartsInfo pi0) {
		m_resultInfo = info0;

		m_partsInfo = pi0;

		// Clears rows left by an earlier call; SetBefore and SetAfter build them again.
		Init0(pi0.GetSkillCount());

		m_changeInfo = MakeChangeInfo();
	}

	/// <summary>
	/// 装備までの表示.
	/// </summary>
	public void SetBefore() {
		int nCnt = m_partsInfo.GetSkillCount();
		Init0(nCnt);

		m_uiGrid.Reposition();

		m_noEvent.SetActive(nCnt <= 0);
		if(nCnt <= 0) {
			return;
		}

		for(int i = 0; i < nCnt; i++) {
			// The index follows the part's current skill count, so m_changeInfo must come from the
			// same part through SetInfo.
			cCompositedSkillInfo obj = m_changeInfo[i];
			string name = obj.Name;
			int before = obj.BeforeStar;
			int max = obj.MaxStar;
			int nRarity = obj.Rarity;
			cEventSkillInfo info0 = new cEventSkillInfo(name, before, max, nRarity);
			m_stars[i] = CreateEventSkill<cEventSkill3InfoView>();
			if(m_stars[i] == null) {
				Debug.LogError("cannot instantiate EventSkill2-panel.");
			}else {
				m_stars[i].SetInfo(info0);

				cGameObjectUtl.SetParent(m_stars[i].gameObject, m_uiGrid.gameObject, false);
			}
		}

		// レイアウトを整えるのに必要なタイムを設定.
		m_time = 0;
	}

	/// <summary>
	/// 装備後の表示.
	/// </summary>
	/// <returns>ランクが上がればtrue.</returns>
	public bool SetAfter() {
		bool bRankUp = false;

		int nCnt = m_partsInfo.GetSkillCount();

		Init0(nCnt);

		m_uiGrid.Reposition();

		m_noEvent.SetActive(nCnt <= 0);
		if(nCnt <= 0) {
			return false;
		}

		for(int i = 0; i < nCnt; i++) {
			cCompositedSkillInfo obj = m_changeInfo[i];
			m_stars[i] = CreateEventSkill<cEventSkill3InfoView>();
			if(m_stars[i] == null) {
				Debug.LogError("cannot instantiate EventSkill3-panel.");
			}else {
				m_stars[i].SetInfo(obj);

				cGameObjectUtl.SetParent(m_stars[i].gameObject, m_uiGrid.gameObject, false);
				// Only a rise gets the effects, and the label shows the gain: going from 2 to 5
				// stars shows 3R.
				if(obj.AfterStar > obj.BeforeStar) {
					// ランクが上がるときはエフェクト等をいれる.
					// Prefabを入れて必要なら表示. もしくは自動起動.
					// rank upのデモ.
					GameObject temp = Instantiate(m_demoRankUp) as GameObject;
					cGameObjectUtl.SetParent(temp, m_stars[i].gameObject, false);
					GameObject label0 = cGameObjectUtl.FindInChildren(temp, "cmn_font(EvRankUP)");
					cNguiUtl.SetLabel(label0, (obj.AfterStar - obj.BeforeStar)+"R");

					GameObject temp1 = Instantiate(m_demoLevelUp) as GameObject;
					cGameObjectUtl.SetParent(temp1, m_stars[i].gameObject, false);

					bRankUp = true;
				}
			}
		}

		// レイアウトを整えるのに必要なタイムを設定.
		m_time = -1;

		// True if any skill rose. m_time was set to -1 above, so the grid repositions on the
		// second Update instead of the first.
		return bRankUp;
	}
}
