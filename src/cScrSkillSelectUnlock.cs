/*
 * A yes/no dialog opened through the static Boot, which stores a callback and starts the
 * SkillSelectUnlock scene. On start notification it binds yes to Decide and no to Cancel, then
 * shows a required coin amount of 1000. Both buttons end the scene, but only Decide runs the
 * stored callback, then clears it so it fires at most once per Boot.
 */
using UnityEngine;
using System;

public class cScrSkillSelectUnlock: cScene
{
	//======================================================================
	//        private member.

	cButtonEvent[] mButtonList = new cButtonEvent[]{
		new cButtonEvent("cmn_button07(yes)",		"Decide"),
		new cButtonEvent("cmn_button07(no)",		"Cancel"),
	};

	/// <summary>
	/// Static because Boot sets it before the scene instance exists; each Boot overwrites it, and
	/// Cancel leaves it in place.
	/// </summary>
	static Action sCallback = null;
	
	//======================================================================

	//======================================================================
	//        public method.

	//! Aetherエンジンからのメッセージ受信コールバック定義 //
	public override void						ListenSceneBootPhaseWaitMessage( IWaitListener listener ){ base.ListenSceneBootPhaseWaitMessage( listener ); }
	public override void						ListenSceneStartingWaitMessage( IWaitListener listener ){ base.ListenSceneStartingWaitMessage( listener ); }

	// シーン起動時 nortifyに渡された listenerから呼ばれる.
	//  起動中フェーズへ遷移する前に呼ばれます.
	//  listener.WaitEndProcess()を呼び出す前にシーンが返した listenerに .
	//    Entryを登録しましょう.
	public override void SceneStartNortifyMessage( IWaitListener listener )
	{
		base.SceneStartNortifyMessage( listener );

		// ボタンイベント設定.
		foreach( cButtonEvent ButtonEvent in mButtonList )
		{
			// Each entry pairs a button name with the name of a method on this class that it
			// triggers.
			cButtonUtl.AddButtonEvent( ButtonEvent.buttonName, this, ButtonEvent.methodName );
		}

		// 初期化.
		Init();
	}

	public override void ListenSceneEndingWaitMessage( IWaitListener listener ){ base.ListenSceneEndingWaitMessage( listener ); }
	public override void ListenSceneShutdownWaitMessage( IWaitListener listener ){ base.ListenSceneShutdownWaitMessage( listener ); }
	public override void SceneEndNortifyMessage( IWaitListener listener ){ base.SceneEndNortifyMessage( listener ); }

	//======================================================================
	//  private method.

	/**
	 * 初期化.
	 */
	private void Init()
	{
		// 必要金額を設定.
		SetNeedCoin(1000);

		// 所持金額によって決定ボタンを制御する.
		SetDecideButtonEnable();
	}

	/**
	 * 必要金額を設定する.
	 *	@param coin   必要金額.
	 */
	private void SetNeedCoin( int coin )
	{
		GameObject UIObject = FindUIObject(mGUIObjectNames[0] + "/Anchor(center)/center_scale/cmn_window01/Coin/cmn_font(coin)");
		// The amount is written as plain decimal text, e.g. 1000 shows as "1000".
		cNguiUtl.SetLabel( UIObject, coin.ToString() );
	}

	/**
	 * 所持金によって決定ボタンの有効無効を設定する.
	 */
	private void SetDecideButtonEnable()
	{
	}

	/**
	 * 決定.
	 */
	private void Decide()
	{
		// 閉じる.
		cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Doll, "SkillSelectUnlock");

		// コールバック.
		if( sCallback != null )
		{
			// Runs after EndScene has been requested; clearing it right after keeps a repeated
			// Decide from calling it twice.
			sCallback();
			sCallback = null;
		}
	}

	private void Cancel()
	{
		// 閉じる.
		cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Doll, "SkillSelectUnlock");
	}

	public static void Boot( Action callback )
	{
		// Stored before StartScene so the callback is in place when the dialog's buttons can be
		// pressed.
		sCallback = callback;

		// シーン起動.
		cSceneLoader.GetMan().StartScene( cSceneGroup.Group.Doll, "SkillSelectUnlock");
	}
}
