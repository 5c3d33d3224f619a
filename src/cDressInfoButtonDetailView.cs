using UnityEngine;

/// <summary>
/// ボタンdetail表示.
/// </summary>
[AddComponentMenu("obrerix/InfoView/DressDetail/cDressInfoButtonDetailView")]
[System.Serializable]
public class cDressInfoButtonDetailView : MonoBehaviour
{
	/// <summary>
	/// NEWマーク.
	/// </summary>
	[SerializeField]
	GameObject m_newMark;

	/// <summary>
	/// 名称.
	/// </summary>
	[SerializeField]
	UILabel m_name;

	/// <summary>
	/// レベル.
	/// </summary>
	[SerializeField]
	UILabel m_level;

	/// <summary>
	/// レベル現最大.
	/// </summary>
	[SerializeField]
	UILabel m_levelMax;

	/// <summary>
	/// 限界突破数.
	/// </summary>
	[SerializeField]
	UILabel m_limit;

	/// <summary>
	/// 限界突破数現最大.
	/// </summary>
	[SerializeField]
	UILabel m_limitMax;

	/// <summary>
	/// 経験値バー.
	/// </summary>
	[SerializeField]
	cExpBar2View m_expBar;

	/// <summary>
	/// アイコンview.
	/// </summary>
	[SerializeField]
	cDressIconInfoView m_icon;

	/// <summary>
	/// 背景 通常.
	/// </summary>
	[SerializeField]
	GameObject m_panelBg;

	/// <summary>
	/// 背景 ボタン.
	/// </summary>
	[SerializeField]
	GameObject m_buttonBg;

	/// <summary>
	/// type view.
	/// </summary>
	[SerializeField]
	cDressTypeInfoView m_type;

	/// <summary>
	/// 情報.
	/// </summary>
	cDressInfoButtonDetailInfo m_info;

	/// <summary>
	/// newを表示するか.
	/// </summary>
	[SerializeField]
	bool m_dispNewMark = true;

	// Use this for event
	/// <summary>
	/// ボタン時のイベント追加.
	/// </summary>
	/// <param name="obj0">呼び出し先.</param>
	/// <param name="strFunc">関数.</param>
	public void SetEvent(MonoBehaviour obj0, string strFunc) {
		// Without the button background there is nothing to attach the handler to, so the call is
		// dropped with an error rather than failing later.
		if(m_buttonBg == null) {
			Debug.LogError("no buttonBG.");
			return;
		}
		cButtonUtl.AddButtonEvent(m_buttonBg.gameObject, obj0, strFunc);
	}

	/// <summary>
	/// 情報を設定します.
	/// </summary>
	/// <param name="info0">情報.</param>
	public virtual void SetInfo(cDressInfoButtonDetailInfo info0) {
		// Kept so SetExLevel can later compare a preview level against the level shown here.
		m_info = info0;

		// newの設定.
		SetNew(info0.DispNew);

		// 名称を設定.
		SetName(info0.PartsInfo);

		// レベルを設定.
		SetLevel(info0.PartsInfo);

		// 限界突破数を設定.
		SetLimit(info0.PartsInfo);

		// exp.
		SetExp(info0.PartsInfo, info0.DispRest);

		// icon.
		SetIcon(info0.PartsInfo, info0.DispLevel);

		// button.
		SetBg(info0.Button);

		// type.
		if(m_type != null) {
			m_type.SetTypeInfo(info0.PartsInfo);
		}
	}

	/// <summary>
	/// NEWを設定します.
	/// </summary>
	/// <param name="onoff">On/Off.</param>
	private void SetNew(bool onoff) {
		if(m_newMark != null) {
			// 非表示.
			m_newMark.SetActive(m_dispNewMark ? onoff : false);
		}
	}

	/// <summary>
	/// 名称を設定します.
	/// </summary>
	/// <param name="pi0">情報.</param>
	private void SetName(cPartsInfo pi0) {
		if(m_name != null) {
			m_name.text = pi0.Name;
		}
	}

	/// <summary>
	/// レベルを設定します.
	/// </summary>
	/// <param name="pi0">情報.</param>
	private void SetLevel(cPartsInfo pi0) {
		// SetLevel tolerates a null parts info, but SetName, SetLimit, SetExp and SetIcon
		// dereference it, so SetInfo still requires a non-null PartsInfo.
		if(pi0 == null
		){
			return;
		}
		int nLevel = (int)pi0.Level;
		int nLimit = (int)pi0.LevelLimit;

		if(m_level != null) {
			m_level.text = string.Empty + nLevel;
		}

		if(m_levelMax != null) {
			m_levelMax.text = string.Empty + nLimit;
		}
	}

	/// <summary>
	/// LvをEx設定.
	/// </summary>
	/// <param name="nNewLv">New lv.</param>
	public void SetExLevel(int nNewLv){
		if(m_info == null
		|| m_level == null
		){
			return;
		}

		// The colour is picked from the difference against the stored level, e.g. stored 10 and
		// preview 12 passes +2, preview 8 passes -2.
		int base0 = (int)(m_info.PartsInfo == null ? 0 : m_info.PartsInfo.Level);

		// 色を変える.
		Color color0 = cParameterColorContainerUtl.GetColor(nNewLv - base0);
		m_level.color = color0;

		// 数値変更.
		m_level.text = string.Empty + nNewLv;
	}

	/// <summary>
	/// 限界突破数を設定します.
	/// </summary>
	/// <param name="pi0">情報.</param>
	private void SetLimit(cPartsInfo pi0) {
		int now = (int)pi0.LevelExpanded;
		if(m_limit != null) {
			m_limit.text = string.Empty + now;
		}

		int nExpanded = (int)pi0.LevelExpandMax;
		if(m_limitMax != null) {
			m_limitMax.text = string.Empty + nExpanded;
		}
	}

	/// <summary>
	/// 経験値を設定します.
	/// </summary>
	/// <param name="pi0">情報.</param>
	/// <param name="bDispRest">必要な経験値を表示する bool値.</param>
	private void SetExp(cPartsInfo pi0, bool bDispRest) {
		int nCurrent = (int)pi0.Exp;
		int nRest = (int)pi0.NextNeedExp;

		// The remaining-exp number is hidden once the level has reached its current limit, even if
		// the caller asked for it.
		bool bDispNum = bDispRest && pi0.Level < pi0.LevelLimit;
		m_expBar.DispNum = bDispNum;
		m_expBar.SetInfo(nCurrent, nRest);
	}

	/// <summary>
	/// ExpBar設定.
	/// </summary>
	/// <param name="current">現在.</param>
	/// <param name="rest">必要量.</param>
	/// <param name="bDispRest">必要量を表示.</param>
	public void SetExpBar(int current, int rest, bool bDispRest) {
		// Unlike SetExp, this applies no level-limit check; the caller decides whether the number
		// shows.
		m_expBar.DispNum = bDispRest;
		m_expBar.SetInfo(current, rest);
	}

	/// <summary>
	/// アイコンを設定します.
	/// </summary>
	/// <param name="pi0">情報.</param>
	/// <param name="bDispLvl">Lvを表示するか.</param>
	private void SetIcon(cPartsInfo pi0, bool bDispLvl) {
		m_icon.DispLevel = bDispLvl;
		m_icon.SetInfo(pi0);
	}

	/// <summary>
	/// 背景を設定します.
	/// </summary>
	/// <param name="bButton">ボタンのとき.</param>
	private void SetBg(bool bButton) {
		if(m_panelBg != null) {
			// Exactly one of the two backgrounds is active, so the plain panel and the clickable
			// variant never overlap.
			m_panelBg.SetActive(!bButton);
		}
		if(m_buttonBg != null) {
			m_buttonBg.SetActive(bButton);
		}
	}
}
