using UnityEngine;


/// <summary>
/// 統合されたスキル情報を表示
/// </summary>
[AddComponentMenu("obrerix/InfoView/EventSkill/cEventSkillInfoViewDetail")]
public class cEventSkillInfoViewDetail : MonoBehaviour
{
	[SerializeField]
	private cEventSkill2InfoView	m_trig	= null;		//!< トリガー.
	[SerializeField]
	private UILabel					m_desc	= null;		//!< 説明.




	/// <summary>
	/// スキル情報設定.
	/// </summary>
	/// <param name="info0"></param>
	public void SetEventSkillInfo ( cEventSkillInfo info0 )
	{
		// info0 must not be null; Desc is read from it directly.
		SetName (info0);
		SetDesc (info0.Desc);
	}


	/// <summary>
	/// スキル名.
	/// </summary>
	/// <param name="info0"></param>
	private void SetName(cEventSkillInfo info0){
		if(m_trig != null){
			m_trig.SetInfo (info0);
		}
	}

	
	void SetDesc(string strDesc){
		if(m_desc != null){
			m_desc.text = strDesc;
		}
	}
};
