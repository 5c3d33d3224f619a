/*
 * Base for views that list one part's event skills as rows in a UIGrid, each row built from a
 * prefab loaded from m_prefabPath. Init0 destroys the rows held in m_stars and sizes a new array,
 * and SetParts1 fills it with rows showing each skill's current and maximum stars. Setting m_time
 * to 0 makes Update reposition the grid on the next frame, once the new rows have been parented.
 */
using UnityEngine;

/// <summary>
/// 1パーツ.
/// </summary>
[AddComponentMenu("obrerix/EventSkill/cEventSkillFor1PartsView")]
public class cEventSkillFor1PartsView<T> : MonoBehaviour where T : cEventSkill2InfoView {
	/// <summary>
	/// UIGrid.
	/// </summary>
	[SerializeField]
	protected UIGrid m_uiGrid;

	/// <summary>
	/// なし.
	/// </summary>
	[SerializeField]
	protected GameObject m_noEvent;

	/// <summary>
	/// パスを取得.
	/// </summary>
	[SerializeField]
	protected string m_prefabPath = string.Empty;

	/// <summary>
	/// プレハブ.
	/// </summary>
	protected GameObject m_prefab = null;

	/// <summary>
	/// cEventSkillInfoView配列.
	/// </summary>
	protected cEventSkill2InfoView[] m_stars = null;

	/// <summary>
	/// スキルの数.
	/// </summary>
	protected int m_skillCnt = 0;

	/// <summary>
	/// 時間.
	/// </summary>
	protected int m_time = 0;

	/// <summary>
	/// 配列の初期化.
	/// </summary>
	protected void Init0(int nCnt0) {
		// Destroys the row objects so that a rebuild leaves no stale rows in the grid.
		if(m_stars != null) {
			// 消す.
			int len = m_stars.Length;
			for(int i = 0; i < len; i++) {
				if(m_stars[i] != null) {
					// nullにする.
					Destroy(m_stars[i].gameObject);
					m_stars[i] = null;
				}
			}
		}

		// 作りなおす.
		m_stars = new cEventSkill2InfoView[nCnt0];
		m_skillCnt = nCnt0;
	}

	/// <summary>
	/// 消します.
	/// </summary>
	public void Clear() {
		Init0(0);
	}

	/// <summary>
	/// イベントスキルview生成.
	/// </summary>
	/// <returns>ビュー.</returns>
	protected T CreateEventSkill<T2>() where T2 : MonoBehaviour {
		// The prefab is loaded once and cached. A failed load logs an error and returns null, and
		// the load is tried again on the next call.
		if(m_prefab == null) {
			// ない時にはロードします.
			m_prefab = Resources.Load(m_prefabPath, typeof(GameObject)) as GameObject;
			if(m_prefab == null) {
				Debug.LogError("no prefab. path:"+m_prefabPath);
				return null;
			}
		}
		GameObject temp = Instantiate(m_prefab) as GameObject;
		// Returns the prefab's T component, or null if the prefab has none.
		return temp.GetComponent<T>();
	}

	/// <summary>
	/// パーツを設定します.
	/// </summary>
	/// <param name="pi0">パーツ情報.</param>
	public void SetParts1(cPartsInfo pi0) {
		if(m_uiGrid == null) {
			Debug.LogError("no UIGrid.");
			return;
		}

		// スキル数分の配列.
		int nSkillCnt = pi0 == null ? 0 : pi0.GetSkillCount();
		Init0(nSkillCnt);

		m_uiGrid.Reposition();

		// なし.
		if(m_noEvent != null) {
			m_noEvent.SetActive(nSkillCnt <= 0);
		}
		if(nSkillCnt <= 0) {
			return;
		}

		for(int i = 0; i < nSkillCnt; i++) {
			// 1つ.
			string key0 = pi0.GetSkillId(i);
			string strName = pi0.GetSkillName(i);
			uint nLv = pi0.GetSkillLevel(i);
			uint nLvMax = pi0.GetSkillLevelLimit(i);
			// Stars come from the level through cSkillUtl, and the level limit gives the maximum
			// that is shown as capacity.
			int nStar = cSkillUtl.GetTrigEffectStar(key0, nLv);
			int nStarMax = cSkillUtl.GetTrigEffectStar(key0, nLvMax);
			int nRarity = pi0.GetSkillRarity(i);

			cEventSkillInfo info0 = new cEventSkillInfo(strName, nStar, nStarMax, nRarity);
			m_stars[i] = CreateEventSkill<T>() as cEventSkill2InfoView;
			if(m_stars[i] == null) {
				Debug.LogError("cannot instantiate panel.");
			}else {
				m_stars[i].SetInfo(info0);

				cGameObjectUtl.SetParent(m_stars[i].gameObject, m_uiGrid.gameObject, false);
			}
		}

		// レイアウトを整えるのに必要なタイムを設定.
		m_time = 0;
	}

	void Update() {
		m_time++;
		// m_time counts frames since the last rebuild, and the reposition happens only when it
		// reaches 1.
		if(m_time == 1
		&& m_uiGrid != null
		){
			m_uiGrid.Reposition();
		}
	}
}
