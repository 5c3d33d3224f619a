/*
 * Plays the result sequence after a dress composition. On start, Init consumes the composition
 * info and the base dress slot from temporary storage, builds before and after parameters, creates
 * a cLevelInfo tracker, and hides the limit-break visuals. It then binds the OK and skip buttons
 * and the window tween's finish event. A coroutine waits, then AddExp feeds the total gained
 * experience into cLevelInfo, which SceneUpdate advances every frame. Its Levelup and AddExpEnd
 * callbacks update the view. Either AddExpEnd or Skip ends the sequence: it enables the OK button,
 * delaying it when the level limit was raised, and shows the limit-break effect. OK returns to the
 * DressComposition scene. Scene end rebuilds the parts info and drops the held references.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ドレス合成結果シーン
/// </summary>
public class cScrDressCompositionResult : cScene
{
	// ------------ 定義 ------------
	/// <summary>
	/// ボタンイベント定義
	/// </summary>
	[Serializable]
	public class cTweenEvent
	{
		/// <summary>
		/// Tweenオブジェクト名
		/// </summary>
		public string tweenName;

		/// <summary>
		/// 終了時に使用するメソッド名
		/// </summary>
		public string methodName;

		/// <summary>
		/// Pairs a tween object name with the method called when that tween finishes.
		/// </summary>
		public cTweenEvent(string tween, string method)
		{
			tweenName = tween;
			methodName = method;
		}
	}
	// ------------ ここまで ------------

	//----------------------------------------------------------------------
	/*
	 * ルートオブジェクト
	 */
	private string mRootObjectName = "Doll/composition04/Anchor(center)/";

	/*
	 * トゥイーンデータ用
	 */
	private UITweener[] mWindowTweenList;
	private UITweener[] mSuccessTweenList;

	/*
	 * ボタンデータ用
	 */
	private cButtonEvent[] mDressCompositionButtonList = new cButtonEvent[]
	{
		new cButtonEvent("cmn_button07(ok)", "Decide"),
		new cButtonEvent("Sprite(skip)", "Skip"),
	};

	/*
	 * Tweenのリスト（親系列）
	 */
	private cTweenEvent[] mTweenList = new cTweenEvent[]
	{
		new cTweenEvent("resultWindow", "StartResult"),
	};

	/*
	 * ボタン名
	 */
	private string mDecideButtonObjectName = "cmn_button07(ok)";
	/// <summary>
	/// Child labels of the OK button. ChangeDecideButtonActive shows one and hides the other.
	/// </summary>
	private string mDecideButtonOnLabelName = "cmn_font_on";
	private string mDecideButtonOffLabelName = "cmn_font_off";
	private string mSkipButtonObjectName = "Sprite(skip)";

	/*
	 * 結果後のウィンドウ
	 */
	private string mWindowTweenObjectName = "resultWindow";
	/// <summary>
	/// The background tween plays from the start. The second background tween is held until the
	/// success tweens start.
	/// </summary>
	private string mWindowBgTweenObjectName = "Sprite (cmn_bg11)_01";

	/*
	 * 成功時に表示する内容
	 */
	private string mSuccessTweenObjectName = "resultSuccess";
	private string mSuccessBgTweenObjectName = "Sprite (cmn_bg11)_02";

	/*
	 * 結果を格納するオブジェクト
	 */
	private cDressCompositionResultInfo.cCompositionParameter	mAfterParam;
	/// <summary>
	/// Set by InitInfoView and cleared by End. Several methods dereference these without null
	/// checks, so they must only run between those two points.
	/// </summary>
	private cDressCompositionInfo			mCompositionInfo;
	private cPartsInfo						mPartsInfo;
	private cLevelInfo						mLevelInfo;
	/// <summary>
	/// Maps a level, written as a decimal string, to the experience needed to reach that level from
	/// the one below. Levelup reads key Level+1 as the next requirement.
	/// </summary>
	Dictionary<string, System.UInt32>		mLevelMap;
	private cDressCompositionResultInfo		mResultInfo;
	//----------------------------------------------------------------------
	/// <summary>
	/// 結果画面でアニメ再生して待機する物の名前
	/// </summary>
	private string				mResultAnimationName = "resultSuccess/Sprite (composition_belt)";
	/// <summary>
	/// ドレスレベル上限突破フラグ
	/// </summary>
	private bool				isLimitBreak;
	/// <summary>
	/// 上限突破演出表示ウィンドウ名
	/// </summary>
	private string				mLimitBreakWindowObjectName = "Sprite(cmn_bg19)2";
	/// <summary>
	/// 上限突破演出エフェクト
	/// </summary>
	private string				mLimitBreakEffectObjectName = "effLimitBreak";
	/// <summary>
	/// Name of the child under the first GUI object that holds the info view.
	/// </summary>
	private string				mInfoViewName = "Anchor(center)";

	public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
	{
		base.ListenSceneBootPhaseWaitMessage(listener);
	}

	public override void ListenSceneStartingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneStartingWaitMessage(listener);
	}
	public override void SceneStartNortifyMessage(IWaitListener listener)
	{
		base.SceneStartNortifyMessage(listener);

		// Init runs before the buttons are bound, so the OK button is already disabled when it
		// becomes clickable.
		this.Init();

		// ボタンのコールバック設定
		foreach (cButtonEvent button in mDressCompositionButtonList)
		{
			cButtonUtl.AddButtonEvent(
				mRootObjectName + button.buttonName,
				this,
				button.methodName);
		}

		// トゥイーンのコールバック設定
		foreach (cTweenEvent tween in mTweenList)
		{
			// StartResult runs when the resultWindow tween finishes.
			cTweenUtl.AddTweenFinishEvent(
				mRootObjectName + tween.tweenName,
				this,
				tween.methodName);
		}
		StartCoroutine("co_ResultAnimation");
	}
    private IEnumerator co_ResultAnimation()
    {
            // If the belt object is absent, AddExp never runs. The skip button then stays disabled
            // and no experience animation starts.
            GameObject obj = GameObject.Find(mResultAnimationName);
            if (null == obj)
            {
                yield break;
            }

            // Gives the success animation time to play before the experience count begins.
            yield return new WaitForSeconds(0.75f);
            AddExp();
    }

	public override void ListenSceneEndingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneEndingWaitMessage(listener);
	}
	public override void ListenSceneShutdownWaitMessage(IWaitListener listener)
	{
		base.ListenSceneShutdownWaitMessage(listener);
	}
	public override void SceneEndNortifyMessage(IWaitListener listener)
	{
		base.SceneEndNortifyMessage(listener);

		this.End();
	}

	protected override void SceneUpdate()
	{
		// mLevelInfo is null before Init and after End. While it exists, Update drives the
		// experience animation and fires the level-up and end callbacks.
		if (mLevelInfo != null)
		{
			mLevelInfo.Update();
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	private void Init()
	{
		this.InitInfoView();

		this.DisableDecideButton();

		this.InitResultWindow();

		// 背景Tweenを再生する
		cTweenUtl.PlayTween(mRootObjectName + mWindowBgTweenObjectName);
		cTweenUtl.StopTween(mRootObjectName + mSuccessBgTweenObjectName);

        GameObject obj;
        obj = FindUIObject(mRootObjectName + mSkipButtonObjectName);
        // Makes the skip object visible but leaves the button disabled. AddExp enables it once
        // there is something to skip.
        obj.SetActive(true);
		// スキップボタンのアクティブ状態を解除
		cButtonUtl.ChangeButtonActive(mRootObjectName + mSkipButtonObjectName, false);
	}

	private void InitResultWindow()
	{
		GameObject obj = this.FindUIObject(mRootObjectName + mWindowTweenObjectName);

		TweenAlpha alpha = obj.GetComponent<TweenAlpha>();
		if (alpha != null)
		{
			// Restarts the alpha and scale tweens for the window's entrance.
			alpha.ResetToBeginning();
			alpha.PlayForward();
		}

		TweenScale scale = obj.GetComponent<TweenScale>();
		if (scale != null)
		{
			scale.ResetToBeginning();
			scale.PlayForward();
		}

		TweenPosition pos = obj.GetComponent<TweenPosition>();
		if (pos != null)
		{
			// The position tween is only rewound and snapped to its start. ShowLimitBreak plays it
			// later.
			pos.ResetToBeginning();
			obj.transform.localPosition = pos.from;
		}
	}

	/// <summary>
	/// 終了
	/// </summary>
	private void End()
	{
		this.DisableParameterBalloon();

		if (mPartsInfo != null)
		{
			// Rebuilds the parts info for the composed dress's slot once the result screen is
			// done.
			cMenuDollManager.GetManager().ReCreatePartsInfo(mPartsInfo.SlotNo);
		}

		mCompositionInfo	= null;
		mPartsInfo			= null;
		mAfterParam			= null;
		mLevelInfo			= null;
		mLevelMap			= null;
	}

	/// <summary>
	/// 情報ビュー初期化
	/// </summary>
	private void InitInfoView()
	{
		cCompositionResultInfoView view = this.GetCompositionResultInfoView();
		if (view == null)
		{
			return;
		}

		object obj;

		// 合成ベースドレス情報の取得＆削除（要素１個なので）
		obj				= SingletonFactory<cTemporaryStorage>.getInstance(false).Load("CompositionInfo");
		// Each value is removed right after it is loaded, so the data is consumed once. Entering
		// the scene again without storing new data yields null.
		mCompositionInfo = obj as cDressCompositionInfo;
		SingletonFactory<cTemporaryStorage>.getInstance(false).Remove("CompositionInfo");

		// ベースドレス情報取得＆削除
		obj = SingletonFactory<cTemporaryStorage>.getInstance(false).Load("CompositionBaseDressSlotNo");
		// A missing slot number falls back to slot 0.
		UInt32 slotNo = (obj == null) ? 0 : (UInt32)obj;
		cItemInfo itemInfo = cInvItem.GetManager().GetItemInfo(slotNo);

		mPartsInfo = itemInfo as cPartsInfo;
		SingletonFactory<cTemporaryStorage>.getInstance(false).Remove("CompositionBaseDressSlotNo");

		// Without a base dress nothing can be shown, so the scene logs the error and goes straight
		// back to the composition scene.
		if (mPartsInfo == null)
		{
			Debug.LogError("no BaseItem. slot:"+slotNo);
			this.Decide();
			return;
		}

cDbgLog	hDbg = cDbgLog.Create("c:\\temp\\dbg_parts_150509_002_after.txt");
hDbg.Log("--- slot:"+slotNo);
hDbg.Dump(1, mPartsInfo);
hDbg.Close();
hDbg = null;

		// 結果情報セット
		mResultInfo = this.GetResultInfo(mCompositionInfo);

		// パーツの相対レベルマップを作成
		mLevelMap = cDressCompositionLevel.GetLevelMap(mPartsInfo.LvMapClass);
		if ( null == mLevelMap )
		{
			Debug.LogError("no LevelMap. type:"+mPartsInfo.LvMapClass);
		}

		// レベル情報
		string key;
		UInt32 val;
		// Looks up the requirement for the level after the starting one. For example, BeforeLevel
		// 4 gives key "5". A missing key gives 0.
		key = string.Empty + (mCompositionInfo.BeforeLevel+1);
		val = (mLevelMap.ContainsKey(key) ? mLevelMap[key] : 0);
		UInt32 maxExp = val;
		// The tracker starts at the pre-composition level and experience, capped at the dress's
		// current level limit.
		mLevelInfo = new cLevelInfo((int)mCompositionInfo.BeforeLevel, (int)mPartsInfo.LevelLimit, (int)mCompositionInfo.BeforeExp, (int)maxExp);
		// Levelup and AddExpEnd are called back by cLevelInfo while Update advances it.
		mLevelInfo.SetLevelupCallback(Levelup);
		mLevelInfo.SetAddExpEndCallback(AddExpEnd);

		// 情報ビューにセット
		view.SetInfo(mResultInfo, mPartsInfo, mLevelInfo);

		//合成前ドレスのレベルパラメーターと、合成後ドレスのレベルパラメーターが
		//等しいならフラグは下ろす
		isLimitBreak = (mResultInfo.PrevInfo.BeforeLevelLimit == mPartsInfo.LevelExpanded) ? false : true;

		//上限突破演出を隠す
		GameObject obj2 = FindUIObject(mRootObjectName + mLimitBreakWindowObjectName);
			// The limit-break window and effect stay hidden until ShowLimitBreak reveals them.
			obj2.SetActive(false);
		obj2 = FindUIObject(mRootObjectName + mLimitBreakEffectObjectName);
			obj2.SetActive(false);

		Int32 bfExp = (Int32)(mCompositionInfo.BeforeExp);
		// Experience still needed for the next level. For example, BeforeExp 30 and BeforeNextExp
		// 100 give 70.
		Int32 bfNx = (Int32)(mCompositionInfo.BeforeNextExp - mCompositionInfo.BeforeExp);
		bool anim = true;
		// 経験値レベル表示
		// MAXレベル表示だった場合は経験値表示もMAXにする
		if (	mCompositionInfo.BeforeLevel == mCompositionInfo.BeforeLevelLimit
			&&	mCompositionInfo.BeforeLevel == mResultInfo.AfterParameter.LevelLimit)
		{
			bfExp = 1;
			bfNx = 0;
			anim = false;
		}
		view.SetExpBar(bfExp, bfNx, anim);

		view.SetActiveLevelUpEffect(false);
	}

	/// <summary>
	/// マテリアルボタンを格納しているScrollViewを取得
	/// </summary>
	/// <returns></returns>
	private cCompositionResultInfoView GetCompositionResultInfoView()
	{
		// Returns the first cCompositionResultInfoView under the first GUI object. If none exists,
		// it adds one to the child named by mInfoViewName. It returns null if neither object is
		// found.
		GameObject obj = this.FindUIObject(mGUIObjectNames[0]);
		if (obj == null)
		{
			return null;
		}

		cCompositionResultInfoView view = obj.GetComponentInChildren<cCompositionResultInfoView>();
		if (view != null)
		{
			return view;
		}

		Transform tran = obj.transform.FindChild(mInfoViewName);
		if (tran == null)
		{
			return null;
		}

		view = tran.gameObject.AddComponent<cCompositionResultInfoView>();

		return view;
	}

	/// <summary>
	/// 結果情報を取得する
	/// </summary>
	/// <returns></returns>
	private cDressCompositionResultInfo GetResultInfo(cDressCompositionInfo compositionInfo)
	{
		// A null composition info yields a null result.
		if (compositionInfo == null)
		{
			return null;
		}

		// 結果情報作成開始
		// 以前のパラメータ
		Int32 level = (Int32)compositionInfo.BeforeLevel;
		Int32 levelLimit = (Int32)compositionInfo.BeforeLevelLimit;
		// Before uses the stored pre-composition values. After starts at the old level with the
		// dress's current limit and stats, and Skip overwrites its level and stats with the final
		// values.
		cDressCompositionResultInfo.cCompositionParameter before = new cDressCompositionResultInfo.cCompositionParameter(level, levelLimit, compositionInfo.BeforeStatus);

		// 現在のパラメータ
		mAfterParam = new cDressCompositionResultInfo.cCompositionParameter(
			level,
			(Int32)mPartsInfo.LevelLimit,
			new cStatusInfo(mPartsInfo.Param));

		// 結果情報
		// 合成後に成功か失敗かを判定する
		cDressCompositionResultInfo info = new cDressCompositionResultInfo(before, mAfterParam, cScrDressComposition.GetSuccessType());
		info.PrevInfo = compositionInfo;

		return info;
	}

	/// <summary>
	/// 完了ボタンを無効にする
	/// </summary>
	private void DisableDecideButton()
	{
		GameObject obj = this.FindUIObject(mRootObjectName + mDecideButtonObjectName);
		if (obj == null)
		{
			return;
		}

		UIButton button = obj.GetComponent<UIButton>();
		if (button == null)
		{
			return;
		}

		// ボタンを無効化
		cButtonUtl.ChangeButtonActive(button, false, false);
		// ボタンのラベル入れ替え
		this.ChangeDecideButtonActive(false);
	}

	/// <summary>
	/// 結果開始
	/// </summary>
	private void StartResult()
	{
		// Runs when the window entrance tween finishes. It plays every tween under the success
		// group plus its background.
		this.StartSuccessTween();
	}

	private void StartSuccessTween()
	{
		cTweenUtl.PlayTweensInChildren(mRootObjectName + mSuccessTweenObjectName);

		// 背景トゥイーン
		cTweenUtl.PlayTween(mRootObjectName + mSuccessBgTweenObjectName);
	}

	/// <summary>
	/// 経験値加算演出開始
	/// </summary>
	private void AddExp()
	{
		// Without a base dress there is nothing to animate, and the skip button stays disabled.
		if (mPartsInfo == null)
		{
			return;
		}

		// スキップボタン有効化
		cButtonUtl.ChangeButtonActive(mRootObjectName + mSkipButtonObjectName, true);

		// サウンドを鳴らし始める
		SoundController.Instance.PlaySfx(SoundController.SfxSituation.DressAddExp, true);

		// Total gain is the requirements of every level from BeforeLevel+1 through the current
		// level, plus the current exp, minus the starting exp. For example, going from level 3
		// with 20 exp to level 5 with 10 exp, with "4"=50 and "5"=80, gives 50+80+10-20 = 120.
		UInt32 addExp = 0;

		UInt32 baseLevel	= (mCompositionInfo == null) ? 0 : mCompositionInfo.BeforeLevel;
		UInt32 sLevel		= baseLevel + 1;	// 現在表示されているレベルの一つ上
		UInt32 lastLevel	= mPartsInfo.Level;
		addExp = 0;
		// If the level did not rise, the loop adds nothing and only the exp difference remains.
		for (UInt32 level = sLevel; level <= lastLevel; level++)
		{
			string key = string.Empty + level;
			addExp	+= (mLevelMap.ContainsKey(key) ? mLevelMap[key] : 0);
		}
		addExp	+= mPartsInfo.Exp;
		// The sum is animated over the given duration by cLevelInfo.
		addExp	-= mCompositionInfo.BeforeExp;

		// 経験値演出スタート
		mLevelInfo.AddExp((Int32)addExp, 0.5f);
	}

	/// <summary>
	/// レベルアップ
	/// </summary>
	private void Levelup()
	{
		// レベル表示を更新
		string	key		= string.Empty + (mLevelInfo.Level + 1);
		if ( false == mLevelMap.ContainsKey(key) )
		{
			Debug.LogError("------------- no LevelMap. key:"+key);
		}
		// Uses the map's requirement for the next level. If that level has no entry, it falls back
		// to the dress's own NextExp.
		mLevelInfo.NextExp	= (Int32)(mLevelMap.ContainsKey(key) ? mLevelMap[key] : mPartsInfo.NextExp);

		// 情報ビューのレベルアップ処理を実行
		cCompositionResultInfoView view = this.GetCompositionResultInfoView();
		if (view != null)
		{
			view.Levelup(mPartsInfo, mLevelInfo);
		}
		SoundController.Instance.PlaySfx(SoundController.SfxSituation.DressLevelUp, false);
	}

	/// <summary>
	/// スキップ
	/// </summary>
	private void Skip()
	{
		//上限突破演出が無いなら、決定ボタン有効化
		if(isLimitBreak != true)
		{
			// With no limit break, OK is enabled at once. Otherwise it waits 0.75 s, which is
			// after ShowLimitBreak's 0.5 s delay, so the effect starts first.
			ChangeDecideButtonActive(true);
		}
		//上限突破演出があるなら、待ってから有効化
		else
		{
			StartCoroutine(ChangeDecideButtonActiveDelay(0.75f));
		}

		// スキップボタンを無効化
		cButtonUtl.ChangeButtonActive(mRootObjectName + mSkipButtonObjectName, false);

		cPartsInfo itemInfo = mPartsInfo;
		
		// 演出後のパラメータ
		mAfterParam.Level		= (int)itemInfo.Level;
		mAfterParam.LevelLimit	= (int)itemInfo.LevelLimit;

		// レベル情報
		mLevelInfo.Level	= (int)itemInfo.Level;
		mLevelInfo.LevelMax	= (int)itemInfo.LevelLimit;
		mLevelInfo.Exp		= (int)itemInfo.Exp;
		mLevelInfo.NextExp	= (int)itemInfo.NextExp;
		// At or above the level cap, experience is shown as 0.
		if (mLevelInfo.Level >= mLevelInfo.LevelMax)
		{
			mLevelInfo.Exp = 0;
		}
		// Stops the tracker so no further callbacks animate over the jumped values.
		mLevelInfo.Stop();
		// サウンドを終了させる
		SoundController.Instance.StopSFX(SoundController.SfxSituation.DressAddExp);

		// ステータス情報
		mAfterParam.Status.SetStatus(itemInfo.Param);

		//線表示演出
		StartCoroutine(ShowLimitBreak());

		// 情報ビューにレベルアップの設定値をセット
		cCompositionResultInfoView view = this.GetCompositionResultInfoView();
		if (view != null)
		{
			view.Skip();
		}
	}

	private void AddExpEnd()
	{
		// Both the natural end and Skip start this same reveal.
		StartCoroutine(ShowLimitBreak());

		// 経験値演出が終わったのでスキップボタンを無効化
		cButtonUtl.ChangeButtonActive(mRootObjectName + mSkipButtonObjectName, false);

		//上限突破演出が無いなら、決定ボタン有効化
		if(isLimitBreak != true)
		{
			ChangeDecideButtonActive(true);
		}
		//上限突破演出があるなら、待ってから有効化
		else
		{
			StartCoroutine(ChangeDecideButtonActiveDelay(0.75f));
		}

		// ボタンを押さなくても1タップでシーン遷移できるように調整
		cCompositionResultInfoView view = this.GetCompositionResultInfoView();
		if (view != null)
		{
			// Lets a single tap leave the scene without pressing the OK button.
			view.EndAnim();
		}
		// サウンドを終了させる
		SoundController.Instance.StopSFX(SoundController.SfxSituation.DressAddExp);
	}

	// ------------------------------------------------------------
	// Coroutine系
	// ------------------------------------------------------------

	/// <summary>
	/// 決定ボタンの有効化を遅らせる
	/// </summary>
	/// <param name="delay"></param>
	private IEnumerator ChangeDecideButtonActiveDelay(float delay)
	{
		yield return new WaitForSeconds(delay);

		// 決定ボタンを表示
		this.ChangeDecideButtonActive(true);
	}

	/// <summary>
	/// レベルアップ突破時の表示を遅らせる
	/// </summary>
	private IEnumerator ShowLimitBreak()
	{
		// Waits half a second, then reveals the limit-break window, its effect and background
		// tweens. It also plays the window position tween that InitResultWindow rewound.
		yield return new WaitForSeconds(0.5f);
		//合成で上限突破したら↓を表示
		if (isLimitBreak == true)
		{
			GameObject window = FindUIObject(mRootObjectName + mLimitBreakWindowObjectName);
				window.SetActive(true);
			cTweenUtl.PlayTween(mRootObjectName + mLimitBreakWindowObjectName);

			cTweenUtl.PlayTweensInChildren(mRootObjectName + mWindowBgTweenObjectName);

			window = FindUIObject(mRootObjectName + mLimitBreakEffectObjectName);
			window.SetActive(true);
			cTweenUtl.PlayTweensInChildren(mRootObjectName + mLimitBreakEffectObjectName);

			GameObject obj = this.FindUIObject(mRootObjectName + mWindowTweenObjectName);
				TweenPosition tp = obj.GetComponent<TweenPosition>();
			tp.Play(true);

			SoundController.Instance.PlaySfx(SoundController.SfxSituation.DressLevelUp, false);
		}
	}

	/// <summary>
	/// 決定ボタンのラベルとボタン有効状態を変更する
	/// </summary>
	/// <param name="bActive"></param>
	private void ChangeDecideButtonActive(bool bActive)
	{
		// Sets the button's enabled state, then shows the "on" label and hides the "off" label, or
		// the reverse.
		cButtonUtl.ChangeButtonActive(mRootObjectName + mDecideButtonObjectName, bActive);

		GameObject obj = this.FindUIObject(mRootObjectName + mDecideButtonObjectName);
		if (obj == null)
		{
			return;
		}

		// ON
		Transform tran = obj.transform.FindChild(mDecideButtonOnLabelName);
		if (tran != null)
		{
			tran.gameObject.SetActive(bActive);
		}

		// OFF
		tran = obj.transform.FindChild(mDecideButtonOffLabelName);
		if (tran != null)
		{
			tran.gameObject.SetActive(!bActive);
		}
	}

	// ------------------------------------------------------------
	// Do系
	// ------------------------------------------------------------

	private void Decide()
	{
		// ドレス合成に遷移
		cSceneLoader loader = cSceneLoader.GetMan();
		// Returns to the composition scene.
		loader.ChangeScene(cSceneGroup.Group.Doll, "DressComposition", false, true);
	}

	// ------------------------------------------------------------
	void OnDisable()
	{
		// サウンドを終了させる
		SoundController.Instance.StopSFX(SoundController.SfxSituation.DressAddExp);
	}

	/// <summary>
	/// 結果後パラメータ無効化
	/// </summary>
	private void DisableParameterBalloon()
	{
		// Unlike GetCompositionResultInfoView, this only acts on a view that already exists and
		// never adds one.
		GameObject obj = this.FindUIObject(mGUIObjectNames[0]);
		if (obj != null)
		{
			Transform tran = obj.transform.FindChild(mInfoViewName);
			if (tran != null)
			{
				cCompositionResultInfoView view = tran.gameObject.GetComponent<cCompositionResultInfoView>();
				if (view != null)
				{
					view.DisableAfterParam();
				}
			}
		}
	}
}
