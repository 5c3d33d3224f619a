/*
 * Shows the outcome of a dress enhancement. On scene start, Init reads the chosen dress slot and
 * the dress info saved before enhancement from cTemporaryStorage. It then rebuilds the info for
 * that slot, writes the old and new stats into the preValue and currentValue labels, and swaps the
 * dress icon. After Init, the buttons in mMaterialAbsorptionButtonList are bound under
 * mRootObjectName and a sound plays. Decide leaves for DressEnhanceMain.
 */
using UnityEngine;

public class cScrDressEnhanceResult : cScene
{

    /// <summary>
    /// Each entry's buttonName is appended to mRootObjectName to find the button, and its
    /// methodName names the handler on this scene.
    /// </summary>
    public cButtonEvent[] mMaterialAbsorptionButtonList = null;

    /// <summary>
    /// Prefix for every UI lookup in this scene; the other path fields are joined onto it.
    /// </summary>
    private string mRootObjectName = "Doll/absorption04/Anchor(center)/resultWindow/";

    // ステータスパスの補完用パス
    private string c_strObjPathParams = "Sprite(cmn_bg07)/font(variables)/";

    // 素材でステータスアップのオブジェクトパス
    private string c_strObjPathPre = "preValue/";

    // 現在のステータスのオブジェクトパス
    private string c_strObjPathCurr = "currentValue/";

    // パラメータ文字列のパス
    private string[] c_strObjPathValueStr = { "03_POW/font(POW)", "04_SPD/font(SPD)", "05_TEC/font(TEC)", "06_CUT/font(CUT)" };

    // ベースのオブジェクトパス
    private string mBaseDressObjectName = "Sprite(cmn_bg07)/comdress_panel";

    // 選択したドレスのスロット番号
    private uint m_nDressSlot = 0;

    // 変更前のドレス情報
    private cPartsInfo m_oldState = null;

    // 変更後のドレス情報
    private cPartsInfo m_newState = null;

    public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
    {
        Debug.Log("ListenSceneBootPhaseWaitMessage - MaterialAbsorptionResult");
    }


    public override void ListenSceneStartingWaitMessage(IWaitListener listener)
    {
        Debug.Log("ListenSceneStartingWaitMessage - MaterialAbsorptionResult");
    }


    public override void SceneStartNortifyMessage(IWaitListener listener)
    {
        base.SceneStartNortifyMessage(listener);

        // シーンデータ読み込み処理
        Init();


        //ボタンイベントを追加
        foreach (var buttonInfo in mMaterialAbsorptionButtonList)
        {
            cButtonUtl.AddButtonEvent(mRootObjectName + buttonInfo.buttonName, this, buttonInfo.methodName);
        }

        SoundController.Instance.PlaySfx(SoundController.SfxSituation.BraveCharge, false);
    }



    public override void ListenSceneEndingWaitMessage(IWaitListener listener)
    {
        Debug.Log("ListenSceneBootPhaseWaitMessage - MaterialAbsorptionResult");
    }


    public override void ListenSceneShutdownWaitMessage(IWaitListener listener)
    {
        Debug.Log("ListenSceneShutdownWaitMessage - MaterialAbsorptionResult");
    }


    public override void SceneEndNortifyMessage(IWaitListener listener)
    {
        Debug.Log("SceneEndNortifyMessage - MaterialAbsorptionResult");
    }


    //初期化
    private void Init()
    {
        object ret = null;
        cPartsInfo InfoParts = null;

        //ストレージからドレス情報を読み込む
        cTemporaryStorage tempStrage = SingletonFactory<cTemporaryStorage>.getInstance(false);
        ret = tempStrage.Load("DE_SelectedDress");
        // A missing key gives slot 0; a stored value must be a boxed uint, since unboxing any
        // other type throws InvalidCastException.
        m_nDressSlot = (ret != null ? (uint)ret : 0);

        // 情報を作り直す
        InfoParts = cPartsInfo.Create(m_nDressSlot);
        m_newState = InfoParts;
        // ドレス情報を作り直す
        cMenuDollManager.GetManager().ReCreatePartsInfo(m_nDressSlot);
        // Stats are computed on the freshly created info, so SetResultParams reads current values
        // from m_newState.Param.
        m_newState.CalcParam();

        ret = tempStrage.Load("SelectDressItem");
        if (ret != null)
        {
            InfoParts = (cPartsInfo)ret;
            m_oldState = InfoParts;
        }
        else
        {
            // Without the saved pre-enhancement info, the labels and icon keep their prefab
            // contents. The button binding and sound in SceneStartNortifyMessage still run because
            // they come after Init.
            return;
        }

        // 現在のドレスの状態を元に差分を計算
        SetResultParams();

        // ドレス画像を変更
        ReplaceBaseButtonObject(m_newState);
    }


    // ドレスアイコンを更新
    private void ReplaceBaseButtonObject(cPartsInfo info)
    {
        // nullチェック
        if (info == null) { return; }

        cInfoViewButtonCreator creator = cInfoViewButtonCreator.GetCreator();
        // Builds a fresh icon GameObject from the info, which the GameObject overload then puts in
        // place.
        GameObject newObj = creator.CreateButton(info, null);

        ReplaceBaseButtonObject(newObj);
    }

    void ReplaceBaseButtonObject(GameObject newObj)
    {
        if (newObj == null) { return; }

        GameObject statusUi = FindUIObject(mRootObjectName + mBaseDressObjectName);
        // The panel's first child is taken as the icon being shown, so the panel needs at least
        // one child.
        Transform current = statusUi.transform.GetChild(0);

        // 新しい画像で置き換える
        cGameObjectUtl.ReplaceObject(current, newObj.transform);
    }


    private void Decide()
    {
        Debug.Log("DressEnhanceResult-OK");

        // Returns to the enhancement main scene in the Doll group.
        cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Doll, "DressEnhanceMain", false, true);
    }


    // パラメータを表示
    void SetParam1(string strPath, uint nVal)
    {
        UILabel obj = FindUILabel(strPath);
        if (obj == null) { return; }

        // Concatenation turns the number into its decimal text, e.g. 120 becomes "120"; a missing
        // label is skipped silently above.
        obj.text = "" + nVal;
    }


    // ドレスパラメータをアップデート
    void SetParams(string strBasePath, cPartsParam param0)
    {
        // Labels are filled in c_strObjPathValueStr order: power to POW, speed to SPD, technique
        // to TEC and stamina to CUT.
        string strPath = strBasePath + c_strObjPathValueStr[0];
        SetParam1(strPath, param0.power);
        strPath = strBasePath + c_strObjPathValueStr[1];
        SetParam1(strPath, param0.speed);
        strPath = strBasePath + c_strObjPathValueStr[2];
        SetParam1(strPath, param0.technique);
        strPath = strBasePath + c_strObjPathValueStr[3];
        SetParam1(strPath, param0.stamina);
    }


    // キャラクターのパラメータを更新
    void SetResultParams()
    {
        cPartsParam param0;
        string strPath;

        param0 = m_oldState.Param;
        // Old values go to preValue and new ones to currentValue, e.g. the power label path ends
        // in "font(variables)/preValue/03_POW/font(POW)".
        strPath = mRootObjectName + c_strObjPathParams + c_strObjPathPre;
        SetParams(strPath, param0);

        param0 = m_newState.Param;
        strPath = mRootObjectName + c_strObjPathParams + c_strObjPathCurr;
        SetParams(strPath, param0);


    }



}
