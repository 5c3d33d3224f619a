/*
 * Runs the mission category selection scene across its wait phases, which must run in order: boot,
 * starting, then start notify. The boot phase downloads the mission list for the kind that
 * GetMissionKind returns and holds the wait listener until a download callback sets
 * mbDownloadFinished. For the Compe kind, run-level and album snapshot requests are chained on
 * before that flag is set. The starting phase builds mCategoryList, and the start notify phase
 * turns it into scroll buttons, or falls back to the title scene if the download failed. Tapping a
 * category stores it through cMissionManager and moves to the next scene, and virtual hooks let
 * subclasses change the kind, section types, buttons and target scenes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;
using UnityEngine;

/// <summary>
/// The virtual members near the end of the class are the points where subclasses such as
/// cScrExMissionGroupSelect change behaviour, while the phase handlers keep the shared flow.
/// </summary>
public class cScrMissionGroupSelect : cScene
{
	/// <summary>
	/// Holds the single race button and its handler name. SceneStartNortifyMessage binds it with
	/// mRootObjectName as a prefix and hides it when the tutorial's IsSpRace check fails, and
	/// InitButton disables it during RACE_SP maintenance.
	/// </summary>
	private cScene.cButtonEvent[] mMissionSelectButtonList = new cScene.cButtonEvent[]
	{
		new cScene.cButtonEvent("Anchor(topleft)/left_slide/Race/Sprite(cmn_btn_SPRace3)", "ChangeMissionCategory")
	};

	private const string mTopRightObjectName = "Anchor(topright)/right_slide";

	private const string mRightObjectName = "Anchor(right)/right_slide";

	private const string mIsRaceName = "Anchor(right)/right_slide/Sprite(cmn_bg_arrow)/Sprite(cmn_bg14)";

	private const string mOnRaceName = "Anchor(right)/right_slide/Sprite(cmn_bg_arrow)/Sprite(cmn_bg14)/Sprite(race_Holding)";

	private const string mOffRaceName = "Anchor(right)/right_slide/Sprite(cmn_bg_arrow)/Sprite(cmn_bg14)/Sprite(race_Non-held)";

	private const string mSaturdayName = "Anchor(right)/right_slide/Sprite(cmn_bg_arrow)/Sprite(cmn_bg_obi)";

	private const string mHelpName = "Anchor(right)/right_slide/Help";

	private const string mRaceChangeName = "Anchor(topleft)/left_slide/Race";

	private const string mRaceChangeLockName = "Anchor(topleft)/left_slide/Race/Lock";

	private const string mExtraRaceName = "Anchor(topleft)/left_slide/Race/Sprite(cmn_btn_SPRace3)";

	/// <summary>
	/// Prefix joined to relative UI paths when they are looked up through FindUIObject or used to
	/// bind button events.
	/// </summary>
	private string mRootObjectName = "Mission/mission01/";

	private string mChangeCategoryButtonPath = "Anchor(topright)/right_slide/Button";

	/// <summary>
	/// Holds the race notice panel, which is shown only for normal missions; its label text depends
	/// on IsRaceOK.
	/// </summary>
	private string mOpenRaceObjectPath = "Anchor(right)/right_slide/Sprite(cmn_bg14)";

	/// <summary>
	/// Filled by InitScrollView and then returned as a cache by GetScrollInfoView.
	/// </summary>
	private cScrollInfoView mScrollInfoView;

	/// <summary>
	/// The help icon is created at most once while this field is null; it is destroyed and cleared
	/// when the scene ends and cleared again at boot.
	/// </summary>
	private GameObject m_help_obj;

	/// <summary>
	/// DownloadData polls this flag each frame; both download callbacks set it to true, so success
	/// and failure alike end the wait.
	/// </summary>
	private bool mbDownloadFinished;

	/// <summary>
	/// Set only by DownloadErrorMissionList; SceneStartNortifyMessage reads it to decide whether to
	/// leave for the title scene.
	/// </summary>
	private bool mbDownloadError;

	/// <summary>
	/// Null until ListenSceneStartingWaitMessage builds it; InitButton treats null and empty alike
	/// as having no categories.
	/// </summary>
	protected List<cMissionCategoryInfo> mCategoryList;

	/// <summary>
	/// Indexed by the numeric value of eMissionKind, with index 0 mapped to an empty name.
	/// </summary>
	private static readonly string[] mObjNames = new string[]
	{
		string.Empty,
		"MissionSelect",
		"MissionSelectSpecial",
		"MissionSelectCompe"
	};

	/// <summary>
	/// Any kind whose value is 4 or more returns an empty string instead of indexing past the
	/// table; for example, a value of 4 fails the check because Length 4 &lt;= 4.
	/// </summary>
	public static string GetObjName(EvviNix.Game.Const.eMissionKind kind)
	{
		int num = (int)kind;
		if (cScrMissionGroupSelect.mObjNames.Length <= num)
		{
			return string.Empty;
		}
		return cScrMissionGroupSelect.mObjNames[num];
	}

	/// <summary>
	/// Asks the scene loader whether the Mission group's "MissionSelect" scene is currently active.
	/// </summary>
	public static bool IsActiveScene()
	{
		return cSceneLoader.GetMan().IsActiveScene(cSceneGroup.Group.Mission, "MissionSelect");
	}

	/// <summary>
	/// Picks the request coroutine by kind: SpEvent and Compe each have their own, and every other
	/// kind uses the normal mission list. The coroutine runs on the given MonoBehaviour, so it
	/// stops if that object is disabled or destroyed.
	/// </summary>
	public static void MissionListRequest(MonoBehaviour mono, EvviNix.Game.Const.eMissionKind missionType, Action succeededCallback, Action errorCallback)
	{
		if (missionType.Equals(EvviNix.Game.Const.eMissionKind.SpEvent))
		{
			mono.StartCoroutine(cScrMissionGroupSelect.co_SpMissionListRequest(mono.gameObject, succeededCallback, errorCallback));
		}
		else if (missionType.Equals(EvviNix.Game.Const.eMissionKind.Compe))
		{
			mono.StartCoroutine(cScrMissionGroupSelect.co_CompeMissionListRequest(mono.gameObject, succeededCallback, errorCallback));
		}
		else
		{
			mono.StartCoroutine(cScrMissionGroupSelect.co_MissionListRequest(mono.gameObject, succeededCallback, errorCallback));
		}
	}

	/// <summary>
	/// Final success handler; clearing the error flag lets the start phase build the normal UI.
	/// </summary>
	private void DownloadFinishedMissionList()
	{
		this.mbDownloadFinished = true;
		this.mbDownloadError = false;
	}

	/// <summary>
	/// Still marks the download finished, so the boot wait ends and the start phase sees the error
	/// instead of hanging.
	/// </summary>
	private void DownloadErrorMissionList()
	{
		this.mbDownloadFinished = true;
		this.mbDownloadError = true;
	}

	/// <summary>
	/// Compe success stage: merges the course condition lists from the compe category master and
	/// the compe mission master into one ID list, then requests run levels for them. The finished
	/// flag stays false here, so DownloadData keeps waiting until the chain ends.
	/// </summary>
	private void DownloadFinishedCompeMissionList()
	{
		List<string> list = new List<string>();
		MstCompeMissionCategoryList mstCompeMissionCategoryList = SingletonBehaviour<IDBManager>.Instance[eIDBD.m_compe_mission_category] as MstCompeMissionCategoryList;
		list.AddRange(mstCompeMissionCategoryList.GetCourceConditionList());
		MstCompeMissionList mstCompeMissionList = SingletonBehaviour<IDBManager>.Instance[eIDBD.m_compe_mission] as MstCompeMissionList;
		list.AddRange(mstCompeMissionList.GetCourceConditionList());
		this.GetRunLv(list);
	}

	/// <summary>
	/// Last stage of the Compe chain: the album doll snapshot result goes to the same finish and
	/// error handlers as the plain mission list.
	/// </summary>
	private void DownloadFinishedCompeRunLv()
	{
		base.StartCoroutine(cGetAlbumDollSnapshotRequest.co_GetAlbumDollSnapshot(new Action(this.DownloadFinishedMissionList), new Action(this.DownloadErrorMissionList), true));
	}

	/// <summary>
	/// Hosts the run-level request on a throwaway GameObject that the request's destroy callback
	/// removes. A title-back outcome is routed to the error handler, so a failure still releases
	/// the boot wait.
	/// </summary>
	private void GetRunLv(List<string> missionIdList)
	{
		GameObject gameObject = new GameObject("cGetRunLvRequest");
		cGetRunLvRequest cGetRunLvRequest = cGameObjectUtl.AddComponentOnce<cGetRunLvRequest>(gameObject);
		cGetRunLvRequest.SucceededCallback = new Action(this.DownloadFinishedCompeRunLv);
		cGetRunLvRequest.TitleBackCallback = new Action(this.DownloadErrorMissionList);
		cGetRunLvRequest.DestroyCallback = delegate
		{
			UnityEngine.Object.Destroy(gameObject);
		};
		cGetRunLvRequest.AttachComponent(missionIdList);
		cGetRunLvRequest.ReqStart();
	}

	/// <summary>
	/// Wires the request's callbacks and starts it, then yields a single frame. Completion is
	/// signalled only through the callbacks, never by this coroutine ending.
	/// </summary>
	private static IEnumerator co_MissionListRequest(GameObject go, Action succeededCallback, Action errorCallback)
	{
		GameObject apiGameObject = new GameObject("cMissionListRequest");
		cMissionListRequest api = cGameObjectUtl.AddComponentOnce<cMissionListRequest>(apiGameObject);
		api.SucceededCallback = succeededCallback;
		api.DestroyCallback = delegate
		{
			UnityEngine.Object.Destroy(apiGameObject);
		};
		api.TitleBackCallback = errorCallback;
		api.AttachComponent();
		api.ReqStart();
		yield return null;
		yield break;
	}

	/// <summary>
	/// Same pattern as co_MissionListRequest, but with the special event list request component.
	/// </summary>
	private static IEnumerator co_SpMissionListRequest(GameObject go, Action succeededCallback, Action errorCallback)
	{
		GameObject apiGameObject = new GameObject("cSpMissionListRequest");
		cSpMissionListRequest api = cGameObjectUtl.AddComponentOnce<cSpMissionListRequest>(apiGameObject);
		api.SucceededCallback = succeededCallback;
		api.DestroyCallback = delegate
		{
			UnityEngine.Object.Destroy(apiGameObject);
		};
		api.TitleBackCallback = errorCallback;
		api.AttachComponent();
		api.ReqStart();
		yield return null;
		yield break;
	}

	/// <summary>
	/// Same pattern as co_MissionListRequest, but with the compe mission list request component.
	/// </summary>
	private static IEnumerator co_CompeMissionListRequest(GameObject go, Action succeededCallback, Action errorCallback)
	{
		GameObject apiGameObject = new GameObject("cCompeMissionListRequest");
		cCompeMissionListRequest api = cGameObjectUtl.AddComponentOnce<cCompeMissionListRequest>(apiGameObject);
		api.SucceededCallback = succeededCallback;
		api.DestroyCallback = delegate
		{
			UnityEngine.Object.Destroy(apiGameObject);
		};
		api.TitleBackCallback = errorCallback;
		api.AttachComponent();
		api.ReqStart();
		yield return null;
		yield break;
	}

	/// <summary>
	/// Boot phase: prepares the menu texture set that SceneEndNortifyMessage deletes, initialises
	/// the root UI, clears the mission cache, updates date and race info, and starts the download
	/// that holds the listener.
	/// </summary>
	public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
	{
		base.ListenSceneBootPhaseWaitMessage(listener);
		cAtlasManager.GetManager().SetMenuTexture(cAtlasManager.eSceneType.Tension);
		this.InitRoot(this.mGUIObjectNames[0]);
		cMissionManager.ClearMissionCache();
		if (SingletonBehaviour<cTutorial>.Instance.IsMissionTop())
		{
			SingletonBehaviour<cTutorial>.Instance.PlayTutorial(cTutorial.enmType.MissionTop);
		}
		cScrMenu.ChangeDateProc(null, false, true);
		cScrNavigation.UpdateRaceInfo();
		base.StartCoroutine(this.DownloadData(listener));
		// Cleared here so the start phase can create a fresh help icon.
		this.m_help_obj = null;
	}

	/// <summary>
	/// Enters the listener before sending any request, so the boot phase cannot complete early. It
	/// resets both flags in case of an earlier run, then polls one frame at a time and exits the
	/// listener once either callback has fired.
	/// </summary>
	private IEnumerator DownloadData(IWaitListener listener)
	{
		listener.Enter(this);
		this.mbDownloadFinished = false;
		this.mbDownloadError = false;
		EvviNix.Game.Const.eMissionKind missionType = this.GetMissionKind();
		Action succeess = new Action(this.DownloadFinishedMissionList);
		// Compe replaces the success handler with the first stage of its longer chain; every kind
		// shares the same error handler.
		if (missionType == EvviNix.Game.Const.eMissionKind.Compe)
		{
			succeess = new Action(this.DownloadFinishedCompeMissionList);
		}
		cScrMissionGroupSelect.MissionListRequest(this, missionType, succeess, new Action(this.DownloadErrorMissionList));
		while (!this.mbDownloadFinished)
		{
			yield return null;
		}
		listener.Exit(this);
		yield break;
	}

	/// <summary>
	/// Starting phase: asks the kind-specific category list for categories in descending order. It
	/// passes the unlocked order plus 10 (order 5 becomes 15), the main doll's pid, the constant 6
	/// and the section types from GetSectionTypeList.
	/// </summary>
	public override void ListenSceneStartingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneStartingWaitMessage(listener);
		UnityEngine.Debug.Log("GetMissionKind:" + this.GetMissionKind());
		this.mCategoryList = null;
		// The pid stays 0 when there is no doll manager or no main doll.
		uint dollPid = 0u;
		if (cMenuDollManager.GetManager() != null && cMenuDollManager.GetManager().GetMainDoll() != null)
		{
			dollPid = cMenuDollManager.GetManager().GetMainDoll().ParamInfo.DollPid;
		}
		UserCommonData userCommonData = SingletonBehaviour<IDBManager>.Instance[eIDBD.user_data] as UserCommonData;
		uint num = userCommonData.missionUnlockedOrder + 10u;
		EvviNix.Game.Const.eMissionKind missionType = this.GetMissionKind();
		UnityEngine.Debug.Log("++++++++++++++++++++" + missionType.ToString());
		cMissionCategoryList cMissionCategoryList = cMissionCategoryFactory.Create(missionType);
		this.mCategoryList = cMissionCategoryList.GetCategoryListOrderByDesc((int)num, dollPid, 6, this.GetSectionTypeList());
		this.SetCategoryBunttonSprite();
	}

	/// <summary>
	/// Gives cScrExMissionGroupSelect instances the SPRace3 sprites and every other instance the
	/// SPRace2 sprites. Until the tutorial ends, the button is disabled and the lock overlay is
	/// shown.
	/// </summary>
	private void SetCategoryBunttonSprite()
	{
		bool flag = !SingletonBehaviour<cTutorial>.Instance.IsEnd();
		GameObject gameObject = base.FindUIObject(this.mRootObjectName + "Anchor(topleft)/left_slide/Race/Sprite(cmn_btn_SPRace3)");
		if (gameObject != null)
		{
			bool flag2 = this is cScrExMissionGroupSelect;
			string name = (!flag2) ? "cmn_btn_SPRace2" : "cmn_btn_SPRace3";
			string pressName = (!flag2) ? "cmn_btn_SPRace2On" : "cmn_btn_SPRace3On";
			cButtonUtl.SetSpriteAll(gameObject, name, pressName);
			UIButton component = gameObject.GetComponent<UIButton>();
			if (component != null)
			{
				component.isEnabled = !flag;
			}
		}
		gameObject = cGameObjectUtl.FindInChildren(this.m_root, "Anchor(topleft)/left_slide/Race/Lock");
		if (gameObject != null)
		{
			gameObject.SetActive(flag);
		}
	}

	/// <summary>
	/// Start notify phase: InitButton runs first so the panels and scroll list exist before
	/// anything else is set up. Then the energy icon and race notice are set for the mission type,
	/// and the race button is bound and possibly hidden. A failed download leaves for the title
	/// scene; otherwise the status display, indicator and help icon are created.
	/// </summary>
	public override void SceneStartNortifyMessage(IWaitListener listener)
	{
		base.SceneStartNortifyMessage(listener);
		this.InitButton();
		bool flag = this.IsNormalMission();
		cHeaderInfoView.SetEnergyIcon(this.m_root.transform, !flag);
		GameObject gameObject = cGameObjectUtl.FindInChildren(this.m_root, this.mOpenRaceObjectPath);
		if (gameObject != null)
		{
			gameObject.SetActive(flag);
			UILabel componentInChildren = gameObject.GetComponentInChildren<UILabel>();
			if (componentInChildren != null)
			{
				if (this.IsRaceOK())
				{
					componentInChildren.text = "レース開催中";
				}
				else
				{
					componentInChildren.text = "次の土曜日のレース";
				}
			}
		}
		cScene.cButtonEvent[] array = this.mMissionSelectButtonList;
		for (int i = 0; i < array.Length; i++)
		{
			cScene.cButtonEvent cButtonEvent = array[i];
			cButtonUtl.AddButtonEvent(this.mRootObjectName + cButtonEvent.buttonName, this, cButtonEvent.methodName);
		}
		if (!SingletonBehaviour<cTutorial>.Instance.IsSpRace())
		{
			cScene.cButtonEvent[] array2 = this.mMissionSelectButtonList;
			for (int j = 0; j < array2.Length; j++)
			{
				cScene.cButtonEvent cButtonEvent2 = array2[j];
				cButtonUtl.ChangeButtonActive(cButtonEvent2.buttonName, false);
			}
		}
		// The race button events are already bound at this point even when the scene leaves for
		// the title.
		if (this.mbDownloadError)
		{
			cScrTitle.ChangeScene(false);
		}
		else
		{
			cMenuDoll mainDoll = cMenuDollManager.GetManager().GetMainDoll();
			cStatusController cStatusController = new cStatusController(this, mainDoll, "/Anchor(right)/right_slide", eIconSize.Icon128);
			if (this.IsBootInterimIndicator())
			{
				cScrInterimIndicator.Boot(base.gameObject, false);
			}
			// The null check keeps a second help icon from being created if this phase runs again
			// before the scene ends.
			if (SingletonBehaviour<cTutorial>.Instance.IsMissionHelpTap() && this.m_help_obj == null)
			{
				this.m_help_obj = base.CreateHelpIcon("Anchor(right)/right_slide/Help", 1, true, true);
			}
		}
	}

	/// <summary>
	/// Removes every scroll button and deletes the texture set loaded at boot.
	/// </summary>
	public override void SceneEndNortifyMessage(IWaitListener listener)
	{
		base.SceneEndNortifyMessage(listener);
		cScrollInfoView scrollInfoView = this.GetScrollInfoView();
		if (scrollInfoView != null)
		{
			scrollInfoView.DeleteScrollObjectAll(false);
		}
		cAtlasManager.GetManager().DeleteTexture(cAtlasManager.eSceneType.Tension);
	}

	/// <summary>
	/// Shows exactly one of the "holding" race sprite or the "non-held" sprite plus the obi band,
	/// depending on IsRaceOK. It starts the Footer and Header navigation scenes only if they are
	/// not already active, and disables the race button while RACE_SP is in maintenance.
	/// </summary>
	private void InitButton()
	{
		bool existCategory = this.mCategoryList != null && this.mCategoryList.Count > 0;
		this.InitPanel(existCategory);
		bool flag = this.IsRaceOK();
		GameObject gameObject = cGameObjectUtl.FindInChildren(this.m_root, "Anchor(right)/right_slide/Sprite(cmn_bg_arrow)/Sprite(cmn_bg14)/Sprite(race_Holding)");
		if (gameObject != null)
		{
			gameObject.SetActive(flag);
		}
		gameObject = cGameObjectUtl.FindInChildren(this.m_root, "Anchor(right)/right_slide/Sprite(cmn_bg_arrow)/Sprite(cmn_bg14)/Sprite(race_Non-held)");
		if (gameObject != null)
		{
			gameObject.SetActive(!flag);
		}
		gameObject = cGameObjectUtl.FindInChildren(this.m_root, "Anchor(right)/right_slide/Sprite(cmn_bg_arrow)/Sprite(cmn_bg_obi)");
		if (gameObject != null)
		{
			gameObject.SetActive(!flag);
		}
		this.InitScrollView(flag);
		cSceneLoader man = cSceneLoader.GetMan();
		if (!man.IsActiveScene(cSceneGroup.Group.Navigation, "Footer"))
		{
			man.StartScene(cSceneGroup.Group.Navigation, "Footer", false);
		}
		if (!man.IsActiveScene(cSceneGroup.Group.Navigation, "Header"))
		{
			man.StartScene(cSceneGroup.Group.Navigation, "Header", false);
		}
		if (SingletonFactory<FunctionSwitchInfo>.getInstance(false).isMaintenance("RACE_SP"))
		{
			GameObject gameObject2 = base.FindUIObject(this.mGUIObjectNames[0] + "/" + this.mMissionSelectButtonList[0].buttonName);
			if (gameObject2 != null)
			{
				UIButton component = gameObject2.GetComponent<UIButton>();
				if (component != null)
				{
					component.isEnabled = false;
				}
			}
		}
	}

	/// <summary>
	/// Shows the right-hand list anchor when categories exist and the centre anchor otherwise, so
	/// exactly one of the two is visible when both are found.
	/// </summary>
	protected virtual void InitPanel(bool existCategory)
	{
		GameObject gameObject = base.FindUIObject(this.mGUIObjectNames[0] + "/Anchor(right)");
		GameObject gameObject2 = base.FindUIObject(this.mGUIObjectNames[0] + "/Anchor(center)");
		if (gameObject != null)
		{
			gameObject.SetActive(existCategory);
		}
		if (gameObject2 != null)
		{
			gameObject2.SetActive(!existCategory);
		}
	}

	/// <summary>
	/// Returns without changes if the UI root or scroll view is missing. Otherwise it clears old
	/// buttons and adds one per category, skipping "RNK00100" during the first-race tutorial and,
	/// outside it, any category that CheckTutorialCompeCategory flags. The position is reset even
	/// when the list is null.
	/// </summary>
	private void InitScrollView(bool is_race)
	{
		GameObject gameObject = base.FindUIObject(this.mGUIObjectNames[0]);
		if (gameObject == null)
		{
			return;
		}
		this.mScrollInfoView = this.GetScrollInfoView();
		if (this.mScrollInfoView == null)
		{
			return;
		}
		this.mScrollInfoView.DeleteScrollObjectAll(false);
		cInfoViewButtonCreator creator = cInfoViewButtonCreator.GetCreator();
		if (this.mCategoryList != null)
		{
			foreach (cMissionCategoryInfo cMissionCategoryInfo in this.mCategoryList)
			{
				if (SingletonBehaviour<cTutorial>.Instance.IsFirstRace())
				{
					if (cMissionCategoryInfo.CategoryId == "RNK00100")
					{
						continue;
					}
				}
				else if (cMissionCategoryInfo != null && cCompeUtl.CheckTutorialCompeCategory(SingletonBehaviour<cTutorial>.Instance, cMissionCategoryInfo.CategoryId))
				{
					continue;
				}
				GameObject gameObject2 = this.CreateCategoryButton(creator, cMissionCategoryInfo);
				if (gameObject2 != null)
				{
					GameObject gameObject3 = cGameObjectUtl.FindInChildren(gameObject2, "ReadyBadge");
					if (gameObject3)
					{
						// The ready badge is visible only while no race is running.
						gameObject3.SetActive(!is_race);
					}
					gameObject2.SetActive(true);
					this.mScrollInfoView.AddScrollObject(gameObject2, true);
					cButtonUtl.AddButtonEvent(gameObject2, this, "OpenMissionSelect");
				}
			}
		}
		this.mScrollInfoView.InitScrollViewPosion();
	}

	/// <summary>
	/// Looks in three places in turn: the cached field, an existing cScrollInfoView under the root,
	/// and finally a new component added to the first UIScrollView's object. It returns null if the
	/// root or the scroll view is missing.
	/// </summary>
	protected cScrollInfoView GetScrollInfoView()
	{
		if (this.mScrollInfoView != null)
		{
			return this.mScrollInfoView;
		}
		GameObject gameObject = base.FindUIObject(this.mGUIObjectNames[0]);
		if (gameObject == null)
		{
			return null;
		}
		cScrollInfoView scrollInfoView = gameObject.GetComponentInChildren<cScrollInfoView>();
		if (scrollInfoView != null)
		{
			return scrollInfoView;
		}
		UIScrollView componentInChildren = gameObject.GetComponentInChildren<UIScrollView>();
		if (componentInChildren == null)
		{
			return null;
		}
		scrollInfoView = componentInChildren.gameObject.AddComponent<cScrollInfoView>();
		return scrollInfoView;
	}

	/// <summary>
	/// Sets the parent scene's default name to the subclass-chosen target, then asks the loader to
	/// change the Mission group without an explicit scene name. It does nothing if the parent has
	/// no cParentScene.
	/// </summary>
	public void ChangeMissionCategory()
	{
		cParentScene component = base.transform.parent.GetComponent<cParentScene>();
		if (component == null)
		{
			return;
		}
		component.defaultSceneName = this.GetChangeMissionCategoryName();
		cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Mission, null, false, true);
	}

	/// <summary>
	/// Reads the category from the pressed button's info view. If CheckTotalRankWarning passes, it
	/// proceeds at once; otherwise a yes/no dialog runs the same SetMissionCategory only on yes.
	/// The ID, section and rank are captured at tap time, so the dialog uses those values.
	/// </summary>
	protected virtual void OpenMissionSelect()
	{
		UnityEngine.Debug.Log("OpenMissionSelect ButtonName:" + UIButton.current);
		cMissionCategoryInfoView component = UIButton.current.GetComponent<cMissionCategoryInfoView>();
		string categoryId = component.Info.CategoryId;
		UnityEngine.Debug.Log("categoryId:" + categoryId);
		cMissionCategoryInfo.eSectionType sectionType = component.Info.SectionType;
		int rank = component.Info.Rank;
		if (this.CheckTotalRankWarning(component))
		{
			base.StartCoroutine(this.SetMissionCategory(categoryId, sectionType, rank));
		}
		else
		{
			string[] dialogTexts = cMenuTextManager.GetDialogTexts("CupGroupWarning");
			string msgTitle = dialogTexts[1];
			string msgBody = dialogTexts[2];
			string cautionMsg = string.Empty;
			Action yesCallback = delegate
			{
				base.StartCoroutine(this.SetMissionCategory(categoryId, sectionType, rank));
			};
			int dialogType = 13;
			cScrDialogYesNo cScrDialogYesNo = cScrCommon.ShowDialogYesNo(msgTitle, msgBody, cautionMsg, yesCallback, null, dialogType, delegate
			{
			});
			if (cScrDialogYesNo != null)
			{
				// The Mission group's back-key message is pointed at the dialog while it is open,
				// and the end/cancel callback sends it back to the group.
				cScrDialogYesNo.SetSceneEndCancelCallback(delegate
				{
					cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Mission, true, string.Empty);
				});
				cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Mission, false, "DialogYesNo");
			}
		}
	}

	/// <summary>
	/// A true result lets the selection proceed without the warning dialog; the check uses only the
	/// category's rank.
	/// </summary>
	private bool CheckTotalRankWarning(cMissionCategoryInfoView missionCategoryInfo)
	{
		return cMissionManager.CheckTotalRankWarning(missionCategoryInfo.Info.Rank);
	}

	/// <summary>
	/// Turns off the back button before the manager stores the category, so back cannot interrupt
	/// the change. After the manager's coroutine finishes, it sets this scene as the parent's
	/// default, so a return lands here, and only then changes scene.
	/// </summary>
	protected IEnumerator SetMissionCategory(string categoryId, cMissionCategoryInfo.eSectionType sectionType, int rank)
	{
		cScrBackButton back = base.GetComponent<cScrBackButton>();
		if (back != null)
		{
			back.BackOff = true;
		}
		EvviNix.Game.Const.eMissionKind missionType = this.GetMissionKind();
		yield return base.StartCoroutine(cMissionManager.SetMissionCategory(categoryId, missionType, sectionType, rank));
		cParentScene script = base.transform.parent.GetComponent<cParentScene>();
		if (script != null)
		{
			script.defaultSceneName = base.name;
		}
		this.ChangeNextScene();
		yield break;
	}

	/// <summary>
	/// Default target scene after a category is chosen; subclasses can override it.
	/// </summary>
	protected virtual void ChangeNextScene()
	{
		cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Mission, "MissionSelect2", false, true);
	}

	/// <summary>
	/// Default is to boot the interim indicator; ListenSceneEndingWaitMessage quits it if present.
	/// </summary>
	protected virtual bool IsBootInterimIndicator()
	{
		return true;
	}

	/// <summary>
	/// Default race check is the current game date's normal race state; it drives the race sprites,
	/// badges and label text.
	/// </summary>
	protected virtual bool IsRaceOK()
	{
		return cUserDataManager.GetManager().GetGameDateTimeInfoNow().IsNormalRace(true);
	}

	/// <summary>
	/// Subclasses can override this to build a different button; a null result skips the category.
	/// </summary>
	protected virtual GameObject CreateCategoryButton(cInfoViewButtonCreator creator, cMissionCategoryInfo info)
	{
		return creator.CreateButton(info, null);
	}

	/// <summary>
	/// Scene name that ChangeMissionCategory stores as the parent's default.
	/// </summary>
	protected virtual string GetChangeMissionCategoryName()
	{
		return "MissionSelectExtra";
	}

	/// <summary>
	/// True marks the normal mission type: it shows the race notice panel and sets the energy icon
	/// with false.
	/// </summary>
	protected virtual bool IsNormalMission()
	{
		return true;
	}

	/// <summary>
	/// Chooses the download request, the category factory and the kind passed to cMissionManager.
	/// </summary>
	protected virtual EvviNix.Game.Const.eMissionKind GetMissionKind()
	{
		return EvviNix.Game.Const.eMissionKind.Normal;
	}

	/// <summary>
	/// Section types that filter the category list built in the starting phase; the default is
	/// Normal only.
	/// </summary>
	protected virtual List<cMissionCategoryInfo.eSectionType> GetSectionTypeList()
	{
		return new List<cMissionCategoryInfo.eSectionType>
		{
			cMissionCategoryInfo.eSectionType.Normal
		};
	}

	/// <summary>
	/// Quits the interim indicator if one was added and destroys the help icon, clearing the field
	/// for the next run.
	/// </summary>
	public override void ListenSceneEndingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneEndingWaitMessage(listener);
		cScrInterimIndicator component = base.gameObject.GetComponent<cScrInterimIndicator>();
		if (component != null)
		{
			component.Quit();
		}
		if (this.m_help_obj != null)
		{
			UnityEngine.Object.Destroy(this.m_help_obj);
			this.m_help_obj = null;
		}
	}

	/// <summary>
	/// Turns the back button off during scene start; OnEndScene can turn it back on.
	/// </summary>
	protected override void OnStartScene(object parameter)
	{
		cScrBackButton component = base.GetComponent<cScrBackButton>();
		if (component != null)
		{
			component.BackOff = true;
		}
	}

	/// <summary>
	/// Re-enables the back button only when the end parameter is null or empty; any other string
	/// leaves it disabled.
	/// </summary>
	protected override void OnEndScene(object parameter)
	{
		string text = (string)parameter;
		cScrBackButton component = base.GetComponent<cScrBackButton>();
		if (component != null && string.IsNullOrEmpty(text))
		{
			component.BackOff = false;
		}
	}
}
