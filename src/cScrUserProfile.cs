/*
 * Shows a user profile screen for either the player or another user (friend, helper or ranking
 * entry), chosen by the key that cUserProfileUtl.Load returns at boot. Boot fills the profile in
 * one of three ways: from local data for the player, from ProfileCache when an entry's key
 * matches, or else through a coroutine. That coroutine reads friend or helper data already in the
 * IDB or asks the server, and it holds the boot phase open through the wait listener. The starting
 * phase then shows a doll, Init wires the info view, the equipment list and the panel switch, and
 * End hides or deletes that doll and removes the key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameSys.Data;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;
using EvviNix.Game.Const;

public class cScrUserProfile : cScene
{
	/// <summary>
	/// Which right-hand panel is shown; evChangeParamMode cycles FeelingLevel and Equip, and None
	/// lies past Equip, so it wraps back to FeelingLevel.
	/// </summary>
	private enum eParamDispMode
	{
		FeelingLevel,
		Equip,
		None,
	}

	private const int cProfileCacheMax = 0;

	private cScrUserProfile.eParamDispMode m_nParamDispMode;

	private cMenuDoll mUserDoll;

	/// <summary>
	/// Profile being shown; boot either replaces it with a cached instance or fills it through the
	/// fetch coroutine, and End clears it.
	/// </summary>
	private UserProfile Profile;

	/// <summary>
	/// Identifies which user and what kind of entry to show, and also supplies RankingId for the
	/// server request; it is read at boot and removed again in End.
	/// </summary>
	private UserProfileKey ProfileKey;

	/// <summary>
	/// Earlier profiles paired with their keys; boot reuses an entry whose key Equals the current
	/// one instead of fetching again.
	/// </summary>
	private List<UserProfileKV> ProfileCache = new List<UserProfileKV>();

	/// <summary>
	/// Equipment slots shown in the equip panel, in this order; one button is made per entry even
	/// when the slot is empty.
	/// </summary>
	private List<cDressType.eDressType> RegionList = new List<cDressType.eDressType>
	{
		cDressType.eDressType.Ribbon,
		cDressType.eDressType.Body,
		cDressType.eDressType.Arm,
		cDressType.eDressType.Leg,
		cDressType.eDressType.Glasses
	};

	public cScrUserProfile()
	{
	}

	private void InitUserData()
	{
		IDBManager.OnIDBDataChangedEventRegistry dataChangedEventRegistry = SingletonBehaviour<IDBManager>.Instance.GetDataChangedEventRegistry(eIDBD.user_data);
		// Removing before adding keeps a repeated boot from adding a second subscription through
		// this method.
		dataChangedEventRegistry.inGlobal -= this.OnUserDataUpdateDelegate;
		dataChangedEventRegistry.inGlobal += this.OnUserDataUpdateDelegate;
	}

	private void OnUserDataUpdateDelegate(eIDBD idbd, BaseIDBDate idbdata, string[] keys)
	{
		cUserProfileInfoView userInfoView;

		// Only the player's own profile follows name changes; the new name in user_data is copied
		// into the profile and the info view.
		if (this.Profile != null && this.Profile.IsUser())
		{
			this.Profile.SetUserName(cUserDataManager.GetManager().GetUserName());
			userInfoView = this.GetUserInfoView();
			if (userInfoView != null)
				userInfoView.SetUserName(this.Profile.GetUserName());
		}
	}

	public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
	{
		UserProfileKV userProfileKV;

		base.ListenSceneBootPhaseWaitMessage(listener);
		cAtlasManager.GetManager().SetMenuTexture(cAtlasManager.eSceneType.Scenario);
		this.InitUserData();
		// Load gives the target user, and the new UserProfile starts from just its type and id.
		this.ProfileKey = cUserProfileUtl.Load();
		this.Profile = new UserProfile(this.ProfileKey.Type, this.ProfileKey.GameUserId);
		// Looked up before branching so that a cached profile for the same key can replace the
		// fresh one below.
		userProfileKV = this.ProfileCache.Find((UserProfileKV v) => v.Key.Equals(this.ProfileKey));
		if (this.Profile.IsUser())
		{
			// The player's own profile is built synchronously from local data, so boot needs no
			// wait here.
			this.MakeCurrentUserProfile();
			return;
		}
		if (userProfileKV != null)
		{
			// A cached profile is reused without contacting the server.
			this.Profile = userProfileKV.Value;
			return;
		}
		// Otherwise the fetch coroutine calls listener.Enter and Exit, keeping boot waiting until
		// the data arrives.
		this.GetUserDetailData(listener);
	}

	public override void ListenSceneStartingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneStartingWaitMessage(listener);
		// Three cases: the player's own profile shows the existing main doll, and a valid fetched
		// profile builds a new doll from its snapshot and loads its model. Anything else falls
		// back to the player's own profile and main doll.
		if (this.Profile.IsUser())
		{
			this.mUserDoll = cDollUtl.GetMainDoll();
			this.CreateCharacter(this.mUserDoll, false);
		}
		else if (this.Profile.Validate())
		{
			this.mUserDoll = cDollUtl.GetMenuDoll(this.Profile.DollSnapshot);
			this.CreateCharacter(this.mUserDoll, true);
		}
		else
		{
			this.MakeCurrentUserProfile();
			this.mUserDoll = cDollUtl.GetMainDoll();
			this.CreateCharacter(this.mUserDoll, false);
		}
	}

	public override void SceneStartNortifyMessage(IWaitListener listener)
	{
		base.SceneStartNortifyMessage(listener);
		// Init runs here, after the starting phase has created the doll.
		this.Init();
	}

	public override void ListenSceneEndingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneEndingWaitMessage(listener);
	}

	private void evChangeParamMode()
	{
		// Advances by one and lets the overload wrap: FeelingLevel becomes Equip, while Equip
		// becomes None, which is past Equip and so turns into FeelingLevel.
		this.m_nParamDispMode = this.m_nParamDispMode + 1;
		this.evChangeParamMode(this.m_nParamDispMode);
	}

	private void evChangeParamMode(cScrUserProfile.eParamDispMode mode)
	{
		this.m_nParamDispMode = mode;
		if (this.m_nParamDispMode > cScrUserProfile.eParamDispMode.Equip)
			this.m_nParamDispMode = cScrUserProfile.eParamDispMode.FeelingLevel;
		// The two panels always get opposite tween groups, so switching modes swaps which of them
		// plays 100 and which plays 101.
		GameObject root = this.FindUIObject(this.mGUIObjectNames[0]);
		GameObject slide1 = cGameObjectUtl.FindInChildren(root, "right_slide1");
		GameObject slide2 = cGameObjectUtl.FindInChildren(root, "right_slide2");
		if (this.m_nParamDispMode == cScrUserProfile.eParamDispMode.FeelingLevel)
		{
			cTweenUtl.PlayTween(slide1, 100);
			cTweenUtl.PlayTween(slide2, 101);
		}
		else if (this.m_nParamDispMode == cScrUserProfile.eParamDispMode.Equip)
		{
			cTweenUtl.PlayTween(slide1, 101);
			cTweenUtl.PlayTween(slide2, 100);
		}
	}

	public override void ListenSceneShutdownWaitMessage(IWaitListener listener)
	{
		base.ListenSceneShutdownWaitMessage(listener);
	}

	public override void SceneEndNortifyMessage(IWaitListener listener)
	{
		base.SceneEndNortifyMessage(listener);
		this.End();
		cAtlasManager.GetManager().DeleteTexture(cAtlasManager.eSceneType.Scenario);
	}

	private void Init()
	{
		cUserProfileInfoView userInfoView = this.GetUserInfoView();
		if (userInfoView != null)
		{
			// Buttons on the info view call back into this scene to open name entry or to start a
			// friend release.
			userInfoView.SetProfileInfo(this.ProfileKey.Type, this.Profile);
			userInfoView.ChangeUserName(new EventDelegate.Callback(this.ChangeUserName));
			userInfoView.ReleaseFriend(new EventDelegate.Callback(this.ReleaseFriend));
		}
		// Help text comes from the third entry of the self or other menu name set.
		string menuKey = (!this.Profile.IsUser()) ? "UserProfile_Other" : "UserProfile_Self";
		string[] menuNames = cMenuTextManager.GetManager().GetMenuNames(menuKey);
		cScrNavigation.SetHelp(menuNames[2]);
		if (this.mUserDoll != null)
		{
			// Gesture control targets the doll, with stage rotation turned off.
			cDressModelView component = cGameObjectUtl.Component<cDressModelView>(this.gameObject);
			component.RotateStage = false;
			component.SetGetstureTarget(this.mUserDoll.GetGameObject());
			component.ControlStart(GameObject.Find(this.mGUIObjectNames[0]));
		}
		GameObject root = this.FindUIObject(this.mGUIObjectNames[0]);
		GameObject anchorRight = cGameObjectUtl.FindInChildren(root, "Anchor(right)");
		// Children of the right anchor are switched on before the panels are tweened.
		if (anchorRight != null)
			TransformUtl.SetActiveChildren(anchorRight.transform, true);
		GameObject switchButton = cGameObjectUtl.FindInChildren(root, "cmn_btn(Switching)");
		cButtonUtl.AddButtonEvent(switchButton, new EventDelegate.Callback(this.evChangeParamMode));
		// The feeling panel is shown first each time the scene opens.
		this.evChangeParamMode(cScrUserProfile.eParamDispMode.FeelingLevel);
		this.SetDollEquipInfo(this.mUserDoll.ParamInfo.EquipInfo);
		// The back button returns to whichever scene opened this one.
		cSceneLoader.SceneChangeContext context = cSceneLoader.GetContext();
		cScrCommon.SetBackScene(context.sceneFromGroup, context.sceneFrom);
	}

	private void End()
	{
		cUserProfileInfoView userInfoView = this.GetUserInfoView();
		// Removing the info view means a later opening gets a fresh one from GetUserInfoView.
		if (userInfoView != null)
			UnityEngine.Object.Destroy(userInfoView);
		cDressModelView component = this.gameObject.GetComponent<cDressModelView>();
		if (component != null)
		{
			component.ControlEnd();
			UnityEngine.Object.Destroy(component);
		}
		if (this.mUserDoll != null)
		{
			// Mirrors the starting-phase choice: the shared main doll is only hidden, while a doll
			// built from another user's snapshot is deleted.
			if (this.Profile.IsUser())
				this.mUserDoll.SetVisibleDoll(false);
			else if (this.Profile.Validate())
				this.mUserDoll.Delete();
			else
				this.mUserDoll.SetVisibleDoll(false);
			this.mUserDoll = null;
		}
		this.Profile = null;
		// Drops the key that Load read at boot.
		cUserProfileUtl.Remove();
	}

	private cUserProfileInfoView GetUserInfoView()
	{
		// Returns null only when the root UI object is missing; otherwise it uses a
		// cUserProfileInfoView found among the root's children, or adds one to the root.
		GameObject root = this.FindUIObject(this.mGUIObjectNames[0]);
		if (root == null)
			return null;
		cUserProfileInfoView component = root.GetComponentInChildren<cUserProfileInfoView>();
		if (component != null)
			return component;
		return root.AddComponent<cUserProfileInfoView>();
	}

	private void ChangeUserName()
	{
		// Opens name entry in the Common group; the new name comes back through the user_data
		// change handler.
		cSceneLoader.GetMan().StartScene(cSceneGroup.Group.Common, "UserNameRegist", "OnStartScene", "UserNameRegist", false);
	}

	private void ReleaseFriend()
	{
		cUserInfo info;

		// Only friends can be released; the target is packed into a cUserInfo and stored in
		// cFriendManager before the FriendConfirm scene opens.
		if (this.Profile != null && this.Profile.IsFriend())
		{
			info = new cUserInfo(this.Profile.GameUserId, true, true);
			cFriendManager.SaveFriendConfirm(eFriendConfirmType.Release, info);
			cSceneLoader.GetMan().StartScene(cSceneGroup.Group.Friend, "FriendConfirm", false);
			cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Common, false, "FriendConfirm");
			// Clears the cancel flag so that the coroutine reads only the answer from this
			// confirmation.
			cFriendManager.SaveFriendCancel(false);
			this.StopCoroutine(this.co_ReleaseFriend());
			// Waits in the background for the confirm scene to close.
			this.StartCoroutine(this.co_ReleaseFriend());
		}
	}
	private IEnumerator co_ReleaseFriend()
	{
		// Polls once per frame until the confirm scene is gone.
		while (cScrFriendConfirm.IsActiveScene())
		{
			yield return null;
		}
		// When the confirmation was not cancelled, the screen is left by sending SceneBack to
		// cScrBackButton.
		if (!cFriendManager.LoadFriendCancel())
		{
			cScrBackButton back = base.GetComponent<cScrBackButton>();
			if (back != null)
			{
				cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Common, true, string.Empty);
				back.SendMessage("SceneBack");
			}
		}
		yield return null;
	}

	private void GetUserDetailData(IWaitListener listener)
	{
		this.StartCoroutine(this.co_GetUserDetailData(listener));
	}

	private IEnumerator co_GetUserDetailData(IWaitListener listener)
	{
		// Enter and Exit bracket the whole fetch, so boot waits for it whichever branch runs.
		listener.Enter(this);
		string gameUserId = this.Profile.GameUserId;
		PublicUserData publicUserData = null;
		UserDollSnapshot snapshot = null;
		switch (this.ProfileKey.Type)
		{
			// Friend: data already held in the IDB lists is used directly; otherwise the server is
			// asked.
			case UserProfileKey.eType.Friend:
				if (!cFriendManager.ExistsFriendData(gameUserId))
				{
					yield return this.StartCoroutine(this.co_RequestSnapshot());
				}
				else
				{
					publicUserData = cIDBAssessor<PublicFriendDataList>.Get(eIDBD.public_friend_data)[gameUserId];
					snapshot = cIDBAssessor<UserDollSnapshotList>.Get(eIDBD.friend_user_doll_snapshot)[gameUserId];
					this.Profile.SetProfile(publicUserData, snapshot);
					this.Save();
				}
				break;
			// Helper: friend data is tried first, then helper data, and the server is asked only
			// when neither has the id.
			case UserProfileKey.eType.Helper:
				if (cFriendManager.ExistsFriendData(gameUserId))
				{
					publicUserData = cIDBAssessor<PublicFriendDataList>.Get(eIDBD.public_friend_data)[gameUserId];
					snapshot = cIDBAssessor<UserDollSnapshotList>.Get(eIDBD.friend_user_doll_snapshot)[gameUserId];
					this.Profile.SetProfile(publicUserData, snapshot);
					this.Save();
				}
				else if (cIDBAssessor<PublicHelperDataList>.Get(eIDBD.public_helper_data)[gameUserId] != null)
				{
					publicUserData = cIDBAssessor<PublicHelperDataList>.Get(eIDBD.public_helper_data)[gameUserId];
					snapshot = cIDBAssessor<UserDollSnapshotList>.Get(eIDBD.helper_user_doll_snapshot)[gameUserId];
					this.Profile.SetProfile(publicUserData, snapshot);
					this.Save();
				}
				else
				{
					yield return this.StartCoroutine(this.co_RequestSnapshot());
				}
				break;
			// Ranking entries and any other type always go to the server.
			case UserProfileKey.eType.Ranking:
			default:
				yield return this.StartCoroutine(this.co_RequestSnapshot());
				break;
		}
		listener.Exit(this);
		yield break;
	}

	private IEnumerator co_RequestSnapshot()
	{
		string[] gameuserIds = new string[]
        {
        this.Profile.GameUserId
        };
		GameObject apiRequest = new GameObject("GetPublicUserDetailData");
		cGetPublicUserDetailDataRequst script = apiRequest.AddComponent<cGetPublicUserDetailDataRequst>();
		// Requests detail for this single user; RankingId lets the server pick the snapshot for
		// that ranking category.
		script.AttachComponentGameuserIds(gameuserIds, GetPublicUserDetailData.eUserType.Other, this.ProfileKey.RankingId);
		// Copied into locals so that the callbacks use the id and category from the time of the
		// request.
		string gameUserId = this.Profile.GameUserId;
		string categoryId = this.ProfileKey.RankingId;
		// Only success caches the profile; the error callbacks still fill the profile with
		// whatever the request returns, and Validate then decides in the starting phase whether it
		// can be shown.
		script.SucceededCallback = () =>
		{
			this.Profile.SetProfile(script.GetUserData(gameUserId), script.GetSnapshot(gameUserId, categoryId));
			this.Save();
		};
		script.SnsDataNotFoundCallback = () =>
		{
			this.Profile.SetProfile(script.GetUserData(gameUserId), script.GetSnapshot(gameUserId, categoryId));
		};
		script.UserIdNotfoundCallback = () =>
		{
			this.Profile.SetProfile(script.GetUserData(gameUserId), script.GetSnapshot(gameUserId, categoryId));
		};
		script.InvalidParamCallback = () =>
		{
			this.Profile.SetProfile(script.GetUserData(gameUserId), script.GetSnapshot(gameUserId, categoryId));
		};
		// Destroys the temporary request GameObject when the request script calls back.
		script.DestroyCallback = () =>
		{
			UnityEngine.Object.Destroy(apiRequest);
		};
		script.ReqStart();
		// Polled each frame; the coroutine ends, and the caller resumes, once the request stops
		// waiting.
		while (script.IsWaitingRequest())
		{
			yield return null;
		}
	}

	private void Save()
	{
		List<UserProfileKV> profileCache = this.ProfileCache;
		UserProfileKV item = new UserProfileKV();
		item.Key = this.ProfileKey;
		item.Value = this.Profile;
		profileCache.Add(item);
		if (this.ProfileCache.Count >= cProfileCacheMax)
			this.ProfileCache.RemoveAt(0);
	}

	private cScrollInfoView GetEquipScrollInfoView()
	{
		GameObject root = this.FindUIObject(this.mGUIObjectNames[0]);
		if (root != null)
		{
			GameObject scrollViewObject = cGameObjectUtl.FindInChildren(root, "Scroll View");
			if (scrollViewObject != null)
			{
				// AddComponentOnce lets repeated calls reuse the same cScrollInfoView on the
				// Scroll View object.
				return cGameObjectUtl.AddComponentOnce<cScrollInfoView>(scrollViewObject);
			}
		}
		return null;
	}

	private void SetDollEquipInfo(cMenuDollEquipInfo info)
	{
		cScrollInfoView scrollView = this.GetEquipScrollInfoView();
		if (scrollView != null)
		{
			// Clearing first keeps the list at exactly one button per RegionList slot.
			scrollView.DeleteScrollObjectAll(false);
			foreach (cDressType.eDressType dressType in this.RegionList)
			{
				// A slot with no part gives null here and gets the unequip placeholder.
				cPartsInfo partsInfo = info.GetInfo(dressType);
				GameObject scrollObject = this.CreateDollEquipButton(partsInfo);
				scrollView.AddScrollObject(scrollObject, true);
			}
		}
	}

	private GameObject CreateDollEquipButton(cPartsInfo parts)
	{
		GameObject go;

		if (parts != null)
		{
			go = this.CreateEquipButtonObject(parts, cDressInfoViewSimple.ButtonType.Normal, null, null, null, null, 0);
			// Pressing an equipped part calls OpenDressDetail on its button view.
			cButtonUtl.AddPressEvent(go, go.GetComponent<cDressInfoButtonView>(), "OpenDressDetail");
			return go;
		}
		return this.CreateEmptyButtonObject();
	}

	private GameObject CreateEquipButtonObject(cPartsInfo info, cDressInfoViewSimple.ButtonType buttonType = cDressInfoViewSimple.ButtonType.Normal, Action normalEvent = null, Action equipEvent = null, Action tryonEvent = null, Action selectEvent = null, int nMode = 0)
	{
		// Returns null for a null part or when the creator fails; each event that is passed as
		// null is left unset on the button view.
		if (info == null)
			return null;
		GameObject buttonObject = cInfoViewButtonCreator.GetCreator().CreateButtonSimple(info, null);
		if (buttonObject == null)
			return null;
		cDressInfoButtonView buttonView = buttonObject.GetComponentInChildren<cDressInfoButtonView>();
		if (buttonView != null)
		{
			if (normalEvent != null)
				buttonView.SetButtonNormalEvent(normalEvent);
			if (equipEvent != null)
				buttonView.SetButtonEquipEvent(equipEvent);
			if (tryonEvent != null)
				buttonView.SetButtonTryOnEvent(tryonEvent);
			if (selectEvent != null)
				buttonView.SetButtonSelectEvent(selectEvent);
			buttonView.SetButtonType(buttonType);
			buttonView.SetMode(nMode);
		}
		return buttonObject;
	}

	private GameObject CreateEmptyButtonObject()
	{
		// Returns null, after logging, when the creator cannot make the placeholder.
		GameObject  buttonObject = cInfoViewButtonCreator.GetCreator().CreateUnequipDress(null);
		if (buttonObject == null)
		{
			Debug.Log("---------no-button-object.");
			return null;
		}
		return buttonObject;
	}

	private cMenuDoll MakeDollInfo(UserDollSnapshot snapShot)
	{
		return cDollUtl.GetMenuDoll(snapShot);
	}

	private GameObject CreateCharacter(cMenuDoll doll, bool bCreateModel = false)
	{
		Camera mainCam;

		// The model is loaded only on request; the starting phase asks for it just for a doll
		// built from a fetched snapshot.
		if (bCreateModel)
			doll.LoadModel(null, false, false, false);
		// Places the doll and the main camera at the fixed positions held in cMenuDollManager,
		// with the field of view set to 50.
		doll.SetPosition(cMenuDollManager.cDollPos4);
		doll.SetRotation(cMenuDollManager.cDollRot4);
		doll.PlayAnimation(cMenuDollManager.mMotId);
		doll.SetActiveDoll(true);
		doll.SetVisibleDoll(true);
		mainCam = Camera.main;
		mainCam.fieldOfView = 50.0f;
		mainCam.transform.localPosition = cMenuDollManager.cCamPos5;
		mainCam.transform.localRotation = cMenuDollManager.cCamRot5;
		return doll.GetGameObject();
	}

	private cMenuDollEquipInfo MakeEquipInfo(UserDollSnapshot snapShot)
	{
		List<cPartsInfo> partsInfoList = snapShot.GetPartsInfoList();
		if (partsInfoList != null)
		{
			cMenuDollEquipInfo info = new cMenuDollEquipInfo();
			partsInfoList.ForEach((cPartsInfo v) => info.SetInfo(v.DressType, v));
			return info;
		}
		return new cMenuDollEquipInfo();
	}

	private UserDollSnapshot MakeSnapshot()
	{
		UserDollSnapshot retSnapshot = new UserDollSnapshot();
		retSnapshot.dollDetail = new UserDoll_DollSnapshotContainer
		{
			age = 1,
			dollId = "N0071",
			dollName = string.Empty
		};

		retSnapshot.partsDetail = new Dictionary<string, UserDoll_PartsSnapshotContainer>();

		UserDoll_PartsSnapshotContainer snapshotData
			= new UserDoll_PartsSnapshotContainer
			{
				itemId = "A03801",
				itemType = eItemType.PART,
				entity = new UserDoll_PartsSnapshotContainer.PartsEntity
				{
					level = 1,
					skillLv = 1
				}
			};
		retSnapshot.partsDetail["ea"] = snapshotData;

		snapshotData
			= new UserDoll_PartsSnapshotContainer
			{
				itemId = "B03801",
				itemType = eItemType.PART,
				entity = new UserDoll_PartsSnapshotContainer.PartsEntity
				{
					level = 2,
					skillLv = 1
				}
			};
		retSnapshot.partsDetail["eb"] = snapshotData;

		snapshotData
			= new UserDoll_PartsSnapshotContainer
			{
				itemId = "L03801",
				itemType = eItemType.PART,
				entity = new UserDoll_PartsSnapshotContainer.PartsEntity
				{
					level = 3,
					skillLv = 1
				}
			};
		retSnapshot.partsDetail["el"] = snapshotData;

		snapshotData
			= new UserDoll_PartsSnapshotContainer
			{
				itemId = "T00301",
				itemType = eItemType.PART,
				entity = new UserDoll_PartsSnapshotContainer.PartsEntity
				{
					level = 4,
					skillLv = 1
				}
			};
		retSnapshot.partsDetail["ax1"] = snapshotData;

		snapshotData
			= new UserDoll_PartsSnapshotContainer
			{
				itemId = "D01901",
				itemType = eItemType.PART,
				entity = new UserDoll_PartsSnapshotContainer.PartsEntity
				{
					level = 5,
					skillLv = 1
				}
			};
		retSnapshot.partsDetail["ax2"] = snapshotData;

		snapshotData
			= new UserDoll_PartsSnapshotContainer
			{
				itemId = "A02404",
				itemType = eItemType.PART,
				entity = new UserDoll_PartsSnapshotContainer.PartsEntity
				{
					level = 6,
					skillLv = 1
				}
			};
		retSnapshot.partsDetail["aa"] = snapshotData;

		return retSnapshot;
	}

	private void MakeCurrentUserProfile()
	{
		cUserDataManager userData;
		UserDollDataList collection;

		userData = cUserDataManager.GetManager();
		// The player's profile is filled from the local user manager with the name, the rank, the
		// last login time and the feeling level of each owned doll.
		this.Profile.SetUserName(userData.GetUserName());
		this.Profile.SetUserRankParam(userData.GetUserRankParam());
		this.Profile.SetLatestUpdateTime(userData.GetLatestLoginDate());
		collection = cIDBAssessor<UserDollDataList>.Get(eIDBD.user_doll);
		foreach (UserDollData data in collection)
			if (!string.IsNullOrEmpty(data.dollId))
			{
				cLevelInfo feelingInfo = cLevelInfo.GetDollLevelInfo(data);
				this.Profile.AddDollFeeling(data.dollId, feelingInfo);
			}
	}

	protected override void OnStartScene(object parameter)
	{
		// Sets BackOff while this scene is open; OnEndScene clears it only when the end parameter
		// is null or empty.
		cScrBackButton component = base.GetComponent<cScrBackButton>();
		if (component != null)
			component.BackOff = true;
	}

	protected override void OnEndScene(object parameter)
	{
		string stringValue = (string)parameter;
		cScrBackButton component = base.GetComponent<cScrBackButton>();
		if (component != null && string.IsNullOrEmpty(stringValue))
			component.BackOff = false;
	}
}
