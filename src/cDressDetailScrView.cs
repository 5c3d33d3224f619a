using UnityEngine;

/*
 * ドレスの詳細表示のビュー
 */
[AddComponentMenu ("obrerix/InfoView/DressDetail/cDressDetailScrView")]
public class cDressDetailScrView : MonoBehaviour
{
	/*
	 * 服のicon
	 */
	[SerializeField]
	cDressIconInfoView	m_icon = null;

	/*
	 * 服のレア度
	 */
	[SerializeField]
	cDressDetailRarityView	m_rarity = null;

	/*
	 * 詳細ボタンパネル
	 */
	[SerializeField]
	cDressInfoButtonDetailView	m_panel = null;

	/*
	 * ステータス
	 */
	[SerializeField]
	cStatusPanelView	m_status = null;

	/*
	 * トリガー
	 */
	[SerializeField]
	cEventSkillFor1Parts4View	m_trig = null;


	/*
	 * なんのドレスか
	 */
	[SerializeField]
	cDressTypeInfoView	m_type = null;

	void Start(){
	}



	void Update(){
	}

	/*
	 * dress info.
	 */
	public void SetInfo( cPartsInfo pi0 )
	{
		// A null parts info leaves every sub-view unchanged from the last dress shown.
		if( pi0 == null ) {
			return;
		}



		SetIcon( pi0 );
		SetRarity( pi0 );
		SetPanel( pi0 );
		SetStatus( pi0 );
		SetTrig( pi0 );
		SetDressTypeInfo( pi0 );
	}


	/// <summary>
	/// Sets the icon.
	/// </summary>
	/// <param name="pi0">P0.</param>
	void SetIcon( cPartsInfo pi0 )
	{
		if( m_icon != null ) {
			m_icon.SetInfo( pi0 );
		}
	}

	/// <summary>
	/// Sets the rarity.
	/// </summary>
	/// <param name="pi0">P0.</param>
	void SetRarity( cPartsInfo pi0 )
	{
		if( pi0 == null ) {
			return;
		}
		if( m_rarity == null ) {
			return;
		}

		m_rarity.SetRarity( (int)pi0.Rarity );
	}


	/// <summary>
	/// Sets the panel.
	/// </summary>
	/// <param name="pi0"></param>
	void SetPanel( cPartsInfo pi0 )
	{
		if(pi0 == null) {
			return;
		}

		if( m_panel == null ) {
			return;
		}


		// Only three fields are set; the rest keep the info class's defaults.
		cDressInfoButtonDetailInfo info = new cDressInfoButtonDetailInfo();

		info.DispNew	= false;
		info.PartsInfo	= pi0;
		info.Button		= false;

		m_panel.SetInfo( info );
	}


	/// <summary>
	/// Sets the status.
	/// </summary>
	/// <param name="pi0">P0.</param>
	void SetStatus( cPartsInfo pi0 )
	{
		if( m_status == null ) {
			return;
		}

		cStatusInfo ri = new cStatusInfo( pi0.Param );
		// Passing the same status as before and after shows no change.
		m_status.SetStatus( ri, ri );
	}


	/// <summary>
	/// Sets the trig.
	/// </summary>
	/// <param name="pi0">P0.</param>
	void SetTrig( cPartsInfo pi0 )
	{
		if(pi0 == null) {
			return;
		}
		if( m_trig == null ) {
			return;
		}


		m_trig.SetParts1( pi0 );
	}


	/// <summary>
	/// Sets the dress type info.
	/// </summary>
	/// <param name="pi0">P0.</param>
	void SetDressTypeInfo( cPartsInfo pi0 )
	{
		if(pi0 == null) {
			return;
		}

		if( m_type == null ) {
			return;
		}

		m_type.SetTypeInfo( pi0 );
	}
}
