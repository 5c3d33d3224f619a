/*
 * Drives the conversation window shown during events: a doll name label, a speech label, a balloon
 * frame picked by id, and log, skip and next buttons. Boot swaps the training atlas for the event
 * atlas and ends the dedicated loading screen. Start shows the window, binds the buttons and turns
 * the UI camera on. Ending restores the earlier camera state, and scene end clears the labels, the
 * fade, the stored event type and the atlas. Callers push text in through SetName and SetSpeak,
 * and a tap on the window calls the handler given to AddAllButtonEvent.
 */
using System;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;
using UnityEngine;

/// <summary>
/// 戦闘会話
/// </summary>
public class cScrEventWindow : cScene
{
    //----------------------- 定義 -------------------------//
    /// <summary>
    /// 会話タイプ
    /// </summary>

    public enum enmType
    {
        Normal,
        Random,
    }

    //-------------------- メンバー変数 -------------------//

    private GameObject mLogObj;                     // ログボタンオブジェクト
    private GameObject mSkipObj;                    // スキップボタンオブジェクト
    private GameObject mDollNameObj;                // ドール名
    private GameObject mSpeakObj;                   // セリフ

    /// <summary>
    /// Holds the UI camera state found at scene start, so that ListenSceneEndingWaitMessage can put
    /// it back instead of leaving the camera forced on.
    /// </summary>
    private bool mbEnableCamera;                    // カメラを有効にしたかどうか（元に戻すためにいるね）.

    //-------------------- 変数 ---------------------------//
    private string mLogObjPath = "/bottom_slide/cmn_button10(log)";
    private string mSkipObjPath = "/bottom_slide/cmn_button10(skip)";
    private string mDollNameObjPath = "/bottom_slide/Name/cmn_font(DollName)";
    private string mSpeakObjPath = "/bottom_slide/cmn_window01/cmn_font(speak)";

    //-------------------------------------------------------//

    private cButtonEvent[] mButtonList =
    {
        new cButtonEvent( "/bottom_slide/cmn_button10(log)", "OpenLog"  ),
        new cButtonEvent( "/bottom_slide/cmn_button10(skip)", "Skip" ),
        new cButtonEvent( "/bottom_slide/cmn_window01", "NextText" ),
    };
    private System.Action mCallback = null;

    /// <summary>
    /// リソースをロードするまで待つ必要がある処理
    /// </summary>
    /// <param name="listener"> WaitHolder をつけた処理を通知するためのリスナー </param>
    public	override	void	ListenSceneBootPhaseWaitMessage( IWaitListener listener )
    {
        base.ListenSceneBootPhaseWaitMessage( listener );

        cAtlasManager.GetManager().DeleteTexture(cAtlasManager.eSceneType.Training);

        if( cScrDedicatedLoading.IsActiveScene() == true )
        {
            cScrDedicatedLoading.EndScene();
        }

        var manager = cAtlasManager.GetManager();

        if (manager != null)
        {
            manager.SetMenuTexture(cAtlasManager.eSceneType.Event);
        }
    }

    /// <summary>
    /// シーンが開始するまで待つ必要がある処理
    /// </summary>
    /// <param name="listener"> WaitHolder をつけた処理を通知するためのリスナー </param>
    public override void ListenSceneStartingWaitMessage( IWaitListener listener )
    {
        base.ListenSceneStartingWaitMessage( listener );
        // Showing the window goes through the lazy getters, which search under the root name and
        // cache what they find.
        SetActive(true);		// 会話ウィンドウを表示する

    }

    /// <summary>
    /// シーンが開始した
    /// </summary>
    /// <param name="listener"> WaitHolder をつけた処理を通知するためのリスナー </param>
    public override void SceneStartNortifyMessage( IWaitListener listener )
    {
        base.SceneStartNortifyMessage( listener );
		// 一度呼ばれたら二度と呼ばれないので各セットアップ処理はここにまとめて書く
        GameObject uiObject = null;
        foreach (cButtonEvent buttonEvent in mButtonList)
        {
            uiObject = FindUIObject(mGUIObjectNames[0] + buttonEvent.buttonName);
            // Each path in mButtonList is appended to the root name from mGUIObjectNames[0], and
            // the window body itself acts as the next-text button. The method names must match the
            // private handlers below.
            cButtonUtl.AddButtonEvent(uiObject, this, buttonEvent.methodName);
        }

        // The previous state is saved before the camera is forced on.
        mbEnableCamera = cNguiUtl.IsEnableUICamera();
        cNguiUtl.EnableUICamera(true);
    }

    /// <summary>
    /// シーン遷移で消える時に必要な処理
    /// </summary>
    /// <param name="listener"> WaitHolder をつけた処理を通知するためのリスナー </param>
    public override void ListenSceneEndingWaitMessage( IWaitListener listener )
    {
        base.ListenSceneEndingWaitMessage( listener );

        cNguiUtl.EnableUICamera(mbEnableCamera);
    }


    /// <summary>
    /// シーンのオブジェクトを破棄する前に必要な処理
    /// </summary>
    /// <param name="listener"> WaitHolder をつけた処理を通知するためのリスナー </param>
    public override void ListenSceneShutdownWaitMessage( IWaitListener listener )
    {
        base.ListenSceneShutdownWaitMessage( listener );
    }

    /// <summary>
    /// シーンが終了した
    /// </summary>
    /// <param name="listener"> WaitHolder をつけた処理を通知するためのリスナー </param>
    public override void SceneEndNortifyMessage( IWaitListener listener )
    {
        base.SceneEndNortifyMessage( listener );

        // The labels are blanked before the name and speech caches are dropped, so the next scene
        // start looks those objects up again. The log and skip caches are kept.
        SetName(string.Empty);
        SetSpeak(string.Empty);
		mDollNameObj = null;
		mSpeakObj = null;

		cNguiUtl.DeleteFade();

		SingletonFactory<cTemporaryStorage>.getInstance().Remove(Common.Game.Const.eTemporaryStorage.EVENT_TYPE);

        var manager = cAtlasManager.GetManager();

        if (manager != null)
        {
            manager.DeleteTexture(cAtlasManager.eSceneType.Event);
        }
    }

	/// <summary>
	/// UIの表示.
	/// </summary>
	public void SetActive(bool bActive)
	{
		SetDollNameObjActive(bActive);
		SetSpeakObjActive(bActive);
		SetLogObjActive(bActive);
		SetSkipObjActive(bActive);
	}

	public void SetDollNameObjActive(bool bActive)
	{
		GameObject uiObject = GetDollNameObj();

		if (	uiObject		!= null)
		{
			// The label's parent is toggled rather than the label itself, so the label and its
			// siblings under that parent show or hide together. Nothing happens if the object is
			// not found.
			uiObject.transform.parent.gameObject.SetActive(bActive);
		}
	}
	public void SetSpeakObjActive(bool bActive)
	{
		GameObject uiObject = GetSpeakObj();

		if (	uiObject 	!= null)
		{
			uiObject.transform.parent.gameObject.SetActive(bActive);
		}
	}

	public void SetLogObjActive(bool bActive)
	{
		GameObject uiObject = GetLogObj();

		if (	uiObject != null)
		{
			uiObject.transform.parent.gameObject.SetActive(bActive);
		}
	}

	public void SetSkipObjActive(bool bActive)
	{
		GameObject uiObject = GetSkipObj();

		if (	uiObject != null)
		{
			uiObject.transform.parent.gameObject.SetActive(bActive);
		}
	}

    /// <summary>
    /// InitRoot points the root at the event window before the search. With nBalId0 = 2 and
    /// children Name_2, Name_3 and Name_x, Name_2 is shown, Name_3 is hidden and Name_x is left as
    /// it is because its suffix does not parse. A name such as Name_2_a is read as 2, and children
    /// without the Name_ prefix are never touched.
    /// </summary>
    public void SetBalloon(int nBalId0)
    {
		// 会話ウィンドウ「Name」下にある各アニメーションの表示・非表示を切り替えている部分.
		// 各アニメーションの名称は「Name_n」とすること。このnが balId 0 のときのみ出力する.
		InitRoot("Event/event01");
		GameObject goName = this.FindObj("bottom_slide/Name");
		foreach (Transform i in goName.transform)
		{
			if (!i.name.StartsWith("Name_"))
				continue;
            string[] divName = i.name.Split('_');
			int id;
			bool ok = int.TryParse(divName[1], out id);
			if (!ok)	continue;

			i.gameObject.SetActive((id== nBalId0));
        }
	}

	public	void	SetName( string dollName )
	{
		cNguiUtl.SetLabel( GetDollNameObj(), dollName );
    }

	public	void	SetSpeak( string speak )
	{
		cNguiUtl.SetLabel( GetSpeakObj(), speak );
	}

	/// <summary>
	/// Each getter finds its object on first use and caches it. A null cache, such as after scene
	/// end, triggers a new search.
	/// </summary>
	private	GameObject GetDollNameObj()
	{
		if ( mDollNameObj == null )
		{
			mDollNameObj = FindUIObject( mGUIObjectNames[ 0 ] + mDollNameObjPath );
		}
		return mDollNameObj;
	}

	private	GameObject GetSpeakObj()
	{
		if ( mSpeakObj == null )
		{
			mSpeakObj = FindUIObject( mGUIObjectNames[ 0 ] + mSpeakObjPath );
		}
		return mSpeakObj;
	}

    private GameObject GetLogObj()
    {
		if ( mLogObj == null )
		{
			mLogObj = FindUIObject( mGUIObjectNames[ 0 ] + mLogObjPath );
		}
		return mLogObj;
    }

    private GameObject GetSkipObj()
    {
		if ( mSkipObj == null )
		{
			mSkipObj = FindUIObject( mGUIObjectNames[ 0 ] + mSkipObjPath );
		}
		return mSkipObj;
    }

	/// <summary>
	/// Only stores the callback, since the buttons themselves are bound at scene start. A tap on
	/// the window with no callback set does nothing.
	/// </summary>
	public void AddAllButtonEvent(System.Action callback)
	{
		mCallback = callback;
	}

	//--------------------------------------------------------------------------
	// ボタン
	//--------------------------------------------------------------------------
	private	void	NextText()
	{
		if (mCallback != null) 
		{
			mCallback ();
		}
	}

	private	void	OpenLog()
	{
		// Opens the speech log dialog as a separate scene in the event group.
		cSceneLoader.GetMan().StartScene( cSceneGroup.Group.Event, "EventSpeakDialog" );
	}

	private	void	Skip()
	{
        SingletonBehaviour<cScenarioManager>.Instance.Skip();
	}
}
