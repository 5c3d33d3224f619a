/*
 * Shows the player's selectable dolls as panels in a separately created viewer and lets them pick
 * one and confirm it as the main doll. Awake creates the viewer. SceneStartNortifyMessage builds
 * one panel per entry of the SelectDollInfo asset, keyed by doll number in m_dicPanels, and
 * restores any selection left pending. A confirmation either first plays a self-introduction
 * scenario, or opens a yes/no dialog whose yes starts co_CheckChangeDoll. That coroutine creates
 * or switches the doll through a server request and changes scene. m_now_pos and m_prev_pos track
 * the scroll camera; while it moves, the back button is disabled and confirmation is ignored.
 */
using Common.Game.Const;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Doll change menu
/// DollChangeMenu.unity
/// </summary>
public class cScrDollChangeMenu : cScrDollMenuBase {
    // static const.
    /** root path */
    private const string	c_strRootPath = "Doll/dollchange01";
    /** girl panel */
    private const string	c_strGirlPanelPath = "Prefabs/Gui/Menu/Button/ChrSelectButton";
    /** doll changing view */
    private GameObject viewer;
    private cMenuDoll change_doll;
    /// <summary>
    /// Listener received at scene start; the confirm dialog's yes callback passes it to
    /// co_CheckChangeDoll, which brackets its work with Enter and Exit on it.
    /// </summary>
    private IWaitListener now_listener;
    /// <summary>
    /// Makes Init wire the viewport once for the lifetime of this component, even though
    /// SceneStartNortifyMessage calls Init on every visit.
    /// </summary>
    private bool is_initialized = false;
    /// <summary>
    /// Set once the self-introduction scenario has been started; after that CheckChangeDoll returns
    /// immediately, so a second press cannot start it again.
    /// </summary>
    private bool m_tutorial_select_button = false;
    /// <summary>
    /// True when the doll manager holds no dolls. It hides the total rank, shows the top anchor,
    /// hides the back button and stops scroll tracking in Update.
    /// </summary>
    private bool m_is_tutorial = false;
    /** <doll_no, panel> */
    private Dictionary<int, cChrSelectButtonInfoView>	m_dicPanels = null;
    private GameObject	m_girlPanel = null;
    private UIGrid m_uiGrid=null;
    private GameObject m_objDecide = null;
    private GameObject m_viewCameraObj = null;

    /// <summary>
    /// Counts Update calls since scene start. It is reset to 0 there, so the grid is repositioned
    /// on the second Update, after the new panels exist.
    /// </summary>
    private int m_time = 0;

    /// <summary>
    /// Local positions of the viewer camera from the last two ChangeBackButton calls; when they are
    /// equal the list is treated as not scrolling.
    /// </summary>
    private Vector3 m_now_pos = Vector3.zero;
    private Vector3 m_prev_pos = Vector3.zero;

    public class ViewerDollInfo
    {
        public string obejectName;
        public string doll_id;
        public uint doll_no;

        public ViewerDollInfo(string _obejectName, string _doll_id, uint _doll_no)
        {
            obejectName = _obejectName;
            doll_id = _doll_id;
            doll_no = _doll_no;
        }
    }

    /// <summary>
    /// Component whose SelectChangeDoll stores itself under CHECKED_DOLL, shows change_button and
    /// highlights the matching entries. The two static fields are shared by every instance and must
    /// be assigned before that call, or it dereferences null.
    /// </summary>
    public class ViewMenuDollInfo : MonoBehaviour
    {
        public cMenuDoll doll;
        public string doll_id;
        public uint doll_no;
        public static List<SelectObj> select_obj_list;
        public static GameObject change_button;

        public void SelectChangeDoll()
        {
            SingletonFactory<cTemporaryStorage>.getInstance().Save(eTemporaryStorage.CHECKED_DOLL, this);

            change_button.SetActive(true);

            // Every entry whose doll_id equals this component's doll_id is shown and every other
            // one is hidden, so duplicate ids light up together.
            select_obj_list.ForEach(x =>
                {
                    if(x.doll_id == doll_id)
                    {
                        x.select_obj.SetActive(true);
                    }else{
                        x.select_obj.SetActive(false);
                    }
                }
            );
        }
    }

    public class SelectObj
    {
        public string doll_id;
        public GameObject select_obj;

        public SelectObj(string _doll_id, GameObject _select_obj)
        {
            doll_id = _doll_id;
            select_obj = _select_obj;
        }
    }

    /// <summary>
    /// Doll number of the current selection, which is the key into m_dicPanels; -1 means nothing is
    /// selected.
    /// </summary>
    private int m_nSelected = -1;

    void Awake()
    {
        // The viewer is created once per component and parked at y 10000, away from the menu
        // objects; Init later binds its View Camera to this screen's background rectangle.
        viewer = cGameObjectUtl.CreateGameObject(Resources.Load("Prefabs/Gui/Menu/Scenes/Doll/dollchange01_View"), null);
        viewer.transform.localPosition = new Vector3(0.0f, 10000.0f, 0.0f);
    }

    /// <summary>
    /// The asset lists every selectable doll with its DollNo and DollId, and
    /// SceneStartNortifyMessage builds one panel per entry.
    /// </summary>
    private oSelectDollInfo LoadSelectGirlInfo()
    {
        FactoryAssetFromAssetBundle<oSelectDollInfo> factory = new FactoryAssetFromAssetBundle<oSelectDollInfo>();
        oSelectDollInfo src = factory.load("Data", "SelectDollInfo");
        return src;
    }

    public void Update()
    {
        if (m_time == 1)
        {
            m_uiGrid.Reposition();
        }

        // Scroll tracking is skipped in tutorial mode, where the back button is hidden and held
        // off.
        if (!m_is_tutorial)
        {
            if (viewer != null)
            {
                var comp = viewer.GetComponentInChildren<Camera>();
                if (comp != null && comp.gameObject)
                {
                    ChangeBackButton(comp.gameObject);
                }
            }
        }

        m_time += 1;
    }

    /// <summary>
    /// flag is taken from the previous pair before shifting, so one call compares two consecutive
    /// frames. Example: the camera sits at x 0 for several frames and then reaches x 50. That call
    /// sees flag true and now differs from prev, so BackOff becomes true. On the next call still at
    /// 50, flag is false (50 against 0) and now equals prev, so BackOff becomes false.
    /// </summary>
    void ChangeBackButton(GameObject obj)
    {
        var flag = m_now_pos == m_prev_pos;

        m_prev_pos = m_now_pos;
        m_now_pos = obj.transform.localPosition;

        // 停止していた時
        if (flag)
        {
            // そこからスクロールし始めていたら
            if (m_now_pos != m_prev_pos)
            {
                var comp = GetComponent<cScrBackButton>();

                if (comp != null)
                {
                    comp.BackOff = true;
                }
            }
        }
        else
        {
            // スクロールが止まったら
            if (m_now_pos == m_prev_pos)
            {
                var comp = GetComponent<cScrBackButton>();
                if (comp != null)
                {
                    comp.BackOff = false;
                }
            }
        }
    }

    public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
    {
        base.ListenSceneBootPhaseWaitMessage(listener);

        // Cleared on each boot so scroll and tutorial state from a previous visit does not carry
        // over.
        m_now_pos = Vector3.zero;
        m_prev_pos = Vector3.zero;
        m_tutorial_select_button = false;
        m_is_tutorial = false;
    }

    /// <summary>
    /// Points the viewer's UIViewport at the TopLeft and BottomRight markers under the first GUI
    /// root and at the scene's "Camera". The viewer then draws its panels inside that rectangle.
    /// </summary>
    public void Init()
    {
        if (is_initialized == false)
        {
            m_viewCameraObj = viewer.transform.Find("View Camera").gameObject;
            UIViewport viewPort = m_viewCameraObj.GetComponent<UIViewport>();

            GameObject bgPlane = GameObject.Find(mGUIObjectNames[0]);
            viewPort.topLeft = cGameObjectUtl.FindInChildren(bgPlane, "TopLeft").transform;
            viewPort.bottomRight = cGameObjectUtl.FindInChildren(bgPlane, "BottomRight").transform;

            GameObject camera = GameObject.Find("Camera");
            if (camera != null)
            {
                viewPort.sourceCamera = camera.GetComponent<Camera>();
            }
            is_initialized = true;
        }
    }

    public override void SceneStartNortifyMessage(IWaitListener listener)
    {
        base.SceneStartNortifyMessage(listener);
        InitRoot(c_strRootPath);
        this.Init();

        now_listener = listener;
        viewer.SetActive(true);
        // Resetting the counter makes Update reposition the grid again for the newly built panels.
        m_time = 0;

        cScrNavigation.DownFooter2();

        // store my character info to select.
        m_dicPanels = new Dictionary<int, cChrSelectButtonInfoView>();
        m_dicPanels.Clear();

        if (m_girlPanel == null)
        {
            m_girlPanel = Resources.Load(c_strGirlPanelPath, typeof(GameObject)) as GameObject;
        }

        oSelectDollInfo selectInfo = LoadSelectGirlInfo();
        cMenuDollManager manager = cMenuDollManager.GetManager();
        var doll_Que = manager.GetDollList();

        var offsetObj = FindObj(viewer, "Anchor/Offset");
        m_uiGrid = (offsetObj != null) ? offsetObj.GetComponent<UIGrid>() : null;

        var viewCameraObj = FindObj(viewer, "View Camera");
        cUIDraggableCameraAddOffset uiDragCam = viewCameraObj.GetComponent<cUIDraggableCameraAddOffset>();

        // A player with no dolls at all is in the first-selection tutorial.
        m_is_tutorial = doll_Que.Count == 0;
        m_nSelected = -1;

        // Each entry looks up the owned doll with the same DollId; doll is null when the player
        // does not own it. The entry that holds the main doll becomes the initial selection.
        for (int length = selectInfo.Girls.Length, j = 0; j < length; j++)
        {
            var girlInfo = selectInfo.Girls[j];
            var no = girlInfo.DollNo;
            var strChrId = girlInfo.DollId;
            var doll = doll_Que.Find(x => x.ParamInfo.DollId == strChrId);

            if (manager.CheckMainDoll(doll))
            {
                m_nSelected = no;
            }

            cChrSelectButtonInfo chrSelInfo = new cChrSelectButtonInfo(strChrId);
            chrSelInfo.MenuDoll = doll_Que.Find(x => x.ParamInfo.DollId == strChrId);

            var panel = MonoBehaviour.Instantiate(m_girlPanel) as GameObject;
            cChrSelectButtonInfoView chrSelViewInfo = panel.GetComponent<cChrSelectButtonInfoView>();
            chrSelViewInfo.SetInfo(chrSelInfo);

            chrSelViewInfo.Index = no;
            chrSelViewInfo.ScrProg = this;
            cButtonUtl.AddButtonEvent(panel, chrSelViewInfo, "SelectChangeDoll");

            // When a doll number repeats, the first panel keeps the dictionary slot. Later ones
            // are still parented under the grid but cannot be selected by number.
            if (!m_dicPanels.ContainsKey(no))
	        {
		        m_dicPanels.Add(no, chrSelViewInfo);
	        }

            // Dragging a panel forwards to the viewer's draggable camera, so panels scroll the
            // list instead of swallowing the drag.
            var script = panel.GetComponent<cUIDragCameraAddOffset>();
            script.draggableCamera = uiDragCam;

            // Unity names the instance "ChrSelectButton(Clone)", so doll number 5 gives
            // "ChrSelectButton(Clone)5".
            panel.name += no;
            // After reparenting, the local transform is reset so UIGrid alone decides each panel's
            // place.
            panel.transform.parent = offsetObj.transform;
            panel.transform.localPosition = Vector3.zero;
            panel.transform.localRotation = Quaternion.identity;
            panel.transform.localScale = Vector3.one;

            Debug.Log("{0}", new object[] { panel.name });
        }
        
        string totalRankPath = "Anchor(right)/right_slide/TotalRank";
        GameObject totalRankGobj = FindObj(totalRankPath);
        totalRankGobj.SetActive(!m_is_tutorial);

        
        if (!m_is_tutorial)
        {
            string totalRankIconLabelpath = "Sprite(cmn_bg14)/Sprite(cmn_bg20)/Sprite(TotalRank)";
            GameObject totalRankIconLabelGobj = FindObj(totalRankGobj, totalRankIconLabelpath);

            {// ヘッダーのランク表示
                var rank = cUserDataManager.GetManager().GetUserRank();
                cSpriteUtl.SetSprite(totalRankIconLabelGobj, cUserInfo.GetUserRankIconName(rank));
            }
        }

        string changeButtonPath = "Anchor(right)/right_slide/cmn_button07(change)";
        m_objDecide = FindObj(changeButtonPath);
        cButtonUtl.AddButtonEvent(m_objDecide, this, "CheckChangeDoll");
        // The change button starts visible only when the loop found the main doll among the
        // panels.
        m_objDecide.SetActive(m_nSelected >= 0);

        string voiceButtonPath = "Anchor(bottom)/bottom_slide/Sprite(cmn_bg09)/Sprite(cmn_button10)";
        GameObject Obj_voiceButton = FindObj(voiceButtonPath);
        cButtonUtl.AddButtonEvent(Obj_voiceButton, this, "evSampleVoice");
        GameObject topUi_gobj = FindObj("Anchor(top)");
        topUi_gobj.SetActive(m_is_tutorial);
        if (m_is_tutorial)
        {
            var script = GetComponent<cScrBackButton>();
            if (script != null)
            {
                // TOPへ戻るボタンの代わりに、キャラ選択の説明文を表示させる
                script.Visible(false);
                script.BackOff = true;
                script.FirstSet = false;
            }  
        }


        // CheckChangeDoll stores the panel here before leaving for the self-introduction scenario.
        // When this scene starts again, the dialog reopens for that panel, which becomes the
        // selection, and the entry is removed so it happens once.
        object obj = SingletonFactory<cTemporaryStorage>.getInstance().Load(eTemporaryStorage.DOLL_CHANGE_PANEL);

        if(obj != null){
            var pnl = obj as cChrSelectButtonInfoView;
            OpenConfirmDialog(pnl);

            SingletonFactory<cTemporaryStorage>.getInstance().Remove(eTemporaryStorage.DOLL_CHANGE_PANEL);
            m_nSelected = pnl.Index;
        }
        else {
            if (m_is_tutorial)
            {
                // In tutorial with nothing pending, doll number 0 is preselected; if no panel has
                // that key, none is highlighted.
                m_nSelected = 0;
            }
        }

        // With a selection, the panel is highlighted, its profile is shown and the grid is laid
        // out now so the coroutine reads final positions. Otherwise the profile area is hidden.
        if (0 <= m_nSelected)
		{
            if (m_dicPanels.ContainsKey(m_nSelected))
			{
                var viewInfo = m_dicPanels[m_nSelected];
                viewInfo.SetSelectingIcon(true);
                SetProfile(viewInfo.SelectInfo.ChrId);
                m_uiGrid.Reposition();
                StartCoroutine(this.setScrollPosition(viewInfo));
			}
		}
		else
		{
			SetProfile(string.Empty);
		}
    }

    /// <summary>
    /// Waits until the end of the frame so grid positions are settled, then moves the view camera's
    /// x to the panel's x, clamped. Example: cellWidth 200 with 5 panels gives max 200 × 4 − 234 =
    /// 566, so a panel at x 800 scrolls to 566 and one at x 0 scrolls to 234.
    /// </summary>
    IEnumerator setScrollPosition(cChrSelectButtonInfoView viewObj)
    {
        yield return new WaitForEndOfFrame();

        var now = viewObj.transform.localPosition;
        var posx = now.x;

        var viewCam = m_viewCameraObj.transform;
        float min_scroll = 234;
        float max_scroll = m_uiGrid.cellWidth * (m_dicPanels.Count - 1) - min_scroll;

        posx = Mathf.Clamp(posx, min_scroll, max_scroll);
        viewCam.transform.localPosition = new Vector3(posx, viewCam.transform.localPosition.y, viewCam.transform.localPosition.z);
    }

    /// <summary>
    /// Removes the panel objects under the grid, restores the footer lowered at start and hides the
    /// viewer.
    /// </summary>
    public override void ListenSceneEndingWaitMessage(IWaitListener listener)
    {
        base.ListenSceneEndingWaitMessage(listener);

        GameObject offsetObj = FindObj(viewer, "Anchor/Offset");
        cGameObjectUtl.RemoveChildren(offsetObj);

        cScrNavigation.UpFooter();

        viewer.SetActive(false);
    }

    public override void SceneEndNortifyMessage(IWaitListener listener)
    {
        base.SceneEndNortifyMessage(listener);

        // delete uiPanels
        if (m_dicPanels != null)
        {
            // Entries are checked against null so ones already destroyed by the ending step are
            // skipped.
            foreach(var key in m_dicPanels.Keys)
            {
                var uiPanel = m_dicPanels[key];
                if (uiPanel != null)
                {
                    Destroy(uiPanel.gameObject);
                }
            }
            m_dicPanels.Clear();
        }
    }

    /// <summary>
    /// Updates the profile and highlight, stores the selection, shows the change button and plays
    /// the doll's sample voice. An unknown or null panel logs an error and changes nothing.
    /// </summary>
    public void SelectCharacter(int nIdx)
    {
        if (!m_dicPanels.ContainsKey(nIdx))
        {
            //対応する要素が辞書にない
            Debug.LogError("no panel.");
            return;
        }
        cChrSelectButtonInfoView pnl0 = m_dicPanels[nIdx];
        if (pnl0 == null)
        {
            //対応する要素が辞書にない
            Debug.LogError("no select.");
            return;
        }
        SetProfile(pnl0.ChrId);
        SetSelectedIcon(nIdx);
        m_nSelected = nIdx;

        m_objDecide.SetActive(true);

        cDollInfo chInfo = cDollUtl.GetDollInfo(pnl0.ChrId);

        //ボイス試聴
        int voiceID = chInfo.voice;
        SoundController.Instance.SampleVoice(voiceID);
    }
    /// <summary>
    /// Each panel's icon is on exactly when its Index equals nIdx, which also clears the previous
    /// highlight.
    /// </summary>
    private void SetSelectedIcon(int nIdx)
    {
        foreach (KeyValuePair<int, cChrSelectButtonInfoView> pair0 in m_dicPanels)
        {
            cChrSelectButtonInfoView pnl0 = pair0.Value;
            pnl0.SetSelectingIcon(pnl0.Index == nIdx);
        }
    }

    public void CheckChangeDoll()
    {
        if (m_tutorial_select_button)
        {
            return;
        }

        // Ignored while the view camera moved in the last frame, so releasing a drag over the
        // button does not confirm.
        if (m_now_pos != m_prev_pos) {
            return;
        }

        if (m_nSelected < 0)
        {
            Debug.LogError("not selected.");
            return;
        }

        int nIdx = m_nSelected;
        cChrSelectButtonInfoView pnl0 = m_dicPanels.ContainsKey(nIdx) ? m_dicPanels[nIdx] : null;

        // Outside the girl-change tutorial, the first confirmation of a doll whose introduction
        // has not yet been watched does several things. It marks and saves the doll as watched,
        // stores the panel for SceneStartNortifyMessage to reopen the dialog, hides the viewer and
        // plays the scenario, which returns to DollChangeMenu.
        if (!SingletonBehaviour<cTutorial>.Instance.IsGirlChange() &&                   //off tutorial start
            SysDataManager.Get<SystemData.CommData>().tutorial.IsSelfIntroduction(pnl0.Index))  //not wathed self intoroduction event (at first selecting doll)
        {
            SysDataManager.Get<SystemData.CommData>().tutorial.OrSelfIntroduction(pnl0.Index);                  //on wathed self intoroduction event (at first selecting doll)
            SysDataManager.SaveAt<SystemData.CommData>();
            SingletonFactory<cTemporaryStorage>.getInstance().Save(eTemporaryStorage.DOLL_CHANGE_PANEL, pnl0);
            if (viewer != null)
            {
                viewer.SetActive(false);
            }
            SingletonBehaviour<cScenarioManager>.Instance.LoadEventScenario(cScenarioManager.eScenarioEventType.Conditional, GetSelfIntroduceEventId(pnl0.ChrId));
            SingletonBehaviour<cScenarioManager>.Instance.StartEventScenario(cSceneGroup.Group.Doll, "DollChangeMenu", false);
            m_tutorial_select_button = true;
            return;
        }

        OpenConfirmDialog(pnl0);
    }

    /// <summary>
    /// Drops the last two digits of the model id and spreads the rest in steps of 1000. Example:
    /// model 1203 gives 12, so 9000001 + 12000 = 9012001.
    /// </summary>
    private int GetSelfIntroduceEventId(string chrId)
    {
        var modelId = cDollUtl.GetDollModelId(chrId);
        var appearanceId = modelId / 100;
        return 9000001 + (appearanceId * 1000);
    }

    private void OpenConfirmDialog(cChrSelectButtonInfoView pnl0)
    {
        // A non-null result must have at least three entries: index 1 is the main text and index 2
        // the optional text.
        string[] texts = cMenuTextManager.GetManager().GetMenuTexts("StartSelectDollConfirm");
        string strText = string.Empty;
		string strOptional = string.Empty;
		if (texts != null)
		{
			if (texts[1] != null) {
				strText = texts[1];
			}
			if (texts[2] != null) {
				strOptional = texts[2];
			}
			
		}
		cScrDialogYesNo script = cScrCommon.ShowDialogYesNo(strText, strOptional, string.Empty,
		                                                    delegate(){
		         // Yes runs the change coroutine with the listener saved at scene start; the
		         // eye-catch is started here only during the girl-change tutorial.
		         StartCoroutine(this.co_CheckChangeDoll(now_listener, pnl0));

				if(SingletonBehaviour<cTutorial>.Instance.IsGirlChange() && !cScrEyeCatch.IsActiveScene()){
					cScrEyeCatch.StartScene();
				}

				if(viewer != null){
					viewer.SetActive(false);
				}

         },
         null,
         eDialogStackType.Current);
        
		// Cancel outside tutorial sends a back-key message to the doll group; in tutorial it only
		// closes the dialog.
		script.SetCancelButtonCallback(delegate() {
            if (!m_is_tutorial)
            {
                cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Doll, true);
            }
			
		});
        // Holds the back button off while the dialog is open; OnEndScene releases it.
        OnStartScene("DialogYesNo");
    }

	/// <summary>
	/// Works only when the chosen doll differs from the main one or both are null. When both are
	/// null and the account is not fixed, it stores the choice in tutorial data, switches to
	/// FixAccount and exits early. An unowned doll is created by doll number; an owned one is made
	/// current by unique id. Both requests are polled each frame until done.
	/// </summary>
	private IEnumerator co_CheckChangeDoll(IWaitListener listener, cChrSelectButtonInfoView pnl0)
	{
		bool bSucceeded = false;

		/* enter. */
		listener.Enter(this);

		cMenuDollManager dollManager = cMenuDollManager.GetManager();
		cMenuDoll mainDoll = dollManager.GetMainDoll();
		cMenuDoll menuDoll = pnl0 != null ? pnl0.MenuDoll : null;
		uint dollNo = 0;

		// When the chosen doll is already the main one, this block is skipped and only the scene
		// change below runs.
		if (mainDoll != menuDoll || (mainDoll == null && menuDoll == null))
		{
            cUserDataManager user_Manager = cUserDataManager.GetManager();
            if (mainDoll == null && menuDoll == null && !user_Manager.IsFixedAccount())
            {
                SysDataManager.Get<SystemData.CommData>().tutorial.dollName.Val = cDollUtl.GetDollName(pnl0.ChrId);
                SysDataManager.Get<SystemData.CommData>().tutorial.dollID.Val = pnl0.Index.ToString();
                
                cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Home, "FixAccount", false, true);
                cScrDedicatedLoading.StartScene();
                listener.Exit(this);
                yield return null;
                yield break;
            }


			GameObject apiRequest = new GameObject("CurrentDollChange");

            if (menuDoll == null)
            {
                var script = apiRequest.AddComponent<cCreateDollRequest>();
                script.AttachComponent((uint)pnl0.Index);
                script.SucceededCallback = () =>
                {
                    bSucceeded = true;
                    dollNo = (uint)script.ResponseInfo;
                };
                script.ReqStart();

                while (script.IsWaitingRequest())
                {
                    yield return null;
                }
            }
            else
            {
                var script = apiRequest.AddComponent<cCurrentDollChangeRequest>();
                script.AttachComponent((uint)menuDoll.ParamInfo.UniqueId);
                script.SucceededCallback = () =>
                {
                    bSucceeded = true;
                };
                script.ReqStart();
                while (script.IsWaitingRequest())
                {
                    yield return null;
                }
            }

            Destroy(apiRequest);
			apiRequest = null;

			if (bSucceeded) {
                if (menuDoll == null)
                {
                    // The doll number returned by the create request becomes a menu doll, which
                    // becomes the main doll; a null result or missing parameters throw.
                    var doll = dollManager.CreateMenuDollInfo(dollNo);
                    if(doll != null && doll.ParamInfo != null)
                    {
                        dollManager.ChangeMainMenuDoll(doll);
                    }
                    else
                    {
                        throw new Exception("doll is nu");
                    }

                    listener.Exit(this);
                    yield return null;
                }
                else
                {
                    // Finds the header for the user's main doll number to get its model id, whose
                    // voice bundle is downloaded before the switch.
                    uint nUniqId = cUserDataManager.GetManager().GetMainDollNo();
                    int nDollId = 0;
                    var headerList = cUserDataManager.GetManager().GetDollList();
                    foreach (var header in headerList)
                    {
                        if (nUniqId != header.dollNo)
                        {
                            continue;
                        }
                        string strDollSvrId = header.dollId;

                        // dollId ===> DollInfoID ===> GetDollModelID
                        cCharacterData cd0 = cDollUtl.GetCharaDataFromCache(strDollSvrId);
                        nDollId = cd0.ModelId;
                        break;
                    }

                    if (nDollId != 0)
                    {
                        cDollInfo di0 = cCharacter.LoadDollInfo(nDollId);
                        int nVoiceId = di0.voice;
                        bool bLoaded = false;
                        string strBundle = cFilename.VoiceSet(nVoiceId);
                        string[] strKeys = new string[] { strBundle };
                        AssetBundleDLFromXML.LoadFromKeys(
                            strKeys,
                            () =>
                            {
                                bLoaded = true;
                            },
                            false);

                        // Polls until the download callback fires; there is no timeout, so the
                        // coroutine waits as long as the download takes.
                        while (!bLoaded)
                        {
                            yield return null;
                        }
                    }
                    else
                    {
                        Debug.LogError("no main-doll.");
                    }

                    dollManager.ChangeMainMenuDoll(menuDoll);
                }
                

                // transite date-change command.
                var tmp = SingletonFactory<cTemporaryStorage>.getInstance();
                if (tmp != null)
                {
                    // Leaves a doll-change marker in temporary storage for the following scene to
                    // read.
                    tmp.Save(eTemporaryStorage.DATE_CHANGE, (int)eSpecialDateChange.DOLL_CHANGE);
                }
            }
            else
            {
                Debug.LogError("changeing doll process is failed");
            }
		}
		
        // A newly created doll during the helper-select sequence continues that sequence; every
        // other case returns to the Home menu.
        if (menuDoll == null &&
            SingletonBehaviour<cSequenceManager>.Instance.CheckDollSequence(EvviNix.Game.Const.eDollSequenceType.HELPER_SELECT))
        {
            SingletonBehaviour<cSequenceManager>.Instance.StartAction(0.0f);
        }
        else
        {
            cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Home, "Menu", false, true);
        }
        listener.Exit(this);
        yield return null;
    }

    /// <summary>
    /// strChrId = "" -> hide the profile window
    /// </summary>
    /// <param name="strChrId"></param>
    private void SetProfile(string strChrId)
    {
        // An empty id hides the bottom anchor. Otherwise the Chr01 profile is filled from cached
        // character data, and if that component is missing the method returns without changing the
        // anchor's visibility.
        GameObject alertMessageObj = FindObj("Anchor(bottom)");
        if (alertMessageObj == null)
        {
            //受け皿がない
            Debug.LogError("no profile-window.");
            return;
        }

        if (strChrId == string.Empty)
        {
            alertMessageObj.SetActive(false);
        }
        else
        {
            string profilePath = "Anchor(bottom)/bottom_slide/Sprite(cmn_bg09)/Profile/Chr01";
            GameObject profileObj = FindObj(profilePath);
            cCharacterData cd0 = cDollUtl.GetCharaDataFromCache(strChrId);
            cChrProfileDataInfoView comp = profileObj.GetComponent<cChrProfileDataInfoView>();
            if(comp == null)
            {
                return;
            }
            comp.SetInfo(cd0);
            alertMessageObj.SetActive(true);
        }
    }

    /// <summary>
    /// 選択中のキャラのボイスを再生する
    /// </summary>
    private void evSampleVoice()
    {
        // With no selection (-1) there is no key, so nothing plays.
        if (!m_dicPanels.ContainsKey(m_nSelected))
        {
            return;
        }

        // 選択中のキャラの情報取得
        cChrSelectButtonInfoView chrSelView = m_dicPanels[m_nSelected];
        cDollInfo chInfo = cDollUtl.GetDollInfo(chrSelView.ChrId);

        int voiceID = chInfo.voice;
        SoundController.Instance.SampleVoice(voiceID);
    }
	
	/// <summary>
	/// Holds the back button off while a sub-scene such as the yes/no dialog is open.
	/// </summary>
	protected override void OnStartScene(object parameter) 
	{ 
        cScrBackButton backButton = GetComponent<cScrBackButton>();
		if (backButton != null) backButton.BackOff = true;
    }
	
	protected override void OnEndScene(object parameter) 
	{ 
        // The parameter must be a string or null; the back button is released only when no next
        // scene is named.
        string nextScene = (string)parameter;

        cScrBackButton backButton = GetComponent<cScrBackButton>();
		if (backButton != null && string.IsNullOrEmpty(nextScene)) backButton.BackOff = false;
    }
}
