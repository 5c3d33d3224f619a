/*
 * Runs the dress enhancement screen, where one base dress and one chip material are picked and
 * then combined. The chosen slot numbers are kept in temporary storage while the user moves
 * between the selection scenes. On start, Init reads them, adjusts them by the scene the user came
 * from, and swaps the placeholder buttons for item buttons. On the first Update frame the execute
 * button is enabled only when both slots are set and the crystal cost is affordable. Decide opens
 * a confirmation dialog, and its callback starts a coroutine that sends the request and opens the
 * result scene on success.
 */
using UnityEngine;
using Common.Game.Const;
using Common.Game;

public class cScrDressEnhanceMain : cScene
{
    #region const
    /// <summary>
    /// The two DE_ keys hold slot numbers kept by this screen; the other two hold the info objects
    /// read when returning from the select scenes.
    /// </summary>
    public const string cDressSlotKey = "DE_SelectedDress";
    private const string cMaterialSlotKey = "DE_SelectedMaterial";
    private const string cSelectedDressKey = "SelectDressItem";
    private const string cSelectedMaterialKey = "SelectMaterialItem";

    // object/buttons
    private const string mRootObjectName = "Doll/absorption01/Anchor(center)/right_slide/";
    private const string mBaseDressObjectName = "Sprite (cmn_bg07)01/select_panel02";
    private const string mBaseDressButtonName = "Sprite (cmn_bg07)01/select_panel02/Sprite (cmn_textbutton01)";
    private const string mMaterialObjectName = "Sprite (cmn_bg07)02/select_panel02";
    private const string mMaterialButtonName = "Sprite (cmn_bg07)02/select_panel02/Sprite (cmn_textbutton01)";

    //  実行ボタン
    private const string mExecuteBtnObjName = "bottom_sprite/cmn_button08(absorption)";

    // statuses
    private const string mExpObjectName = "bottom_sprite/pos_sale02/cmn_font(exp)";
    private const string mCrystalObjectName = "bottom_sprite/pos_jem02/cmn_font(crystal)";
    private const string mSubTitleObjectName = "Sprite (cmn_bg07)02/cmn_font(subtitle)";

    #endregion >> const
    
    #region member var(s)
    /// <summary>
    /// Paths are relative to mRootObjectName; they are registered in SceneStartNortifyMessage after
    /// Init.
    /// </summary>
    public cScene.cButtonEvent[] mMaterialAbsorptionButtonList;

    //-----------------------------------------

    private int m_time;

    // 強化 素材 x 0or1
    private uint m_nDressSlot;
    private uint m_nMaterialSlot;

    // ドレスと素材のくっつけるボタン
    private GameObject m_btnNoDress;
    private GameObject m_btnSelectedDress;
    private GameObject m_btnNoMaterial;
    private GameObject m_btnSelectedMat;

#endregion >> member var(s)

#region method(s)
    public cScrDressEnhanceMain()
    {
    }

    public override void SceneStartNortifyMessage(IWaitListener listener)
    {
        base.SceneStartNortifyMessage(listener);
        Init();
        foreach (var item in mMaterialAbsorptionButtonList)
        {
            cButtonUtl.AddButtonEvent(mRootObjectName + item.buttonName, this, item.methodName);
        }
    }
    public override void ListenSceneEndingWaitMessage(IWaitListener listener)
    {
        base.ListenSceneEndingWaitMessage(listener);
        Debug.Log("ListenSceneEndingWaitMessage - DressEnhanceMain");
    }

    public override void ListenSceneShutdownWaitMessage(IWaitListener listener)
    {
        base.ListenSceneShutdownWaitMessage(listener);
        Debug.Log("ListenSceneShutdownWaitMessage - DressEnhanceMain");

        // 戻る系でシーン移動
        cSceneLoader.SceneChangeContext cont = cSceneLoader.GetContext();
        // Storage is cleared only when the context's current scene is DressMenu; for any other
        // scene the stored selection is kept.
        if (cont.sceneCurrent == "DressMenu")
        {
            cTemporaryStorage storage = cTemporaryStorage.getInstance();
            storage.Remove(cDressSlotKey);
            storage.Remove(cMaterialSlotKey);
            storage.Remove(cSelectedDressKey);
            storage.Remove(cSelectedMaterialKey);
        }
    }

    public override void SceneEndNortifyMessage(IWaitListener listener)
    {
        base.SceneEndNortifyMessage(listener);
        Debug.Log("SceneEndNortifyMessage - DressEnhanceMain");
    }

    private void Init()
    {
        m_time = 0;
        InitOnce();
        InitSelectedItem();
        InitDressButton();
        InitMaterialButton();
    }

    private void InitOnce()
    {
        // Each lookup runs only while its field is null, so later calls reuse the placeholders;
        // both label texts are set on every call.
        if (m_btnNoMaterial == null)
        {
            m_btnNoMaterial = FindUIObject(mRootObjectName + mMaterialButtonName);
            m_btnSelectedMat = m_btnNoMaterial;
        }
        if (m_btnNoDress == null)
        {
            m_btnNoDress = FindUIObject(mRootObjectName + mBaseDressButtonName);
            m_btnSelectedDress = m_btnNoDress;
        }
        UILabel lbl = m_btnNoMaterial.GetComponentInChildren<UILabel>();
        if (lbl != null)
        {
            lbl.text = "チップを選択";
        }
        lbl = FindUILabel(mRootObjectName + mSubTitleObjectName);
        if (lbl != null)
        {
            lbl.text = "強化チップ";
        }
    }

    private void InitSelectedItem()
    {
        System.Object obj = null;
        cPartsInfo parts = null;
        cMaterialInfo mat = null;
        cTemporaryStorage tmpStr = cTemporaryStorage.getInstance();

        cSceneLoader.SceneChangeContext cont = cSceneLoader.GetContext();
        // This only logs; the method still reads storage.
        if (cont.sceneFromGroup != cSceneGroup.Group.Doll)
        {
            Debug.LogError("------ not from Doll-group. " + cont.sceneFromGroup);
        }

        // 強化 素材のスロット番号
        obj = tmpStr.Load(cDressSlotKey);
        // A missing key gives slot 0; a present value is unboxed as uint.
        m_nDressSlot = (obj == null) ? 0 : (uint)obj;
        obj = tmpStr.Load(cMaterialSlotKey);
        m_nMaterialSlot = (obj == null) ? 0 : (uint)obj;

        // 前のシーン環境によって、セーブ値を調整
        switch (cont.sceneFrom)
        {
            case "DressMenu":
                break;

            case "DressEnhanceSelectDress":
                obj = tmpStr.Load(cSelectedDressKey);
                if (obj != null)
                {
                    parts = (cPartsInfo)obj;
                    m_nDressSlot = parts.SlotNo;
                    tmpStr.Save(cDressSlotKey, m_nDressSlot);
                }
                break;

            case "DressEnhanceSelectMaterial":
                obj = tmpStr.Load(cSelectedMaterialKey);
                if (obj != null)
                {
                    mat = (cMaterialInfo)obj;
                    m_nMaterialSlot = mat.SlotNo;
                    tmpStr.Save(cMaterialSlotKey, m_nMaterialSlot);
                }
                break;

            // After an enhancement the used material is cleared, and the dress is cleared too if
            // CanAddMaterial returns false for it.
            case "DressEnhanceResult":
                tmpStr.Remove(cMaterialSlotKey);
                tmpStr.Remove(cSelectedMaterialKey);
                m_nMaterialSlot = 0;
                parts = cPartsInfo.Create(m_nDressSlot);
                if (!parts.CanAddMaterial())
                {
                    tmpStr.Remove(cDressSlotKey);
                    tmpStr.Remove(cSelectedDressKey);
                    m_nDressSlot = 0;
                }
                break;
            // Any other source scene clears all four keys and starts with nothing selected.
            default:
                tmpStr.Remove(cSelectedDressKey);
                tmpStr.Remove(cSelectedMaterialKey);
                tmpStr.Remove(cDressSlotKey);
                tmpStr.Remove(cMaterialSlotKey);
                m_nDressSlot = 0;
                m_nMaterialSlot = 0;
                break;
        }
    }

    private void InitDressButton()
    {
        // With slot 0 the placeholder itself is passed in; it is already the shown button, so the
        // exchange is skipped and only the click handler is added.
        if (m_nDressSlot > 0)
        {
            cPartsInfo info = cPartsInfo.Create(m_nDressSlot);
            ReplaceBaseButtonObject(info);
        } else {
            ReplaceBaseButtonObject(m_btnNoDress);
        }
    }
    private void InitMaterialButton()
    {
        if (m_nMaterialSlot > 0)
        {
            cMaterialInfo info = cMaterialInfo.Create(m_nMaterialSlot);
            ReplaceMaterialButtonObject(info);
        } else {
            ReplaceMaterialButtonObject(m_btnNoMaterial);
        }
    }

    private void InitExecuteButton()
    {
        int exp = 0;
        cUserDataManager userMan = null;
        // Enabled needs both slots set; a chosen material whose DressEnhanceCost fails
        // CheckEnoughCrystal turns it off again.
        bool bEnabled = (m_nDressSlot > 0 && m_nMaterialSlot != 0);

        cMaterialInfo info1 = null;

        GameObject goAbs = FindUIObject(mRootObjectName + mExecuteBtnObjName);
        UIButton uiBtn = goAbs.GetComponent<UIButton>();

        userMan = cUserDataManager.GetManager();
        if (m_nMaterialSlot > 0) {
            info1 = cMaterialInfo.Create(m_nMaterialSlot);
            exp = info1.DressEnhanceCost();
            if (!userMan.CheckEnoughCrystal(exp)) {
                bEnabled = false;
            }
        }
        // With no material chosen, exp stays 0, so the price label shows the price for 0.
        UILabel price = FindUILabel(mRootObjectName + mCrystalObjectName);
        price.text = cStringUtl.Price(exp);

        if (uiBtn != null) {
            uiBtn.isEnabled = bEnabled;
        }
    }

    /// <summary>
    /// change BaseDress-Button to [parts-infomation] button.
    /// </summary>
    private void ReplaceBaseButtonObject(cPartsInfo info)
    {
        if (info == null) { return; }
        cInfoViewButtonCreator creator = cInfoViewButtonCreator.GetCreator();
        GameObject newObj = creator.CreateButton(info);
        ReplaceBaseButtonObject(newObj);
    }
    private void ReplaceBaseButtonObject(GameObject newObj)
    {
        if (newObj == null) { return; }
        ExchangeDressItem(newObj);
        cButtonUtl.AddButtonEvent(newObj, this, "OpenDressSelect");
    }

    /// <summary>
    /// change Material-Button to [parts-enhance] button.
    /// </summary>
    private void ReplaceMaterialButtonObject(cMaterialInfo info)
    {
        if (info == null)
        { return; }
        cInfoViewButtonCreator creator = cInfoViewButtonCreator.GetCreator();
        GameObject newObj = creator.CreateButton(info);
        ReplaceMaterialButtonObject(newObj);
    }
    private void ReplaceMaterialButtonObject(GameObject newObj)
    {
        if (newObj == null) { return; }
        ExchangeMaterialItem(newObj);
        cButtonUtl.AddButtonEvent(newObj, this, "OpenMaterialSelect");
	}

    /// <summary>
    /// This opens the confirmation dialog; the request is sent from its callback.
    /// </summary>
    private void Decide()
    {
        OpenConfirm();
    }

    private void OpenDressSelect()
    {
        cSceneLoader.GetMan().ChangeScene(
                            cSceneGroup.Group.Doll
                            , "DressEnhanceSelectDress", false, true);
    }

    private void OpenMaterialSelect()
    {
        cSceneLoader.GetMan().ChangeScene(
                            cSceneGroup.Group.Doll
                            , "DressEnhanceSelectMaterial", false, true);
    }

    private void ConnectButton(GameObject old0, GameObject new0)
    {
        // The new button takes the placeholder's parent and sits at its local origin with identity
        // rotation and unit scale.
        new0.transform.parent = old0.transform.parent;
        new0.transform.localPosition = Vector3.zero;
        new0.transform.localRotation = Quaternion.identity;
        new0.transform.localScale = Vector3.one;
    }

    private void RemoveDressButton(GameObject btn0)
    {
        // The placeholder is only hidden, so it can be shown again; any other button is destroyed.
        if (btn0 == m_btnNoDress)
        {
            btn0.SetActive(false);
        } else {
            GameObject.Destroy(btn0);
        }
    }
    private void ExchangeDressItem(GameObject newBtn)
    {
        // Passing the button that is already shown returns early, so a placeholder that stays
        // selected is not hidden.
        if (m_btnSelectedDress == newBtn) { return; }
        GameObject temp = m_btnSelectedDress;
        ConnectButton(m_btnNoDress, newBtn);
        RemoveDressButton(temp);
        m_btnSelectedDress = newBtn;
        newBtn.SetActive(true);

    }

    private void RemoveMatButton(GameObject btn0)
    {
        if (btn0 == m_btnNoMaterial)
        {
            btn0.SetActive(false);
        } else {
            GameObject.Destroy(btn0);
        }
    }
    private void ExchangeMaterialItem(GameObject newBtn)
    {
        if (m_btnSelectedMat == newBtn) { return; }
        GameObject temp = m_btnSelectedMat;

        ConnectButton(m_btnNoMaterial, newBtn);
        RemoveMatButton(temp);
        m_btnSelectedMat = newBtn;
        newBtn.SetActive(true);

    }

    /// <summary>
    /// 確認ダイアログ表示
    /// </summary>
    private void OpenConfirm()
    {
        string title = "ドレス強化";

        string msg = "一度付けると外せませんが、\nよろしいですか？";

        // callbackConfirm is passed as the callback that starts the request coroutine.
        cScrCommon.ShowDialogYesNo(title, msg, string.Empty, callbackConfirm, null, 13);
    }

    private void callbackConfirm()
    {
        StartCoroutine("co_PartsAbsorption");
    }

    private System.Collections.IEnumerator co_PartsAbsorption()
    {
        // The request component sits on a temporary GameObject and is polled once per frame until
        // it stops waiting; the object is destroyed after both success and failure.
        GameObject one = new GameObject("DressEnhance");
        cPartsAbsorptionRequest script = one.AddComponent<cPartsAbsorptionRequest>();
        script.AttachComponent(m_nDressSlot, m_nMaterialSlot);
        script.ReqStart();

        while (script.IsWaitingRequest())
        {
            yield return null;
        }
        // On failure only an error is logged and the screen stays as it is.
        if (script.IsSucceeded())
        {

            // change scene
            cSceneLoader.GetMan().ChangeScene(
                                cSceneGroup.Group.Doll
                                , "DressEnhanceResult", false, true);
        } else { Debug.LogError("----------------------------------------------------- DressEnhance:failed"); }

        GameObject.Destroy(one);
        one = null;
    }
#endregion >> method(s)

#region monobehaviour override(s)
    // Use this for initialization
    public void Start() {
    }

    /// <summary>
    /// InitExecuteButton runs once, on the frame m_time first reaches 1, so it runs after the
    /// buttons from Init are in place.
    /// </summary>
    public void Update() {
        m_time++;
        if (m_time == 1) {
            InitExecuteButton();
        }
    }
#endregion >> monobehaviour override(s)
}
