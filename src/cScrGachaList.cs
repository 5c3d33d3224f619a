/*
 * Shows the gacha list scene. During boot it loads its atlas, makes sure the header and footer are
 * running, picks the tab, and fetches the gacha list while holding the boot listener until the
 * request ends. When the scene starts and gacha is not under maintenance, it wires the tab view so
 * each tab change calls SetScrollInfoView. That method filters master gacha rows by period, tab
 * and tutorial state, groups them by groupId, and fills the scroll view with one prefab per usable
 * group. The chosen tab is kept in temporary storage while moving within the Gacha group, and
 * leaving toward GachaStaging turns on the force flag for the next fetch.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// ガチャ一覧
public class cScrGachaList : cScene
{
    //セットのタブを表示するボタンのオブジェクト名
    private const string TabObjectName = "Tab_Button";
    //ヘルプ表示ボタンのあるオブジェクト名
    private const string mTutorialHelpPath = "/Anchor(center)/right_slide/Window/Help";
    //ガチャリストが取得できているか
    private bool mbGetGachaList;
    //強制的にガチャリストを取得するか
    private bool mbForceGetGacha;
    //合成ガチャのヘルプボタンのオブジェクト
    private GameObject m_tutorial_help_obj;
    //情報種別名
    private string TabType = "G";

    //このシーンが有効か
    public static bool IsActiveScene()
    {
        return cSceneLoader.GetMan().IsActiveScene(cSceneGroup.Group.Gacha, "GachaList");
    }

    //ガチャリスト取得
    private IEnumerator co_GetGachaList(IWaitListener listener)
    {
        // Enter and Exit bracket the request so the boot phase waits for it; Exit runs whether or
        // not the request succeeds, leaving mbGetGachaList false on failure.
        listener.Enter(this);

        GameObject apiRequest = new GameObject("GetGachaList");
        cGetGachaListRequest script = apiRequest.AddComponent<cGetGachaListRequest>();
        // mbForceGetGacha is decided in SceneEndNortifyMessage of the previous visit, so the first
        // visit passes false.
        script.AttachComponent(mbForceGetGacha);
        script.SucceededCallback = () =>
        {
            mbGetGachaList = true;
        };
        script.DestroyCallback = () =>
        {
            // The request object is destroyed through its own callback rather than after the wait
            // loop below.
            Object.Destroy(apiRequest);
        };
        script.ReqStart();
        while (script.IsWaitingRequest())
        {
            yield return null;
        }

        listener.Exit(this);
    }
    /// <summary>
    /// ガチャリスト表示
    /// </summary>
    /// <param name="tabType">表示するガチャ種別</param>
    /// <param name="is_tutorial">true:合成ガチャを表示 , false:合成ガチャ以外を表示</param>
    private void SetScrollInfoView(string tabType, bool is_tutorial)
    {
        // The tab is saved before anything else, so it is kept even when no scroll view is found
        // and the method returns early.
        SaveTab(tabType);
        ChangeBGSprite(tabType);

        cScrollInfoView scroll_info = GetScrollInfoView();
        if (scroll_info == null) return;

        scroll_info.DeleteScrollObjectAll();

        List<cGachaInfo> gacha_list = new List<cGachaInfo>();
        GameSys.Data.IDB.Impl.MstGachaList mst_gacha_list = SingletonBehaviour<IDBManager>.Instance[GameSys.Data.IDB.eIDBD.m_gacha] as GameSys.Data.IDB.Impl.MstGachaList;
        foreach (GameSys.Data.IDB.Impl.MstGacha mst_gacha in mst_gacha_list)
        {
            //表示期間の確認
            if (!mst_gacha.IsStart())
            {
                continue;
            }

            //指定が無ければガチャ以外の情報は全て使用しない
            if (!mst_gacha.EqualsTabType(tabType))
            {
                continue;
            }

            //チュートリアル
            if(is_tutorial == true)
            {   //チュートリアルガチャ無し
                // In the tutorial only groupId 5 rows pass; outside it every groupId 5 row is
                // dropped, so the two views never share a row.
                if (mst_gacha.groupId != 5) continue;
            }
            else
            {   //チュートリアルガチャ
                if (mst_gacha.groupId == 5) continue;
            }

            bool is_add = true;
            // Rows of a group already in the list are merged into that group's cGachaInfo; for
            // example, rows with groupIds 3, 7, 3 give two entries, the first holding both group 3
            // rows.
            foreach (cGachaInfo info_chack in gacha_list)
            {
                //同じグループのガチャ情報を確認して足りなければ追加
                if (info_chack.GetGachaGroupId() == mst_gacha.groupId)
                {
                    info_chack.AddGachaInfo(mst_gacha);
                    is_add = false;

                    break;
                }
            }

            //存在しないグループなので追加
            if (is_add == true)
            {
                // In the tutorial, a new group met after two groups are already listed ends the
                // scan instead of being added.
                if(is_tutorial == true && 1 < gacha_list.Count)
                {   //チュートリアルガチャが2つ以上存在したので無視して終了
                    break;
                }
                else
                {
                    cGachaInfo info_add = new cGachaInfo();
                    info_add.AddGachaInfo(mst_gacha);
                    gacha_list.Add(info_add);
                }
            }
        }

        //ソート(DB側でほぼソート完了してるが念の為)
        gacha_list.Sort(
            (cGachaInfo x, cGachaInfo y) =>
            {
                // Sorts ascending by groupId; for ids 7 and 3 the result is 4, which is positive,
                // so group 3 is placed first.
                return x.GetGachaGroupId() - y.GetGachaGroupId();
            }
        );

        //prefab生成
        foreach (cGachaInfo info in gacha_list)
        {
            //使用可能なガチャだったら表示する
            if (info.CheckEnableGacha() == false) continue;

            // Groups rejected by CheckEnableGacha, or whose prefab cannot be built, get no entry
            // in the scroll view.
            GameObject prefab = CreateGachaPrefab(info, null);
            if (prefab == null) continue;

            //ScrollViewに追加
            scroll_info.AddScrollObject(prefab);
        }
        //ScrollView位置合わせ
        scroll_info.RePositionExe();
        scroll_info.InitScrollViewPosion();
    }

    /// <summary>
    /// スクロール情報を取得する
    /// </summary>
    /// <returns>スクロール情報</returns>
    private cScrollInfoView GetScrollInfoView()
    {
        GameObject root = this.FindUIObject(mGUIObjectNames[0]);
        if (root == null) return null;

        // An existing cScrollInfoView is reused; otherwise one is added onto the first
        // UIScrollView under the root, so later calls find that same component.
        cScrollInfoView info = root.GetComponentInChildren<cScrollInfoView>();
        if (info != null) return info;

        UIScrollView scroll = root.GetComponentInChildren<UIScrollView>();
        if (scroll == null) return null;

        info = scroll.gameObject.AddComponent<cScrollInfoView>();

        return info;
    }

    /// <summary>
    /// ガチャボタンを作成する
    /// </summary>
    /// <param name="info">ガチャ情報</param>
    /// <param name="parent">設定したい親</param>
    public GameObject CreateGachaPrefab(cGachaInfo info, Transform parent)
    {
        FactoryAssetFromAssetBundle<GameObject> factory = new FactoryAssetFromAssetBundle<GameObject>();
        // The prefab name depends on the group; for example, a suffix S loads "GachaPrefab_S" from
        // the "GachaList" bundle, and a missing asset yields null.
        Object obj = factory.load<Object>("GachaList", "GachaPrefab_" + info.GetSuffix());
        if (obj == null) return null;

        GameObject create_obj = null;
        //prefab生成
        create_obj = cGameObjectUtl.CreateGameObject(obj, parent);
        if (create_obj == null) return null;
        //名前変更
        create_obj.name = "GachaPrefab";

        cGachaWindowInfoView view = create_obj.GetComponentInChildren<cGachaWindowInfoView>();
        if (view == null)
        {
            return null;
        }

        //情報の反映がうまくいかなかったら削除
        if (view.SetInfo(info) == false)
        {
            // When the info cannot be applied, the view's object is destroyed and null is
            // returned, so the caller adds nothing to the scroll view.
            GameObject.Destroy(view.gameObject);
            return null;
        }

        return create_obj;
    }

    private void ChangeBGSprite(string tabType)
    {
        GameObject root = this.FindUIObject(mGUIObjectNames[0]);
        GameObject frame = cGameObjectUtl.FindInChildren(root, "Window");

        // The background sprite name follows the tab; for example, tab "P" selects "BG_P".
        cSpriteUtl.SetSprite(frame, "BG_" + tabType);
    }

    //タブの保存
    private void SaveTab(string strTabType)
    {
        cTemporaryStorage storage = SingletonFactory<cTemporaryStorage>.getInstance();
        storage.Save(Common.Game.Const.eTemporaryStorage.GACHA_TAB, strTabType);
    }

    //タブの削除
    private void ClearTab()
    {
        cTemporaryStorage storage = SingletonFactory<cTemporaryStorage>.getInstance();
        storage.Remove(Common.Game.Const.eTemporaryStorage.GACHA_TAB);
    }

    //タブの取得
    private string GetTab()
    {
        cTemporaryStorage storage = SingletonFactory<cTemporaryStorage>.getInstance();
        object stored = storage.Load(Common.Game.Const.eTemporaryStorage.GACHA_TAB);
        // A non-null stored value must be a string because it is cast; a missing value becomes
        // empty and then falls through to "G" below.
        string strTabType = (string) ((stored == null) ? string.Empty : stored);
        
        // Only G, F, P and T are kept, and any other value, including empty, becomes G.
        switch (strTabType)
        {
            case "G":   //ガチャ
                break;
            case "F":   //複数ガチャ
                break;
            case "P":  //合成ガチャ
                break;
            case "T":  //経験値
                break;
            default:
                strTabType = "G";
                break;
        }

        return strTabType;
    }
    /// <summary>
    /// メンテナンス表示
    /// </summary>
    private void ViewMaintenanceInfo(bool maintenance)
    {
        // The root is reset to the scroll view before the two lookups below.
        InitRoot(mGUIObjectNames[0] + "/Anchor(center)/right_slide/Window/Scroll View");
        GameObject list = FindObj("GachaList");
        if (list != null)
        {
            // Maintenance hides the list and shows the GachaPrefab_N object instead; without
            // maintenance the reverse holds.
            list.SetActive(!maintenance);
        }
        GameObject main = FindObj("GachaPrefab_N");
        if (main != null)
        {
            main.SetActive(maintenance);
        }
    }
    //このシーンが開始した時
    protected override void OnStartScene(object parameter)
    {
        //1ページ目は戻るボタンを押せないように。
        cScrBackButton backButton = this.GetComponent<cScrBackButton>();
        if (backButton != null)
        {
            backButton.BackOff = true;
        }
    }

    //このシーンが終了した時
    protected override void OnEndScene(object parameter)
    {
        string HomeObjName = (string)parameter;

        cScrBackButton backButton = this.GetComponent<cScrBackButton>();
        // The back button is re-enabled only when the end parameter is null or empty, and the
        // parameter must be a string because it is cast.
        if (backButton != null && string.IsNullOrEmpty(HomeObjName))
        {
            backButton.BackOff = false;
        }
    }

    /// <summary>
    /// 初期化
    /// </summary>
    /// <returns>全て読み終わったか?</returns>
    public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
    { 
        base.ListenSceneBootPhaseWaitMessage (listener);

        cAtlasManager.eSceneType atlasType = cAtlasManager.eSceneType.GachaTop;
        cAtlasManager.GetManager ().SetMenuTexture (atlasType);

        cSceneLoader man = cSceneLoader.GetMan ();

        //Controller初期化
        if (man.IsActiveScene(cSceneGroup.Group.Navigation, "Header") == false)
        {
            // Header and Footer are started only when not already active, so a scene that already
            // has them does not start them again.
            man.StartScene(cSceneGroup.Group.Navigation, "Header" , false);
        }
        if (man.IsActiveScene(cSceneGroup.Group.Navigation, "Footer") == false)
        {
            man.StartScene(cSceneGroup.Group.Navigation, "Footer" , false);
        }

        cSceneLoader.SceneChangeContext ctx = cSceneLoader.GetContext();
        // Arriving from another group drops the saved tab, so GetTab below yields "G"; moving
        // within the Gacha group keeps the tab.
        if(ctx.sceneFromGroup != cSceneGroup.Group.Gacha)
        {   //ガチャ以外からから来た
            ClearTab();         //保存されているタブを破棄
        }

        InitRoot(mGUIObjectNames[0]);

        // Cleared before the request so that SceneStartNortifyMessage fills the list only when
        // this visit's request succeeded.
        mbGetGachaList = false;

        {   //タブの設定
            if(SingletonBehaviour<cTutorial>.Instance.IsGacha(false))
            {   //合成ガチャなのでPを表示する
                SingletonBehaviour<cTutorial>.Instance.PlayTutorial(cTutorial.enmType.Gacha);
                // In the composite gacha tutorial the tab is forced to "P", ignoring any saved
                // tab.
                TabType = "P";
            }
            else
            {   //通常のGを表示する
                TabType = GetTab();
            }
        }

        // Started by name with the listener as its argument, and that listener stays held until
        // the request finishes.
        StartCoroutine("co_GetGachaList",listener);
    }
    /// <summary>
    /// シーン開始通知
    /// </summary>
    /// <param name="listener"></param>
    public override void SceneStartNortifyMessage(IWaitListener listener) {
        base.SceneStartNortifyMessage(listener);
        if (SingletonFactory<FunctionSwitchInfo>.getInstance().isMaintenance("GACHA") == false)
        {
            // メンテナンス処理
            ViewMaintenanceInfo(false);

            GameObject root = this.FindUIObject(mGUIObjectNames[0]);
            GameObject tab = cGameObjectUtl.FindInChildren(root, TabObjectName);
            bool is_tutorial = SingletonBehaviour<cTutorial>.Instance.IsGacha(false);
            if (tab != null)
            {
                cGachaTabInfoView tabView = tab.GetComponent<cGachaTabInfoView>();
                if (tabView == null)
                {
                    tabView = tab.AddComponent<cGachaTabInfoView>();
                }

                if (is_tutorial == false)
                {
                    // Tab button events are registered only outside the tutorial, so the tabs
                    // cannot be pressed during it.
                    tabView.AddButtonEvent();
                }

                tabView.NowTabType = TabType;
                tabView.ChangeTab(TabType);
                //タブプッシュ時のコールバック設定
                tabView.OnChangedCallback = this.SetScrollInfoView;

                // In the tutorial the G and T tabs are also disabled.
                tabView.EnableButton("G", !is_tutorial);
                tabView.EnableButton("T", !is_tutorial);
            }

            // Without a successful fetch, the list is not built on start.
            if (mbGetGachaList == true)
            {
                SetScrollInfoView(TabType, is_tutorial);
            }

            if ((is_tutorial == true) && (m_tutorial_help_obj == null))
            {
                // The help icon is created once and kept until the ending phase destroys it.
                m_tutorial_help_obj = CreateHelpIcon(mTutorialHelpPath, 0);
            }
        }
        else
        {
            // メンテナンス処理
            ViewMaintenanceInfo(true);
        }
        TapjoyContentController.SetTrackRefferer("Gacha");
    }

    /// <summary>
    /// 終了前処理
    /// </summary>
    /// <returns>全て読み終わったか？</returns>
    public override void ListenSceneEndingWaitMessage(IWaitListener listener)
    { 
        base.ListenSceneEndingWaitMessage (listener);

        cScrollInfoView scroll_info = GetScrollInfoView();
        if (scroll_info != null)
        {
            scroll_info.DeleteScrollObjectAll(false);
        }
        //ノーティス削除
        if (m_tutorial_help_obj != null)
        {
            GameObject.Destroy(m_tutorial_help_obj);
            m_tutorial_help_obj = null;
        }
    }

    /// <summary>
    /// シーン終了通知
    /// </summary>
    /// <param name="listener"></param>
    public override void SceneEndNortifyMessage(IWaitListener listener)
    {
        base.SceneEndNortifyMessage (listener);

        cSceneLoader.SceneChangeContext ctx = cSceneLoader.GetContext();
        // Leaving while the context's current scene is GachaStaging makes the next list request
        // get true; every other exit clears the flag.
        if ((ctx.sceneCurrentGroup == cSceneGroup.Group.Gacha) && (ctx.sceneCurrent == "GachaStaging"))
        {
            mbForceGetGacha = true;
        }
        else
        {
            mbForceGetGacha = false;
        }

        //アトラス解除
        cAtlasManager.GetManager().DeleteTexture(cAtlasManager.eSceneType.GachaTop);
    }
}
