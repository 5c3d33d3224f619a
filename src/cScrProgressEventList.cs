/*
 * Scene that lists scenario events in pages of ten, chosen by cScenarioManager.MenuEventType:
 * progress episodes for the main doll, conditional events, or date events. During boot it holds
 * the wait listener while asset bundles for every event id of the chosen type download. At start
 * it copies that type's master list into a member list, sorting progress and conditional entries
 * by order. At start notify it writes the page label and binds the page buttons. InitList, which
 * PageUp and PageDown also call, stops any fill still running and starts a coroutine that adds one
 * button per frame for the current page.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 進行度別押せる一覧リスト表示
/// </summary>
public class cScrProgressEventList : cScrEventList
{
    /* 定数定義 */
    const string ROOT_CENTER_OBJECT_NAME = "/Anchor(center)"; //!< Anchor(center)ノード名
    const string RIGHT_SLIDE_NAME = "/Anchor(center)/right_slide";

    const string INFO_OBJECT_NAME = "/Anchor(center)/Info";
    const string PAGE_TOP_NAME = "/Anchor(center)/right_slide/line01"; //!< ページ情報オブジェクト名(トップ)
    const string PAGE_NO_NAME = "/Anchor(center)/right_slide/line01/cmn_font(page)"; //!< ページ情報オブジェクト名
    const string BAR_NAME = "/Anchor(center)/right_slide/Bar Position"; //!< バー位置情報オブジェクト名
    const string GAUGE_NAME = "/Anchor(center)/right_slide/Gauge"; //!< ゲージオブジェクト名

    /// <summary>
    /// Page size. The displayed page count is ((count - 1) / 10) + 1, so 23 events give 3 pages,
    /// and 0 events still give 1 page because integer division of -1 by 10 is 0.
    /// </summary>
    readonly int BUTTON_MAX = 10; //!< 1ページ当たりの最大ボタン数
    /// <summary>
    /// Zero-based page index. Labels show it plus one, and it is reset to 0 on each boot.
    /// </summary>
    int m_page_no = 0; //!< 現在のページ番号

    /// <summary>
    /// ボタンイベント情報リスト
    /// </summary>
    cScene.cButtonEvent[] mButtonList = new cScene.cButtonEvent[] {
		new cScene.cButtonEvent( "/Anchor(center)/right_slide/line01/Sprite (cmn_button12)", "PageDown" ), //!< ページ切り替え
		new cScene.cButtonEvent( "/Anchor(center)/right_slide/line01/Sprite (cmn_button13)", "PageUp" ), //!< ページ切り替え
	};

    /// <summary>
    /// Holds the running list-fill coroutine so that InitList can stop it before starting another.
    /// Each fill coroutine clears it when it finishes.
    /// </summary>
    System.Collections.IEnumerator m_coroutine = null;

    /// <summary>
    /// Ordered copies built by SettingDataList. Only the copy matching the menu type is filled, and
    /// InitList builds no buttons while that copy is null.
    /// </summary>
    private GameSys.Data.IDB.Impl.MstEpisodeScenarioDataList m_episode_list = null;
    private GameSys.Data.IDB.Impl.MstConditionalScenarioDataList m_condition_list = null;
    private GameSys.Data.IDB.Impl.MstDateScenarioDataList m_date_list = null;

    public cScrProgressEventList()
    {
    }

    /// <summary>
    /// Boot waitメッセージの受信
    /// </summary>
    /// <param name="listener">待機制御インターフェイス</param>
    public override void ListenSceneBootPhaseWaitMessage( IWaitListener listener )
    {
        // 基底処理
        base.ListenSceneBootPhaseWaitMessage( listener );

        // Cleared on boot so that a list from an earlier boot is not used before SettingDataList
        // rebuilds it.
        m_episode_list = null;
        m_condition_list = null;
        m_date_list = null;

        // 基底ノード取得
        InitRoot( mGUIObjectNames[0] );

        m_page_no = 0;

        // 説明文
        GameObject obj = cGameObjectUtl.FindInChildren( m_root, INFO_OBJECT_NAME );
        // The guide text starts hidden and the scroll bar starts shown. The fill coroutines switch
        // them once they know whether anything was listed.
        if( obj != null ) obj.SetActive( false );
        obj = cGameObjectUtl.FindInChildren( m_root, BAR_NAME );
        if( obj != null ) obj.SetActive( true );

        cScenarioManager man = SingletonBehaviour<cScenarioManager>.Instance;
        if( man != null )
        {
            if( man.MenuEventType == cScenarioManager.eScenarioEventType.Progress )
            {
                if( SingletonBehaviour<cTutorial>.Instance.IsMainScenario() )
                {
                    SingletonBehaviour<cTutorial>.Instance.PlayTutorial( cTutorial.enmType.MainScenario );
                }
                // The bundle download holds the listener until it ends. The profile gauge setup
                // runs alongside it and is not waited for.
                StartCoroutine( co_GetProgressEvent( listener ) );
                StartCoroutine( co_InitProfile() );
            }
            else if( man.MenuEventType == cScenarioManager.eScenarioEventType.Conditional )
            { 
                if( SingletonBehaviour<cTutorial>.Instance.IsSubScenario() )
                {
                    SingletonBehaviour<cTutorial>.Instance.PlayTutorial( cTutorial.enmType.SubScenario );
                }
                StartCoroutine( co_GetSubEvent( listener ) );
            }
            else
            {
                // Any type other than Progress and Conditional takes the date path here, as it
                // also does in SettingDataList and InitList.
                StartCoroutine( co_GetDateEvent( listener ) );
            }
        }
    }
    private IEnumerator co_InitProfile()
    {
        // Waits one frame before looking up the gauge. A missing gauge object or a missing
        // cMainStoryProfileView ends the coroutine without error.
        yield return null;

        GameObject prof = cGameObjectUtl.FindInChildren(m_root, GAUGE_NAME);
        if (prof == null) yield break;
        cMainStoryProfileView profile = prof.GetComponent<cMainStoryProfileView>();
        if (profile == null) yield break;
        profile.Init();
    }

    /// <summary>
    /// Start waitメッセージの受信
    /// </summary>
    /// <param name="listener">待機制御インターフェイス</param>
    public override void ListenSceneStartingWaitMessage(IWaitListener listener)
    {
        // The member lists are built before the base handler runs, because InitList creates no
        // buttons while the list for the current type is null.
        SettingDataList();

        // 基底処理
        base.ListenSceneStartingWaitMessage(listener);
    }

    /// <summary>
    /// Start Siren通知メッセージの受信
    /// </summary>
    /// <param name="listener">待機制御インターフェイス</param>
    public override void SceneStartNortifyMessage(IWaitListener listener)
    {
        // 基底処理
        base.SceneStartNortifyMessage(listener);

        // Writes the page label, for example "1/3" for 23 events on page 0.
        SetPageInfo(PAGE_NO_NAME, m_page_no + 1, ((GetListMax() - 1) / BUTTON_MAX) + 1);

        // SetPageButton passes the method names PageDown and PageUp as strings, so those two
        // methods must keep their names.
        SetPageButton();
    }

    /// <summary>
    /// End waitメッセージの受信
    /// </summary>
    /// <param name="listener">待機制御インターフェイス</param>
    public override void ListenSceneEndingWaitMessage(IWaitListener listener)
    {
        // 基底処理
        base.ListenSceneEndingWaitMessage(listener);
    }

    /// <summary>
    /// Shutdown waitメッセージの受信
    /// </summary>
    /// <param name="listener">待機制御インターフェイス</param>
    public override void ListenSceneShutdownWaitMessage(IWaitListener listener)
    {
        // 基底処理
        base.ListenSceneShutdownWaitMessage(listener);
    }

    /// <summary>
    /// End Siren通知メッセージの受信
    /// </summary>
    /// <param name="listener">待機制御インターフェイス</param>
    public override void SceneEndNortifyMessage(IWaitListener listener)
    {
        // 基底処理
        base.SceneEndNortifyMessage(listener);

        // Releases the lists at scene end. The next boot and start rebuild them.
        m_episode_list = null;
        m_condition_list = null;
        m_date_list = null;
    }

    private IEnumerator co_GetProgressEvent( IWaitListener listener )
    {
        // This Enter is matched by an Exit only after the download callback has fired, so the boot
        // phase keeps waiting until then.
        listener.Enter(this);

        GameSys.Data.IDB.Impl.MstEpisodeScenarioDataList episodeList = SingletonBehaviour<IDBManager>.Instance[GameSys.Data.IDB.eIDBD.m_episode_scenario_data] as GameSys.Data.IDB.Impl.MstEpisodeScenarioDataList;

        var bdl = new List<string>();
        // Several episode ids can map to the same bundle name, so each name is collected only
        // once. Contains makes this a linear check for each episode.
        foreach (var episode in episodeList)
        {
            var eid = (int)episode.id;
            var strBdl = cFilename.MakeBundleName_EventData(eid);	//	バンドルネーム
            if (!bdl.Contains(strBdl)) bdl.Add(strBdl);
        }

        bool bLoaded = false;
        string[] strKeys = bdl.ToArray();
        // The callback only sets a local flag, which the loop below polls once per frame. If the
        // callback never fires, Exit is never reached.
        AssetBundleDLFromXML.LoadFromKeys(strKeys, () => { bLoaded = true; });

        while (!bLoaded)
        {
            yield return null;
        }

        listener.Exit(this);
    }

    private IEnumerator co_GetSubEvent(IWaitListener listener)
    {
        // Same download-and-wait pattern as co_GetProgressEvent, applied to every conditional
        // scenario id.
        listener.Enter(this);

        GameSys.Data.IDB.Impl.MstConditionalScenarioDataList conditionalList = SingletonBehaviour<IDBManager>.Instance[GameSys.Data.IDB.eIDBD.m_conditional_scenario_data] as GameSys.Data.IDB.Impl.MstConditionalScenarioDataList;

        var bdl = new List<string>();
        foreach (var conditional in conditionalList)
        {
            var eid = (int)conditional.id;
            var strBdl = cFilename.MakeBundleName_EventData(eid);	//	バンドルネーム
            if (!bdl.Contains(strBdl)) bdl.Add(strBdl);
        }

        bool bLoaded = false;
        string[] strKeys = bdl.ToArray();
        AssetBundleDLFromXML.LoadFromKeys(strKeys, () => { bLoaded = true; });

        while (!bLoaded)
        {
            yield return null;
        }

        listener.Exit(this);
    }

    private IEnumerator co_GetDateEvent(IWaitListener listener)
    {
        // Same pattern again, applied to every date scenario id, including dates that
        // IsDateVisible later hides.
        listener.Enter(this);

        GameSys.Data.IDB.Impl.MstDateScenarioDataList dateList = SingletonBehaviour<IDBManager>.Instance[GameSys.Data.IDB.eIDBD.m_date_scenario_data] as GameSys.Data.IDB.Impl.MstDateScenarioDataList;

        var bdl = new List<string>();
        foreach (var date in dateList)
        {
            var eid = (int)date.id;
            var strBdl = cFilename.MakeBundleName_EventData(eid);	//	バンドルネーム
            if (!bdl.Contains(strBdl)) bdl.Add(strBdl);
        }

        bool bLoaded = false;
        string[] strKeys = bdl.ToArray();
        AssetBundleDLFromXML.LoadFromKeys(strKeys, () => { bLoaded = true; });

        while (!bLoaded)
        {
            yield return null;
        }

        listener.Exit(this);
    }

    private void SettingDataList()
    {
        cScenarioManager man = SingletonBehaviour<cScenarioManager>.Instance;
        if (man != null)
        {
            // The default branch covers Date and any other type, matching the boot branch. A
            // missing scenario manager leaves all three lists null.
            switch (man.MenuEventType)
            {
                case cScenarioManager.eScenarioEventType.Progress:
                    SettingEpisodeList();
                    break;
                case cScenarioManager.eScenarioEventType.Conditional:
                    SettingConditionList();
                    break;
                default:
                    SettingDateList();
                    break;
            }
        }
    }

    private void SettingEpisodeList()
    {
        GameSys.Data.IDB.Impl.MstEpisodeScenarioDataList list = SingletonBehaviour<IDBManager>.Instance[GameSys.Data.IDB.eIDBD.m_episode_scenario_data] as GameSys.Data.IDB.Impl.MstEpisodeScenarioDataList;
        int count = 0;

        // A fresh list is filled under the keys "0", "1" and so on, in master order, so the sort
        // below reorders this copy rather than the IDBManager table.
        m_episode_list = new GameSys.Data.IDB.Impl.MstEpisodeScenarioDataList();

        foreach (GameSys.Data.IDB.Impl.MstEpisodeScenarioData data in list)
        {
            m_episode_list[count.ToString()] = data;
            count++;
        }

        // Sorts in ascending order: for orders 5 and 2 the comparer returns 3, which places the
        // entry with order 2 first.
        m_episode_list.Sort((GameSys.Data.IDB.Impl.MstEpisodeScenarioData x, GameSys.Data.IDB.Impl.MstEpisodeScenarioData y) =>
        {
            return (int)(x.order - y.order);
        });
    }

    private void SettingConditionList()
    {
        GameSys.Data.IDB.Impl.MstConditionalScenarioDataList list = SingletonBehaviour<IDBManager>.Instance[GameSys.Data.IDB.eIDBD.m_conditional_scenario_data] as GameSys.Data.IDB.Impl.MstConditionalScenarioDataList;
        int count = 0;

        m_condition_list = new GameSys.Data.IDB.Impl.MstConditionalScenarioDataList();

        foreach (GameSys.Data.IDB.Impl.MstConditionalScenarioData data in list)
        {
            m_condition_list[count.ToString()] = data;
            count++;
        }

        // Conditional entries are sorted the same way, lowest order first.
        m_condition_list.Sort((GameSys.Data.IDB.Impl.MstConditionalScenarioData x, GameSys.Data.IDB.Impl.MstConditionalScenarioData y) =>
        {
            return (int)(x.order - y.order);
        });
    }

    private void SettingDateList()
    {
        GameSys.Data.IDB.Impl.MstDateScenarioDataList list = SingletonBehaviour<IDBManager>.Instance[GameSys.Data.IDB.eIDBD.m_date_scenario_data] as GameSys.Data.IDB.Impl.MstDateScenarioDataList;
        int count = 0;

        // Date entries keep their master enumeration order, because no sort is applied.
        m_date_list = new GameSys.Data.IDB.Impl.MstDateScenarioDataList();

        foreach (GameSys.Data.IDB.Impl.MstDateScenarioData data in list)
        {
            m_date_list[count.ToString()] = data;
            count++;
        }
    }

    protected override void InitList()
    {
        cScrollInfoView infoView = GetScrollInfoView();
        cScenarioManager man = SingletonBehaviour<cScenarioManager>.Instance;
        cMenuDollManager doll_man = cMenuDollManager.GetManager();
        // The button doll number falls back to 1 when there is no doll manager or no main doll.
        int doll_no = 1;

        if (doll_man != null)
        {
            cMenuDoll doll = doll_man.GetMainDoll();
            if (doll != null)
            {
                doll_no = doll.GetDollID();
            }
        }

        // Stops any fill still adding buttons for the previous page, so that two fills never add
        // to the cleared view at the same time.
        if (m_coroutine != null)
        {
            StopCoroutine(m_coroutine);
            m_coroutine = null;
        }

        // Removes every existing button before the page is rebuilt.
        infoView.DeleteScrollObjectAll(false);

        if (man != null)
        {
            switch (man.MenuEventType)
            {
                case cScenarioManager.eScenarioEventType.Progress:
                    if (m_episode_list != null)
                    {
                        // The coroutine object is created here, but it only runs when
                        // StartCoroutine is called after the switch.
                        m_coroutine = InitProgressList(infoView, m_episode_list, m_page_no, doll_no);
                    }
                    break;
                case cScenarioManager.eScenarioEventType.Conditional:
                    if (m_condition_list != null)
                    {
                        m_coroutine = InitSubList(infoView, m_condition_list, m_page_no);
                    }
                    break;
                default:
                    if (m_date_list != null)
                    {
                        m_coroutine = InitDateList(infoView, m_date_list, m_page_no);
                    }
                    break;
            }

            StartCoroutine(m_coroutine);
        }

        // Resets the scroll view position after every rebuild.
        infoView.InitScrollViewPosion();
    }

    /// <summary>
    /// 押せる制限付きリスト初期化
    /// </summary>
    private IEnumerator InitProgressList(cScrollInfoView infoView, GameSys.Data.IDB.Impl.MstEpisodeScenarioDataList episodeList, int pageNo, int dollNo)
    {
        GameSys.Data.IDB.Impl.UserAchievementUniqueEventDataList eventFlagList = SingletonBehaviour<IDBManager>.Instance[GameSys.Data.IDB.eIDBD.flags_unique_event] as GameSys.Data.IDB.Impl.UserAchievementUniqueEventDataList;
        // Filtering uses the main doll's string DollId, while dollNo, passed in from InitList,
        // only goes to the buttons.
        string dollId = cMenuDollManager.GetManager().GetMainDoll().ParamInfo.DollId;
        // Page window example: page 1 gives pageMin 10 and pageMax 20, so matching episodes 11 to
        // 20 get buttons and the loop stops at the 20th.
        int pageMin = pageNo * this.BUTTON_MAX;
        int pageMax = (pageNo + 1) * this.BUTTON_MAX;
        int idx = 0;

        foreach (GameSys.Data.IDB.Impl.MstEpisodeScenarioData episode in episodeList)
        {
            if (episode.dollId != dollId) continue;

            // idx counts only this doll's episodes, so episodes on earlier pages are passed by
            // counting without building buttons.
            idx++;
            if (idx > pageMin)
            {
                SetProgressButton(infoView, episode, eventFlagList, dollNo);
                // Adding one button per frame spreads the work across frames.
                yield return null;
            }
            if (idx == pageMax)
            {
                break;
            }
        }

        GameObject obj = cGameObjectUtl.FindInChildren(m_root, BAR_NAME);
        if (obj != null)
        {
            // idx also counts episodes passed on earlier pages, so the bar stays visible on any
            // page while the doll has at least one episode.
            obj.SetActive (idx > 0);
        }

        m_coroutine = null;
    }

    private void SetProgressButton(cScrollInfoView infoView, GameSys.Data.IDB.Impl.MstEpisodeScenarioData episode, GameSys.Data.IDB.Impl.UserAchievementUniqueEventDataList eventFlagList, int dollNo)
    {
        int manageNo = (int)episode.manageNo;
        // bNew is the inverse of the viewed flag, so an episode stays marked new until its view
        // flag is set.
        bool bUnlockOK = eventFlagList.CheckFlag_ProgressUnlockOK(manageNo);
        bool bUnlock = eventFlagList.CheckFlag_ProgressUnlock(manageNo);
        bool bNew = !eventFlagList.CheckFlag_ProgressView(manageNo);

        // When no event data loads, no button is added, but the episode has already been counted,
        // so a page can hold fewer than ten buttons.
        zScn.oScnEvent scn_ev = cScenarioMan.LoadEventData((int)episode.id);

        if (scn_ev != null)
        {
            // The unlock condition text is looked up under the key event_list_condition followed
            // by the event's EvtId.
            string cond_text = cText.get("event_list_condition." + scn_ev.EvtId.ToString());
            // The progress, sub and date buttons all receive manageNo.
            GameObject obj = CreateProgressButton(scn_ev, manageNo, bNew, bUnlock, bUnlockOK, cond_text, dollNo);
            infoView.AddScrollObject(obj, true);
        }
    }

    private IEnumerator InitSubList(cScrollInfoView infoView, GameSys.Data.IDB.Impl.MstConditionalScenarioDataList conditionalList, int pageNo)
    {
        GameSys.Data.IDB.Impl.UserAchievementUniqueEventDataList eventFlagList = SingletonBehaviour<IDBManager>.Instance[GameSys.Data.IDB.eIDBD.flags_unique_event] as GameSys.Data.IDB.Impl.UserAchievementUniqueEventDataList;
        int pageMin = pageNo * this.BUTTON_MAX;
        int pageMax = (pageNo + 1) * this.BUTTON_MAX;
        int idx = 0;

        foreach (GameSys.Data.IDB.Impl.MstConditionalScenarioData conditional in conditionalList)
        {
            // Every conditional entry counts, which agrees with GetListMax using the whole list
            // length.
            idx++;
            if (idx > pageMin)
            {
                SetSubButton(infoView, conditional, eventFlagList);
                yield return null;
            }
            if (idx == pageMax)
            {
                break;
            }
        }

        GameObject obj = cGameObjectUtl.FindInChildren(m_root, BAR_NAME);
        if (obj != null)
        {
            obj.SetActive (idx > 0);
        }

        m_coroutine = null;
    }

    private void SetSubButton(cScrollInfoView infoView, GameSys.Data.IDB.Impl.MstConditionalScenarioData conditional, GameSys.Data.IDB.Impl.UserAchievementUniqueEventDataList eventFlagList)
    {
        int manageNo = (int)conditional.manageNo;
        // Reads the same three flags as SetProgressButton, but through the Conditional flag
        // checks.
        bool bUnlockOK = eventFlagList.CheckFlag_ConditionalUnlockOK(manageNo);
        bool bUnlock = eventFlagList.CheckFlag_ConditionalUnlock(manageNo);
        bool bNew = !eventFlagList.CheckFlag_ConditionalView(manageNo);

        zScn.oScnEvent scn_ev = cScenarioMan.LoadEventData((int)conditional.id);

        if (scn_ev != null)
        {
            string cond_text = cText.get("event_list_condition." + scn_ev.EvtId.ToString());
            GameObject obj = CreateSubButton(scn_ev, manageNo, bNew, bUnlock, bUnlockOK, cond_text);
            infoView.AddScrollObject(obj, true);
        }
    }

    private IEnumerator InitDateList(cScrollInfoView infoView, GameSys.Data.IDB.Impl.MstDateScenarioDataList dateList, int pageNo)
    {
        GameSys.Data.IDB.Impl.UserAchievementUniqueEventDataList eventFlagList = SingletonBehaviour<IDBManager>.Instance[GameSys.Data.IDB.eIDBD.flags_unique_event] as GameSys.Data.IDB.Impl.UserAchievementUniqueEventDataList;
        int pageMin = pageNo * this.BUTTON_MAX;
        int pageMax = (pageNo + 1) * this.BUTTON_MAX;
        int idx = 0;

        foreach (GameSys.Data.IDB.Impl.MstDateScenarioData date in dateList)
        {
            // Date events that are neither unlocked nor unlockable are skipped without a button
            // or a count, so a page fills with up to ten visible dates, as GetListMax counts them.
            if (!IsDateVisible(date, eventFlagList)) continue;
            idx++;
            if (idx > pageMin)
            {
                SetDateButton(infoView, date, eventFlagList);
                yield return null;
            }
            if (idx == pageMax)
            {
                break;
            }
        }

        // When no date at all is visible, the guide text is shown with the DateEventList message
        // and the bar is hidden. Otherwise the guide is hidden and the bar is shown.
        GameObject obj = cGameObjectUtl.FindInChildren(m_root, INFO_OBJECT_NAME);
        if (obj != null)
        {
            obj.SetActive(idx <= 0);
            UILabel label = obj.GetComponentInChildren<UILabel>();
            if(label != null)
            {
                label.text = cText.get("guide_text.DateEventList");
            }
        }
        obj = cGameObjectUtl.FindInChildren(m_root, BAR_NAME);
        if (obj != null)
        {
            obj.SetActive (idx > 0);
        }

        m_coroutine = null;
    }
    private bool SetDateButton(cScrollInfoView infoView, GameSys.Data.IDB.Impl.MstDateScenarioData date, GameSys.Data.IDB.Impl.UserAchievementUniqueEventDataList eventFlagList)
    {
        int manageNo = (int)date.manageNo;
        bool bUnlockOK = eventFlagList.CheckFlag_DateUnlockOK(manageNo);
        bool bUnlock = eventFlagList.CheckFlag_DateUnlock(manageNo);
        // Returns false without adding a button for a date that is neither unlocked nor
        // unlockable. InitDateList has already filtered these out with IsDateVisible.
        if(!bUnlock && !bUnlockOK)
        {
            return false;
        }
        bool bNew = !eventFlagList.CheckFlag_DateView(manageNo);

        zScn.oScnEvent scn_ev = cScenarioMan.LoadEventData((int)date.id);

        if (scn_ev != null)
        {
            GameObject obj = CreateDateButton(scn_ev, manageNo, bNew, bUnlock, bUnlockOK);
            infoView.AddScrollObject(obj, true);
        }

        return true;
    }

    /// <summary>
    /// Shared by InitDateList and GetListMax so that the page count and the listed dates agree.
    /// </summary>
    private bool IsDateVisible(GameSys.Data.IDB.Impl.MstDateScenarioData date, GameSys.Data.IDB.Impl.UserAchievementUniqueEventDataList eventFlagList)
    {
        int manageNo = (int)date.manageNo;
        return eventFlagList.CheckFlag_DateUnlock(manageNo) || eventFlagList.CheckFlag_DateUnlockOK(manageNo);
    }


    /// <summary>
    /// 進行度イベント一覧リストObject生成
    /// </summary>
    /// <param name="scnEvent">進行度イベント</param>
    /// <param name="no">EpisodeScenarioParamのmanageno</param>
    /// <param name="bNew">NEWフラグ</param>
    /// <param name="bUnlock">解除フラグ</param>
    /// <param name="bUnlockOK">解除可能フラグ</param>
    /// <param name="conditionText">解除条件のtext。unlockOK==falseのとき、唯一使われる。</param>
    /// <returns>ボタンタイプのnguiオブジェクト</returns>
    private GameObject CreateProgressButton(zScn.oScnEvent scnEvent, int no, bool bNew, bool bUnlock, bool bUnlockOK, string conditionText, int dollNo)
    {
        // Tapping the button sets BackOff on this object's cScrBackButton, if it has one. The sub
        // and date buttons do the same.
        System.Action clicked = delegate ()
        {
            cScrBackButton sbb = GetComponent<cScrBackButton>();
            if (sbb != null)
            {
                sbb.BackOff = true;
            }
        };
        cEventButtonInfo buttonInfo = new cEventButtonInfo(scnEvent, clicked, no, bNew, bUnlock, bUnlockOK, cScenarioManager.eScenarioEventType.Progress, conditionText);
        // Only progress buttons receive dollNo. The second argument is null for all three
        // creators.
        return cInfoViewButtonCreator.GetCreator().CreateProgressEventButton(buttonInfo, null, dollNo);
    }

    private GameObject CreateSubButton(zScn.oScnEvent scnEvent, int no, bool bNew, bool bUnlock, bool bUnlockOK, string conditionText)
    {
        System.Action clicked = delegate ()
        {
            cScrBackButton sbb = GetComponent<cScrBackButton>();
            if (sbb != null)
            {
                sbb.BackOff = true;
            }
        };
        cSubEventButtonInfo buttonInfo = new cSubEventButtonInfo(scnEvent, clicked, no, bNew, bUnlock, bUnlockOK, conditionText);
        return cInfoViewButtonCreator.GetCreator().CreateSubEventButton(buttonInfo, null);
    }

    private GameObject CreateDateButton(zScn.oScnEvent scnEvent, int no, bool bNew, bool bUnlock, bool bUnlockOK)
    {
        System.Action clicked = delegate ()
        {
            cScrBackButton sbb = GetComponent<cScrBackButton>();
            if(sbb != null)
            {
                sbb.BackOff = true;
            }
        };
        cDateEventButtonInfo buttonInfo = new cDateEventButtonInfo(scnEvent, clicked, no, bNew, bUnlock, bUnlockOK);
        return cInfoViewButtonCreator.GetCreator().CreateDateEventButton(buttonInfo, null);
    }

    private void SetPageInfo(string page_name, int no, int max)
    {
        GameObject page_node = cGameObjectUtl.FindInChildren(m_root, page_name);
        // Formats the label as current/total; for example, 2 and 3 give "2/3".
        string text = no.ToString() + "/" + max.ToString();
        cNguiUtl.SetLabel(page_node, text);
    }

    /// <summary>
    /// 前ページ、次ボタンメソッド呼び出し
    /// </summary>
    private void SetPageButton()
    {
        foreach (cScene.cButtonEvent btn in mButtonList)
        {
            GameObject obj = cGameObjectUtl.FindInChildren(m_root, btn.buttonName);
            cButtonUtl.AddButtonEvent(obj, this, btn.methodName);
        }
    }

    private void PageUp()
    {
        int max = GetListMax();

        m_page_no++;
        // Wraps to the first page after the last one. With 23 events, page 2 advances to 3, and 30
        // >= 23, so it becomes 0. With no events it stays 0.
        if (m_page_no * BUTTON_MAX >= max)
        {
            m_page_no = 0;
        }
        // InitList rebuilds the buttons for the new page, and then the label is updated using the
        // count read above.
        InitList();

        SetPageInfo(PAGE_NO_NAME, m_page_no + 1, ((max - 1) / BUTTON_MAX) + 1);
    }

    private void PageDown()
    {
        int max = GetListMax();

        m_page_no--;
        if (m_page_no < 0)
        {
            // Going back from page 0 jumps to the last page; for example, with 23 events (23 - 1)
            // / 10 = 2.
            m_page_no = (max - 1) / BUTTON_MAX;
            if (m_page_no < 0)
            {
                m_page_no = 0;
            }
        }
        InitList();

        SetPageInfo(PAGE_NO_NAME, m_page_no + 1, ((max - 1) / BUTTON_MAX) + 1);
    }

    private int GetListMax()
    {
        cScenarioManager man = SingletonBehaviour<cScenarioManager>.Instance;
        int max = 0;

        if (man != null)
        {
            // 現在選択中のドールでフィルター
            if( man.MenuEventType == cScenarioManager.eScenarioEventType.Progress )
            {
                GameSys.Data.IDB.Impl.MstEpisodeScenarioDataList list = SingletonBehaviour<IDBManager>.Instance[GameSys.Data.IDB.eIDBD.m_episode_scenario_data] as GameSys.Data.IDB.Impl.MstEpisodeScenarioDataList;
                // Progress counts use only the main doll's episodes. Conditional counts use the
                // whole list, and date counts only unlocked or unlockable dates.
                string dollId = cMenuDollManager.GetManager().GetMainDoll().ParamInfo.DollId;
                int count = 0;
                foreach (GameSys.Data.IDB.Impl.MstEpisodeScenarioData data in list)
                {
                    if (data.dollId == dollId)
                        count++;
                }
                max = count;
            }
            else if( man.MenuEventType == cScenarioManager.eScenarioEventType.Conditional )
            { 
                GameSys.Data.IDB.Impl.MstConditionalScenarioDataList sub_list = SingletonBehaviour<IDBManager>.Instance[GameSys.Data.IDB.eIDBD.m_conditional_scenario_data] as GameSys.Data.IDB.Impl.MstConditionalScenarioDataList;
                max = sub_list.Count;
            }
            else if( man.MenuEventType == cScenarioManager.eScenarioEventType.Date )
            { 
                GameSys.Data.IDB.Impl.MstDateScenarioDataList date_list = SingletonBehaviour<IDBManager>.Instance[GameSys.Data.IDB.eIDBD.m_date_scenario_data] as GameSys.Data.IDB.Impl.MstDateScenarioDataList;
                GameSys.Data.IDB.Impl.UserAchievementUniqueEventDataList eventFlagList = SingletonBehaviour<IDBManager>.Instance[GameSys.Data.IDB.eIDBD.flags_unique_event] as GameSys.Data.IDB.Impl.UserAchievementUniqueEventDataList;
                int count = 0;
                foreach (GameSys.Data.IDB.Impl.MstDateScenarioData data in date_list)
                {
                    if (IsDateVisible(data, eventFlagList))
                        count++;
                }
                max = count;
            }
        }

        return max;
    }
}
