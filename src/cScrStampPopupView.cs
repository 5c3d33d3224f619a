/*
 * Popup that shows a mission's stamp sheet. At boot it reads the mission id from temporary
 * storage, looks up the mission's stamp sheet id and starts co_DownloadData, which holds the boot
 * listener until the sheet download ends and then stores the stamp count. At start it binds the
 * close button, sets the info label and has the scroll view load the sheet using that count. The
 * close button and the back key both end this scene in the Mission group, and the end phase frees
 * the CompeRace textures.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EvviNix.Game.Const;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;



//---------------スタンプ-----------------------------

public class cScrStampPopupView : cScene
{
	/// <summary>
	/// Sheet id from the mission master data; it stays empty when the mission is not found, and
	/// then no download starts.
	/// </summary>
	string m_strSheetId = string.Empty;
	string mStampSheetRoot = "/Anchor(center)/center_scale/Sprite(cmn_bg09)/Scroll View";
	string mInfoLabel = "/Anchor(center)/center_scale/Sprite(race_obibg)/cmn_font";
	/// <summary>
	/// Set by co_DownloadData and passed to the scroll view for both count arguments; it is 0 until
	/// the download ends.
	/// </summary>
	int mStampCount = 0;
	cButtonEvent[] mButtonList =
	{
		new cButtonEvent("/Anchor(center)/center_scale/close_window"	,"CloseWindow"),
	};

	public cScrStampPopupView() {
	}

	public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
	{
		base.ListenSceneBootPhaseWaitMessage(listener);
		
		// Uses the first GUI object name, so this scene needs at least one configured.
		InitRoot(mGUIObjectNames[0]);
		cAtlasManager.GetManager().SetMenuTexture(cAtlasManager.eSceneType.CompeRace);
		cIconUtl.InitGeneralIconAtlas();
		
		cTemporaryStorage storage = SingletonFactory<cTemporaryStorage>.getInstance(false);
		object value = storage.Load(Common.Game.Const.eTemporaryStorage.EXRACE_MISSIONID);
		// An absent stored value becomes an empty id; any other stored value is cast to string.
		string id = (value == null) ? string.Empty : (String)value;
		
		MstMission mission = cMstUtl.GetMstMission(id);
		if (mission == null)
		{
			Debug.LogError("MstMission:null id:" + id);
			return;
		}
		m_strSheetId = mission.stampSheetId;
		// The coroutine enters the listener right away, so the boot phase waits until the download
		// finishes.
		StartCoroutine(co_DownloadData(listener));
	}

	public override void ListenSceneStartingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneStartingWaitMessage(listener);
	}
	
	/*-------------------------------------------------------------------------------------------
		2.(Phase : main)
			最初の画面が見えた瞬間に行いたい処理を行う
	 ---------------------------------------------------------------------------------------------*/
	public override void SceneStartNortifyMessage(IWaitListener listener)
	{
		base.SceneStartNortifyMessage(listener);

		foreach( cButtonEvent it in mButtonList)
		{
			// Button paths are relative to the first GUI object name.
			cButtonUtl.AddButtonEvent( mGUIObjectNames[0] + it.buttonName, this, it.methodName );
		}

		setInfoText();

		//--------------
		//スタンプ
		//--------------
		cStampScrollView stampscrollView = null;
		GameObject RootInfoObj = FindUIObject(mGUIObjectNames[0] + mStampSheetRoot);
		if (RootInfoObj != null)
		{
			stampscrollView = RootInfoObj.GetComponent<cStampScrollView>();
			cAtlasManager atlasManager = cAtlasManager.GetManager();
			UIAtlas atlas = atlasManager.GetAtlas(cAtlasManager.eAtlasType.GeneralIcon);
			stampscrollView.SetIconAtlas(atlas);
			// Relies on mStampCount already set by co_DownloadData during boot.
			StartCoroutine(stampscrollView.LoadStampSheetAsync(m_strSheetId,mStampCount,mStampCount,false));
		}
	}

	void setInfoText()
	{
		GameObject rootObj = FindUIObject(mGUIObjectNames[0] + mInfoLabel);
		if (rootObj == null)
		{
			return;
		}

		UILabel obj = rootObj.GetComponent<UILabel>();
		if (obj == null)
		{
			return;
		}
		obj.text = cText.get("other.SpecialStampInfomation");
	}

	/*-------------------------------------------------------------------------------------------
		3.(Phase : ready)
			シーンが移行する前に行いたい処理を行う
	 ---------------------------------------------------------------------------------------------*/
	public override void ListenSceneEndingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneEndingWaitMessage(listener);
	}
	
	/*-------------------------------------------------------------------------------------------
		4.(Phase : shutdown)
			画面遷移中に行いたい処理を行う
	 ---------------------------------------------------------------------------------------------*/
	public override void ListenSceneShutdownWaitMessage(IWaitListener listener)
	{
		base.ListenSceneShutdownWaitMessage(listener);
	}

	/*-------------------------------------------------------------------------------------------
		5.(Phase : end)
			終了時に呼ばれるメッセージ
	 ---------------------------------------------------------------------------------------------*/
	public override void SceneEndNortifyMessage(IWaitListener listener)
	{
		base.SceneEndNortifyMessage(listener);

		// テクスチャの掃除
		cAtlasManager atlasManager = cAtlasManager.GetManager();
		atlasManager.DeleteTexture( cAtlasManager.eSceneType.CompeRace );
	}

	//================================================
	//ボタン
	//
	void CloseWindow()
	{
		cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Mission, name, "OnEndScene", string.Empty);
	}
	//
	//================================================
	private IEnumerator co_DownloadData(IWaitListener listener)
	{
		// ロードが終わるまで待つ
		listener.Enter(this);

		cStampSheetInfoDownloader stampSheetInfoDownloader = SingletonBehaviour<cStampSheetInfoDownloader>.Instance;

		if (stampSheetInfoDownloader == null)
		{
			// Enter already ran, so this path calls Exit before leaving.
			listener.Exit(this);
			yield break;
		}
		// 初期化
		stampSheetInfoDownloader.Init();
		// データのロード開始
		stampSheetInfoDownloader.Download(m_strSheetId, null);

		// ロードが終わるまで待つ
		while(stampSheetInfoDownloader.isApiEnd() == false)
		{
			yield return null;
		}

		// The count is read only after isApiEnd reports that the request finished.
		mStampCount = 	stampSheetInfoDownloader.GetStampCount(m_strSheetId);
		// ロード終了通知
		listener.Exit(this);
	}

	protected override void OnBackButton()
	{
		if (m_state != eState.Main)
		{
			return;
		}

		if (m_root == null)
		{
			return;
		}

		// TweenScale再生中は遷移しない
		TweenScale[] tweens = m_root.GetComponentsInChildren<TweenScale>();
		// Back is ignored while any TweenScale under the root is enabled, so the window can't
		// close in the middle of an animation.
		if (tweens != null)
		{
			foreach (TweenScale tween in tweens)
			{
				if (tween.enabled)
				{
					return;
				}
			}
		}

		// 効果音
		cButtonExpand[] buttons = m_root.GetComponentsInChildren<cButtonExpand>();
		if (buttons != null)
		{
			foreach (cButtonExpand button in buttons)
			{
				// Plays the sound of the first button whose situation isn't Decide, and no more
				// than one.
				if (button.Situation != SoundController.SfxSituation.Decide)
				{
					button.SendMessage("PlaySE");
					break;
				}
			}
		}

		// Closes through the same CloseWindow path as the close button.
		SendMessage("CloseWindow");
	}
}
