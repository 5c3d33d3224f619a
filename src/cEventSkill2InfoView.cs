using UnityEngine;

/// <summary>
/// 星3行view. 配置方法等は子供が行う.
/// </summary>
[AddComponentMenu("obrerix/EventSkill/cEventSkill2InfoView")]
public class cEventSkill2InfoView : MonoBehaviour {
	/// <summary>
	/// ranking view.
	/// </summary>
	[SerializeField]
	protected cEvRank3LineView m_stars;

	/// <summary>
	/// 名称ラベル.
	/// </summary>
	[SerializeField]
	UILabel m_name;

	/// <summary>
	/// 空きを表示しない. Event skill1と2以外は基本的に詰めて表示する.
	/// </summary>
	[SerializeField]
	bool m_noEmpty = false;

	/// <summary>
	/// 情報を設定します.
	/// </summary>
	/// <param name="info0">情報.</param>
	public virtual void SetInfo(cEventSkillInfo info0) {
		if(info0 == null) {
			return;
		}

		SetName(info0.Name);
		SetStars(info0);
	}

	/// <summary>
	/// 情報を設定します.
	/// </summary>
	/// <param name="info0">info0.</param>
	public virtual void SetInfo(cCompositedSkillInfo info0) {
		// Unlike the other overload there is no null check here, so a null info throws on the
		// name.
		SetName(info0.Name);
		SetStars(info0);
	}

	/// <summary>
	/// 名前を設定します.
	/// </summary>
	/// <param name="strName">名称.</param>
	protected virtual void SetName(string strName) {
		if(m_name != null) {
			m_name.text = strName;
		}
	}

	/// <summary>
	/// 星を設定します.
	/// </summary>
	/// <param name="nStar">現状トリガー効果ランク.</param>
	/// <param name="nCapacity">ランク上限.</param>
	/// <param name="nUp">上がる段階.</param>
	/// <param name="nDown">下がる段階.</param>
	public void SetStars(int nStar, int nCapacity, int nUp = 0, int nDown = 0) {
		// With m_noEmpty set the empty-slot row is drawn with zero stars, so only filled stars
		// appear.
		if(m_noEmpty){
			nCapacity = 0;
		}

		if(m_stars != null) {
			m_stars.SetStars(nStar, nCapacity, nUp, nDown);
		}
	}

	/// <summary>
	/// 星を設定します.
	/// </summary>
	/// <param name="info0">情報.</param>
	protected void SetStars(cEventSkillInfo info0) {
		if(m_stars == null) {
			return;
		}
		if(info0 == null) {
			return;
		}
		m_stars.SetStars(info0.Star, info0.Capa);
	}

	/// <summary>
	/// 星を設定します.
	/// </summary>
	/// <param name="info0">情報.</param>
	protected void SetStars(cCompositedSkillInfo info0) {
		if(m_stars == null) {
			return;
		}
		if(info0 == null) {
			return;
		}
		m_stars.SetChanges(info0.MaxStar, info0.BeforeStar, info0.AfterStar);
	}
}
