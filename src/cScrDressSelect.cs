/*
 * The main part of the dress-select scene, which reacts to scene lifecycle messages. Boot locks
 * input and initializes the flags. Start builds the root, runs Init, binds the buttons and starts
 * the model view. During the tutorial's select step, the right-slide buttons are disabled until
 * PartsSelect enables the first one again. Shutdown turns the try-on state into the final
 * equipment, and end tears the view down. cScrDressSelectFlags holds two bits, Created and
 * EquippedFix, which the list and try-on code read and change.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public partial class cScrDressSelect : cScrDollMenuBase {
	private const string c_rootPath = "Doll/dressup02";
	private const string mHelpPath = "/Anchor(right)/right_slide/Help";

	// パラメータ表示切替ボタン関連
	private const string c_strParamDispChangeButton = "Anchor(left)/left_slide3";
	private GameObject m_objParamDispChangeButton = null;
	/// <summary>
	/// evChangeParamMode steps through these values in order and wraps past None back to Events.
	/// </summary>
	private enum eParamDispMode
	{
		Events = 0,
		Status,
		None,
	};
	eParamDispMode m_nParamDispMode = eParamDispMode.None;
	
	/// <summary>
	/// The first entry's path is prefixed with the active right slide's name when it is bound.
	/// PartsSelect re-enables index 0 during the tutorial.
	/// </summary>
	cScene.cButtonEvent[] mButtonList = new cScene.cButtonEvent[] { 
		new cScene.cButtonEvent( "cmn_button08(equip)" , "PartsChange" ),
		new cScene.cButtonEvent( "Anchor(topright)/right_slide/Sprite(cmn_button10)" , "OpenDialogFilter" )
		};
	int m_time = 0;
	
	string m_strMainDollId = string.Empty;
	int m_nDressUpMode = 0;
	
	bool m_bVisualEquip = false;
	IEnumerator m_ieBuildList;
	
	cScrDressSelectFlags m_flags = new cScrDressSelectFlags();
	
	cMenuDollEquipInfo m_orgParamEquip = null;
	cMenuDollEquipInfo m_orgVisualEquip = null;

	void Awake()
	{
		mDollParamObjectPath = mGUIObjectNames[ 0 ] + "/Anchor(left)/left_slide/Sprite (cmn_bg09)/status";
	}
	
	private void SetTitleHelp( int nRegNum )
	{
		// Indexed by the region number, which must be 0 to 6. Element 1 of the returned names is
		// the title and element 2 is the help text.
		string[] CHR_ID = new string[] {
			string.Empty,                "DressSelect_Hair",      "DressSelect_Body",       "DressSelect_Arms",
			"DressSelect_Legs",          "DressSelect_Accessory1","DressSelect_Accessory2"
		};
		
		cMenuTextManager man = cMenuTextManager.GetManager();
		string[] arr = man.GetMenuNames( CHR_ID[ nRegNum ] );
		if( arr == null ) {
			Debug.LogError( "no-text" );
			arr = new string[] { string.Empty , "装備" , string.Empty };
		}
		cScrCommon.SetTitle( arr[ 1 ] );
		cScrNavigation.SetHelp( arr[ 2 ] );
	}
	
	public
	override void ListenSceneBootPhaseWaitMessage( IWaitListener listener )
	{
		base.ListenSceneBootPhaseWaitMessage( listener );
		// Touches stay ignored until SceneStartNortifyMessage finishes, and Init sets EquippedFix
		// so the worn part starts out equipped.
		m_locked = true;
		
		m_flags.Init();
		cScrNavigation.DownFooter();
	}
	
	public
	override void SceneStartNortifyMessage( IWaitListener listener )
	{
		base.SceneStartNortifyMessage( listener );
		InitRoot( c_rootPath );
		m_supportDress = cMenuDollManager.GetManager().GetMainDollHelperBodyParts();
		
		Init();
		
		int i = 0;
		foreach( cScene.cButtonEvent be in mButtonList ) {
			string sCallButtonName = be.buttonName;
			if( i == 0 )
			{ // ボタンが一つ目ならば
				sCallButtonName = m_right_slides[ m_nDressUpMode ].name + "/" + sCallButtonName;
			}
			cButtonUtl.AddButtonEvent( sCallButtonName , this , be.methodName );
			++i;
		}
		
		
		cDressModelView cDMV = cGameObjectUtl.Component<cDressModelView>( this.gameObject );
		cDMV.RotateStage = false;
		cDMV.ControlStart( GameObject.Find( mGUIObjectNames[ 0 ] ) );

		
		m_locked = false;
		if( SingletonBehaviour<cTutorial>.Instance.IsDressSelect()
		 && mButtonList.Length >= 2 ) {
			// ボタンを二つ以上も持つならば
			i = 0;
			foreach( cScene.cButtonEvent be in mButtonList ) {
				GameObject obj = FindUIObject( m_right_slides[ m_nDressUpMode ] , be.buttonName );
				if( obj != null )
				{
					cButtonUtl.ChangeButtonActive( obj , false , false );
				}
				++i;
			}
		}
	}
	
	public
	override void ListenSceneShutdownWaitMessage( IWaitListener listener )
	{
		tmpClearSelectedParts();
		// On confirm, a part that differs from the worn one is fixed on the doll. If its button
		// ended in the normal state, the slot is emptied; otherwise the tried part is stored.
		// Confirming with nothing tried on either removes the part or takes off the region,
		// depending on the Equipped flag. Going back takes off the region and stores the part worn
		// on entry.
		if( m_fixed ) {
			if( m_currentTryOnEquip != null ) {
				// セットして抜けて来た場合
				if( m_currentTryOnEquip != m_fixedDressParts ) {
					// 前にタッチしたオブジェクトと違っていた場合
					mDoll.FixParts( m_dressType, m_bVisualEquip );	// 固定化
				}
				
				if( mOldDressInfoView != null
				    && mOldDressInfoView.IsNormal()
				) {
					// 元着ていたものを脱いだ場合は
					m_equip.SetInfo( m_dressType , null );
					mDoll.RemoveParts( m_dressType, m_bVisualEquip );
				} else {
					// 着替えていた場合は
					m_equip.SetInfo( m_dressType , m_currentTryOnEquip );
				}
			} else {
				if( !m_flags.isEquipped() )
				{ // 戻るの処理に対しては
					m_equip.SetInfo( m_dressType , null );
					mDoll.RemoveParts( m_dressType, m_bVisualEquip );
				} else {
					mDoll.TakeOff( cChrId.ConvertFrom( m_dressType ) );
				}
			}
		} else {
			// 戻った場合、
			mDoll.TakeOff( m_region );
			if( m_fixedDressParts != null ){
				m_equip.SetInfo( m_dressType , m_fixedDressParts );
			} else {
				m_equip.SetInfo( m_dressType , m_fixedDressParts );
			}
		}
		
		// The tutorial save runs before the base shutdown, and it holds the listener until it
		// completes.
		if( m_save_select_dress ) {
			// チュートリアル中時着せ替えを保存する
			StartCoroutine( co_ChangeEquip( listener ) );
			m_save_select_dress = false;
		}
		
		base.ListenSceneShutdownWaitMessage( listener );
	}

	public
	override void SceneEndNortifyMessage( IWaitListener listener )
	{
		bool bMemoriesSave = false;
		cTemporaryStorage st = SingletonFactory< cTemporaryStorage >.getInstance();
		if( st != null ) {
			object val = st.Load( Common.Game.Const.eTemporaryStorage.MEMORIES_SAVE );
			if( val != null ) {
				bMemoriesSave = ( bool )val;
			}
		}
		// The footer is raised again unless a memories save is flagged in temporary storage.
		if( !bMemoriesSave ) {
			cScrNavigation.UpFooter();
		}
		
		cDressModelView cDMV = GetComponent< cDressModelView >();
		if( cDMV != null ) {
			cDMV.ControlEnd();
			Destroy( cDMV );
		}
		
		End();
		
		base.SceneEndNortifyMessage( listener );
	}
	
	public
	void Update()
	{
		++m_time;
		// Runs once, on the first frame after Init resets m_time.
		if( m_time == 1 ) {
			SetTitleHelp( m_region );
			
			// スクロールバー
			GameObject scr1 = FindUIObject( "Doll/dressup02/Anchor(right)/right_slide/Bar Position/Scroll Bar" );
			UIScrollBar uiscrbar = scr1.GetComponentInChildren< UIScrollBar >();
			if( uiscrbar != null ) {
				uiscrbar.value = 0.0f;
			}
		}
	}
	
	protected
	override void OnStartScene( object parameter )
	{
		cScrBackButton script = GetComponent< cScrBackButton >();
		if( script != null )
		{
			script.BackOff = true;
		}
	}
	
	protected
	override void OnEndScene( object parameter )
	{
		string sPar = ( string ) parameter;
		
		cScrBackButton script = GetComponent< cScrBackButton >();
		// The back button is re-enabled only when the scene ends with a null or empty parameter.
		if( script != null && string.IsNullOrEmpty( sPar ) ) {
			script.BackOff = false;
		}
	}
}

public
class cScrDressSelectFlags : cFlags {
	enum eIdx {
		Created = 1,
		EquippedFix = 2,
	}
	
	public
	cScrDressSelectFlags()
	{
	}
	
	public
	void Init()
	{
		// 全クリア
		Clear();
		
		// 初期化
		setEquipped();
	}

	public
	bool check()
	{
		// True when either the worn part's button exists or the worn part still counts as
		// equipped.
		return isCreated() || isEquipped();
	}

	public
	void setCreated()
	{
		Set( ( int )eIdx.Created );
	}
	
	public
	void notCreated()
	{
		Off( ( int )eIdx.Created );
	}
	
	public
	bool isCreated()
	{
		return Get( ( int )eIdx.Created );
	}
	
	public
	void setEquipped()
	{
		Set( ( int )eIdx.EquippedFix );
	}
	
	public
	void notEquipped()
	{
		Off( ( int )eIdx.EquippedFix );
	}
	
	public
	bool isEquipped()
	{
		return Get( ( int )eIdx.EquippedFix );
	}
	
	public
	bool isNotEquipped()
	{
		return Get( ( int )eIdx.EquippedFix ) == false;
	}
}
