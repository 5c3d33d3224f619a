/*
 * Displays one event skill. SetEventSkillInfo hides the object when the info is null or its name
 * is blank. Otherwise it stores the info and root, then fills the name label and two star rows:
 * m_star shows the current count and m_empty shows the capacity.
 */
using UnityEngine;


/// <summary>
/// 各スキル情報を画面表示
/// </summary>
public class cEventSkillInfoView : MonoBehaviour
{
	protected cEventSkillInfo m_info;
	protected GameObject	m_root;
	[SerializeField]
	private cEvRankStarView	m_star;
	[SerializeField]
	private cEvRankStarView	m_empty;
	[SerializeField]
	private UILabel m_name;




	/// <summary>
	/// スキル情報を設定.
	/// </summary>
	/// <param name="info0">Info0.</param>
	public virtual void SetEventSkillInfo ( cEventSkillInfo info0 )
	{
		if (info0 == null || string.IsNullOrWhiteSpace(info0.Name)) {
			Debug.LogWarning ("no-data.");
			this.gameObject.SetActive (false);
			return;
		}
		m_info = info0;
		// m_root must be set before SetName runs, because SetName's fallback label lookup searches
		// under it.
		m_root = this.gameObject;

		this.SetName (info0.Name);
		this.SetStars (info0.Star, info0.Capa);
		return;
	}


	/// <summary>
	/// 名前設定.
	/// </summary>
	/// <param name="strName">String name.</param>
	protected void SetName( string strName )
	{
		// エディタ上で紐付いている場合は、参照がない.
		if (m_name != null) {
			m_name.text = strName;
			return;
		}
		
		// そうでない場合は、動的取得.
		GameObject op = cScene.FindObj (m_root, "Skill/SkillIcon/cmn_font(EvName01)");
		// If neither the serialized label nor the child path is found, the name is not shown.
		if (op == null)
			return;
		
		UILabel lb = op.GetComponent<UILabel> ();
		if (lb != null)
			lb.text = strName;
	}



	/// <summary>
	/// スターの数を表示.
	/// </summary>
	/// <param name="nCurr"></param>
	void SetStars( int nCurr, int nCapa = 16 )
	{
		// Either star row may be unassigned, and each one is updated independently.
		if (m_empty != null) {
			m_empty.SetStars (nCapa);
		}
		if (m_star != null) {
			m_star.SetStars (nCurr);
		}
	}

};
