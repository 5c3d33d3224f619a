/*
 * Shows a detail panel for a dress part or a material as an overlay on the current UI. SetPanel
 * finds the four window and panel pairs under the dressup03 root and moves the alpha backdrop
 * under /UI_2D. It clears layer 13 from the UI camera's event mask, shows the one pair for the
 * item type and fills it. It then adds two cameras copied from the UI camera: one draws layer 17
 * at depth 10, the other layer 15 at depth 2. On the next frame, Update moves the center anchor
 * into layer 17. Decide ends the scene and undoes every change.
 */
using UnityEngine;
using Common.Game;
using Common.Game.Const;


public class cScrDressDetail : cScene
{

    /// <summary>
    /// Paths are relative to mRootObjectName, and each window's OK button calls Decide.
    /// </summary>
    private cScene.cButtonEvent[] mDressDetailButtonList = new cScene.cButtonEvent[]{
        new cScene.cButtonEvent("cmn_window01/cmn_button07(ok)", "Decide"),
        new cScene.cButtonEvent("cmn_window02/cmn_button07(ok)", "Decide"),
        new cScene.cButtonEvent("cmn_window03/cmn_button07(ok)", "Decide"),
        new cScene.cButtonEvent("cmn_window03/cmn_button07(ok)", "Decide"),
    };

    /// <summary>
    /// SetupPanel maps these values to an index into the panel arrays: Dress 0, Hairs 1, Material
    /// 2, Chip 3.
    /// </summary>
    private enum eDetailType
    {
        Dress   = 1,
        Hairs   = 2,
        Material     = 3,    // 昇格素材
        Chip = 4,    // パーツ強化素材
    }

    private const string mEventSkillWindowPath = "cmn_window01/comdress_panelDetail/Sprite (cmn_textbutton06)/Event";
    private string mRootObjectName = "Doll/dressup03/Anchor(center)/center_scale/";
    private eDetailType m_type;

    private cCharacter m_doll;
    private Vector3 c_base0 = new Vector3(0, 50000, 0);
    private int c_layer = 12;

    private Camera m_camera2;
    private Camera m_camera3;
    private GameObject m_alpha;

    /// <summary>
    /// Frame counter for Update; Create2dCamera resets it to 0, so the layer change in Update
    /// happens on the next frame.
    /// </summary>
    private int m_time;

    private GameObject[]    m_panel_window;
    private GameObject[]    m_detail_panel;

    private GameObject      m_curr_window;
    private GameObject      m_curr_panel;

    private void InitOnce()
    {
        GameObject obj = null;

        InitRoot("Doll/dressup03");
        InitPanelRef();

        GameObject uirootone = GameObject.Find("/UI_2D");
        obj = FindObj("Anchor(center)/alpha");
        // The backdrop moves under /UI_2D with reset rotation and scale, and goes to layer 15, the
        // layer the background camera draws.
        obj.transform.parent = uirootone.transform;
        obj.transform.localRotation = Quaternion.identity;
        obj.transform.localScale = Vector3.one;
        cUtl.SetLayerRec(obj, 15);
        m_alpha = obj;
    }

    private void InitPanelRef()
    {
        int i = 0;
        string work;
        GameObject obj = null;

        // Index i of both arrays holds the window and its detail panel for eDetailType value i+1;
        // indexes 2 and 3 share the cmn_window03 window.
        m_panel_window = new GameObject[4];
        m_detail_panel = new GameObject[4];

        string[] win0 = new string[] {
            "cmn_window01", "cmn_window02", "cmn_window03", "cmn_window03",
            };
        string[] des0 = new string[] {
            "DressInfoButtonDetail",
            "hair_panelDetail",
            "material_panelDetail",
            "chip_panelDetail",
            };

        for (i=0; i < 4; i++) {
            work = mRootObjectName + win0[i];
            obj = FindUIObject(work);
            m_panel_window[i] = obj;

            work = work + "/" + des0[i];
            obj = FindUIObject(work);
            m_detail_panel[i] = obj;
        }
    }

    private void SetupPanel(eDetailType type0)
    {
        int i;

        // Every pair is hidden first, so only the chosen window and panel end up active.
        for (i=0; i < 4; i++) {

            if (m_panel_window[i] != null) {
                m_panel_window[i].SetActive(false);
            }
            if (m_detail_panel[i] != null) {
                m_detail_panel[i].SetActive(false);
            }
        }

        int nPIdx = 0;
        // A value outside the enum leaves index 0, the dress panel.
        switch(type0) {
        case eDetailType.Dress:   nPIdx = 0; break;
        case eDetailType.Hairs:   nPIdx = 1; break;
        case eDetailType.Material:     nPIdx = 2; break;
        case eDetailType.Chip: nPIdx = 3; break;
        }

        m_curr_window = m_panel_window[nPIdx];
        m_curr_panel = m_detail_panel[nPIdx];

        if (m_curr_window != null) {
            m_curr_window.SetActive(true);
        }
        if (m_curr_panel != null) {
            m_curr_panel.SetActive(true);
        }
    }

    private void SetUiEventLayer()
    {
        GameObject go = GameObject.Find("/UI_2D/Camera");
        UICamera cam = go.GetComponent<UICamera>();
        int ui_layer_mask = cam.eventReceiverMask.value;
        // Clears bit 13 (value 8192) of the event mask, so the main UI camera no longer sends
        // events to layer 13; RevertUiEventLayer sets the same bit back.
        ui_layer_mask &= ~(1 << 13);
        cam.eventReceiverMask.value = ui_layer_mask;
    }

    private void RevertUiEventLayer()
    {
        GameObject go = GameObject.Find("/UI_2D/Camera");
        UICamera cam = go.GetComponent<UICamera>();
        int ui_layer_mask = cam.eventReceiverMask.value;
        ui_layer_mask |= (1 << 13);
        cam.eventReceiverMask.value = ui_layer_mask;
    }

    private void Create2dCamera()
    {
        GameObject uirootone = GameObject.Find("/UI_2D");
        GameObject obj = GameObject.Find("/UI_2D/Camera");
        Camera cam = obj.GetComponent<Camera>();

        GameObject ga = new GameObject("detail_2d_camera");
        cGameObjectUtl.SetParent(ga, uirootone, false);
        Camera newCam = ga.AddComponent<Camera>();
        newCam.CopyFrom(cam);
        // The new camera draws only layer 17, and its UICamera also takes events on layer 17, so
        // the detail panel can be clicked; depth 10 draws it after the background camera at depth
        // 2.
        newCam.cullingMask = 131072; // dressup03 layer:17 = shift(1,17)
        newCam.depth = 10;
        m_camera2 = newCam;
        UICamera newui = ga.AddComponent<UICamera>();
        newui.eventReceiverMask.value |= 131072;


        GameObject ga2 = new GameObject("detail_2d_bg_camera");
        cGameObjectUtl.SetParent(ga2, uirootone, false);
        Camera newCam2 = ga2.AddComponent<Camera>();
        newCam2.CopyFrom(cam);
        newCam2.cullingMask = 32768; // dressup03_bg layer:15 = shift(1,15)
        newCam2.depth = 2;
        m_camera3 = newCam2;

        m_time = 0;
    }
    private new void Update()
    {
        SceneUpdate();
        m_time++;
        // True only on the first frame after m_time is reset: the center anchor and its children
        // move to layer 17, the only layer the detail camera draws.
        if (m_time == 1) {
            GameObject go = FindUIObject("Doll/dressup03/Anchor(center)");
            cUtl.SetLayerRec(go, 17);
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

		GameObject ga = null;
        foreach(var item in mDressDetailButtonList)
        {
			ga = FindUIObject(mRootObjectName + item.buttonName);
			cButtonUtl.AddButtonEvent(ga, this,item.methodName);
        }
	}	/// <summary>初期表示</summary>
	/// <summary>
	/// Dress parts always use the Dress panel, which the cDressDetailScrView on the root fills
	/// rather than replacing it.
	/// </summary>
	public void SetPanel(cPartsInfo info)
    {
        InitOnce();
        if (m_alpha != null)
        { m_alpha.SetActive(true); }
        else { Debug.LogError("no alpha-pointer"); }
        SetUiEventLayer();

        m_type = eDetailType.Dress;
        SetupPanel(m_type);

        InitRoot("Doll/dressup03");
        GameObject root = m_root;
        cDressDetailScrView scr = cGameObjectUtl.Component<cDressDetailScrView>(root);
        if (scr != null) {
            scr.SetInfo(info);
        }

        Create2dCamera();

    }
    public void SetPanel(cMaterialInfo info)
    {
        InitOnce();
        if (m_alpha != null)
        { m_alpha.SetActive(true); }
        else { Debug.LogError("no alpha-pointer"); }
        SetUiEventLayer();

        // DKEY, DEXP and DPRM use the Material panel and PPRM uses the Chip panel; any other kind
        // keeps the earlier m_type, which on a new instance is 0, matches no case in SetupPanel
        // and so gives index 0.
        switch(info.MatType) {
        case EvviNix.Game.Const.eMaterialAbsorbedType.DKEY:
            m_type = eDetailType.Material;
            break;
        case EvviNix.Game.Const.eMaterialAbsorbedType.DEXP:
            m_type = eDetailType.Material;
            break;
        case EvviNix.Game.Const.eMaterialAbsorbedType.DPRM:
            m_type = eDetailType.Material;
            break;
        case EvviNix.Game.Const.eMaterialAbsorbedType.PPRM:
            m_type = eDetailType.Chip;
            break;
        }
        SetupPanel(m_type);

        GameObject panel = GetPanelObject();
        // If the panel or the new panel is missing, the method returns before Create2dCamera, so
        // no extra cameras are made.
        if (panel == null)
        { return; }

        GameObject newObj = cInfoViewPanelCreator.GetCreator().CreateDetailPanel(info);
        if (newObj == null) { return; }

        // The created panel takes the place of the template panel under the same parent transform.
        cGameObjectUtl.ReplaceObject(panel.transform, newObj.transform);

        Create2dCamera();

    }
    private GameObject GetPanelObject()
    {
        return m_curr_panel;
    }

    private void LoadModel(cPartsInfo info)
    {
        // Builds a character from a fixed doll number and the item's parts, then places it at
        // c_base0 with rotation and scale reset, on layer c_layer.
        int nDollNo = 10001;
        uint nItemNo = info.ItemNo;
        cAppear appear = new cAppear();
        appear.m_doll = nDollNo;
        appear.SetParts(nItemNo);

        m_doll = cCharacter.Create(appear, 1);
        m_doll.transform.position = c_base0;
        m_doll.transform.rotation = Quaternion.identity;
        m_doll.transform.localScale = Vector3.one;

        cUtl.SetLayerRec(m_doll.gameObject, c_layer);
    }
    void Decide()
    {
        // Ends this scene through its OnEndScene callback and sends back-key messages to the
        // Mission and Common groups before the overlay objects are removed.
        cSceneLoader.GetMan().EndScene(
                          cSceneGroup.Group.Doll
                        , "DressDetail"
                        , "OnEndScene", string.Empty, false
        );
        cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Mission, true, string.Empty);
        cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Common, true, string.Empty);

        // Each destroyed object's field is set to null, so a second call skips the destroys; the
        // event mask bit is restored whatever happens to the cameras.
        if (m_camera2 != null)
        {
            GameObject.Destroy(m_camera2.gameObject);
            m_camera2 = null;
        }
        if (m_camera3 != null)
        {
            GameObject.Destroy(m_camera3.gameObject);
            m_camera3 = null;
        }

        RevertUiEventLayer();
        if (m_alpha != null)
        { GameObject.Destroy(m_alpha); m_alpha = null; }

        if (m_root != null)
        { GameObject.Destroy(m_root); m_root = null; }




    }

    // Androidの「戻る」ボタンイベントを受けたらコールされる
    protected override void OnBackButton()
    {
        // The back button does nothing unless the scene is in its main state and no TweenScale
        // under the root is running, so a panel that is still scaling cannot be closed.
        if (m_state == cScene.eState.Main) {
            if (m_root != null) {
                TweenScale[] ts_array = m_root.GetComponentsInChildren<TweenScale>();
                if (ts_array != null) {
                    // アニメーション中なら無効。
                    foreach (TweenScale ts0 in ts_array) {
                        if (ts0.enabled) {
                            return;
                        }
                    }
                }
                SendMessage("Decide");
            }
        }
    }

}
