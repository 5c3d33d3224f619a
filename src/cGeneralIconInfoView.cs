/*
 * Shows a general icon either as a dress texture through the inherited cDressIconInfoView path, or
 * as an item sprite with a count. SetInfo picks the mode from the item type, enables one of the
 * two renderers, and then fills that one.
 */
using UnityEngine;

/// <summary>
/// 汎用アイコン情報のビュー.
/// </summary>
[AddComponentMenu("04g/InfoView/Common/cGeneralIconInfoView")]
public class cGeneralIconInfoView : cDressIconInfoView 
{
	
	void DispDress(bool bDisp)
	{
		if(m_itemSprite != null){
			m_itemSprite.enabled = ! bDisp;
		}
		
		if(m_dressTex != null){
			m_dressTex.enabled = bDisp;
		}
	}
	
	/// <summary>
	/// 情報を設定する.
	/// </summary>
	public void SetInfo(cGeneralIconInfo info)
	{
		
		// Only PART items use the dress texture; every other type shares a generic sprite named
		// from its type.
		bool bDisp = (info.Type == EvviNix.Game.Const.eItemType.PART);
		
		DispDress(bDisp);
		
		if(bDisp == true)
		{
			base.SetInfo(info);
			
			// 個数は表示しない.
			this.SetNum(0);
			
		}
		else
		{
			this.SetItem(info);
			
			this.SetNum(info.Num);
		}
		
	}
	
	/// <summary>
	/// アイテム設定.
	/// </summary>
	void SetItem(cGeneralIconInfo info)
	{
		if(m_itemSprite == null){ return; }
		
		string strName = string.Empty;
		
		// パーツ以外はすべて共通として汎用アイコンを呼び出し.
		strName = cIconUtl.GetGeneralIconName(info.Type.ToString());
		
		m_itemSprite.spriteName = strName;
	}
	
	/// <summary>
	/// 数設定.
	/// </summary>
	void SetNum(int nNum)
	{
		if(m_number == null){ return; }
		
		if(m_numRoot != null){
			// A count of zero hides the whole number group, which is how the part branch hides it.
			// The root is left as it is when m_number is missing.
			m_numRoot.SetActive( ! (nNum == 0));
		}
		
		string strNum = m_prefixText + nNum + m_postfixText;
		m_number.text = strNum;
	}
	
	//-------------------------------------------------------.
	[SerializeField] UISprite m_itemSprite;	// アイテムスプライト.
	[SerializeField] UITexture m_dressTex;	// ドレステクスチャ.
	[SerializeField] GameObject m_numRoot;	// 数ルート.
	[SerializeField] UILabel m_number;		// 数.
	
	[SerializeField] string m_prefixText = string.Empty;
	[SerializeField] string m_postfixText = string.Empty;
}
