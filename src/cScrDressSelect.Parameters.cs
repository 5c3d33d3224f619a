/*
 * Reads the mode and the touched dress type from temporary storage, then selects the matching item
 * filter and moves the camera to a preset position for that type.
 */
using UnityEngine;

public partial class cScrDressSelect : cScrDollMenuBase {
	//------
	void GetParameters()
	{
		cTemporaryStorage st = SingletonFactory< cTemporaryStorage >.getInstance();
		
		// 衣装モードかアバターモード か
		object valDressUpMode = st.Load( "VisualEquip" );
		// A missing value means mode 0, parameter equipment; any nonzero value means visual mode.
		m_nDressUpMode = valDressUpMode == null ? 0 : ( int )valDressUpMode;
		m_bVisualEquip = m_nDressUpMode != 0;
		
		// どこをタッチしたか
		object valDressType = st.Load( "DressUpParts" );
		// With no stored type, m_dressType keeps its Hair default, and neither the filter nor the
		// camera is changed.
		if( valDressType == null )
			return;
		m_dressType = ( cDressType.eDressType )( int )valDressType;

		// ItemFilterを選択する
		cScrDialogItemFilter.InitCursor( cScrDialogItemFilter.enmMode.Dress );
		cItemFilter.SelectFilterType( m_dressType );
		
		// 見た目を変更する
		SetCamera( m_dressType );
	}

	void SetCamera( cDressType.eDressType type0 )
	{
		// The camera moves from its current local position to a preset per type; a type without a
		// case targets the zero vector.
		Vector3 ofs0 = Vector3.zero;	// 差分
		Vector3 pos0 = Vector3.zero;	// 本番
		
		Camera camera = Camera.main;
		if( camera != null ) {
			ofs0 = camera.transform.localPosition;
		}
		switch( type0 ) {
		case cDressType.eDressType.Hair:
			// 髪
			pos0 = new Vector3( -0.15f , 1.45f , 1.2f );
			break;
		case cDressType.eDressType.Ribbon:
			// リボン
			pos0 = new Vector3( -0.15f , 1.45f , 1.2f );
			break;
		case cDressType.eDressType.Body:
			// 胴体
			pos0 = new Vector3( -0.2f , 1.15f , 1.6f );
			break;
		case cDressType.eDressType.Arm:
			// 腕
			pos0 = new Vector3( -0.2f , 0.98f , 1.6f );
			break;
		case cDressType.eDressType.Leg:
			// 足
			pos0 = new Vector3( -0.2f , 0.7f , 1.6f );
			break;
		case cDressType.eDressType.Glasses:
			// メガネ
			pos0 = new Vector3( -0.25f , 1.2f , 2.4f );
			break;
		}
		
		cMoveObject.Move( camera.gameObject , ofs0 , pos0 , 0.4f , 0.1f );
	}
}
