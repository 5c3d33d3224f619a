/*
 * Builds and drives the list used to pick one dress type for the main doll. Panel references and
 * status slides are set up first. A coroutine then fills the scroll view with one button per owned
 * part and marks both the worn part and the part last tried on. Touching a button toggles a try-on
 * through TryOnStart or TryOnEnd, which update the working parameter copy, the event-skill panel
 * and the stored selection slot. m_fixedDressParts is the part worn on entry, m_currentTryOnEquip
 * the part being tried, and m_flags records whether the worn part still counts as equipped.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public partial class cScrDressSelect : cScrDollMenuBase {
	
	/// <summary>
	/// Each array has two slides and is indexed by m_nDressUpMode, so only modes 0 and 1 have a
	/// slide. InitPanelsRef fills both from the path tables below.
	/// </summary>
	GameObject[] m_right_slides = null;
	GameObject[] m_left_slides = null;
	/// <summary>
	/// Entry i of each path table belongs to the same mode index as entry i of the slide arrays.
	/// </summary>
	static string[] m_EquipListPath = new string[] { 
		"Anchor(right)/right_slide",
		"Anchor(right)/right_slide2"
	};
	static string[] m_StatusPanelPath = new string[] {
		"Anchor(left)/left_slide",
		"Anchor(left)/left_slide2"
	};
	/// <summary>
	/// Each created button is placed under the scroll view of the active mode's right slide.
	/// </summary>
	static string[] m_ItemListScrollViewPath = new string[] {
		"Anchor(right)/right_slide/Scroll View",
		"Anchor(right)/right_slide2/Scroll View"
	};
	
	/// <summary>
	/// The equipment set being edited: the doll's parameter set or its visual set, chosen in
	/// InitScrollView. Shutdown writes the final choice into it.
	/// </summary>
	cMenuDollEquipInfo m_equip = null;
	
	cDressType.eDressType m_dressType = cDressType.eDressType.Hair;
	
	/// <summary>
	/// Set when the tutorial intercepts PartsChange; shutdown then starts co_ChangeEquip and clears
	/// it.
	/// </summary>
	bool m_save_select_dress = false;
	
	cEventSkillFor1Parts3View m_eventSkill = null;
	
	/// <summary>
	/// Derived from m_dressType in InitScrollView; used for TakeOff calls and for the title lookup.
	/// </summary>
	int m_region = cChrId.REG_PARTSTYPE.HEAD_O;
	/// <summary>
	/// Set by PartsChange. At shutdown, true means the choice was confirmed and false means the
	/// user went back.
	/// </summary>
	bool m_fixed = false;
	
	/// <summary>
	/// While true, PartsSelect ignores touches; it is set during boot and again after confirming.
	/// </summary>
	bool m_locked = false;
	
	/// <summary>
	/// When false, a try-on only loads the part, and model take-off and removal calls are skipped.
	/// </summary>
	bool m_bCanChangeModel = true;
	
	//---------------
	
	cPartsInfo m_fixedDressParts = null;
	
	/// <summary>
	/// The part currently tried on, or null; its selected flag is kept in step with this field.
	/// </summary>
	cPartsInfo m_currentTryOnEquip = null;
	
	/// <summary>
	/// mOldDressInfoView is the button last shown as tried on or equipped, and it is reset on the
	/// next try-on. mEquipDressInfoView is the button of the worn part.
	/// </summary>
	cDressInfoButtonView mOldDressInfoView = null;
	cDressInfoButtonView mEquipDressInfoView = null;
	
	cPartsInfo m_supportDress = null;
	
	cMenuDoll mDoll = null;
	/// <summary>
	/// m_paraminfo is a clone made in Init, so try-ons change only its ParamEquips. m_orgParamTotal
	/// is the total before any try-on and serves as the comparison baseline.
	/// </summary>
	cMenuDollParameterInfo m_paraminfo = null;
	cPartsParam m_orgParamTotal = null;
	
	GameObject m_help_obj = null;
	
	void InitPanelsRef()
	{
		// Len is 2 to match the two entries of each path table.
		int i , Len = 2;
		
		m_right_slides = new GameObject[ Len ];
		m_left_slides = new  GameObject[ Len ];
		
		for( i = 0 ; i < Len ; ++i ) {
			m_right_slides[ i ] = FindObj( m_EquipListPath[ i ] );
			m_left_slides[ i ] = FindObj( m_StatusPanelPath[ i ] );
		}
	}
	
	void InitStatusPanel()
	{
		int i , Len = 2;
		for( i = 0 ; i < Len ; ++i )
		{
			// Each left slide is moved to x = -1200 and then returned to its earlier active state;
			// it is active only while it is moved.
			bool active = m_left_slides[ i ].activeSelf;
			m_left_slides[ i ].SetActive( true );
			
			Vector3 localPosition = m_left_slides[ i ].transform.localPosition;
			localPosition.x = -1200;
			m_left_slides[ i ].transform.localPosition = localPosition;
			
			m_left_slides[ i ].SetActive( active );
		}

		// statusの表示とアニメの切り替え
		GameObject obj = FindObj( "Anchor(left)" );
		// The left anchor with the status display is shown only in parameter mode.
		obj.SetActive( !m_bVisualEquip );
	}
	
	//-----------------------------------

	void InitSkill()
	{
		// 装備中のスキルを表示する
		if( m_nDressUpMode == 0 // 着衣モードのときは
		    && mEquipDressInfoView != null )
		{
			// データを集計する
			cPartsInfo info = mEquipDressInfoView.GetInfo();
			
			cSkillActualData_EVT_Tally tally = new cSkillActualData_EVT_Tally();
			tally.AddParts1( info );
			tally.Sort();
		}
	}

	//-----------------------------------

	void InitParamChageButton()
	{
		// Hooks the switch button to evChangeParamMode, then seeds None and calls it once, so the
		// first display is Events.
		m_objParamDispChangeButton = FindObj( c_strParamDispChangeButton );
		m_objParamDispChangeButton.SetActive( true );
		GameObject buttonSilder = cScene.FindObj( m_objParamDispChangeButton , "cmn_btn(Switching)" );
		if( buttonSilder == null )
		{
			Debug.LogError( "no-button." );
		}
		cButtonUtl.AddButtonEvent( buttonSilder , this , "evChangeParamMode" );
		// 表示状態を更新
		m_nParamDispMode = eParamDispMode.None;	// 初期状態
		evChangeParamMode();
	}
	private
	void evChangeParamMode()
	{
		// The cycle runs None (2) + 1 = 3 and wraps to Events, then Events to Status, and Status
		// to None. Events plays tween 101 on slide 0 and 100 on slide 1, Status swaps them, and
		// None plays 101 on both.
		m_nParamDispMode++;
		
		if( m_nParamDispMode > eParamDispMode.None )
		{
			m_nParamDispMode = eParamDispMode.Events;
		}
		
		switch( m_nParamDispMode ) {
		case eParamDispMode.Events:
			cTweenUtl.PlayTween( m_left_slides[ 0 ] , 101 );
			cTweenUtl.PlayTween( m_left_slides[ 1 ] , 100 );
			break;

		case eParamDispMode.Status:
			cTweenUtl.PlayTween( m_left_slides[ 0 ] , 100 );
			cTweenUtl.PlayTween( m_left_slides[ 1 ] , 101 );
			break;
		
		case eParamDispMode.None:
			cTweenUtl.PlayTween( m_left_slides[ 0 ] , 101 );
			cTweenUtl.PlayTween( m_left_slides[ 1 ] , 101 );
			break;
		}
	}
	
	cEventSkillFor1Parts3View GetEventSkillScript()
	{
		// Returns the cached view. A missing component logs an error and leaves the cache null, so
		// the next call searches again.
		if( m_eventSkill != null )
		{
			// 有った
			return m_eventSkill;
		}
		
		GameObject EventSkillWindow = FindObj( "Anchor(left)/left_slide2/EV" );
		if( EventSkillWindow == null ) {
			// 間違ったシーンに飛び込んでいる
			Debug.LogError( "no EventSkill-window." );
			return null;
			
		}
		cEventSkillFor1Parts3View evSk = EventSkillWindow.GetComponent< cEventSkillFor1Parts3View >();
		if( evSk == null ) {
			Debug.LogError( "no EventSkill-script." );
		}
		m_eventSkill = evSk;
		return evSk;
	}
	
	void InitEventSkill()
	{
		cEventSkillFor1Parts3View evSk = GetEventSkillScript();
		if( evSk == null )
		{
			return;
		}
		
		// Shows the part m_equip holds for m_dressType. UpdateEventSkill shows a given part
		// instead, and null clears it.
		cPartsInfo info = m_equip.GetInfo( m_dressType );
		evSk.SetInfo( m_equip , m_dressType , info , m_supportDress );
	}
	
	void UpdateEventSkill( cPartsInfo pi0 )
	{
		cEventSkillFor1Parts3View evSk = GetEventSkillScript();
		if( evSk == null )
		{
			return;
		}

		evSk.SetInfo( m_equip , m_dressType , pi0 , m_supportDress );
	}
					
	//-----------------------------------
	
	void InitDressList()
	{
		// EquipList
		// 着衣モードかアバターモード、どちらかを表示
		EnableObjects( m_right_slides , false );	// 一旦オフ
		// Every right slide is switched off first, and then only the current mode's slide is
		// switched on.
		m_right_slides[ m_nDressUpMode ].SetActive( true );
		
	}

	void InitScrollView()
	{
		// スクロールビューを初期化する
		ClearScrollInfoView();
		
		System.Collections.Generic.List< cPartsInfo > dressInfoList = null;
		// The region and the edited set are refreshed on each call, because the filter dialog
		// calls this method again through ItemFilterExe.
		m_region = cChrId.ConvertFrom( m_dressType );
		cMenuDollParameterInfo dpInfo = mDoll.ParamInfo;
		m_equip = !m_bVisualEquip ? dpInfo.ParamEquips : dpInfo.VisualEquips;

		cInvItem man0 = cInvItem.GetManager();
		if( man0 == null ) {
			return;
		}
		dressInfoList = man0.GetDressInfoSimpleList( m_dressType );
		dressInfoList.Sort( cItemSort.CompareByInfo );

		// Stopping the previous build keeps two coroutines from adding buttons to the same list.
		// The Created flag is cleared because the worn part's button does not exist yet.
		if( m_ieBuildList != null )
		{
			// 中断させる
			StopCoroutine( m_ieBuildList );
		}
		m_flags.notCreated();
		m_ieBuildList = co_InitScrollView( dressInfoList );
		StartCoroutine( m_ieBuildList );

		// パーツが無いなら
		bool NoParts = dressInfoList.Count <= 0;
		// The Info panel is active only when the list is empty, and it then shows the guide text.
		GameObject info = FindUIObject( mGUIObjectNames[ 0 ] + "/Anchor(right)/" + m_right_slides[ m_nDressUpMode ].name + "/Info" );
		info.SetActive( NoParts );
		if( NoParts )
		{
			UILabel label = info.GetComponentInChildren< UILabel >();
			if( label != null )
			{
				// 表示を変更する
				label.text = cText.@get( "guide_text.DressUpList" );
			}
		}
		
		// スキル情報を更新する
		InitEventSkill();
	}
	
	/// <summary>
	/// The first pass resets every part's flags and finds the worn part and the selected part. The
	/// second pass creates the buttons in pieces across frames, and finally activates every scroll
	/// object.
	/// </summary>
	IEnumerator co_InitScrollView( List< cPartsInfo > dressInfoList )
	{
		cMenuDollManager dman0 = cMenuDollManager.GetManager();
		
		GameObject dressObj = null;
		mOldDressInfoView = null;
		
		// データ整理
		DeleteScrollButtonAll();
		// A visibility-check range is set while the list is being built; ResetVisibleCheck removes
		// it at the end.
		cScrollInfoView infoView = GetScrollInfoView( string.Empty );
		if( infoView != null ) {
			// スクロールビューの初期化
			infoView.InitScrollViewPosion();
			infoView.SetVisibleCheck( 100.0f , -1000.0f );
		}
		
		// Restores the slot saved by tmpSaveSelectedParts. The cleared value -1 never equals a
		// uint slot, because both sides widen to long for the comparison.
		int nSelectedSlot = tmpGetSelectedParts();
		// 現在試着情報をクリアする
		m_fixedDressParts = null;
		m_currentTryOnEquip = null;
		// If several entries report equipped, the last one becomes m_fixedDressParts.
		foreach( cPartsInfo pi0 in dressInfoList ) {
			uint nSlotNo = pi0.SlotNo;
			bool bEquip = m_equip.IsEquip( nSlotNo );
			if( bEquip )
			{
				m_fixedDressParts = pi0;
			}
			if( nSlotNo == nSelectedSlot )
			{
				m_currentTryOnEquip = pi0;
			}
			
			pi0.setNormal();
		}
		
		// The equipped and selected marks are added only after every entry has been reset to
		// normal.
		if( m_fixedDressParts != null )
		{
			m_fixedDressParts.orEquipped();
		}
		if( m_currentTryOnEquip != null )
		{
			m_currentTryOnEquip.orSelected();
		}

		
		UIScrollView SC = null;
		if( infoView != null ) {
			SC = infoView.transform.GetComponent< UIScrollView >();
		}
		
		//-----------------------------
		// アイテムボタン作成
		int nCounter = 0;
		// The first 12 buttons are built without waiting. After that, when a scroll view exists,
		// each further button waits until the vertical scroll bar value passes nCounter / Count.
		// For example, with 30 parts, button 13 has a rate of 12 / 30 = 0.4 and waits until the
		// bar is above 0.4.
		foreach( cPartsInfo pi0 in dressInfoList ) {
			while( true ) {
				// 12個ごとに交代
				if( nCounter < 12 ) {
					break;
				}
				if( SC != null ) {
					UIProgressBar scrollBar = SC.verticalScrollBar;
					float fElementsRate = ( float )nCounter / ( float )dressInfoList.Count;
					if( scrollBar.value > fElementsRate ) {
						break;
					}
				}
				yield return null;	// 交代する
				
			}
			
			// A part shows as equipped if it is being tried on, or if nothing is tried on, it is
			// the worn part and the Equipped flag is still set.
			bool bEquip = false;
			if( m_currentTryOnEquip == pi0 )
				bEquip = true;
			if( m_currentTryOnEquip == null && m_fixedDressParts == pi0
			    && m_flags.isEquipped() ) {
				bEquip = true;
			}

			// 表示をTryOnから装備に変更する
			cDressInfoViewSimple.ButtonType bType = ( bEquip && m_flags.check() ) ? cDressInfoViewSimple.ButtonType.Equip : cDressInfoViewSimple.ButtonType.TryOn;
			
			dressObj = CreateButtonObject( pi0 , bType , PartsSelect , PartsSelect , PartsSelect , PartsSelect );
			if( dressObj == null )
			{
				Debug.LogError( "CreateButtonObject() failed." );
				continue;
			}
			{
				cDressInfoButtonView DIBV = dressObj.GetComponent< cDressInfoButtonView >();
				if( DIBV != null ) {
					// The selected button becomes mOldDressInfoView. The worn button fills it only
					// when no selected button has claimed it before.
					if( m_currentTryOnEquip == pi0 ) {
						//触ってる
						m_currentTryOnEquip.setSelected();
						mOldDressInfoView = DIBV;
					}
					if( m_fixedDressParts == pi0 ) {
						//ここは着てる
						mEquipDressInfoView = DIBV;
						if( mOldDressInfoView == null )
						{
							mOldDressInfoView = mEquipDressInfoView;
						}
					}

					SetDressInfoViewSimple( dman0 , DIBV , pi0 );
				}
				// Created is set only once the worn part's button exists, so later buttons pass
				// check().
				if( m_fixedDressParts == pi0 )
				{
					m_flags.setCreated();
				}
				
				SetSingleScrollButton( dressObj , "/" + m_ItemListScrollViewPath[ m_nDressUpMode ] );
				nCounter++;
				
				// The coroutine yields once after every second button it creates.
				if( nCounter % 2 == 0 )
				{
					yield return null;
				}
			}
		}
		
		if( infoView != null ) {
			var lists = infoView.GetScrollObjectAll();
			for( int i = 0 ; i < lists.Count; ++i ) {
				GameObject obj = lists[ i ];
				if( obj != null ) {
					obj.SetActive( true );
				}
			}
			
			infoView.ResetVisibleCheck();
		}
		
	}
	
	/// <summary>
	/// Decides the icon and mask from the doll that has the slot equipped. If the main doll has it
	/// and its UsedList for this mode contains the slot, the icon shows only while nothing else is
	/// tried on and Equipped is set. If the main doll has it only outside that list, or another
	/// doll has it, the icon and mask both show. Otherwise a selected part gets the Equip look with
	/// a check box.
	/// </summary>
	void SetDressInfoViewSimple( cMenuDollManager dollMgr , cDressInfoButtonView infoView , cPartsInfo dressInfo )
	{
		// 通常 装備 試着 のどれか
		infoView.SetMode( m_nDressUpMode );
		
		string equip_id = dollMgr.EquippedChr( dressInfo.SlotNo );
		
		bool IsVisibleMask = false;
		bool IsShowEqipIcon = false;
		bool IsSelected = dressInfo.isSelected();
		if( equip_id == m_strMainDollId ) {
			if( dollMgr.UsedList[ m_nDressUpMode ].Contains( dressInfo.SlotNo ) ) {
				// 自分のモーダルと同じ
				// でも、触ったりしてない
				if( m_currentTryOnEquip == null || m_currentTryOnEquip == m_fixedDressParts ) {
					if( m_flags.isEquipped() ) {
						IsShowEqipIcon = true;
					}
				}
			} else {
				IsShowEqipIcon = true;
				IsVisibleMask = true;	// 選べないので
			}
		} else if( equip_id != string.Empty ) {
			// 別の奴が装備している
			IsShowEqipIcon = true;
			IsVisibleMask = true;	// 選べないので
		}
		
		if( IsShowEqipIcon ) {
			infoView.SetEquipIcon( equip_id );
		} else if( IsSelected ) {
			infoView.SetButtonType( cDressInfoViewSimple.ButtonType.Equip );
			infoView.SetEquipIcon( "check_box" );
		}
		
		infoView.SetMask( IsVisibleMask );
	}

	/// <summary>
	/// Removes the scroll buttons, drops the doll and view references, and destroys the help icon
	/// if there is one.
	/// </summary>
	void End()
	{
		// スクロールの子を破棄しておく
		DeleteScrollButtonAll();
		// 装備着脱を作ったので、選択状態はリセットしなくても良い
		
		mOldDressInfoView = null;
		
		mDoll = null;
		
		// ヘルプを削除する
		if( m_help_obj != null )
		{
			// ヘルプを消す
			GameObject.Destroy( m_help_obj );
			m_help_obj = null;
		}
	}
	
	//-----------
	
	void PartsChange()
	{
		// Locks further touches and marks the choice as confirmed before the scene changes.
		m_locked = true;

		m_fixed = true;
		
		// During the tutorial's decide step, the scene does not change; the save is left to
		// shutdown through m_save_select_dress.
		if( SingletonBehaviour< cTutorial >.Instance.IsDressDecide() ) {
			SingletonBehaviour< cTutorial >.Instance.PlayTutorial( cTutorial.enmType.DressDecide );
			m_save_select_dress = true;
			return;
		}
		cSceneLoader.GetMan().ChangeScene( cSceneGroup.Group.Doll , "DressUp" , false , true );
	}
	
	//-------------- アニメ --------------
	
	void PartsSelect()
	{
		if( m_locked )
			return;
		
		UILongPressEvent lpe = UILongPressEvent.current;
		if( lpe == null )
			return;
		
		cDressInfoButtonView dressInfoView = lpe.GetComponent< cDressInfoButtonView >();
		if( dressInfoView == null )
		{
			return;
		}
		
		// A button in its normal state starts a try-on; any other state ends the try-on.
		if( dressInfoView.IsNormal() )
		{
			// 試着する
			TryOnStart( dressInfoView );
			
			cPartsInfo partsInfo = dressInfoView.GetInfo();
			if( m_currentTryOnEquip != null )
			{
				m_currentTryOnEquip.clrSelected();
			}
			m_currentTryOnEquip = partsInfo;
			if( m_currentTryOnEquip != null )
			{
				m_currentTryOnEquip.setSelected();
			}
			
			// 試着したデータを保存しておく
			int nSlotNo = ( int )partsInfo.SlotNo;
			// The slot is stored so a rebuild of the list, such as after filtering, selects this
			// part again.
			tmpSaveSelectedParts( nSlotNo );
		}
		else
		{
			// 試着を解除する
			TryOnEnd( dressInfoView );
			
			if( m_currentTryOnEquip != null )
			{
				m_currentTryOnEquip.clrSelected();
			}
			m_currentTryOnEquip = null;
			
			tmpClearSelectedParts();
		}
		// パラメータを更新する
		if( !m_bVisualEquip )
		{
			// 着衣なので
			m_paraminfo.CalcParameters( null );		// 計算してもらう
			// In parameter mode, the clone is recalculated and shown against m_orgParamTotal.
			// Visual mode updates only the skills.
			SetDressSelectParameters( mDollParamObjectPath , m_paraminfo.TotalParam , m_orgParamTotal );
			SetDollCombatPower( mDollParamObjectPath , m_paraminfo );
		} else {
			// スキルの更新
			InitSkill();
		}
		
		if( SingletonBehaviour< cTutorial >.Instance.IsDressSelect() ) {
			// 着せ替え(スロットを)かえたら
			// 次のチュートリアルに自動的に行く
			SingletonBehaviour< cTutorial >.Instance.PlayTutorial( cTutorial.enmType.DressSelected );
			
			// Enables the first right-slide button, which the tutorial disabled at scene start,
			// once a part has been chosen.
			if( mButtonList.Length > 0 ) {
				GameObject obj = FindUIObject( m_right_slides[ m_nDressUpMode ] , mButtonList[ 0 ].buttonName );
				if( obj != null )
				{
					cButtonUtl.ChangeButtonActive( obj , true , false );
				}
			}

			if( m_help_obj == null )
			{
				m_help_obj = CreateHelpIcon( mHelpPath , 1 , true , true );
			}
		}
	}
	
	/// <summary>
	/// Resets the previous button first. If there is none, but a worn part exists without a button,
	/// the Equipped flag is cleared.
	/// </summary>
	void TryOnStart( cDressInfoButtonView dressInfoView )
	{
		cPartsInfo info = null;
		if( mOldDressInfoView != null ) {
			mOldDressInfoView.SetButtonNormal();
			mOldDressInfoView.SetEquipIcon( string.Empty );
		} else if( m_fixedDressParts != null
		 && mEquipDressInfoView == null ) {
			// 無いので、つけない
			m_flags.notEquipped();
		}

		// Trying on the worn part again calls TakeOff on the region and shows its button as
		// equipped with the main doll's icon.
		if( mEquipDressInfoView == dressInfoView ) {
			// もともと自分が装備している場合は
			if( m_bCanChangeModel ) {
				mDoll.TakeOff( m_region );
			}
			
			mEquipDressInfoView.SetButtonEquip();
			mEquipDressInfoView.SetEquipIcon( m_strMainDollId );
		} else {
			if( m_bCanChangeModel ) {
				// 大きい装備を着る
				mDoll.Equip( ( int )dressInfoView.GetInfo().ItemNo , m_bVisualEquip );
			} else {
				// モデルを変えないやつはロードだけする
				mDoll.LoadParts( ( int )dressInfoView.GetInfo().ItemNo , m_bVisualEquip );
			}
			
			dressInfoView.SetButtonTryOn( "check_box" );
		}
		// Writing the part into the clone's ParamEquips is what lets the next CalcParameters
		// include the try-on.
		info = dressInfoView.GetInfo();
		
		// 装備情報をパラメータにセットする
		m_paraminfo.ParamEquips.SetInfo( m_dressType , info );
		
		mOldDressInfoView = dressInfoView;
		
		// スキルの更新
		UpdateEventSkill( info );
	}
	
	/// <summary>
	/// Clears the skills first. Ending the try-on of the worn part itself clears Equipped and
	/// empties the slot. Ending any other part sets Equipped again when a worn part exists, and
	/// puts the worn part back into the parameters and skills.
	/// </summary>
	void TryOnEnd( cDressInfoButtonView dressInfoView ) {
		UpdateEventSkill( null );	// スキルをクリアする
		
		if( mEquipDressInfoView == dressInfoView ) {
			m_flags.notEquipped();
			// 装備してるものを外した場合
			if( m_bCanChangeModel ) {
				// 元に戻す
				mDoll.ForcedOff( m_region , m_bVisualEquip );
			}
			dressInfoView.SetButtonNormal();
			
			m_paraminfo.ParamEquips.SetInfo( m_dressType , null );
		} else {
			if( m_fixedDressParts != null )
			{
				m_flags.setEquipped();
			}
			
			// 着てるものを外した場合
			if( m_bCanChangeModel ) {
				mDoll.RemoveEquip( ( int )dressInfoView.GetInfo().ItemNo );
			}
			dressInfoView.SetButtonNormal();
			
			// 元に戻す
			if( mEquipDressInfoView != null ) {
				mEquipDressInfoView.SetButtonEquip();
				
				// パラメータをもとに戻す
				cPartsInfo info = mEquipDressInfoView.GetInfo();
				m_paraminfo.ParamEquips.SetInfo( m_dressType , info );
				// スキルを更新する
				UpdateEventSkill( info );
				
				mEquipDressInfoView.SetEquipIcon( m_strMainDollId );
			} else {
				m_paraminfo.ParamEquips.SetInfo( m_dressType , null );
			}
		}
		// After a take-off, the worn part's button, or null, becomes the button to reset on the
		// next try-on.
		mOldDressInfoView = mEquipDressInfoView;
		
		dressInfoView.SetEquipIcon( string.Empty );
	}
	
	/// <summary>
	/// Visual mode always returns true. Parameter mode returns true only when the main doll's
	/// visual set has no part of this type. For example, a hair part in the visual set makes hair
	/// try-ons in parameter mode load without changing the model.
	/// </summary>
	bool CheckChangeModel( cDressType.eDressType dressType )
	{
		// Modelを変更するかどうか
		bool bCanChangeModel = m_bVisualEquip;	// 衣装の場合は変更せず
		
		// もし、自分が着ている装備と同じなら、そのままの状態で上書きして行く
		cMenuDollManager mgr0 = cMenuDollManager.GetManager();
		cMenuDoll doll0 = mgr0.GetMainDoll();
		cMenuDollParameterInfo paraminfo = doll0.ParamInfo;
		cMenuDollEquipInfo visualEquip_info = paraminfo.VisualEquips;
		cPartsInfo info = null;
		if( !m_bVisualEquip ) {
			// 着てる場合
			info = visualEquip_info.GetInfo( dressType );
			bCanChangeModel = info == null;	// モデルに装備していなかった場合
		}
		return bCanChangeModel;
	}
	
	//--------------------
	//--------------------
	//--------------------
	
	void OpenDialogFilter()
	{
		// The filter dialog calls ItemFilterExe, which rebuilds the list.
		cScrCommon.ShowDialogItemFilter( cScrDialogItemFilter.enmMode.Dress , ItemFilterExe , true );
	}
	
	void ItemFilterExe()
	{
		InitScrollView();
	}
	
	//------
	
	void tmpSaveSelectedParts( int nSlotNo )
	{
		cTemporaryStorage st = SingletonFactory< cTemporaryStorage >.getInstance();
		st.Save( Common.Game.Const.eTemporaryStorage.EQUIP_SELECTED_ITEM , nSlotNo );
	}

	int tmpGetSelectedParts()
	{
		// Returns 0 when nothing is stored; tmpClearSelectedParts stores -1 instead.
		int result = 0;
		
		cTemporaryStorage st = SingletonFactory< cTemporaryStorage >.getInstance();
		object val = st.Load( Common.Game.Const.eTemporaryStorage.EQUIP_SELECTED_ITEM );
		
		if( val != null ) {
			result = ( int )val;
		}
		
		return result;
	}
	
	void tmpClearSelectedParts()
	{
		tmpSaveSelectedParts( -1 );
	}
}
