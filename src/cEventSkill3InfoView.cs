using UnityEngine;

/// <summary>
/// 3行view.
/// </summary>
[AddComponentMenu("obrerix/EventSkill/cEventSkill3InfoView")]
public class cEventSkill3InfoView : cEventSkill2InfoView {
	/// <summary>
	/// 名称viewのview. ここに色を塗る設定データがいる.
	/// </summary>
	[SerializeField]
	cSkillNameView m_skillName;

	/// <summary>
	/// 情報を設定します.
	/// </summary>
	/// <param name="info0">情報.</param>
	public override void SetInfo(cEventSkillInfo info0) {
		// This override reads info0 without a null check and passes the rank straight to m_stars,
		// so m_noEmpty is not applied here.
		string strName = info0.Name;
		int nRarity = info0.Rarity;

		SetName(strName, nRarity);

		int nStar = info0.Star;
		int nCapacity = info0.Capa;
		if(m_stars != null) {
			m_stars.SetStars(nStar, nCapacity);
		}
	}

	/// <summary>
	/// 情報を設定します.
	/// </summary>
	/// <param name="info0">info0.</param>
	public override void SetInfo(cCompositedSkillInfo info0) {
		// Names go through cSkillNameView so rarity can drive the colouring.
		SetName(info0.Name, info0.Rarity);
		SetStars(info0);
	}

	/// <summary>
	/// 名前を設定します.
	/// </summary>
	/// <param name="strName">名称.</param>
	/// <param name="nRarity">レアリティ.</param>
	protected void SetName(string strName, int nRarity) {
		if(m_skillName != null) {
			m_skillName.SetInfo(strName, nRarity);
		}
	}
}
