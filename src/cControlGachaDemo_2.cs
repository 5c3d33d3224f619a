//--------------------------------------------------------------------------
//  cControlGachaDemo_2.cs
//
//  @brief  ガチャ演出系2
//  @brief  ドレス
//  @brief  マテリアル
//
//--------------------------------------------------------------------------
using System;
using UnityEngine;
using TBDef_CameraType = cGachaConst.TBDef_CameraType;

/// <summary>
/// Builds the reveal for one gacha item inside a UI tree found by absolute path, and every lookup
/// goes through m_root, so Init0 must run first. StartNext resets the effect and result objects,
/// then takes the region from the first letter of the item id. The region picks one of two
/// branches: a dress panel with the front camera on, or a material panel with one of five sprites
/// shown. It then turns on the effects and strings for the rarity. Callback2 stops those string
/// animations before calling the stored callback, and once StartJemsSE is called, Update plays a
/// sound every third frame.
/// </summary>
public class cControlGachaDemo_2 : cControlGachaBase
{
	//--------------------------------------------------------
	//  @brief  親
	//--------------------------------------------------------
	public  override	void	Callback2()
	{
		//
		//  最後Scaleの設定を変えてアニメーションを停止する
		//
		Transform   obj = null;
		// Both string roots are set to full scale so they end at their final size, whatever point
		// their animation had reached.
		obj = m_root.transform.Find( "gacha09(Finish)/String" ); obj.localScale = Vector3.one;
		obj = m_root.transform.Find( "gacha09(Finish)/String_" ); obj.localScale = Vector3.one;
		StopAnimation( "gacha09(Finish)/String/gekirea",      false );
		StopAnimation( "gacha09(Finish)/String/rea",          false );
		StopAnimation( "gacha09(Finish)/String/tyougekirea",  false );
		StopAnimation( "gacha09(Finish)/String_/itemGet",     false );
		// The callback runs only after every string animation has been stopped and hidden.
		m_callback2.Invoke();
	}

	//--------------------------------------------------------
	//  @brief  初期化０
	//--------------------------------------------------------
	public  override	void	Init0()
	{
		// Sets m_root, which every later Find relies on.
		Init_Root();
	}
	//--------------------------------------------------------
	//  @brief  デモーステップをスキップする
	//--------------------------------------------------------
	public override void StartDemo()
	{
		// Only base-class setup runs here; the visible sequence is built in StartNext.
		InitMoneyBag();
	}
	//--------------------------------------------------------
	//  @brief  次の演出へ進む
	//--------------------------------------------------------
	public  override	void	StartNext()
	{
		//
		//  フレームを中央に作る
		//
		SetObj( "gacha04", false );	//	OK
		//
		//  リージョン取得
		//
		Init_GachaRegion( mUiItemId );
		//
		//  カメラ位置の設定
		//
		Init_Camera( mUiItemId );
		//
		//  メニューBG非表示
		cMenuBg.Display( false );
		//
		//  初期設定
		//
		ResetItemDemo();
		// Rebuilds the five-entry sprite array; UndispMaterials below reads its Length, so this
		// must come first.
		Init_MaterialSprite();
		Init_DetailPanel();
		//
		//  パネル設定
		//
		SetDetailPanel();
		//
		m_cam_front.SetActive( isDress() );
		// The front camera is on only for dress items, while the back camera is always on.
		m_cam_back.SetActive( true );
		//
		//  [New]表示
		//
		SetNewMark( mUiNew );
		//
		//  レアリティ表示
		//
		SetRarityDemo( mUiRarity );
		//
		//	背景再設定：★演出砲の時のみ
		//
		SetItemBg( true );
		//
		//  スキップボタン
		//
		SetObj( "gacha07", m_skip_button );
		//
		//  前パネルの消去
		//
		UndispMaterials();
		// m_material_type indexes the A–E sprites, so it must be 0–4.
		if ( isMaterial() && m_spr_materials[ m_material_type ] != null ) {
			m_spr_materials[ m_material_type ].SetActive( true );
		}
		// SetDetailPanel always sets this, because isDress and isMaterial are exact opposites.
		m_panel_detail.SetActive( true );
		//
		//  文字列
		if ( mUiRarity == 0 ) {
			// Rarity 0 shows the itemGet string under String_, and every other rarity uses String,
			// matching the table in SetRarityDemo.
			SetObj( "gacha09(Finish)/String_", true );
		} else {
			SetObj( "gacha09(Finish)/String",  true );
		}
		//
		//  エフェクトカメラ
		SetObj( "GachaEffCamera(Test)", true );
		//
		SE_Flash();
	}

	//--------------------------------------------------------
	//  @brief  終了処理
	//--------------------------------------------------------
	public  override	void	PostProc()
	{
		RemoveCamera();
	}
	
	//--------------------------------------------------------
	//  ルート
	//--------------------------------------------------------
	private void	Init_Root()
	{
		//	アニメーションオブジェクトへのパスを設定するための、親オブジェクトのフルパスを設定
		//	public_icngame/UI_2D/Camera/Anchor/Panel/Gacha/gacha03
		//	各子オブジェクトのパスはアニメーションの記述から参照可能（カメラ制御を除く）
		//	gacha03/GachaEffCamera/Flash
		//	※EMのパスは"gacha03" スタートであり、"UI_2D"からは続かない
		string path = "/UI_2D/Camera/Anchor/Panel/Gacha/gacha03";
		// A leading slash matches from the scene root, and Unity finds active objects only; a null
		// root is logged but makes every later Find throw.
		m_root = GameObject.Find( path );
		if ( m_root == null ) {
			Debug.LogError( "no-root!" );
		}
	}

	//	ドレス種別
	private	bool	isDress()       { return ( m_region != (int)TBDef_CameraType.M ); }
	//	マテリアル種別
	private	bool	isMaterial()    { return ( m_region == (int)TBDef_CameraType.M ); }	// M
	
	//	ガチャリージョンの初期化
	private	void	Init_GachaRegion( string strItemId ) {
		// An empty id throws here. Letters are upper-cased, so "d…" selects C, and an unlisted
		// letter leaves m_region as it was.
		string  sTypeCd = strItemId.Substring( 0, 1 ).ToUpper();	//	アイテムのTypeCd
		switch ( sTypeCd ) {
		case "M":   m_region = (int)TBDef_CameraType.M;   break;	// マテリアル
		case "B":   m_region = (int)TBDef_CameraType.B;   break;
		case "A":   m_region = (int)TBDef_CameraType.A;     break;
		case "L":   m_region = (int)TBDef_CameraType.L;     break;
		// T, D and H all share camera type C.
		case "T":case "D":case "H":   m_region = (int)TBDef_CameraType.C;     break;
		default:                                            break;
		}
	}
	//	素材画像の初期化
	private void	Init_MaterialSprite()
	{
		m_spr_materials = new GameObject[5];
		string[]    acEp = new string[]{ "A", "B", "C", "D", "E" };
		string      sprp = "gacha08(Effect)/Anchor/Camera_Housha/Camera_Housha(EP)/BG/Sprite(gacha_material)_" ;
		Transform   spr = null;
		// The path is the prefix plus a letter, so i = 2 gives the name ending in "_C".
		for ( int i = 0; i < 5; i++ ) {
			spr = m_root.transform.Find( sprp + acEp[ i ] );
			m_spr_materials[ i ] = spr.gameObject;
			if ( m_spr_materials[ i ] == null ) {
				Debug.LogError( "no-material-sprite : " + sprp + acEp[ i ] );
			}
		}
	}
	//	すべてのマテリアル画像を非表示
	private void	UndispMaterials()
	{
		for ( int i = 0; i < m_spr_materials.Length; i++ ) {
			if ( m_spr_materials[ i ] != null ) m_spr_materials[ i ].SetActive( false );
		}
	}
	//	パネルを削除する
	private void	RemovePanel( ref GameObject panel0 )
	{
		// With null this does nothing, so the first call is harmless. Detaching before Destroy,
		// which takes effect only at frame end, keeps the old panel out of this frame's child
		// lookups.
		if ( panel0 == null ) return;
		panel0.transform.parent = null;
		GameObject.Destroy( panel0 );
		panel0 = null;
	}

	//	パネルを初期化する
	private void	Init_DetailPanel()
	{
		//	未利用 ...	複数回呼ばないように注意
	}
	//	パネルを設定する
	private void	SetDetailPanel()
	{
		cInfoViewPanelCreator creator = cInfoViewPanelCreator.GetCreator();
		Transform   pa = null;
		GameObject  gpa = null;
		Debug.Log( "gacha - ItemId : " + mUiItemId );

		// Both old panels go each time, so only the current item's panel remains.
		RemovePanel( ref m_detail_dress );
		RemovePanel( ref m_detail_material );
		
		//	ドレス
		pa = m_root.transform.Find( "gacha09(Finish)/Panel/Sprite (cmn_bg07)01_dress" );
		// Each background is shown only for its own branch, so switching from dress to material
		// hides the previous one.
		pa.gameObject.SetActive( isDress() );
		if ( isDress() ) {
			cPartsInfo  info = new cPartsInfo( mUiItemId );
			gpa = creator.CreatePanel( info, pa );
			// The new panel sits 11 units below its background's origin.
			gpa.transform.localPosition = new Vector3( 0.0f, -11.0f, 0.0f );
			m_detail_dress = gpa;
			// This records the active background, which StartNext activates after the camera
			// setup.
			m_panel_detail = pa.gameObject;
		}
		
		//	マテリアル
		pa = m_root.transform.Find( "gacha09(Finish)/Panel/Sprite (cmn_bg07)01_material" );
		pa.gameObject.SetActive( isMaterial() );
		if ( isMaterial() ) {
			cMaterialInfo  info = new cMaterialInfo( mUiItemId );
			gpa = creator.CreatePanel( info, pa );
			gpa.transform.localPosition = new Vector3( 0.0f, -11.0f, 0.0f );
			m_detail_material = gpa;
			m_panel_detail = pa.gameObject;
		}
	}

	//	NEWマークを設定する
	private void	SetNewMark( bool bDisp )
	{
		//	ドレスの場合はパネルのNewを使用する
		if ( m_detail_dress != null ) {
			// The dress panel's own New mark is always hidden, and the shared Sprite(New) below
			// follows bDisp instead.
			var ctrl = m_detail_dress.GetComponent<cDressInfoViewDetail>();
			if ( ctrl != null ) { ctrl.SetNewMark( false ); }
		}
		Transform   pa = m_root.transform.Find( "gacha09(Finish)/Panel/Sprite(New)" );
		pa.gameObject.SetActive( bDisp );
	}
	
	//	レアリティ演出設定
	private void	SetRarityDemo( int nRarity )
	{
		// The first four entries are flash effects per rarity and the last four are result
		// strings.
		string[]        acName = new string[]{
			"GachaEffCamera(Test)/Flash/eff_ga_0001_00",	//  +1( 0 + 1 )
			"GachaEffCamera(Test)/Flash/eff_ga_0002_00",	//  +1( 1 + 1 )
			"GachaEffCamera(Test)/Flash/eff_ga_0003_00",	//  +1( 2 + 1 )
			"GachaEffCamera(Test)/Flash/eff_ga_0004_00",	//  +1( 3 + 1 )
			"gacha09(Finish)/String_/itemGet",				//  +1( 4 + 0 )
			"gacha09(Finish)/String/rea",					//  +2( 4 + 1 )
			"gacha09(Finish)/String/gekirea",				//  +3( 4 + 2 )
			"gacha09(Finish)/String/tyougekirea",			//  +4( 4 + 3 )
		};
		int         i, n = acName.Length;
		int[]       acId = null;
		Transform[] acTr = new Transform[ n ];
		bool[]      acOn = new bool[ n ];
		for ( i = 0; i < n; i++ ) {
			acTr[ i ] = m_root.transform.Find( acName[ i ] );
			acOn[ i ] = false;
		}
		// Rarity r turns on entries r and r+4, so 2 gives eff_ga_0003_00 and gekirea. Any value
		// outside 0–3 leaves acId null and the foreach throws.
		switch ( nRarity ) {
		case 0:     acId = new int[]{ 0, 4 };      break;
		case 1:     acId = new int[]{ 1, 5 };      break;
		case 2:     acId = new int[]{ 2, 6 };      break;
		case 3:     acId = new int[]{ 3, 7 };      break;
		}
		foreach ( int id in acId ) { acOn[ id ] = true; }
		for ( i = 0; i < n; i++ ) {
			// Every entry is set, so the previous item's effects are switched off.
			acTr[ i ].gameObject.SetActive( acOn[ i ] );
		}
	}

	//	アニメーションのオン・オフ
	private void	SetTweener( string strName, bool bObjOn, bool bComOn )
    {
        Transform   tr = m_root.transform.Find( strName );
        if ( tr == null ) {
            Debug.LogError( "not found. " + strName );
            return;
        }
		GameObject  obj = tr.gameObject;
        obj.SetActive( bObjOn );
        // Each tweener is reset to its start, so enabling it replays it from the beginning.
        UITweener[] uis = obj.GetComponents<UITweener>();
        foreach ( var ui in uis ) {
            if ( ui == null) continue;
            ui.ResetToBeginning();
            ui.enabled = bComOn;
        }
    }
	//	オブジェクトの初期化１（非表示と復帰）
	private void	SetObj( string strName, bool bObjOn )
	{
		GameObject  obj = null;
		// Unlike SetTweener, a missing path throws here.
		obj = m_root.transform.Find( strName ).gameObject;
		obj.SetActive( bObjOn );
	}
	//	オブジェクトの取得
	private GameObject  GetObj( string strPath )
	{
		Transform tr = m_root.transform.Find( strPath );
		return ( tr.gameObject );
	}
	//	すべてのアニメーション停止
	private void	StopAnimation( string strPath, bool bObjOn )
	{
		GameObject  obj = GetObj( strPath );
		// The object is activated first so GetComponentsInChildren, which skips inactive objects
		// by default, finds the animations. The requested state is restored afterwards.
		obj.SetActive( true );
		var anims = obj.GetComponentsInChildren<Animation>();
		foreach ( var anim in anims ) { anim.Stop(); }
		obj.SetActive( bObjOn );
	}
	//	すべてのアニメーションの開始
	private void	StartAnimation( string strPath, bool bObjOn )
	{
		GameObject  obj = GetObj( strPath );
		obj.SetActive( true );
		var anims = obj.GetComponentsInChildren<Animation>();
		foreach ( var anim in anims ) { anim.Play(); }
		obj.SetActive( bObjOn );
	}

	//	ガチャ演出の初期化
	private void	ResetItemDemo()
	{
		//
		//  菜箸演出
		//
		SetObj( "gacha08(Effect)", false );
		SetObj( "gacha08(Effect)/Anchor", true );
		SetObj( "gacha08(Effect)/Anchor/Camera_Housha", false );
		SetTweener( "gacha08(Effect)/Anchor/Sprite(IN)", true, true );
		SetTweener( "gacha08(Effect)/Anchor/Sprite(Out)", false, true );

		//
		//  結果演出
		//
		SetObj( "gacha09(Finish)", false );
		SetTweener( "gacha09(Finish)/String", false, true );
		SetTweener( "gacha09(Finish)/String_", false, true );
		StopAnimation( "gacha09(Finish)/String/gekirea",      false );
		StopAnimation( "gacha09(Finish)/String/rea",          false );
		StopAnimation( "gacha09(Finish)/String/tyougekirea",  false );
		StopAnimation( "gacha09(Finish)/String_/itemGet",     false );
		SetObj( "gacha09(Finish)/String", false );		//	ほんとはいらない。
		SetObj( "gacha09(Finish)/String_", false );		//	ほんとはいらない。
		//
		Transform   pa = m_root.transform.Find( "gacha09(Finish)/Panel" );
		// The panel starts with zero height and depth, hidden, with its tweeners reset.
		pa.transform.localScale = new Vector3( 1.0f, 0.0f, 0.0f );
		SetTweener( "gacha09(Finish)/Panel", false, true );
		//
		//  エフェクトカメラ
		//
		SetObj( "GachaEffCamera(Test)",       false );
		SetTweener( "GachaEffCamera(Test)/Flash",       false, true );
		SetTweener( "GachaEffCamera(Test)/Smoke",       true,  true );
	}
	//
	//	背景再設定：★演出砲の時のみ
	//
	private void	SetItemBg( bool bFree )
	{
		// Turns on the backdrop holding the material sprites, inside Camera_Housha, which
		// ResetItemDemo switched off.
		SetObj( "gacha08(Effect)/Anchor/Camera_Housha/Camera_Housha(EP)", true );
	}
	//
	//	デバッグ用ダミー関数
	//
	public  void    DummyFunc()
	{
	}
	//
	//	SE演出の進行
	//
	private void    Update()
	{
		// The sound sequence advances only here, once per frame.
		PlayJemsSE();
	}
	
	/// <summary>
	/// Must be called to start the sounds; it restarts the sequence even if one is already running.
	/// </summary>
	public void StartJemsSE()
	{
		m_se_flag  = true;
		m_se_frame = 0;
		m_se_count = 0;
		m_se_total = m_item_count;
		// The total is at least 1, so a zero or negative item count still plays sounds.
		if ( m_se_total < 1 ) m_se_total = 1;
	}
	
	void PlayJemsSE()
	{
		if ( ! m_se_flag ) return;
		
		++m_se_frame;
		// A sound plays on every third frame.
		if ( m_se_frame < 3 ) return;
		m_se_frame = 0;
		
		// The stop check comes before the sound plays, so total 2 plays at counts 0, 1 and 2,
		// three sounds, and the flag clears on the last one.
		if ( m_se_count >= m_se_total ) {
			m_se_flag = false;
		}
		SE_Jem1();
		++m_se_count;
	}

	//===============================================
	//       菜箸オオオオォオ -   かちょーんの巻
	//===============================================
	//
	//	リージョン識別子
	//
	private int m_region;
	
	//
	//	オブジェクト参照用
	//
	private GameObject m_root;           //  gacha03直下のTransformをまとめた物
	//  素材表示系
	private GameObject[] m_spr_materials;
	//  ディティール系
	private GameObject m_panel_detail;
	/// <summary>
	/// Panels made by the creator are stored here and destroyed through RemovePanel.
	/// </summary>
	private GameObject m_detail_dress;
	private GameObject m_detail_material;
	
	// SE演出用
	private bool	m_se_flag;
	/// <summary>
	/// Counts frames since the last sound, from 0 to 2.
	/// </summary>
	private int		m_se_frame;
	/// <summary>
	/// Number of sounds played so far.
	/// </summary>
	private int		m_se_count;
	/// <summary>
	/// Count at which the sequence stops, from m_item_count.
	/// </summary>
	private int		m_se_total;
}
