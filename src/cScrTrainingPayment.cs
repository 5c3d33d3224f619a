/*
 * Runs a confirmation window for spending coins to unlock or level up one training entry. A
 * subclass supplies the entry through GetTraining and carries out the payment in its
 * co_UnlockProcess coroutine. Boot resets the outcome flags and switches to level-up wording when
 * the instance is a cScrTrainingEnhanceDialog. Start notification then calls Init, which fills the
 * labels, decides whether Yes is shown and records whether coins suffice. Pressing Yes either
 * starts the payment coroutine or opens a coin-shortage dialog. The success and error result
 * methods set mbFinished and mbSuccessed before ending the scene, and SceneEndNortifyMessage reads
 * them to choose the outcome dialog.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameSys.Data.IDB.Impl;
using GameSys.Data.IDB;

public abstract class cScrTrainingPayment<T> : cScene
{
	/// <summary>
	/// Supplies the record shown and charged for. Init skips all label setup when it returns null,
	/// while UnlockProcessSuccessResult reads its name, level and coin quantity directly.
	/// </summary>
	protected abstract MstTraining GetTraining();
	/// <summary>
	/// Started only from UnlockProcess when mEnoughCoin is true. The subclass shown wires its
	/// request callbacks to UnlockProcessSuccessResult and UnlockProcessErrorResult, which set the
	/// flags read at scene end.
	/// </summary>
	protected abstract IEnumerator co_UnlockProcess();

	/// <summary>
	/// Copied from the consumable check in Init via SetEnoughCoin. It stays false when the training
	/// record or the flag list is missing, so Yes then leads to the shortage dialog.
	/// </summary>
	private bool mEnoughCoin = false;
	private uint mTrainingId = 0;

	/// <summary>
	/// Prefix placed between mGUIObjectNames[0] and each window-relative path below; for example,
	/// the title label is looked up at mGUIObjectNames[0] + this string + mTitleObjPath.
	/// </summary>
	private string mRootObjectName = "/Anchor(center)/center_scale/cmn_window01/";

	private string mTitleObjPath = "cmn_font(title)";
	private string mUnlockConfirmObjPath = "cmn_font";
	private string mUnlockIconObjPath = "UnLock/Sprite(cmn_ico_clear)";
	private string mUnlockTextObjPath = "UnLock/cmn_font(conditions)";
	private string mCoinTextObjPath = "Coin/cmn_font(coin)";
	/// <summary>
	/// The Yes button paths start with their own slash and are appended to mGUIObjectNames[0]
	/// without the window prefix.
	/// </summary>
	private string mYesButtonObjPath = "/Anchor(center)/center_scale/cmn_button07(yes)";
	private string mYesButtonTextObjPath = "/Anchor(center)/center_scale/cmn_button07(yes)/cmn_font(yes)";
	private string mClearStateObjPath = "UnLock/ClearStateBackground/ClearState";

	/// <summary>
	/// Text for the clear-state marker: this one when the unlock condition is met, mNotClearUnlock
	/// otherwise.
	/// </summary>
	private string mClearUnlock = "○";
	private string mNotClearUnlock = "×";

	//	引継ぎ値
	protected bool mbFinished = false;
	/// <summary>
	/// Both are cleared at boot and set together only by the success and error result methods.
	/// SceneEndNortifyMessage shows an outcome dialog only when mbFinished is true.
	/// </summary>
	protected bool mbSuccessed = false;
	protected UpdateType mUpdateType = UpdateType.Unlock;

	public enum UpdateType
	{
		Unlock = 0,
		LevelUp
	};

	private enum enmType
	{
		Unlock = 0,
		Enhance
	};
	/// <summary>
	/// Chosen once at boot and used to pick unlock or level-up text keys for the confirm label and
	/// outcome dialog, and the action name in the spend event.
	/// </summary>
	private enmType m_type = enmType.Unlock;

	//---------------------------------------------------------------------------

	public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
	{
		base.ListenSceneBootPhaseWaitMessage(listener);

		// The label setters below index mGUIObjectNames[0] directly, so they rely on at least one
		// name being present.
		if (mGUIObjectNames != null && 0 < mGUIObjectNames.Length)
		{
			InitRoot(mGUIObjectNames[0]);
		}

		mbFinished = false;
		mbSuccessed = false;

		// Concrete-type test: any other subclass, including cScrTrainingUnlockDialog, keeps the
		// Unlock wording.
		if (this is cScrTrainingEnhanceDialog)
		{
			m_type = enmType.Enhance;
		}
	}

	public override void ListenSceneStartingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneStartingWaitMessage(listener);
		SoundController.Instance.PlaySfx(SoundController.SfxSituation.OpenDialog);
	}

	public override void SceneStartNortifyMessage(IWaitListener listener)
	{
		base.SceneStartNortifyMessage(listener);
		// Init runs here, after boot has fixed m_type, because SetUnlockConfirmContext picks its
		// text key from it.
		Init();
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

		// Closing with No or the back key leaves mbFinished false, so no outcome dialog is shown
		// in that case.
		if (mbFinished)
		{
			cMenuTextManager mgr = cMenuTextManager.GetManager();
			if (mgr != null)
			{
				string[] msgText = null;
				// There are four keys, unlock or level-up crossed with success or error; for
				// example, an Enhance instance that failed reads TrainingLevelupError.
				if (m_type == enmType.Unlock)
				{
					msgText = mgr.GetMenuTexts(mbSuccessed ? "TrainingUnlockSuccess" : "TrainingUnlockError");
				}
				else
				{
					msgText = mgr.GetMenuTexts(mbSuccessed ? "TrainingLevelupSuccess" : "TrainingLevelupError");
				}

				// A missing entry becomes three empty strings so the dialog can still read indexes
				// 1 and 2.
				if (msgText == null)
				{
					msgText = new string[3]{ string.Empty, string.Empty, string.Empty };
				}

				if (mbSuccessed)
				{
					// On success, the first callback moves to the TrainingDetail scene of the
					// Training group and the second tells the parent object that this scene ended.
					cScrCommon.ShowDialogOK
					(
						msgText[1],
						msgText[2],
						string.Empty,
						() =>
						{
							cSceneLoader.GetMan().ChangeScene(
								cSceneGroup.Group.Training,
								"TrainingDetail",
								false,
								true);
						},
						() =>
						{
							if (transform.parent != null)
							{
								transform.parent.BroadcastMessage("OnEndScene", string.Empty);
							}
						},
						1
					);
				}
				else
				{
					// On error, the first callback goes through cScrTitle.ChangeScene instead of
					// staying in the training screens.
					cScrCommon.ShowDialogOK
					(
						msgText[1],
						msgText[2],
						string.Empty,
						() =>
						{
							cScrTitle.ChangeScene(false);
						},
						() =>
						{
							if (transform.parent != null)
							{
								transform.parent.BroadcastMessage("OnEndScene", string.Empty);
							}
						},
						0
					);
				}
			}
		}
	}


	//-------------------------ここから下は個別処理

	/// <summary>
	/// 初期化
	/// </summary>
	private void Init()
	{
		MstTraining training = GetTraining();

		if (training != null)
		{
			// Per-user training flags, indexed by the record's manageNo to tell whether the unlock
			// condition is achieved.
			UserAchievementTrainingDataList userFlag = SingletonBehaviour<IDBManager>.Instance[eIDBD.flags_training] as UserAchievementTrainingDataList;
			if (userFlag != null)
			{
				//	達成状況チェック
				bool unlockOk = userFlag.CheckFlag((int)training.manageNo);

				//	解除に必要な情報が所有分持っているかをチェック
				bool consumeOk = false;
				// Whether the user can pay. This does not hide Yes; it only becomes mEnoughCoin
				// through SetUnlockConfirmContext.
				consumeOk = training.unlockConsumeContainer.CanConsumable();

				//	タイトル設定
				SetTitle(training.name);

				//	クリア状態を表示
				SetClearState(unlockOk);

				//	解除に必要なテキスト（タイトル）
				SetUnlockText(training.conditionText);

				//	必要コインを表示
				SetNeedCoinText(training.unlockConsumeContainer.getCoinQty());

				//	解除OKテキスト
				SetUnlockConfirmContext(unlockOk, consumeOk);
			}
		}

		//	YES処理
		cButtonUtl.AddButtonEvent("cmn_button07(yes)", this, "UnlockProcess");

		//	NO処理
		cButtonUtl.AddButtonEvent("cmn_button07(no)", this, "CloseWindow");
	}

	/// <summary>
	/// タイトル設定
	/// </summary>
	/// <param name="title"></param>
	private void SetTitle(string title)
	{
		GameObject titleObj = FindUIObject(mGUIObjectNames[0] + mRootObjectName + mTitleObjPath);
		cNguiUtl.SetLabel(titleObj, title);
	}

	/// <summary>
	/// クリア状態を設定
	/// </summary>
	/// <param name="bUnlockOK"></param>
	private void SetClearState(bool bUnlockOK)
	{
		//	クリア状態テキスト
		GameObject clearStateObj = FindUIObject(mGUIObjectNames[0] + mRootObjectName + mClearStateObjPath);

		// Nothing is written if the clear-state label is not found.
		if (clearStateObj != null)
		{
			//	クリア状態取得
			string clearState = mClearUnlock;
			if (!bUnlockOK)
			{
				clearState = mNotClearUnlock;
			}
			cNguiUtl.SetLabel(clearStateObj, clearState);
		}
	}

	/// <summary>
	/// 解除に必要なテキスト設定
	/// </summary>
	/// <param name="conditionText"></param>
	private void SetUnlockText(string conditionText)
	{
		//	解除に必要なテキスト（タイトル）
		GameObject grayLabelObj = FindUIObject(mGUIObjectNames[0] + mRootObjectName + mUnlockTextObjPath);
		cNguiUtl.SetLabel(grayLabelObj, conditionText);
	}

	/// <summary>
	/// 必要コインを設定
	/// </summary>
	/// <param name="cost"></param>
	private void SetNeedCoinText(int cost)
	{
		//	コイン必要コイン
		GameObject needCoinObj = FindUIObject(mGUIObjectNames[0] + mRootObjectName + mCoinTextObjPath);
		// The cost goes through cStringUtl.Price before display rather than being shown as a raw
		// integer.
		cNguiUtl.SetLabel(needCoinObj, cStringUtl.Price(cost));
	}

	/// <summary>
	/// 解除OK確認文章とYESボタンの表示非表示設定
	/// </summary>
	/// <param name="bUnlockOK"></param>
	/// <param name="bConsumeOK"></param>
	private void SetUnlockConfirmContext(bool bUnlockOK, bool bConsumeOK)
	{
		// Each text lookup that returns null is replaced with an empty string below, so labels
		// never receive null.
		string confirmUnlock = cTextBase.get(m_type == enmType.Unlock ? "other.ConfirmTrainingUnlock" : "other.ConfirmTrainingLevelUp");
		string unlockFalseText = cTextBase.get("other.NoAchiveCondition");
		string unlockCoinText = cTextBase.get("other.CoinShortage");

		if (confirmUnlock == null)
		{
			confirmUnlock = string.Empty;
		}
		if (unlockFalseText == null)
		{
			unlockFalseText = string.Empty;
		}
		if (unlockCoinText == null)
		{
			unlockCoinText = string.Empty;
		}

		//	解除OK確認テキスト
		GameObject conformUnlockLabelObj = FindUIObject(mGUIObjectNames[0] + mRootObjectName + mUnlockConfirmObjPath);
		string unlockConfirmText = confirmUnlock;
		// When the condition is not achieved, the confirm label shows the condition-not-met text
		// in place of the question.
		unlockConfirmText = bUnlockOK ? unlockConfirmText : unlockFalseText;
		cNguiUtl.SetLabel(conformUnlockLabelObj, unlockConfirmText);

		//	YESボタン表示非表示
		bool showYesButton = bUnlockOK;
		// Yes follows only the achievement flag. A coin shortage leaves it active and is handled
		// when it is pressed, in UnlockProcess.
		GameObject yesButton = FindUIObject(mGUIObjectNames[0] + mYesButtonObjPath);
		cButtonUtl.ChangeButtonActive(yesButton, showYesButton, false);
		SetYesButtonColor(showYesButton);

		//	コイン状態フラグ
		SetEnoughCoin(bConsumeOK);
	}

	/// <summary>
	/// YESボタンを設定
	/// </summary>
	/// <param name="isActive"></param>
	private void SetYesButtonColor(bool isActive)
	{
		GameObject yesButtonText = FindUIObject(mGUIObjectNames[0] + mYesButtonTextObjPath);
		if (yesButtonText != null)
		{
			UILabel text = yesButtonText.GetComponent<UILabel>();
			if (text != null)
			{
				if (isActive)
				{
					// Active Yes text is opaque white, and inactive text is mid grey at full
					// alpha, matching the button state set just before.
					Color color = new Color(1f, 1f, 1f, 1f);
					text.color = color;
				}
				else
				{
					Color color = new Color(0.5f, 0.5f, 0.5f, 1f);
					text.color = color;
				}
			}
		}
	}

	/// <summary>
	/// トレーニングアンロックダイアログ表示
	/// </summary>
	private void OpenDialog(string key)
	{
		cMenuTextManager mgr = cMenuTextManager.GetManager();
		if (mgr != null)
		{
			// Only indexes 1 and 2 of the menu text entry are used, as heading and sub text.
			string[] msgText = mgr.GetMenuTexts(key);
			string strText = msgText[1];
			string strSubText = msgText[2];

			cScrDialogYesNo dialog = cScrCommon.ShowDialogYesNo
			(
				strText,
				strSubText,
				string.Empty,
				() =>
				{
					// Yes in the shortage dialog calls cShopUtl.ViewMerchandise; cancelling it
					// instead sends a back-key message to the Training group.
					cShopUtl.ViewMerchandise(1);
				},
				null,
				13,
				null
			);

			if (dialog != null)
			{
				dialog.SetSceneEndCancelCallback(
					() =>
					{
						cSceneLoader.SendBackKeyMessage(
							cSceneGroup.Group.Training,
							true,
							string.Empty);
					}
				);
			}
		}
	}

	/// <summary>
	/// 解除の処理
	/// </summary>
	private void UnlockProcess()
	{
		// mEnoughCoin was fixed by Init, so the coin check is not repeated at press time.
		if (mEnoughCoin)
		{
			StartCoroutine(co_UnlockProcess());
		}
		else
		{
			// The shortage dialog opens and this window ends at once with mbFinished still false,
			// so no outcome dialog follows.
			OpenDialog("TrainingShortedCoin2");

			//	本ウィンドウを終了
			cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Training, this.gameObject.name, false);
		}
	}

	/// <summary>
	/// 解除処理の成功
	/// </summary>
	protected void UnlockProcessSuccessResult()
	{
		MstTraining training = GetTraining();

		// The coin quantity is cast to uint for the spend event's value.
		uint consume = (uint)training.unlockConsumeContainer.getCoinQty();

		string action = "Levelup Training";
		if (m_type == enmType.Unlock)
			action = "Unlock Training";

		// The item label combines name and level; for example, name Sprint and level 3 give Sprint
		// Lv.3.
		string item = string.Format("{0} Lv.{1}", training.name, training.level);

		// タップジョイ計測
		TapjoyContentController.TrackEvent(TapjoyContentController.TrackCategory.SpendCoin, "Spend Coin", action, item, consume);

		//	成功
		mbSuccessed = true;

		// Both flags are set before EndScene so the scene-end handler sees the success outcome.
		mbFinished = true;

		//	本ウィンドウを終了
		cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Training, this.gameObject.name, false);
	}

	/// <summary>
	/// 解除処理の失敗
	/// </summary>
	protected void UnlockProcessErrorResult()
	{
		// The error path sets the same pair with mbSuccessed false, which leads to the error
		// dialog and the title change at scene end.
		mbSuccessed = false;
		mbFinished = true;

		//	本ウィンドウを終了
		cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Training, this.gameObject.name, false);
	}

	/// <summary>
	/// ウィンドウを閉じる
	/// </summary>
	protected void CloseWindow()
	{
		//	本ウィンドウを終了
		cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Training, this.gameObject.name, "OnEndScene", string.Empty, false);
	}

	/// <summary>
	/// コイン状態を格納
	/// </summary>
	/// <param name="isEnough"></param>
	private void SetEnoughCoin(bool isEnough)
	{
		mEnoughCoin = isEnough;
	}

	/// <summary>
	/// Back is handled only in the Main state and ignored while any TweenScale under the root is
	/// still running. Otherwise it plays one button sound and closes the window the same way No
	/// does.
	/// </summary>
	protected override void OnBackButton()
	{
		if (m_state == eState.Main && m_root != null)
		{
			// アクティブボタンを探す
			var t = m_root.GetComponentsInChildren<TweenScale>();
			if (t != null)
			{
				foreach (var tween in t)
				{
					if (tween.enabled)
						return;
				}
			}

			var buts = m_root.GetComponentsInChildren<cButtonExpand>();
			if (buts != null)
			{
				foreach (var but in buts)
				{
					// The sound comes from the first cButtonExpand whose situation is not Decide.
					if (but.Situation != SoundController.SfxSituation.Decide)
					{
						but.SendMessage("PlaySE");
						break;
					}
				}
			}

			// Dispatched by name to CloseWindow, which ends the scene with the OnEndScene message.
			SendMessage("CloseWindow");
		}
	}
}
