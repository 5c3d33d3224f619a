/*
 * Base scene for skill lists. On start notification, it finds the cSkillScrollInfoView under the
 * first GUI object, clears it, and fills it with the main doll's inherit-skill data for the
 * serialized mType, with taps routed to the overridable ButtonEvent. GetScrollInfoView caches the
 * view so subclasses share one instance; at end notification the scroll objects are deleted, the
 * position is reset, the component is destroyed and the cache is cleared.
 */
using UnityEngine;
using System.Collections.Generic;
using Common.Game.Const;

public class cScrSkillSelectBase: cScene
{
	/// <summary>
	/// Filled lazily by GetScrollInfoView and nulled in End, so the next lookup searches the UI
	/// again.
	/// </summary>
	private cSkillScrollInfoView	mScrollInfoView		= null;
	public cSkillScrollInfoView.eType	mType;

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

		// 初期化.
		Init();
	}

	public override void ListenSceneEndingWaitMessage( IWaitListener listener ){ base.ListenSceneEndingWaitMessage( listener ); }
	public override void ListenSceneShutdownWaitMessage( IWaitListener listener ){ base.ListenSceneShutdownWaitMessage( listener ); }

	public override void SceneEndNortifyMessage( IWaitListener listener )
	{
		base.SceneEndNortifyMessage( listener );

		End ();
	}

	//======================================================================
	//  private method.

	private void Init()
	{
		// スクロールビュー初期化.
		InitScrollView();
	}

	private void End()
	{
		if( mScrollInfoView != null )
		{
			mScrollInfoView.DeleteScrollObjectAll(false);

			mScrollInfoView.InitScrollViewPosion();

			// Destroys only the view component, not the window GameObject that holds it.
			GameObject.Destroy(this.mScrollInfoView);

			mScrollInfoView = null;
		}
	}

	/**
	 * スクロールビューの初期化.
	 */
	private void InitScrollView()
	{
		cSkillScrollInfoView infoView = GetScrollInfoView();
		if( infoView == null )
		{
			return;
		}

		infoView.DeleteScrollObjectAll(false);

		List<cSkillData> skillList = cMenuDollManager.GetManager().GetMainDoll().ParamInfo.GetInheritSkillDataList();

		// ButtonEvent is passed as the tap handler, so a subclass override receives every list
		// tap.
		infoView.SetInfoView(
			mType,
			skillList,
			ButtonEvent,
			null );
	}

	/// <summary>
	/// Empty here, so a plain base scene lists skills without reacting to taps.
	/// </summary>
	protected virtual void ButtonEvent()
	{
	}

	/**
	 * スクロールビューを取得.
	 */
	protected cSkillScrollInfoView GetScrollInfoView()
	{
		if( mScrollInfoView != null )
		{
			return mScrollInfoView;
		}

		// A missing window returns null without caching, so later calls retry the search.
		GameObject window = FindUIObject(mGUIObjectNames[0]);
		if( window == null )
		{
			return null;
		}

		mScrollInfoView = cNguiUtl.GetSkillScrollInfoView(window);

		return mScrollInfoView;
	}
}
