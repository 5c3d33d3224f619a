/*
 * Shows the rank change after a competition run-level up. It reads the cached mission result and
 * shows the new rank with its medal animation beside the previous rank, plus the time needed for
 * the next rank and the level-up drops as mystery boxes. The boot step sets the RaceResult
 * textures and creates the UI root, the start-notify step fills the UI, and the end-notify step
 * deletes the textures. Each rank panel is shown or hidden only when the tween on center_scale
 * finishes. The OK button and the back key both end this scene and return to the Mission group.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static ResultRound;

/// <summary>
/// コンペレベルアップ・ランクアップ演出シーン
/// </summary>
public class cScrCompeLevelUpResult : cScene
{
	//-----------------------------------------------------
	// メンバー変数.
	//-----------------------------------------------------

	/// <summary>ミステリーボックスのスクロール表示制御</summary>
	private cMisteryBoxScrollView mMisteryBoxView;

	/// <summary>ボタン定義テーブル</summary>
	private cScene.cButtonEvent[] mRoundBeforeButtonList =
	{
		new cScene.cButtonEvent("cmn_button07(ok)", "Decide")
	};

	//-----------------------------------------------------
	// メソッド.
	//-----------------------------------------------------

	//!< シーンブート開始処理要求してくるのでリスナー登録する
	public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
	{
		base.ListenSceneBootPhaseWaitMessage(listener);

		// ロードしたテクスチャをセットする
		cAtlasManager am = cAtlasManager.GetManager();

		if (null != am)
		{
			am.SetMenuTexture(cAtlasManager.eSceneType.RaceResult);
		}

		// ルートオブジェクト生成.
		if ((mGUIObjectNames != null) && (mGUIObjectNames.Length > 0))
		{
			// The root has to exist before SceneStartNortifyMessage looks up objects under
			// mGUIObjectNames[0].
			InitRoot(mGUIObjectNames[0]);
		}
	}

	//!< シーンスタート開始処理要求してくるのでリスナー登録する
	public override void ListenSceneStartingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneStartingWaitMessage(listener);
	}

	//!< シーンスタート終了処理が終わったのでシーン中のUIなりGameObjectなり取得して初期化する
	public override void SceneStartNortifyMessage(IWaitListener listener)
	{
		base.SceneStartNortifyMessage(listener);

		/// ボタンコールバック設定.
		GameObject uiRoot = FindUIObject(mGUIObjectNames[0]);
		foreach (cScene.cButtonEvent buttonEvent in mRoundBeforeButtonList)
		{
			// Each table entry binds the named child button to the method with the given name, so
			// a method called "Decide" must exist on this class.
			cButtonUtl.AddButtonEvent(cGameObjectUtl.FindInChildren(uiRoot, buttonEvent.buttonName), this, buttonEvent.methodName);
		}

		//ミッションキャッシュ情報取得
		cMissionInfoCache missionCache = cMissionManager.LoadMissionCache();

		//ラウンド結果情報
		ResultRoundResult roundResultInfo = (null == missionCache) ? null : missionCache.ResultInfo;

		//タップブロック化用のオブジェクト
		GameObject tapBlock = FindUIObject(mGUIObjectNames[0] + "/Anchor(center)/center_scale");

		//タップブロックを自分で解除
		cTweenUtl.ClearTweenFinishEvent(tapBlock);

		//アニメーションオブジェクト
		GameObject menuRoot = FindUIObject(mGUIObjectNames[0] + "/Anchor(center)/center_scale/cmn_window01");

		// Without the cache or its result info there is nothing to show.
		if (null == roundResultInfo)
		{
			return;
		}

		// The previous level comes from the cached user info recorded before the run, and the new
		// level comes from the round result.
		uint beforeLv = missionCache.UserRunLevelInfo.Level;
		uint afterLv = roundResultInfo.RunLevel;

		SetAllRank(menuRoot, beforeLv, afterLv, tapBlock);

		SetNextRank(menuRoot, afterLv, roundResultInfo.NextRankTime);

		SetMisteryBoxView(menuRoot);
	}

	//!< シーン終了開始処理要求してくるのでリスナー登録する
	public override void ListenSceneEndingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneEndingWaitMessage(listener);
	}

	//!< シーンシャットダウン開始処理要求してくるのでリスナー登録する
	public override void ListenSceneShutdownWaitMessage(IWaitListener listener)
	{
		base.ListenSceneShutdownWaitMessage(listener);
	}

	// !< シーンシャットダウン終了処理が終わったので如何にかする
	public override void SceneEndNortifyMessage(IWaitListener listener)
	{

		base.SceneEndNortifyMessage(listener);

		cAtlasManager am = cAtlasManager.GetManager();
		if (null != am)
		{
			am.DeleteTexture(cAtlasManager.eSceneType.RaceResult);
		}

	}

	private void SetAllRank(GameObject root, uint beforeLv, uint afterLv, GameObject tweenObj)
	{
		// A previous level of 0 is lifted to 1, so the old rank panel shows the lowest rank
		// instead of being hidden.
		if (beforeLv < 1)
		{
			beforeLv = 1;
		}

		// Only the new rank animates. The previous rank is just shown.
		SetRank(cGameObjectUtl.FindInChildren(root, "Rank"), afterLv, tweenObj, true);

		SetRank(cGameObjectUtl.FindInChildren(root, "BeforeRank"), beforeLv, tweenObj, false);



	}

	private void SetRank(GameObject root, uint lv, GameObject tweenObj, bool isAnimate)
	{
		//ランクテキストのRank列挙型取得
		cRunLevelInfo.eRank rank = cRunLevelInfo.GetRank(lv);

		// Levels outside 1–9 count as having no rank whatever GetRank returns. For example, level
		// 10 gives None, so that panel is hidden when the tween ends.
		if (lv < 1 || lv > 9)
		{
			rank = cRunLevelInfo.eRank.None;
		}

		if (rank != cRunLevelInfo.eRank.None)
		{
			GameObject text = cGameObjectUtl.FindInChildren(root, "cmn_font(Rank)");
			//テキスト変更
			cNguiUtl.SetLabel(text, rank.ToString());

			text = cGameObjectUtl.FindInChildren(root, "Sprite(RankBG)");
			//背景変更
			string bgSpriteName = cRunLevelInfo.GetRankBgIconName(lv);
			cNguiUtl.SetSprite(text, bgSpriteName);

			//アニメーションは現在ランクのみ行う
			if (isAnimate == true)
			{
				string animationName = cRunLevelInfo.GetAnimationName(rank);
				StartCoroutine(PlayMedalAnimation(root, animationName));

			}

			//Tween終了時にオブジェクトを表示するイベントをつける
			AddTweenFinishEvent(root, tweenObj, true);

		}
		else
		{
			// A panel with no rank is hidden rather than left in its authored state.
			AddTweenFinishEvent(root, tweenObj, false);
		}
	}

	private IEnumerator PlayMedalAnimation(GameObject root0, string animationName)
	{
		// Waits frame by frame until the panel is active, which happens through the Show callback
		// at tween end. Only then is the animation stopped and replayed. Without an Animation
		// component the coroutine ends quietly.
		while (root0.activeSelf == false)
		{
			yield return null;
		}

		Animation anim = root0.GetComponent<Animation>();
		if (anim == null)
		{
			yield break;
		}

		anim.Stop();

		anim.Play(animationName);

	}

	private void AddTweenFinishEvent(GameObject obj, GameObject tweenObj, bool bActive)
	{
		// The panel must carry a cSetActive component. Its Show or Hide is what runs when the
		// tween finishes.
		cSetActive cObj = obj.GetComponent<cSetActive>();
		if (bActive == true)
		{
			cTweenUtl.AddTweenFinishEvent(tweenObj, cObj.Show);
		}
		else
		{
			cTweenUtl.AddTweenFinishEvent(tweenObj, cObj.Hide);
		}

	}
    private void SetNextRank(GameObject root, uint nextLv, float record)
    {
		GameObject nextRankTime = null;

		// The time label is filled from the result's next-rank time. The suffix is shown only when
		// the new level still needs a rank-up time.
		nextRankTime = cGameObjectUtl.FindInChildren(root, "Anchor(center)/cmn_font(RankTimeNum)");
		cNguiUtl.SetLabel(nextRankTime, cCompeRecordInfo.GetNextRankTimeText(record));

		nextRankTime = cGameObjectUtl.FindInChildren(root, "Anchor(center)/cmn_font(RankTimeSuffix)");

		if (nextRankTime != null)
        {
			nextRankTime.SetActive(cRunLevelInfo.IsNeedNextRankUpTime(nextLv));
		}

    }

	/// <summary>
	/// ミステリーボックスの表示初期化
	/// </summary>
	private void SetMisteryBoxView( GameObject root)
	{
		//スクロールビュー生成
		GameObject scroll = cGameObjectUtl.FindInChildren(root, "Scroll View");
		// The component is added only if absent and old items are cleared. The drop animation is
		// then started and at once skipped, so the boxes appear in their final state.
		mMisteryBoxView = cGameObjectUtl.AddComponentOnce<cMisteryBoxScrollView>(scroll);

		//スクロールビューを初期化
		mMisteryBoxView.DeleteScrollObjectAll(false);

		//ミステリーボックスリストを作成
		cMisteryBoxList mistery_box_list = MakeMisteryBoxList();

		//ミステリーボックスリストを反映
		mMisteryBoxView.SetMisteryBoxItemList(mistery_box_list , eRoundDropType.RunLevelup );//レベルアップ時のドロップアニメ演出

		//ミステリーボックス出現アニメーション再生
		mMisteryBoxView.PlayMisteryBoxDropAnimation(0.1f);

		//ミステリーボックス表示スキップ
		mMisteryBoxView.SkipMisteryBoxAnimation();
	}

	/// <summary>
	/// miterybox リスト作成
	/// </summary>
	protected cMisteryBoxList MakeMisteryBoxList()
	{
		// Reads the cache again and returns an empty list when the result or its lvup_drop_info is
		// missing. Null drops and drops that produce no box are skipped.
		cMisteryBoxList mistery_box_list = new cMisteryBoxList();

		//ミッションキャッシュからアイテム情報取得
		cMissionInfoCache missionCache = cMissionManager.LoadMissionCache();
		ResultRound.ResultRoundResult roundResultInfo = missionCache.ResultInfo;

		if (roundResultInfo == null)
			return mistery_box_list;

		List<ResultRound.RoundDropDetail> drop_info = roundResultInfo.lvup_drop_info;

		if (drop_info == null)
			return mistery_box_list;

		//ドロップ情報を表示用にセット
		foreach (ResultRound.RoundDropDetail drop in drop_info)
		{
			if (drop == null)
				continue;

			//ボックス作成
			cMisteryBoxInfo MisteryBox = MakeMisteryBoxInfo(drop);

			if (MisteryBox == null)
				continue;

			//リストに登録
			mistery_box_list.Add(MisteryBox);
		}

		return mistery_box_list;
	}

	protected cMisteryBoxInfo MakeMisteryBoxInfo(ResultRound.RoundDropDetail drop)
	{
		EvviNix.Game.Const.eItemType cost = drop.item_type;
		string prize = drop.item_id;
		EvviNix.Game.Const.eRoundDropRank rank = drop.drop_rank;

		cMisteryBoxInfo cMisteryBox;

		// The invalid and non item types produce no box. Every other type becomes a box labelled
		// with the drop rank name, with DropType converted from drop.from through int.
		switch (cost)
		{
			case EvviNix.Game.Const.eItemType.invalid:
				return null;
			case EvviNix.Game.Const.eItemType.non:
				return null;
			//一般ドロップ
			default:
				{
					cMisteryBox = new cMisteryBoxInfo(rank.ToString(), true, cost, prize);
					cMisteryBox.DropType = (eRoundDropType)(int)drop.from;
				}
				break;
		}

		return cMisteryBox;
	}

	//==============================================================
	/// <summary>
	///	決定ボタンの押下
	/// </summary>
	/// <remarks>
	///	結果画面を消して、ミッションを抜ける
	/// </remarks>
	private void Decide()
	{
		//	シーン終了
		cSceneLoader.GetMan().EndScene(
			cSceneGroup.GetGroup(transform.parent.name),
			transform.name, "OnEndScene", string.Empty);

		//	戻る制御付きでミッション画面に戻る
		cSceneLoader.SendBackKeyMessage(
			cSceneGroup.Group.Mission, true, string.Empty);
	}
	/// <summary>
	/// 物理バック
	/// </summary>
	protected override void OnBackButton()
	{
		// Acts only in Main with a root, and does nothing while the mystery box animation is still
		// running. Otherwise it plays the decide sound on matching buttons and calls Decide, just
		// as the OK button does.
		if (m_state == eState.Main && m_root != null)
		{
			cMisteryBoxScrollView mistery = m_root.GetComponentInChildren<cMisteryBoxScrollView>();
			if (mistery != null && mistery.IsEndAnimation() == false)
			{
				//ミステリーボックスのアニメーション中はそっち優先
				return;
			}

			cButtonExpand[] buttons = m_root.GetComponentsInChildren<cButtonExpand>();
			foreach (cButtonExpand each in buttons)
			{
				if (each != null && each.Situation == SoundController.SfxSituation.Decide)
				{
					each.gameObject.SendMessage("PlaySE");
				}
			}

			SendMessage("Decide");
		}
	}
	/// <summary>
	/// シーン開始イベント
	/// </summary>
	protected override void OnStartScene(object parameter)
	{
		if (m_state == eState.Main)
		{
			// A scene-start event moves Main to Pause, and the matching end event below restores
			// Main, so the back key is ignored in between.
			m_state = eState.Pause;
		}
	}
	/// <summary>
	/// シーン終了イベント
	/// </summary>
	protected override void OnEndScene(object parameter)
	{
		if (m_state == eState.Pause)
		{
			m_state = eState.Main;
		}
	}
}
