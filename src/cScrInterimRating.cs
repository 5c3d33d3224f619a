/*
 * Runs the interim rating result screen in the same way as the final rating scene. It uses its own
 * info view, sets no bonus value and plays a shorter sequence. A preload coroutine holds the
 * listener while GetDollRatingTerm runs; success stores the result, saves a reward record, arms
 * m_start_flag and forces the UI camera on. SceneUpdate then fills the view and plays the sequence
 * once its manager is found on the root. BGM volume is set at rate 0.5 during boot and at 2 at
 * shutdown, where the Evaluate textures are also freed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common.Game;
using UnityEngine;

public class cScrInterimRating : cScene
{
	/// <summary>
	/// Rate passed to SetVolumeBGM during the boot phase; the shutdown phase passes 2f for the same
	/// BGM situation.
	/// </summary>
	private const float cVolumeRate = 0.5f;

	/// <summary>
	/// Unlike the final rating scene's path, this one has no leading slash; it is used with
	/// FindInChildren and also appended to mGUIObjectNames[0] in WaitActive.
	/// </summary>
	private string mRootObjectName = "Anchor(center)";

	private bool mbEnableCamera;

	private CompSequenceManager m_comp;

	private bool m_start_flag;

	private GetDollRatingTerm.GetDollRatingTermResult mRatingResult;

	private Dictionary<uint, string> mEnableAnimNames;

	public static void ChangeScene()
	{
		cSceneLoader man = cSceneLoader.GetMan();
		// Scene change goes through the Rating observer group.
		man.PreloadChangeScene(cSceneGroup.Group.Doll, "InterimRating", cSceneObserver.Group.Rating, false);
	}

	public override void ListenPreloadSceneWaitMessage(IWaitListener listener)
	{
		base.ListenPreloadSceneWaitMessage(listener);
		// Cleared so SceneUpdate stays idle until the request's success callback calls Init.
		this.m_start_flag = false;
		base.StartCoroutine(this.co_GetDollRatingTerm(listener));
	}

	public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
	{
		base.ListenSceneBootPhaseWaitMessage(listener);
		cAtlasManager manager = cAtlasManager.GetManager();
		manager.SetMenuTexture(cAtlasManager.eSceneType.Evaluate);
		SoundController.Instance.SetVolumeBGM(this.mBgmSituation, cVolumeRate, -1);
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
		// Also frees the Evaluate textures here, in shutdown rather than in end notify.
		SoundController.Instance.SetVolumeBGM(this.mBgmSituation, 2f, -1);
		cAtlasManager manager = cAtlasManager.GetManager();
		manager.DeleteTexture(cAtlasManager.eSceneType.Evaluate);
	}

	public override void SceneEndNortifyMessage(IWaitListener listener)
	{
		base.SceneEndNortifyMessage(listener);
		GameObject gameObject = cGameObjectUtl.FindInChildren(this.m_root, this.mRootObjectName);
		if (gameObject != null)
		{
			cInterimRatingInfoView component = gameObject.GetComponent<cInterimRatingInfoView>();
			if (component != null)
			{
				UnityEngine.Object.Destroy(component);
			}
		}
		// Dropping the result means a later start has to fetch it again.
		this.mRatingResult = null;
	}

	protected override void SceneUpdate()
	{
		base.SceneUpdate();
		// Checked every frame until the root and its CompSequenceManager exist.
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
				// Sets DrumRoll "1" and no ParaBonus or Medals keys, since no bonus is shown.
				this.m_comp.SetString("DrumRoll", "1");
				this.m_comp.SetString("Evaluate", "1");
				this.m_comp.SetString("StartAlpha", "1");
				this.m_comp.SetString("WindowOn", "1");
				this.m_comp.SetString("EvaluateRank", "1");
				this.m_comp.SetString("Trophy", "1");
				// Every term key from Init is enabled, Term0 to Term3.
				foreach (uint current in this.mEnableAnimNames.Keys)
				{
					this.m_comp.SetString(this.mEnableAnimNames[current], "1");
				}
				this.m_comp.Play();
				this.m_start_flag = false;
				// Loading screens close only after the sequence has been started.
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
	}

	/// <summary>
	/// Builds interim info from the rating points, term, the main doll's turn info and rating
	/// history, then passes it to the view.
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
		cInterimRatingInfoView computeComponentInChildren = cUtl.GetComponent<cInterimRatingInfoView>(gameObject);
		cRatingInfo cRatingInfo = new cRatingInfo((int)this.mRatingResult.rating_pt, ratingHistory);
		cInterimRatingInfo info = new cInterimRatingInfo(cRatingInfo, this.mRatingResult.term, cMenuDollManager.GetManager().GetMainDoll().ParamInfo.TurnInfo, this.mRatingResult.rating_history);
		computeComponentInChildren.SetInterimRationInfo(info);
	}

	/// <summary>
	/// Polls until the root object exists, activates it, waits until it is active in the hierarchy,
	/// then adds the interim info view if missing and fills it.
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
		cInterimRatingInfoView infoView = obj.GetComponent<cInterimRatingInfoView>();
		if (infoView == null)
		{
			infoView = obj.AddComponent<cInterimRatingInfoView>();
		}
		cRatingInfo rating = this.MakeRatingInfo(this.mRatingResult.rating_pt);
		cInterimRatingInfo info = new cInterimRatingInfo(rating, this.mRatingResult.term, cMenuDollManager.GetManager().GetMainDoll().ParamInfo.TurnInfo, this.mRatingResult.rating_history);
		infoView.SetInterimRationInfo(info);
		yield break;
	}

	private IEnumerator co_GetDollRatingTerm(IWaitListener listener)
	{
		// Enter blocks preload until Exit, which comes after the request stops waiting.
		listener.Enter(this);
		GameObject apiRequest = new GameObject("GetDollRatingTerm");
		cGetDollRatingTermRequest script = apiRequest.AddComponent<cGetDollRatingTermRequest>();
		script.AttachComponent();
		script.SucceededCallback = delegate
		{
			this.mRatingResult = (script.ResponseInfo as GetDollRatingTerm.GetDollRatingTermResult);
			cInterimRatingInfo ratingInfo = new cInterimRatingInfo(this.MakeRatingInfo(this.mRatingResult.rating_pt), this.mRatingResult.term, cMenuDollManager.GetManager().GetMainDoll().ParamInfo.TurnInfo, this.mRatingResult.rating_history);
			cRatingRewardInfo value = new cRatingRewardInfo(this.mRatingResult.reward_info, ratingInfo);
			// The reward record holds interim info, which carries no bonus.
			SingletonFactory<cTemporaryStorage>.getInstance(false).Save(Common.Game.Const.eTemporaryStorage.RATING_REWARD, value);
			SoundController.Instance.PlaySfx(SoundController.SfxSituation.OpenDialog, false);
			this.Init();
			this.mbEnableCamera = cNguiUtl.IsEnableUICamera();
			cNguiUtl.EnableUICamera(true);
		};
		script.DestroyCallback = delegate
		{
			UnityEngine.Object.Destroy(apiRequest);
		};
		// SilentReqStart gets this scene's group and name.
		script.SilentReqStart(this.SceneGroup, this.SceneName, true);
		while (script.IsWaitingRequest())
		{
			yield return null;
		}
		listener.Exit(this);
		yield break;
	}

	/// <summary>
	/// Uses the main doll's history, or empty when the doll or its data is missing; the uint points
	/// are cast to int.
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
		// Closes only in the Main state with the sequence all_done; it plays the first
		// cButtonExpand's sound, then broadcasts CloseWindow with no receiver required.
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
