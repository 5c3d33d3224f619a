/*
 * Runs a mission selection scene. At boot it asks for stamp preview data for the cached mission
 * category and shows one of two right-side panels, picked by the category's section type. It then
 * starts DownloadData, which holds the wait listener until three steps finish in turn: the stamp
 * preview callback fires, the category round request for the mission kind returns, and every
 * weather background bundle of the listed missions has loaded. At scene start it fills the scroll
 * view with mission buttons, tension gauge, labels, doll rank and image, or calls
 * cScrTitle.ChangeScene when a download failed. Callbacks, the static course flag and the saved
 * mission cache carry state between these steps.
 */
using GameSys.Data;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EvviNix.Game.Const;


/// <summary>
/// ミッション選択 シーン
/// </summary>
public class cScrMissionSelect : cScene {
	/// <summary>
	/// Scene root path. Button paths in mButtonList and several label paths are appended to it;
	/// other lookups go through m_root or FindUIObject.
	/// </summary>
	private const string mRootObjectName	= "Mission/mission02/";
	private const string mAnchorRight		= "Anchor(right)";
	/// <summary>
	/// The normal and extra slide panels are alternatives: boot hides both and then activates the
	/// one matching the section type.
	/// </summary>
	private const string mNormalRightSlide	= "/right_slide";
	private const string mExRightSlide		= "/right_slide2";
    private const string mDollParamPath     = "/Sprite(cmn_bg09)/status";
    private const string mNextRankOpenPath  = "/RankUP";
    private const string mNextRankOpenLabelPath = "/RankUP/Sprite(cmn_bg20)/cmn_font";
    private const string mHelpName          = "/Help";
    private const string c_TensionGaugePath = "/Sprite(cmn_bg19)/Tension";
    private const string c_DollImagePath    = "/Sprite(cmn_bg19)/DollInfo/Sprite(cmn_ico_chr01)";
    private const string c_DollRankPath     = "/Sprite(cmn_bg19)/DollInfo/Sprite(cmn_ico_chr01)/Sprite(cmn_bg20)/cmn_font";

    /// <summary>
    /// Each entry pairs a button path, relative to mRootObjectName, with the name of a method on
    /// this scene. SceneStartNortifyMessage binds them by that name.
    /// </summary>
    cScene.cButtonEvent[] mButtonList = new cScene.cButtonEvent[] {
		new cScene.cButtonEvent( mAnchorRight + mNormalRightSlide + "/bottom_sprite/cmn_button08(missionselect)" , "ChangeMissionCategory" ),
		new cScene.cButtonEvent( "Anchor(center)" + mNormalRightSlide + "/bottom_sprite/cmn_button08(expboost)" , "OpenExpBoost" ),
	};

    private cScrollInfoView mScrollInfoView;
	private string			mMissionDetailLabelPath	= "Anchor(bottomleft)/left_slide/Sprite (cmn_bg09)/cmn_font";
	private UnityEngine.GameObject m_help_obj;
	/// <summary>
	/// Starts as the bare "/right_slide". Boot replaces it with the anchored panel path only when a
	/// mission cache exists. Every doll, gauge, help and rank path is built from it.
	/// </summary>
	private string m_mode_root = mNormalRightSlide;
	private cMissionCategoryInfo.eSectionType m_section_type;

	/// <summary>
	/// Empty when there is no mission cache. It is the key for both the stamp preview download and
	/// the later lookup in cbStampPrevApiEnd.
	/// </summary>
	private string m_strMissionCategoryId = string.Empty;

    /// <summary>
    /// Static flag shared by every instance. DownloadData clears it and polls it; LoadCourseData
    /// sets it once all bundles have loaded.
    /// </summary>
    public static bool CourseIconFlag
    {
        get { return m_bCourseIcon; }
        set { m_bCourseIcon = value; }
    }
    private static bool m_bCourseIcon = false;

    /// <summary>
    /// Picks the achievement table for the mission kind and asks for missions up to the unlocked
    /// order plus 10. For each mission it loads one bundle per weather situation of its course.
    /// Only one request is outstanding at a time, because the loop yields frames until that
    /// bundle's callback fires.
    /// </summary>
    public static IEnumerator LoadCourseData(eMissionKind missionType, string categoryId)
    {
        eIDBD type;
        if(missionType.Equals(eMissionKind.Normal))
        {
            type = eIDBD.mission_achievement;
        }
        else
        if(missionType.Equals(eMissionKind.SpEvent))
        {
            type = eIDBD.sp_mission_achievement;
        }
        else
        {
            type = eIDBD.compe_mission_achievement;
        }
        UserMissionAchievementList achievementList = SingletonBehaviour<IDBManager>.Instance[type] as UserMissionAchievementList;
        UserMissionAchievement achievement = achievementList[categoryId];
        // A category with no achievement record uses a new UserMissionAchievement, so the order
        // comes from that object's own default.
        if (achievement == null)
        {
            achievement = new UserMissionAchievement();
        }

        // Example: with missionUnlockedOrder 3, missions up to order 13 are requested.
        uint unlockedOrder = achievement.missionUnlockedOrder + 10;

        cMissionList list = cMissionFactory.Create(missionType, cMenuDollManager.GetManager().GetMainDoll());
        List<cMissionInfo> info_list = list.GetMissionList(categoryId, (int)unlockedOrder);
        if (info_list != null)
        {
            cWeather weather = new cWeather();
            foreach (cMissionInfo info in info_list)
            {
                cCourseData cd = info.RoundInfo.CourseData;
                bool bLoaded = false;
                // Every weather in the course's weather JSON gives one bundle name via
                // MakeBundleName(BgId, SituationId).
                List<cWeatherData> weathers = weather.GetAllWeatherList(cd.WeatherJson);
                foreach (cWeatherData weatherData in weathers)
                {
                    string strBundle = MakeBundleName(cd.BgId, weatherData.SituationId);
                    string[] strKeys = new string[] { strBundle };
                    // bLoaded is shared by every iteration and is reset to false before each
                    // request, so the wait loop waits for every load.
                    bLoaded = false;
                    AssetBundleDLFromXML.LoadFromKeys(strKeys, () =>
                    {
                        bLoaded = true;
                    }, false, false);
                    while (bLoaded == false)
                    {
                        yield return null;
                    }
                }
            }
        }
        // Set only after the loops end, so DownloadData resumes after the last bundle, or at once
        // if the list was null.
        m_bCourseIcon = true;
        yield break;
    }

	/// <summary>
	/// Serves as the download callback and is also called directly with 1 when the data is cached.
	/// The end flag is set first, so DownloadData stops waiting on every path. A result of 0 marks
	/// an error. A missing downloader leaves the error flag false and the lists unset.
	/// </summary>
	private void cbStampPrevApiEnd( int nResult ) {
		m_apiStampPrevEnd = true;
		m_apiStampPrevError = false;

		if ( nResult==0 ) {
			Debug.LogError("api-error.");
			m_apiStampPrevError = true;
			return;
		}

		cMissionStampPreviewInfoDownloader man = SingletonBehaviour<cMissionStampPreviewInfoDownloader>.Instance;
		if ( man==null ) {
			Debug.LogError("no stampPrev-downloader.");
			return;
		}

		// InitScrollView later attaches entries from this list to each mission by mission number.
		oMissionStampPreviewInfo stampPrevList = man.Get( m_strMissionCategoryId );
		m_stampPrevList = stampPrevList;
		m_stampPrevListAll = man.PrevList;
	}
	private oMissionStampPreviewInfo m_stampPrevList = null;
	private oMissionStampPreviewInfoList	m_stampPrevListAll = null;
	private bool m_apiStampPrevEnd = false;
	private bool m_apiStampPrevError = false;

	/// <summary>
	/// 開始
	/// </summary>
	public override void ListenSceneBootPhaseWaitMessage( IWaitListener listener ) {
        cAtlasManager.GetManager().SetMenuTexture(cAtlasManager.eSceneType.Tension);
		InitRoot(mRootObjectName);
		//----
		var pathRightSlide = mAnchorRight + mNormalRightSlide;
		var pathRightSlide2= mAnchorRight + mExRightSlide;
		//---

		this.m_apiStampPrevEnd = false;
		this.m_stampPrevList = null;

		cMissionInfoCache misCache = cMissionManager.LoadMissionCache();

		// With no cache the category id is empty and is still used as the download key.
		this.m_strMissionCategoryId = (misCache==null) ? string.Empty : misCache.CategoryId;

		cMissionStampPreviewInfoDownloader man = SingletonBehaviour<cMissionStampPreviewInfoDownloader>.Instance;
		if ( man==null ) {
			Debug.LogError("no stampPrev-downloader.");
		} else {
			// When the data is cached, the callback runs synchronously with the success code, so
			// DownloadData finds the end flag already set.
			if ( man.isCached( this.m_strMissionCategoryId )==false ) {
				man.Download( this.m_strMissionCategoryId , cbStampPrevApiEnd );
			} else {
				this.m_stampPrevList = man.Get( this.m_strMissionCategoryId );
				cbStampPrevApiEnd(1);
			}
		}

		GameObject find = null;

		// Both panels are hidden first so that only the one chosen below ends up active.
		find = cGameObjectUtl.FindInChildren(m_root, pathRightSlide);
		if (find != null) {
			find.SetActive(false);
		}
		find = cGameObjectUtl.FindInChildren(m_root, pathRightSlide2);
		if (find != null) {
			find.SetActive(false);
		}

		// Without a cache the section stays Normal and m_mode_root keeps its current value.
		m_section_type = cMissionCategoryInfo.eSectionType.Normal;
		if (misCache != null) {
			m_section_type = misCache.SectionType;
			m_mode_root = pathRightSlide;
			if (m_section_type == cMissionCategoryInfo.eSectionType.Extra) {
				m_mode_root = pathRightSlide2;
			}
		}
		find = cGameObjectUtl.FindInChildren(m_root, m_mode_root);
		if (find != null) {
			find.SetActive(true);
		}
		StartCoroutine(DownloadData(listener, misCache));
		m_help_obj = null;
	}

	/// <summary>
	/// Both flags are written only by DownloadFinishedCategoryRound and ErrorDownloadCategoryRound.
	/// </summary>
	private bool mbDownloadFinishedCategoryRound = false;
	private bool mbDownloadErrorMissionData = false;

	/// <summary>
	/// Brackets the work with listener.Enter and listener.Exit. A stamp preview error exits at once
	/// and skips the round request and bundle loading. A round data error is not checked here, so
	/// course loading still runs; the error is acted on when the scene starts.
	/// </summary>
	public IEnumerator DownloadData( IWaitListener listener, cMissionInfoCache cache ) {
		mbDownloadFinishedCategoryRound = false;
		mbDownloadErrorMissionData = false;

		listener.Enter(this);
		while (this.m_apiStampPrevEnd == false) {
			yield return null;
		}
		if (this.m_apiStampPrevError) {
			listener.Exit(this);
			yield break;
		}

		eMissionKind missionType = cache.MissionType;
		CategoryRoundDataRequest(this, missionType
			, cache.CategoryId
			, DownloadFinishedCategoryRound
			, ErrorDownloadCategoryRound
		);
		// Both the success and error callbacks set the finished flag, so this loop ends either
		// way.
		while (mbDownloadFinishedCategoryRound == false) { yield return null; }
		// Cleared before the coroutine starts, so the poll below waits for this run and not for a
		// true left by an earlier one.
		m_bCourseIcon = false;
		StartCoroutine(LoadCourseData(missionType, cache.CategoryId));
		while (m_bCourseIcon == false) { yield return null; }
		listener.Exit(this);
	}
	/// <summary>
	/// 開始演出中
	/// </summary>
	public override void ListenSceneStartingWaitMessage(IWaitListener listener) {
		// エラー時は待機を行わない
		if (mbDownloadErrorMissionData || m_apiStampPrevError) {
			ChangeUIListActive(false);
		}
		else {
			base.ListenSceneStartingWaitMessage(listener);
		}
	}

	/// <summary>
	/// 開始
	/// </summary>
	public override void SceneStartNortifyMessage(IWaitListener listener) {
		// Init and the button bindings run before the error check, so they also happen on the
		// error path.
		base.SceneStartNortifyMessage(listener);

		Init();

		foreach (cScene.cButtonEvent buttonInfo in mButtonList) {
			cButtonUtl.AddButtonEvent(mRootObjectName + buttonInfo.buttonName, this, buttonInfo.methodName);
		}

		// エラー時はタイトルに戻す
		if (mbDownloadErrorMissionData || m_apiStampPrevError) {
			cScrTitle.ChangeScene(false);
		}
		else {
			cMenuDoll doll = cMenuDollManager.GetManager().GetMainDoll();
			// Built from m_mode_root, so the status block of the panel chosen at boot is the one
			// filled.
			string root = mRootObjectName + m_mode_root;
			string paraRoot = root + mDollParamPath;
			doll.ParamInfo.CalcParameters();
			SetDollParameterRanks(paraRoot, doll.ParamInfo, true);
			// Outcome prediction starts at all zeros; no mission is selected yet.
			SetDollParameterOutcomePrediction(paraRoot, 0, 0, 0, 0, 0);
			cScrInterimIndicator.Boot(gameObject, false);
            //ヘルプ
            if(SingletonBehaviour<cTutorial>.Instance.IsMissionHelpTap())
            {
                // Created at most once per scene. ListenSceneEndingWaitMessage destroys it and
                // clears the field.
                if (m_help_obj == null)
                {
                    m_help_obj = CreateHelpIcon(m_mode_root + mHelpName, 1, true, true);
                }
            }
		}
	}

	/// <summary>
	/// 初期設定
	/// </summary>
	private void Init() {
        bool is_race = this.IsRaceOK();

        cMenuDollParameterInfo info = cMenuDollManager.GetManager().GetMainDoll().ParamInfo;
        info.CalcParameters();
        this.InitTensionGauge(info.TensionInfo);
        this.InitScrollView(is_race);
        this.InitMissionDetailLabel();
		this.InitMissionNextRankOpenLabel();

        // Combat power, computed with the current dash boost, is cast to uint and mapped to a
        // total rank. The rank is shown as its enum name.
        uint power = (uint)cDollUtl.GetPlayerCombatPower(info.UniqueId, cUserDataManager.GetManager().GetDashBoost());
        this.SetDollRank(cStatusInfo.GetTotalRank(power));
        this.SetDollImage(info.DollId);
	}

    private void SetDollRank(cStatusInfo.eRank rank)
    {
        GameObject go = base.FindUIObject(mGUIObjectNames[0] + "/" + m_mode_root + c_DollRankPath);
        cNguiUtl.SetLabel(go, rank.ToString());
    }

    /// <summary>
    /// True when the current game time counts as a normal race, or when the mission kind is not
    /// Normal. The result decides whether each button shows ReadyBadge.
    /// </summary>
    protected virtual bool IsRaceOK()
    {
        cMissionInfoCache cache = cMissionManager.LoadMissionCache();
        eMissionKind missionkind = cache.MissionType;
        return (cUserDataManager.GetManager().GetGameDateTimeInfoNow().IsNormalRace(true) || missionkind != eMissionKind.Normal);
    }

    private void SetDollImage(string dollId)
    {
        GameObject go = base.FindUIObject(mGUIObjectNames[0] + "/" + m_mode_root + c_DollImagePath);
        if (go == null)
        {
            return;
        }
        UITexture ugui_texture = go.GetComponent<UITexture>();
        if (ugui_texture == null)
        {
            return;
        }
        ugui_texture.mainTexture = cDollImageUtl.LoadTexture(dollId, eIconSize.Icon128);
    }

    /// <summary>
    /// Clears the scroll view, builds the mission list, attaches stamp previews, creates one button
    /// per mission and adds only non-null buttons, then resets the scroll position. It returns
    /// early, leaving the view as it was, if the UI object or scroll view is missing.
    /// </summary>
    private void InitScrollView(bool is_race)
    {
        GameObject view_object = FindUIObject(mGUIObjectNames[0]);
        if (view_object == null)
        {
            return;
        }

        this.mScrollInfoView = GetScrollInfoView();
        if (this.mScrollInfoView == null)
        {
            return;
        }
        this.mScrollInfoView.DeleteScrollObjectAll();

        cMissionInfoCache cache = cMissionManager.LoadMissionCache();
        eMissionKind missionType = cache.MissionType;
		string categoryId = cache.CategoryId;

		List<cMissionInfo> info_list = CreateMissionList(missionType, categoryId);
        if (info_list != null)
        {
            cInfoViewButtonCreator creator = cInfoViewButtonCreator.GetCreator();
            foreach (cMissionInfo info in info_list)
            {
				//--------------------------
				//	StampPreview
				//--------------------------
				if (this.m_stampPrevList != null)
				{
					// Stamp previews are looked up by mission number cast to uint. This is skipped
					// when no preview list was loaded.
					info.StampPrev = this.m_stampPrevList.Get((uint)info.MissionNo);
				}
				//----
				GameObject content = this.CreateMissionButton(creator, info, mScrollInfoView, is_race);
                if (content != null)
                {
                    this.mScrollInfoView.AddScrollObject(content, true);
                }
            }
        }

        this.mScrollInfoView.InitScrollViewPosion();
    }

	/// <summary>
	/// Creates and activates the button and shows ReadyBadge only when racing is not currently
	/// allowed. It returns null when there is no cMissionInfoView, and InitScrollView then skips
	/// adding it. Click, press and long press are wired to three different actions.
	/// </summary>
	protected virtual GameObject CreateMissionButton(
		cInfoViewButtonCreator creator
		, cMissionInfo info
		, cScrollInfoView scrollInfoView
		, bool is_race
		)
    {
        // ボタン画像生成
        GameObject go = creator.CreateButton(info, scrollInfoView.transform, m_section_type);
        if (go != null)
        {
            // 交通費アイコン
            GameObject trafficObject = cGameObjectUtl.FindInChildren(go, "ReadyBadge");
            if (trafficObject)
            {
                trafficObject.SetActive(!is_race);
            }

			// オブジェクトを表示
            go.SetActive(true);

            cMissionInfoView view = go.GetComponent<cMissionInfoView>();
            if (view == null)
            {
                return null;
            }
            // UIButtonのonClick
            view.OnClickCallback = () => OpenRoundBefore(view);
            // UIButtonのonPress
            view.OnOneClickCallback = () => {
                AnimateRatingIndicator(view);
            };
            // UIButtonのonLongPress
            view.OnLongPressCallback = () => OpenMissionDetail(view);
        }
        return go;
    }

    /// <summary>
    /// Same achievement lookup and unlocked order plus 10 as LoadCourseData. It also passes
    /// nextDayOfWeek, which defaults to -1, and returns the list without loading anything.
    /// </summary>
    public static List<cMissionInfo> CreateMissionList(eMissionKind missionType, string categoryId, int nextDayOfWeek = -1 )
	{
        eIDBD type;
        if (missionType.Equals(eMissionKind.Normal))
        {
            type = eIDBD.mission_achievement;
        }
        else
        if (missionType.Equals(eMissionKind.SpEvent))
        {
            type = eIDBD.sp_mission_achievement;
        }
        else
        {
            type = eIDBD.compe_mission_achievement;
        }
        UserMissionAchievementList achievementList = SingletonBehaviour<IDBManager>.Instance[type] as UserMissionAchievementList;
        UserMissionAchievement achievement = achievementList[categoryId];
        if (achievement == null)
        {
            achievement = new UserMissionAchievement();
        }

        uint unlockedOrder = achievement.missionUnlockedOrder + 10;

        cMissionList list = cMissionFactory.Create(missionType, cMenuDollManager.GetManager().GetMainDoll());
        List<cMissionInfo> info_list = list.GetMissionList(categoryId, (int)unlockedOrder, nextDayOfWeek);
        return info_list;
    }

	/// <summary>
	/// Reuses the cached view. SceneEndNortifyMessage nulls the field, so the next boot looks it up
	/// again.
	/// </summary>
	private cScrollInfoView GetScrollInfoView()
	{
		if (mScrollInfoView != null)
		{
			return mScrollInfoView;
		}
		GameObject find	= FindUIObject(mGUIObjectNames[0]);
		if (find == null)
		{
			return null;
		}

		return cNguiUtl.GetScrollInfoView( find );
	}

	/// <summary>
	/// ミッション詳細表示
	/// </summary>
	private void InitMissionDetailLabel()
    {
        cMissionInfoCache cache = cMissionManager.LoadMissionCache();
        if (cache != null)
        {
            string category_id = cache.CategoryId;
            UILabel ugui_label = FindUILabel(mRootObjectName + mMissionDetailLabelPath);
            if (ugui_label != null)
            {
                ugui_label.text = cMissionManager.GetMissionDetail(category_id);
            }
            cScrCommon.SetTitle(cMissionManager.GetMissionName(category_id));
        }
    }
	/// <summary>
	/// Loads the "help" atlas from the "Help" section and assigns it to every UISprite under
	/// left_slide, found by absolute scene path.
	/// </summary>
	private void InitMissionDetailAtlas() {
		FactoryAssetFromAssetBundle<GameObject> _factory = new FactoryAssetFromAssetBundle<GameObject>();
		string section = "Help";
		UIAtlas help_atlas = _factory.load<UIAtlas>(section, "help");
		UISprite[] _search = GameObject.Find("Mission/mission02/Anchor(bottomleft)/left_slide").GetComponentsInChildren<UISprite>();
		foreach (UISprite sprite in _search)
		{
			if (sprite != null)
			{
				sprite.atlas = help_atlas;
			}
		}
	}

	/// <summary>
	/// 次ランク開放条件表示
	/// </summary>
	private void InitMissionNextRankOpenLabel()
	{
		GameObject go = cGameObjectUtl.FindInChildren(m_root, m_mode_root + mNextRankOpenLabelPath);
		if (go != null)
		{
			UILabel label = go.GetComponent<UILabel>();
			if (label != null)
			{
				cMissionInfoCache cache = cMissionManager.LoadMissionCache();
				if (label.transform.parent != null && label.transform.parent.parent != null)
				{
					TransformUtl.SetActive(label.transform.parent.parent , false );
				}
				if (cache != null) {
					cMissionCategoryData data = cDataContainerUtl.LoadData<cMissionCategoryData>(new object[]{cache.CategoryId});
					label.text = data.Open;
					if ((label.text != string.Empty) && (cache.MissionType == eMissionKind.Normal) && (label.transform.parent != null) && (label.transform.parent.parent != null)) {
						TransformUtl.SetActive(label.transform.parent.parent , true );
					}
				}
			}
		}
	}

	/// <summary>
	/// Bound by name through mButtonList. It changes to MissionSelect2 within the Mission group.
	/// </summary>
	private void ChangeMissionCategory() {
		cSceneLoader.GetMan().ChangeScene(
			cSceneGroup.Group.Mission
			, "MissionSelect2"
			, false
			, true
			);
	}

    /// <summary>
    /// ExecuteAction receives a filter that compares each view with the tapped view's GameObject,
    /// and an action that resets tap counts. The indicator then shows the tapped mission's win
    /// rating points.
    /// </summary>
    protected void AnimateRatingIndicator(cMissionInfoView view)
    {
        if (view == null)
        {
            return;
        }
        this.mScrollInfoView.ExecuteAction<cMissionInfoView>((v) => !v.Equals(view.gameObject), (v) => { v.ResetTapCount(); });
        cScrInterimIndicator indicator = gameObject.GetComponent<cScrInterimIndicator>();
        if (indicator != null)
        {
            indicator.ViewPlusGauge(view.Info.WinRatingPoint);
        }
    }

    /// <summary>
    /// service wraps StartRoundBefore. If the mission is affordable, it runs at once when
    /// CategoryRank is above -1 or the rank warning check passes. Otherwise a CupGroupWarning
    /// dialog runs it on Yes. If the mission is not affordable, an EnergyShortageConfirm dialog
    /// receives service as its fifth argument.
    /// </summary>
    private void OpenRoundBefore(cMissionInfoView view)
    {
        if (view == null)
        {
            return;
        }

        cMissionInfoCache cache = cMissionManager.LoadMissionCache();
        eMissionKind missionKind = eMissionKind.Normal;
        if (cache != null)
        {
            missionKind = cache.MissionType;
        }
        System.Action service = () =>
        {
            StartRoundBefore(view.Info.MissionId, missionKind , view.Info.RoundCount);
        };
        if (view.Info.IsEnoughToRace())
        {
			var total_rank_flag = (cache.CategoryRank > -1 || cMissionManager.CheckTotalRankWarning(view.Info.ProperRank));
			if (total_rank_flag) {
				service();

			} else {
				var confirmContents = cMenuTextManager.GetDialogTexts("CupGroupWarning");
				// Only entries 1 and 2 of the dialog texts are used as the two message lines.
				var message1 = confirmContents[1];    // 1行目
				var message2 = confirmContents[2];    // 2行目
				var buttonText1 = string.Empty;   // Yesボタンのテキスト
				var buttonCallback1 = new Action(() => {
					service();
				});
				int dialogType   = 13;
				Action defaultOperation = () => {
					return;
				};
				cScrDialogYesNo script = cScrCommon.ShowDialogYesNo(
					message1,
					message2,
					buttonText1,
					buttonCallback1,
					null,
					dialogType,
					defaultOperation
				);
				// While the dialog is open, a back key message is sent with false and
				// "DialogYesNo". The scene-end cancel callback sends it again with true and an
				// empty name.
				if (script != null) {
					script.SetSceneEndCancelCallback(() =>
					{
						cSceneLoader.SendBackKeyMessage (cSceneGroup.Group.Mission, true, string.Empty);
					});
					cSceneLoader.SendBackKeyMessage (cSceneGroup.Group.Mission, false, "DialogYesNo");
				}
			}
        }
        else
        {
            string[] msg = cMenuTextManager.GetManager().GetMenuTexts("EnergyShortageConfirm");
            cScrCommon.ShowDialogYesNo(msg[1], msg[2], null, null, service, 13, null);
        }
    }

    /// <summary>
    /// The mission data is stored and the cache saved before MissionDetail starts, so the cache
    /// holds the tapped mission.
    /// </summary>
    protected void OpenMissionDetail(cMissionInfoView view)
    {
        if (view == null)
        {
            return;
        }
        cMissionInfoCache cache = cMissionManager.LoadMissionCache();

        cache.mMissionData = cDataContainerUtl.LoadData<cMissionData>( view.Info.MissionId );
        cMissionManager.SaveMissionCache(cache);

		cSceneLoader.GetMan().StartScene(
			cSceneGroup.Group.Mission
			, "MissionDetail"
			, false
			);
	}

	/// <summary>
	/// The selection is kept in fields because FinishedEnterMission takes no parameters and reads
	/// them back from here.
	/// </summary>
	protected void StartRoundBefore(string missionId, eMissionKind missionKind, int roundNum)
	{
        this.selectMissionId = missionId;
        this.selectMissionKind = missionKind;
        this.mRoundNum = roundNum;

        EnterMissionRequest(missionId, missionKind);
    }

    private string selectMissionId;
    private eMissionKind selectMissionKind;
    private int mRoundNum;

	/// <summary>
	/// Each request uses its own temporary GameObject, destroyed through DestroyCallback. Success
	/// continues in FinishedEnterMission.
	/// </summary>
	private void EnterMissionRequest(string missionId, eMissionKind missionKind)
	{
		GameObject obj = new GameObject("cEnterMissionRequest");
		cEnterMissionRequest api = cGameObjectUtl.AddComponentOnce<cEnterMissionRequest>(obj);
		api.AttachComponent(missionId, missionKind);
		api.SucceededCallback = FinishedEnterMission;
		api.DestroyCallback = () =>
		{
			UnityEngine.Object.Destroy(obj);
		};
		api.ReqStart();
	}

    private void FinishedEnterMission()
    {
        string missionId = this.selectMissionId;
        eMissionKind missionKind = this.selectMissionKind;
        StartCoroutine(co_StartSceneRoundBefore(missionId, missionKind));
    }

    /// <summary>
    /// Resets the cached mission to the chosen one at round 0 with the stored round count. It waits
    /// for AdvanceRound, saves, yields one frame, then changes scene.
    /// </summary>
    private IEnumerator co_StartSceneRoundBefore(string missionId, eMissionKind missionKind)
	{
		cMissionInfoCache cache = cMissionManager.LoadMissionCache();
		if (cache != null)
		{
			cache.RemoveMission();
			cache.mMissionData = cDataContainerUtl.LoadData<cMissionData>(missionId);
			cache.MissionId = missionId;
			cache.mRoundData = null;
			cache.RoundNo = 0;
			cache.RoundNum = this.mRoundNum;
			yield return this.StartCoroutine(cMissionManager.AdvanceRound());
		}
		cMissionManager.SaveMissionCache(cache);

		yield return null;

		ChangeNextScene ();
	}

	/// <summary>
	/// Overridable so that a subclass can choose the scene that follows round setup.
	/// </summary>
	protected virtual void ChangeNextScene()
	{
		cSceneLoader.GetMan().ChangeScene(
			cSceneGroup.Group.Mission
			, "RoundBefore"
			, false
			, true
			);
	}
    /// <summary>
    /// SpEvent and Compe each have their own request. Normal and any other kind use the default
    /// category request. The coroutine runs on the given MonoBehaviour.
    /// </summary>
    public static void CategoryRoundDataRequest(MonoBehaviour mono, eMissionKind missionType, string categoryId, Action succeededCallback, Action errorCallback)
    {
        if (missionType.Equals(eMissionKind.SpEvent))
        {
            mono.StartCoroutine(co_SpCategoryRoundDataRequest(mono.gameObject, categoryId, succeededCallback, errorCallback));
        }
        else
        if (missionType.Equals(eMissionKind.Compe))
        {
            mono.StartCoroutine(co_CompeCategoryRoundDataRequest(mono.gameObject, categoryId, succeededCallback, errorCallback));
        }
        else
        {
            mono.StartCoroutine((co_CategoryRoundDataRequest(mono.gameObject, categoryId, succeededCallback, errorCallback)));
        }
    }

	/// <summary>
	/// Creates a temporary request object, wires success and TitleBackCallback, and destroys the
	/// object via DestroyCallback. The coroutine yields once after ReqStart; results arrive only
	/// through the callbacks.
	/// </summary>
	private static IEnumerator co_CategoryRoundDataRequest(GameObject go, string categoryId, Action succeededCallback, Action errorCallback)
	{
		GameObject obj = new GameObject("cCategoryRoundDataRequest");
		cCategoryRoundDataRequest api = cGameObjectUtl.AddComponentOnce<cCategoryRoundDataRequest>(obj);
		api.SucceededCallback = succeededCallback;
		api.TitleBackCallback = errorCallback;
		api.DestroyCallback = () =>
		{
			UnityEngine.Object.Destroy(obj);
		};
		api.AttachComponent(categoryId);
		api.ReqStart();
		yield return null;
	}

    private static IEnumerator co_SpCategoryRoundDataRequest(GameObject go, string categoryId, Action succeededCallback, Action errorCallback)
    {
        GameObject obj = new GameObject("cSpCategoryRoundDataRequest");
        cSpCategoryRoundDataRequest api = cGameObjectUtl.AddComponentOnce<cSpCategoryRoundDataRequest>(obj);
        api.SucceededCallback = succeededCallback;
        api.TitleBackCallback = errorCallback;
        api.DestroyCallback = () =>
        {
            UnityEngine.Object.Destroy(obj);
        };
        api.AttachComponent(categoryId);
        api.ReqStart();
        yield return null;
    }

    private static IEnumerator co_CompeCategoryRoundDataRequest(GameObject go, string categoryId, Action succeededCallback, Action errorCallback)
    {
        GameObject obj = new GameObject("cCompeCategoryRoundDataRequest");
        cCompeCategoryRoundDataRequest api = cGameObjectUtl.AddComponentOnce<cCompeCategoryRoundDataRequest>(obj);
        api.SucceededCallback = succeededCallback;
        api.TitleBackCallback = errorCallback;
        api.DestroyCallback = () =>
        {
            UnityEngine.Object.Destroy(obj);
        };
        api.AttachComponent(categoryId);
        api.ReqStart();
        yield return null;
    }

    /// <summary>
    /// Both callbacks set the finished flag so DownloadData stops waiting; only the error flag
    /// tells success from failure.
    /// </summary>
    private void DownloadFinishedCategoryRound()
    {
        mbDownloadFinishedCategoryRound = true;
        mbDownloadErrorMissionData = false;
    }
    private void ErrorDownloadCategoryRound()
    {
        mbDownloadFinishedCategoryRound = true;
        mbDownloadErrorMissionData = true;
    }

    protected override void SceneUpdate() {
	}

    /// <summary>
    /// Stops the interim indicator that SceneStartNortifyMessage booted and destroys the help icon.
    /// </summary>
    public override void ListenSceneEndingWaitMessage(IWaitListener listener) {
        base.ListenSceneEndingWaitMessage(listener);
        cScrInterimIndicator script = gameObject.GetComponent<cScrInterimIndicator>();
        if (script != null)
        {
            script.Quit();
        }

        if (m_help_obj != null)
        {
            UnityEngine.Object.Destroy(m_help_obj);
            m_help_obj = null;
        }
    }

    /// <summary>
    /// Releases the scroll objects and the Tension texture set in ListenSceneBootPhaseWaitMessage.
    /// </summary>
    public override void SceneEndNortifyMessage(IWaitListener listener) {
        base.SceneEndNortifyMessage(listener);
        if (this.mScrollInfoView != null)
        {
            this.mScrollInfoView.DeleteScrollObjectAll();
            this.mScrollInfoView = null;
        }

        cAtlasManager.GetManager().DeleteTexture(cAtlasManager.eSceneType.Tension);
    }

    private void InitTensionGauge(cTensionInfo info)
    {
        GameObject go = base.FindUIObject(mGUIObjectNames[0] + "/" + m_mode_root + c_TensionGaugePath);
        if (go == null)
        {
            return;
        }
        cTensionInfoView view = cGameObjectUtl.AddComponentOnce<cTensionInfoView>(go);
        view.SetTensionInfo(info, false, 85f);
    }

    /// <summary>
    /// Example: map 5 and situation 3 give "BG_005_03". PadLeft never shortens, so map 1234 gives
    /// "BG_1234_03".
    /// </summary>
    private static string MakeBundleName(int nMapId, int nSitId)
    {
        string strMapId = string.Empty + nMapId;
        string strSitId = string.Empty + nSitId;

        strMapId = strMapId.PadLeft(3, '0');
        strSitId = strSitId.PadLeft(2, '0');

        string strBundle = "BG_" + strMapId + "_" + strSitId;
        return strBundle;
    }

    /// <summary>
    /// Turns the back button off on start. OnEndScene turns it back on only when the requested
    /// scene name is null or empty.
    /// </summary>
    protected override void OnStartScene(object parameter) {
        cScrBackButton back_button = base.GetComponent<cScrBackButton>();
        if (back_button != null)
        {
            back_button.BackOff = true;
        }
    }
    protected override void OnEndScene(object parameter) {
        string requestSceneName = (string)parameter;
        cScrBackButton back_button = base.GetComponent<cScrBackButton>();
        if (back_button != null && string.IsNullOrEmpty(requestSceneName))
        {
            back_button.BackOff = false;
        }
    }
}
