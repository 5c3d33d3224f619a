/*
 * Runs the final rating result screen. During preload a coroutine holds the wait listener while a
 * GetDollRatingTerm request runs. On success it keeps the result, saves a reward record to
 * temporary storage, plays a sound, arms m_start_flag through Init and forces the UI camera on
 * after noting its earlier state. Once armed, SceneUpdate waits for the root's
 * CompSequenceManager, fills the info view, sets the sequence keys, plays it and ends the loading
 * screens. The ending phase restores the camera and starts the header and footer, and end notify
 * removes the info view and frees the Evaluate textures.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common.Game;
using UnityEngine;

public class cScrFinalRating : cScene
{
	private string mRootObjectName = "/Anchor(center)";

	/// <summary>
	/// SetRatingInfoView writes this same path as a literal.
	/// </summary>
	private const string mParaBonusObjectName = "/ParaBonus/Sprite(race_obibg)/Anchor/ofset/cmn_font(Bonus)";

	/// <summary>
	/// UI camera state saved just before the success callback forces the camera on; the ending
	/// phase restores it.
	/// </summary>
	private bool mbEnableCamera;

	private CompSequenceManager m_comp;

	/// <summary>
	/// Set by Init after a successful request and cleared once the sequence has been played, so the
	/// view is filled and the sequence started only once.
	/// </summary>
	private bool m_start_flag;

	private GetDollRatingTerm.GetDollRatingTermResult mRatingResult;

	/// <summary>
	/// Sequence keys for terms 0–3; SceneUpdate sets every one of them to "1", so dictionary order
	/// has no effect.
	/// </summary>
	private Dictionary<uint, string> mEnableAnimNames;

	public static void ChangeScene()
	{
		cSceneLoader man = cSceneLoader.GetMan();
		man.PreloadChangeScene(cSceneGroup.Group.Doll, "FinalRating", cSceneObserver.Group.Default, false);
	}

	public override void ListenPreloadSceneWaitMessage(IWaitListener listener)
	{
		base.ListenPreloadSceneWaitMessage(listener);
		// Cleared before the request starts so SceneUpdate cannot build the view before
		// mRatingResult arrives.
		this.m_start_flag = false;
		base.StartCoroutine(this.co_GetDollRatingTerm(listener));
		cMenuManager.GetManager().IsFriendRequest = true;
	}

	public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
	{
		base.ListenSceneBootPhaseWaitMessage(listener);
		cAtlasManager manager = cAtlasManager.GetManager();
		manager.SetMenuTexture(cAtlasManager.eSceneType.Evaluate);
		base.InitRoot(this.mGUIObjectNames[0]);
	}

	public override void ListenSceneStartingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneStartingWaitMessage(listener);
	}

	public override void SceneStartNortifyMessage(IWaitListener listener)
	{
		base.SceneStartNortifyMessage(listener);
	}

	public override void ListenSceneEndingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneEndingWaitMessage(listener);
		cNguiUtl.EnableUICamera(this.mbEnableCamera);
		cSceneLoader man = cSceneLoader.GetMan();
		man.StartScene(cSceneGroup.Group.Navigation, "Header", false);
		man.StartScene(cSceneGroup.Group.Navigation, "Footer", false);
	}

	public override void ListenSceneShutdownWaitMessage(IWaitListener listener)
	{
		base.ListenSceneShutdownWaitMessage(listener);
	}

	public override void SceneEndNortifyMessage(IWaitListener listener)
	{
		base.SceneEndNortifyMessage(listener);
		GameObject gameObject = cGameObjectUtl.FindInChildren(this.m_root, this.mRootObjectName);
		if (gameObject != null)
		{
			cFinalRatingInfoView component = gameObject.GetComponent<cFinalRatingInfoView>();
			if (component != null)
			{
				UnityEngine.Object.Destroy(component);
			}
		}
		this.mRatingResult = null;
		cAtlasManager.GetManager().DeleteTexture(cAtlasManager.eSceneType.Evaluate);
	}

	protected override void SceneUpdate()
	{
		base.SceneUpdate();
		// Retried on each frame until the root and its CompSequenceManager both exist.
		if (this.m_start_flag)
		{
			if (this.m_root != null)
			{
				this.m_comp = this.m_root.GetComponent<CompSequenceManager>();
			}
			else
			{
				this.m_comp = null;
			}
			if (this.m_comp != null)
			{
				this.SetRatingInfoView();
				this.m_comp.Reset();
				// Here DrumRoll is "2", Medals is "0" and ParaBonus is "1"; the interim scene uses
				// DrumRoll "1" and sets neither Medals nor ParaBonus.
				this.m_comp.SetString("DrumRoll", "2");
				this.m_comp.SetString("StartAlpha", "1");
				this.m_comp.SetString("Medals", "0");
				this.m_comp.SetString("WindowOn", "1");
				this.m_comp.SetString("Evaluate", "1");
				this.m_comp.SetString("EvaluateRank", "1");
				this.m_comp.SetString("Trophy", "1");
				this.m_comp.SetString("ParaBonus", "1");
				foreach (uint current in this.mEnableAnimNames.Keys)
				{
					this.m_comp.SetString(this.mEnableAnimNames[current], "1");
				}
				this.m_comp.Play();
				this.m_start_flag = false;
				// Loading and eye-catch screens end only after the sequence has started, so they
				// cover the setup.
				cScrDedicatedLoading.EndScene();
				cScrEyeCatch.EndScene(false);
			}
		}
	}

	private void Init()
	{
		this.m_start_flag = true;
		this.mEnableAnimNames = new Dictionary<uint, string>();
		this.mEnableAnimNames.Add(1u, "Term1");
		this.mEnableAnimNames.Add(2u, "Term2");
		this.mEnableAnimNames.Add(3u, "Term3");
		this.mEnableAnimNames.Add(0u, "Term0");
		// Memories are saved only once the tutorial has ended.
		if (SingletonBehaviour<cTutorial>.Instance.IsEnd())
		{
			cTemporaryStorage instance = SingletonFactory<cTemporaryStorage>.getInstance(false);
			if (instance != null)
			{
				instance.Save(Common.Game.Const.eTemporaryStorage.MEMORIES_SAVE, true);
			}
		}
	}

	/// <summary>
	/// Builds the view data on the frame the sequence starts; the bonus here is the rating bonus
	/// plus the Power of the refresh count bonus for the main doll's next age, not GetTotalParam as
	/// in the saved reward record.
	/// </summary>
	private void SetRatingInfoView()
	{
		cMenuDoll mainDoll = cMenuDollManager.GetManager().GetMainDoll();
		string ratingHistory = string.Empty;
		if (mainDoll != null)
		{
			GameSys.Data.IDB.Impl.UserDollData dollData = mainDoll.DollData;
			if (dollData != null)
			{
				ratingHistory = dollData.ratingHistory;
			}
		}
		GameObject gameObject = cGameObjectUtl.FindInChildren(this.m_root, this.mRootObjectName);
		cFinalRatingInfoView computeComponentInChildren = cUtl.GetComponent<cFinalRatingInfoView>(gameObject);
		cRatingInfo cRatingInfo = new cRatingInfo((int)this.mRatingResult.rating_pt, ratingHistory);
		int num = cRefreshInfo.GetRatingBonus(cRatingInfo);
		num += cRefreshInfo.GetRefreshCountBonusParameter(mainDoll.ParamInfo.DollId, cRefreshInfo.GetNextDollAge(mainDoll.ParamInfo)).Power;
		GameObject gameObject2 = cGameObjectUtl.FindInChildren(this.m_root, "/ParaBonus/Sprite(race_obibg)/Anchor/ofset/cmn_font(Bonus)");
		if (gameObject2 != null)
		{
			UILabel component = gameObject2.GetComponent<UILabel>();
			if (component != null)
			{
				// The bonus label text and the cLabelRollUp start value are both reset to 0 before
				// the info is set.
				component.text = "0";
			}
			cLabelRollUp component2 = gameObject2.GetComponent<cLabelRollUp>();
			if (component2 != null)
			{
				component2.initValule = 0;
			}
		}
		cFinalRatingInfo info = new cFinalRatingInfo(cRatingInfo, this.mRatingResult.term, cMenuDollManager.GetManager().GetMainDoll().ParamInfo.TurnInfo, num, this.mRatingResult.rating_history);
		computeComponentInChildren.SetFinalRatingInfo(info);
	}

	/// <summary>
	/// Polls each frame until the root object is found, activates it, waits until it is active in
	/// the hierarchy, adds the info view if missing, and fills it using GetTotalParam as the bonus.
	/// </summary>
	private IEnumerator WaitActive()
	{
		GameObject obj;
		while (true)
		{
			obj = this.FindUIObject(this.mGUIObjectNames[0] + this.mRootObjectName);
			if (obj != null)
			{
				break;
			}
			yield return null;
		}
		obj.SetActive(true);
		while (true)
		{
			if (obj.activeInHierarchy)
			{
				break;
			}
			yield return null;
		}
		cFinalRatingInfoView infoView = obj.GetComponent<cFinalRatingInfoView>();
		if (infoView == null)
		{
			infoView = obj.AddComponent<cFinalRatingInfoView>();
		}
		cRatingInfo rating = this.MakeRatingInfo(this.mRatingResult.rating_pt);
		int param = this.GetTotalParam(this.mRatingResult);
		cFinalRatingInfo info = new cFinalRatingInfo(rating, this.mRatingResult.term, cMenuDollManager.GetManager().GetMainDoll().ParamInfo.TurnInfo, param, this.mRatingResult.rating_history);
		infoView.SetFinalRatingInfo(info);
		yield break;
	}

	private IEnumerator co_GetDollRatingTerm(IWaitListener listener)
	{
		// Enter holds the preload phase until Exit below, which runs only once the request has
		// stopped waiting, whatever its outcome.
		listener.Enter(this);
		GameObject apiRequest = new GameObject("GetDollRatingTerm");
		cGetDollRatingTermRequest script = apiRequest.AddComponent<cGetDollRatingTermRequest>();
		script.AttachComponent();
		script.SucceededCallback = delegate
		{
			this.mRatingResult = (script.ResponseInfo as GetDollRatingTerm.GetDollRatingTermResult);
			cFinalRatingInfo ratingInfo = new cFinalRatingInfo(this.MakeRatingInfo(this.mRatingResult.rating_pt), this.mRatingResult.term, cMenuDollManager.GetManager().GetMainDoll().ParamInfo.TurnInfo, this.GetTotalParam(this.mRatingResult), this.mRatingResult.rating_history);
			cRatingRewardInfo value = new cRatingRewardInfo(this.mRatingResult.reward_info, ratingInfo);
			// Reward record saved under RATING_REWARD for use outside this scene; its bonus comes
			// from GetTotalParam.
			SingletonFactory<cTemporaryStorage>.getInstance(false).Save(Common.Game.Const.eTemporaryStorage.RATING_REWARD, value);
			SoundController.Instance.PlaySfx(SoundController.SfxSituation.OpenDialog, false);
			this.Init();
			this.mbEnableCamera = cNguiUtl.IsEnableUICamera();
			cNguiUtl.EnableUICamera(true);
		};
		script.DestroyCallback = delegate
		{
			// The temporary request object is destroyed through the request's own destroy
			// callback.
			UnityEngine.Object.Destroy(apiRequest);
		};
		script.SilentReqStart(this.SceneGroup, this.SceneName, true);
		while (script.IsWaitingRequest())
		{
			yield return null;
		}
		listener.Exit(this);
		yield break;
	}

	/// <summary>
	/// Returns 0 for a null result, otherwise the sum of the next-params and next-regist bonus
	/// totals, e.g. 3 + 2 = 5.
	/// </summary>
	private int GetTotalParam(GetDollRatingTerm.GetDollRatingTermResult ratingResult)
	{
		if (ratingResult == null)
		{
			return 0;
		}
		int num = 0;
		num += ratingResult.NextParamsBonus.GetTotalParam();
		return num + ratingResult.NextRegistBonus.GetTotalParam();
	}

	/// <summary>
	/// Uses the main doll's rating history, or an empty string when there is no doll or no doll
	/// data; the uint points are cast to int.
	/// </summary>
	private cRatingInfo MakeRatingInfo(uint ratingPoint)
	{
		cMenuDoll mainDoll = cMenuDollManager.GetManager().GetMainDoll();
		string ratingHistory = string.Empty;
		if (mainDoll != null)
		{
			GameSys.Data.IDB.Impl.UserDollData dollData = mainDoll.DollData;
			if (dollData != null)
			{
				ratingHistory = dollData.ratingHistory;
			}
		}
		return new cRatingInfo((int)ratingPoint, ratingHistory);
	}

	protected override void OnBackButton()
	{
		// Back closes the window only after the sequence reports all_done; it plays the first
		// cButtonExpand's sound and then broadcasts CloseWindow to the root and its children, with
		// no receiver required.
		if (this.m_state == cScene.eState.Main && this.m_root != null)
		{
			CompSequenceManager component = this.m_root.GetComponent<CompSequenceManager>();
			if (component != null && component.all_done)
			{
				cButtonExpand componentInChildren = this.m_root.GetComponentInChildren<cButtonExpand>();
				if (componentInChildren != null)
				{
					componentInChildren.SendMessage("PlaySE");
				}
				this.m_root.BroadcastMessage("CloseWindow", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
