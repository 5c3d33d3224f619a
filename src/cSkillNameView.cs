using UnityEngine;

/// <summary>
/// スキル名ビュー.
/// </summary>
[AddComponentMenu("04g/Common/cSkillNameView")]
public class cSkillNameView : MonoBehaviour 
{
	//-------------------------------------------------------.
	// public function.
	
	/// <summary>
	/// 情報設定.
	/// </summary>
	public void SetInfo(cSkillData info0)
	{
		
		// A null skill leaves the name and icon unchanged rather than clearing them.
		if(info0 == null){ return; }
		
		this.SetName(info0);
		this.SetRarity(info0);
	}
	
	/// <summary>
	/// 情報設定.
	/// </summary>
	public void SetInfo(string strName, int nRarity)
	{
		this.SetName(strName);
		this.SetRarity(nRarity);
	}
	
	/// <summary>
	/// 名前設定.
	/// </summary>
	void SetName(string strName)
	{
		if(m_name != null){
			m_name.text = strName;
		}
	}
	
	/// <summary>
	/// 名前設定.
	/// </summary>
	void SetName(cSkillData info0)
	{
		this.SetName(info0.Name);
	}
	
	/// <summary>
	/// レアリティ設定.
	/// </summary>
	void SetRarity(int nRarity)
	{
		if(m_icon == null){ return; }
		
		// The sprite name is built from the rarity number, so rarity 3 looks up
		// "cmn_ico_SkillRare_3"; the atlas must hold a sprite for every rarity used.
		string strIconName = "cmn_ico_SkillRare_" + nRarity;
		
		m_icon.spriteName = strIconName;
	}
	
	/// <summary>
	/// レアリティ設定.
	/// </summary>
	void SetRarity(cSkillData info0)
	{
		this.SetRarity(info0.Rarity);
	}
	
	//-------------------------------------------------------.
	
	[SerializeField] UISprite m_icon;	// アイコン.
	[SerializeField] UILabel m_name;	// 名前.
}
