/*
 * Base scene for a doll staging presentation that subclasses configure through the protected
 * setters before start notification. Boot loads the staging atlas and ends the header and footer.
 * Init disables the main doll's player animation, then adds camera, effect and fade-effect
 * components. It plays the queued doll animations, a delayed voice and a jingle, and lets the
 * background tween's finish call EndProcess. In SceneUpdate, a tap skips to the final state while
 * skipping is allowed, or changes to mNextScene once EndProcess has run. End restores the doll's
 * animation, removes the staging objects and frees the atlas texture.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class cScrStagingBase : cScene
{
	/// <summary>
	/// Captured in Init and released in End.
	/// </summary>
	private cMenuDoll mMainDoll;

	/// <summary>
	/// SceneUpdate reads this on a tap after EndProcess, so a subclass must set it through
	/// SetNextScene.
	/// </summary>
	protected cScene.cChangeScene mNextScene = null;

	/// <summary>
	/// Serializable so that mEffectInfoList entries can be set in the Unity inspector.
	/// </summary>
	[System.Serializable]
	public class cEffectInfo
	{
		public string resourcePath;
		public string TargetObjectName;
		public float playInterval;
		public bool syncPosition;
		public bool syncRotate;
		public Vector3 offsetPosition;
	}

	public cEffectInfo[] mEffectInfoList;

	/// <summary>
	/// One entry, built in Awake, that describes the fade effect.
	/// </summary>
	private cEffectInfo[] mFadeEffectInfoList;

	private cStagingBaseEffect mEffect = null;

	private cStagingBaseEffect mFadeEffect = null;

	/// <summary>
	/// Prefab loaded in Awake; GetWhiteOutObject makes a fresh instance from it each time.
	/// </summary>
	private UnityEngine.Object mFadeUIObject = null;

	private cStagingBaseCamera mCamera = null;

	private string                 mFadeEffectName  = "FadeEffect";
	protected string               mDollPanelName   = "Anchor(center)/Sprite(cmn_bg07)/DollResultPanel";

	/// <summary>
	/// A value in frames, turned into seconds with the target frame rate. -1 means the fade effect
	/// is not created and skipping closes after mSkipInterval.
	/// </summary>
	public float	mFadeInterval = -1.0f;	// フェード開始までのフレーム数( "-1"でフェード無し、スキップ無し ) //
	/// <summary>
	/// At the 60 fps fallback, 60 frames closes the skip window after 1 second.
	/// </summary>
	private float	mSkipInterval = 60.0f;	// スキップ化するまでのフレーム数 //

	private int mStartAnimNo;
	private int[] mDollAnimNos;
	private int mDollAnimVarNo;
	/// <summary>
	/// Cached queue length; UpdateCharaAnimation stops once mDollAnimIndex reaches it.
	/// </summary>
	private int mDollAnimNosLength;
	private int mDollAnimIndex;

	private int mVoiceNo;
	/// <summary>
	/// Delay in frames before the voice plays, converted in co_PlayVoice.
	/// </summary>
	public float mPlayVoiceInterval;

	/// <summary>
	/// mbSkipOK is true from Init until a skip, a populated fade-effect object, or co_SkipDisable
	/// turns it off; mbNextOK is set only through EndProcess.
	/// </summary>
	private bool mbSkipOK;
	private bool mbNextOK;

	//! Aetherエンジンからのメッセージ受信コールバック定義 //
	public override void						ListenSceneBootPhaseWaitMessage( IWaitListener listener )
	{
		base.ListenSceneBootPhaseWaitMessage( listener );

		// テクスチャを設定.
		cAtlasManager.GetManager().SetMenuTexture(cAtlasManager.eSceneType.DollStaging);

		// ヘッダ、フッダ等を閉じる
		cSceneLoader SceneLoader = cSceneLoader.GetMan();
		// Both navigation scenes are ended at boot.
		SceneLoader.EndScene( cSceneGroup.Group.Navigation, "Header" );
		SceneLoader.EndScene( cSceneGroup.Group.Navigation, "Footer" );
	}
	public override void ListenSceneStartingWaitMessage( IWaitListener listener ){ base.ListenSceneStartingWaitMessage( listener ); }

	// シーン起動時 nortifyに渡された listenerから呼ばれる.
	//  起動中フェーズへ遷移する前に呼ばれます.
	//  listener.WaitEndProcess()を呼び出す前にシーンが返した listenerに .
	//    Entryを登録しましょう.
	public override void SceneStartNortifyMessage( IWaitListener listener )
	{
		base.SceneStartNortifyMessage( listener );

		Init();
	}

	public override void ListenSceneEndingWaitMessage( IWaitListener listener ){ base.ListenSceneEndingWaitMessage( listener ); }
	public override void ListenSceneShutdownWaitMessage( IWaitListener listener ){ base.ListenSceneShutdownWaitMessage( listener ); }
	public override void SceneEndNortifyMessage( IWaitListener listener )
	{
		// Teardown runs before the staging atlas texture is freed.
		End();

		// テクスチャを開放.
		cAtlasManager.GetManager().DeleteTexture(cAtlasManager.eSceneType.DollStaging);
	}

	protected void SetStartAnimationNo( int no )
	{
		// Read only by CreateCamera in Init, so it has to be set before start notification.
		mStartAnimNo = no;
	}

	protected void SetDollAnimationNos( int[] motNos, int varNo )
	{
		mDollAnimNos = motNos;
		mDollAnimVarNo = varNo;

		// Init and SkipProcess index this array directly, so it must hold at least one entry; the
		// index restarts at the first entry.
		mDollAnimNosLength = mDollAnimNos.Length;
		mDollAnimIndex = 0;
	}

	protected void SetVoiceNo( int voiceNo )
	{
		mVoiceNo = voiceNo;
	}

	protected void SetNextScene( cScene.cChangeScene scene )
	{
		mNextScene = scene;
	}

	protected void SetDollPanel( cDollResultInfo info, bool bCreate=false )
	{
		GameObject baseObj = FindUIObject(mGUIObjectNames[0]);
		if( baseObj == null )
		{
			return;
		}

		Transform parentTrans = baseObj.transform.FindChild(mDollPanelName);
		if( parentTrans == null )
		{
			return;
		}

		// bCreate is passed straight to the panel creator.
		GameObject panelObj = cInfoViewPanelCreator.GetCreator().CreatePanel(info, null, bCreate);
		if( panelObj == null )
		{
			return;
		}

		// The created panel takes the place of the object at mDollPanelName.
		cGameObjectUtl.ReplaceObject( parentTrans, panelObj.transform );
	}

	protected cDollResultInfoView GetDollResultInfoView()
	{
		GameObject baseObj = FindUIObject(mGUIObjectNames[0]);
		if( baseObj == null )
		{
			return null;
		}

		Transform parentTrans = baseObj.transform.FindChild(mDollPanelName);
		if( parentTrans == null )
		{
			return null;
		}

		return parentTrans.GetComponentInChildren<cDollResultInfoView>();
	}

	void Awake()
	{
		mFadeEffectInfoList = new cEffectInfo[1];
		mFadeEffectInfoList[0] = new cEffectInfo();
		mFadeEffectInfoList[0].resourcePath = "de_0020_00";
		mFadeEffectInfoList[0].TargetObjectName = "Camera";
		// The float is copied when Awake runs, so later changes to mFadeInterval do not reach this
		// entry.
		mFadeEffectInfoList[0].playInterval = mFadeInterval;
		mFadeEffectInfoList[0].syncPosition = true;
		mFadeEffectInfoList[0].syncRotate = true;
		mFadeEffectInfoList[0].offsetPosition = new Vector3(0.0f, 0.0f, -1.0f);

		mFadeUIObject = Resources.Load("Prefabs/Gui/Menu/Common/whiteOut");
	}

	private void Init()
	{
		mbSkipOK = true;
		mbNextOK = false;

		mMainDoll = cMenuDollManager.GetManager().GetMainDoll();

		cPlayerAnimation anime = mMainDoll.GetPlayerAnimation();
		// Disabled for the whole scene and re-enabled in End.
		anime.enabled = false;

		mCamera = this.gameObject.AddComponent<cStagingBaseCamera>();
		if( mCamera != null ) mCamera.CreateCamera( mStartAnimNo );

		mEffect = this.gameObject.AddComponent<cStagingBaseEffect>();
		if( mEffect != null )
		{
			mEffect.ResourceLoad( "Effect", mEffectInfoList );
			mEffect.CreateEffect();
		}

		mFadeEffect = this.gameObject.AddComponent<cStagingBaseEffect>();
		if( mFadeEffect != null )
		{
			mFadeEffect.ResourceLoad( mFadeEffectName, mFadeEffectInfoList );

			// With -1 the fade effect is loaded but not created, and the skip window is bounded by
			// co_SkipDisable instead.
			if( mFadeInterval != -1 )
			{
				// 有り.
				mFadeEffect.CreateEffect();

				// フェード開始待ち用コルーチンを呼ぶ.
				string	methodNameOrg = "FadeProcess";

				// Started by string name so Skip can stop it with StopCoroutine by the same name;
				// the argument names the method called when the white-out tween finishes.
				this.StartCoroutine( "co_PlayFadeUI", methodNameOrg );
			}
			else
			{
				// スキップ不可になるまでのコルーチンへ.
				this.StartCoroutine( "co_SkipDisable" );
			}
		}

		// Plays index 0 at once; it does not check the value or advance the index.
		PlayDefaultCharaAnimation();

		GameObject UIObject = FindUIObject(mGUIObjectNames[0] + "/Anchor(center)/Sprite(cmn_bg07)");
		if( UIObject != null )
		{
			// When the background tween finishes, EndProcess allows the next tap to move on.
			cTweenUtl.AddTweenFinishEvent(UIObject, this, "EndProcess" );
		}

		this.StartCoroutine( "co_PlayVoice");
		SoundController.Instance.PlayJingle( SoundController.JingleSituation.LevelUpDoll, -1 );
	}

	private void End()
	{
		cPlayerAnimation anime = mMainDoll.GetPlayerAnimation();
		anime.enabled = true;

		mMainDoll = null;

		if( mCamera != null )
		{
			mCamera.DestroyCamera();
			mCamera = null;
		}
		if( mEffect != null )
		{
			mEffect.DeleteEffectAll();
			mEffect = null;
		}
		if( mFadeEffect != null )
		{
			mFadeEffect.DeleteEffectAll();
			mFadeEffect = null;
		}
		DestroyUIList();
		mNextScene = null;

		// Frees assets left unreferenced now that the effects and UI are gone.
		Resources.UnloadUnusedAssets();
	}

	private void NextOK()
	{
		mbNextOK = true;
	}
	private bool IsNextOK()
	{
		return mbNextOK;
	}

	private bool IsSkipOK()
	{
		return mbSkipOK;
	}

	protected override void SceneUpdate()
	{
		UpdateCharaAnimation();

		if( mbSkipOK )
		{
			GameObject obj = GameObject.Find(mFadeEffectName);
			// Once the fade-effect object has children, the fade is considered underway and
			// skipping closes.
			if( obj != null && obj.transform.childCount > 0 ) mbSkipOK = false;
		}

		// Skip takes precedence: a tap moves to the next scene only after skipping has closed and
		// EndProcess has run.
		if( cUtl.CheckTouch() )
		{
			if( IsSkipOK() )
			{
				Skip();
			}
			else if( IsNextOK() )
			{
				// 次の画面へ.
				cSceneLoader.GetMan().ChangeScene(mNextScene.sceneGroup, mNextScene.SceneName, false, true);
			}
		}
	}

	private void UpdateCharaAnimation()
	{
		// Takes one entry each time the doll is idle; an entry of 0 or less uses up a slot without
		// playing. Example: {3, 0, 5} plays 3, then skips 0, then plays 5.
		if( mDollAnimIndex < mDollAnimNosLength && mMainDoll.IsPlayAnimation() == false )
		{
			int animNo = mDollAnimNos[mDollAnimIndex];
			if( animNo > 0 )
			{
				PlayCharaAnimation( animNo, mDollAnimVarNo );
			}
			mDollAnimIndex++;
		}
	}

	private void PlayDefaultCharaAnimation()
	{
		PlayCharaAnimation( mDollAnimNos[mDollAnimIndex], mDollAnimVarNo );
	}

	private void PlayCharaAnimation( int animNo, int animVarNo )
	{
		if( mMainDoll == null )
		{
			return;
		}

		mMainDoll.PlayAnimation( animNo, animVarNo );
	}

	private void PlayFadeUI( string methodNameOrg )
	{
		GameObject uiobj = GetWhiteOutObject();
		if( uiobj != null )
		{
			// 初期サイズを縦急伸しするように設定.
			uiobj.transform.localScale = new Vector3( 1.0f, 0.0f, 1.0f );

			// 有効化する.
			uiobj.SetActive(true);

			// アニメーション終了コールバック用メソッドをセットする.
			string[] methodNames = methodNameOrg.Split('_');
			// Example: "FadeProcess_SkipProcess" registers FadeProcess and SkipProcess as finish
			// events, so the method names themselves cannot contain underscores.
			foreach( string methodName in methodNames )
			{
				cTweenUtl.AddTweenFinishEvent(uiobj, this, methodName );
			}
		}
	}

	private GameObject GetWhiteOutObject()
	{
		GameObject parentObj = FindUIObject(mGUIObjectNames[0] + "/Anchor(center)");
		if( parentObj == null )
		{
			return null;
		}

		Transform baseTrans = parentObj.transform.FindChild("whiteOut");
		if( baseTrans != null )
		{
			// The previous white-out is destroyed so repeated plays do not stack copies.
			GameObject.Destroy(baseTrans.gameObject);
		}

		GameObject uiobj = cGameObjectUtl.CreateGameObject( mFadeUIObject, parentObj.transform );

		return uiobj;
	}

	protected virtual void FadeProcess()
	{
		// 継承して使う
	}

	protected virtual void EndProcess()
	{
		NextOK();
	}

	IEnumerator co_SkipDisable()
	{
		// Example: with targetFrameRate at -1, 60 is used, so 60 frames becomes 1 second.
		float	frameRate = Application.targetFrameRate == -1 ? 60.0f : (float)Application.targetFrameRate;
		float seconds = mSkipInterval / frameRate;
		yield return new WaitForSeconds(seconds);
		mbSkipOK = false;
	}

	IEnumerator co_PlayFadeUI( string methodNames )
	{
		// Polls every frame until fade effect 0 has played.
		while( mFadeEffect.IsPlayedEffect(0) == false )
		{
			yield return null;
		}
		PlayFadeUI( methodNames );
	}

	private void Skip()
	{
		mbSkipOK = false;
		// Stops the pending fade wait and the skip timer, plays the fade at once, and waits again
		// with SkipProcess appended, so the final state is applied when the white-out tween ends.
		this.StopCoroutine( "co_PlayFadeUI" );
		this.StopCoroutine( "co_SkipDisable" );

		// フェードエフェクト.
		mFadeEffect.PlayEffect( 0 );

		// ＵＩ.
		string	methodNameOrg = "FadeProcess_SkipProcess";
		this.StartCoroutine( "co_PlayFadeUI", methodNameOrg );

		// 音声.
		this.StopCoroutine( "co_PlayVoice" );
	}

	protected virtual void SkipProcess()
	{
		if( mCamera != null ) mCamera.Skip();

		// Jumps straight to the last queued animation.
		PlayCharaAnimation( mDollAnimNos[mDollAnimNosLength-1], mDollAnimVarNo );

		SkipUI();

		if( mEffect != null ) mEffect.Skip();

		PlayVoice();
	}

	private void SkipUI()
	{
		GameObject baseObj = FindUIObject(mGUIObjectNames[0]);
		if( baseObj == null )
		{
			return;
		}

		// 演出隠しオブジェクト(A)
		cSetActive[] cacheA = baseObj.GetComponentsInChildren<cSetActive>(true);
		foreach( cSetActive a in cacheA )
		{
			// Includes inactive children, so every object hidden for the presentation is shown.
			a.gameObject.SetActive(true);
		}

		// 演出隠しオブジェクト(B)
		UIButton[] cacheB = baseObj.GetComponentsInChildren<UIButton>(true);
		foreach( UIButton b in cacheB )
		{
			// Removes the click handlers of every button under the window.
			b.onClick.Clear();
		}

		// 演出アニメーションを最短へ.
		UITweener[] cacheC = baseObj.GetComponentsInChildren<UITweener>(true);
		foreach( UITweener c in cacheC )
		{
			// 白フェード用 気にしない.
			if( c.name == "whiteOut" || c.name == "Sprite(whiteOut)" ) continue;

			// Zero delay with a factor of 1 sends each tween to its end state; the white-out
			// tweens are excluded so the fade still runs.
			c.delay = 0.0f;
			c.ResetToBeginning();
			c.tweenFactor = 1.0f;
			c.PlayForward();
		}
	}

	private IEnumerator co_PlayVoice()
	{
		float frameRate = Application.targetFrameRate == -1 ? 60.0f : (float)Application.targetFrameRate;
		// Example: 30 frames at 60 fps gives a 0.5 second wait.
		float seconds = mPlayVoiceInterval / frameRate;
		yield return new WaitForSeconds(seconds);
		PlayVoice();
	}

	private void PlayVoice()
	{
		// Also called from SkipProcess after Skip stops co_PlayVoice, so the voice plays once on
		// either path.
		mMainDoll.PlayVoice(mVoiceNo, false);
	}

}
