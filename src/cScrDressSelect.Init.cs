/*
 * Prepares the scene state in a fixed order. GetParameters must run before CheckChangeModel and
 * the panel setup, because it sets the mode and dress type they read. Copies of the doll's
 * original parameter and visual sets are kept for co_ChangeEquip. A cloned parameter info,
 * calculated once, becomes both the working copy and the baseline total for the status display.
 */
using UnityEngine;

public partial class cScrDressSelect : cScrDollMenuBase {
	void Init()
	{
		cMenuDollManager mgr0 = cMenuDollManager.GetManager();
		mDoll = cMenuDollManager.GetManager().GetMainDoll();
		m_strMainDollId = mDoll.DollData.dollId;
		mOldDressInfoView = null;
		mEquipDressInfoView = null;
		
		// 装備情報を取得
		GetParameters();
		
		// 装備情報が変更情報か元の情報かを選択
		m_bCanChangeModel = CheckChangeModel( m_dressType );
		
		// 着てる服を取得するのにいる
		mgr0.CollectUsedSlot();
		
		cMenuDollParameterInfo info = mDoll.ParamInfo;
		// These are copies, so later edits to the doll's sets leave the originals available for
		// co_ChangeEquip.
		m_orgParamEquip = new cMenuDollEquipInfo( info.ParamEquips );
		m_orgVisualEquip = new cMenuDollEquipInfo( info.VisualEquips );

		m_save_select_dress = false;

		this.InitPanelsRef();
		this.InitStatusPanel();
		this.InitDressList();
		this.InitScrollView();
		this.InitSkill();
		this.InitParamChageButton();

		// 変更モードを変更してやる
		mDoll.SetChangeMode( m_bVisualEquip );
		
		// 待機モーションにする
		mDoll.ResetMotion();
		
		//----
		// とりあえず、着てるもの全部を対象とする
		m_paraminfo = cMenuDollParameterInfo.Clone( mDoll.ParamInfo );
		if( m_paraminfo == null ) {
			Debug.LogError( "doll-param-info : null" );
		}
		m_paraminfo.CalcParameters( null );

		// パラメータの初期データを保存しておく
		m_orgParamTotal = m_paraminfo.TotalParam;
		
		// ステータスデータ等を設定してやる
		SetDressSelectParameters( mDollParamObjectPath , m_paraminfo.TotalParam , m_orgParamTotal );
		
		SetDollCombatPower( mDollParamObjectPath , m_paraminfo );
		
		// フラグの初期化
		m_fixed = false;
		
		// Resetting the frame counter makes Update apply the title, help and scroll-bar reset on
		// the next frame.
		m_time = 0;
		
		m_help_obj = null;
	}
}
