/*
 * Shop button row for one jewel product. SetProduct stores the product id, name, count and price
 * and marks the row dirty. The next Update writes those values into three child labels found once
 * in Start. SetButtonEvent registers OnPush on the child button, and OnPush passes the stored
 * product id to the registered delegate.
 */
using UnityEngine;

public class cPurchaseJem : MonoBehaviour 
{
	// 購入ボタンが押されたら送ります.
	public delegate void ButtonEvent(string productid);

	// 購入ボタンが押されたら送ります.
	private ButtonEvent m_ButtonEvent;

	// 依存情報が変わった.
	private bool m_Dirty;

	// プロダクトID
	private string m_ProductID;
	private string m_Name;
	private string m_Num;
	private string m_Price;

	// 名前表示.
	private UILabel m_LabelJemName;
	// ジュエル数表示.
	private UILabel m_LabelJemNum;
	// 値段表示.
	private UILabel m_LabelJemPrice;


	//-----------------------------------------------------------
    /// <summary>
    ///初期化.
	/// </summary>
	private void Start () 
    {
		// Name
		if( m_LabelJemName == null )
		{
			// Labels are found by child name. A missing child leaves its field null, and Update
			// then skips that label.
			GameObject p_obj_jname = cGameObjectUtl.FindInChildren( gameObject, "cmn_font(textbutton)" );
			if( p_obj_jname != null )
				m_LabelJemName = p_obj_jname.GetComponent<UILabel>();
		}
		// Num
		if( m_LabelJemNum == null )
		{
			GameObject p_obj_jnum = cGameObjectUtl.FindInChildren( gameObject, "cmn_font(jem)" );
			if( p_obj_jnum != null )
				m_LabelJemNum = p_obj_jnum.GetComponent<UILabel>();
		}
		// Price
		if( m_LabelJemPrice == null )
		{
			GameObject p_obj_jprice = cGameObjectUtl.FindInChildren( gameObject, "cmn_font(price)" );
			if( p_obj_jprice != null )
				m_LabelJemPrice = p_obj_jprice.GetComponent<UILabel>();
		}
	}

    //-----------------------------------------------------------
    /// <summary>
    ///更新.
	/// </summary>
	private void Update () 
	{
		// Writing in Update lets SetProduct run before Start has found the labels; the dirty flag
		// holds the values until the first Update after Start.
		if( m_Dirty )
		{
			m_Dirty = false;
			if( m_LabelJemName != null )
				m_LabelJemName.text = m_Name;
			if( m_LabelJemNum != null )
				m_LabelJemNum.text = m_Num;
			// A price of "120" is shown as "￥120".
			if( m_LabelJemPrice != null )
				m_LabelJemPrice.text = "￥"+m_Price;
		}
	}

	//-----------------------------------------------------------
    /// <summary>
    ///押されたとき.
	/// </summary>
	void OnPush()
	{
		if( m_ButtonEvent != null )
		{
			m_ButtonEvent( m_ProductID );
		}
	}

	//-----------------------------------------------------------
    /// <summary>
    ///依存情報の設定(JemList担当).
	/// </summary>
	public void SetProduct( string productid, string name, string num, string price )
	{
		m_Dirty = true;
		m_ProductID	= productid;
		// A null or empty name falls back to the param_unit_text.JemName text.
		m_Name		= string.IsNullOrEmpty( name ) ? cText.get( "param_unit_text.JemName" ) : name;
		m_Num		= num;
		m_Price		= price;
	}

	//-----------------------------------------------------------
    /// <summary>
    ///ボタン設定.
	/// </summary>
	public void SetButtonEvent( ButtonEvent buttonevent )
	{
		// Replaces any earlier delegate, so only the latest one receives the product id.
		m_ButtonEvent = buttonevent;
		UIButton btn = cGameObjectUtl.FindInChildren( gameObject, "Sprite (cmn_textbutton01)01" ).GetComponent<UIButton>();

		if( btn != null )
		{
			cButtonUtl.AddButtonEvent( btn.gameObject, this, "OnPush" );
		}
	}
}
