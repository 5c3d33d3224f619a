/*
 * Shows the player's unreceived gifts as buttons in a scroll view and sends receive requests for
 * one gift or for all of them. The start notification loads the general icon atlas, then Init
 * fills the view over several frames from the arc_present table, skipping received packets and
 * stopping at 100. Each button click, and GiftAllGet, leads into co_GiftGet. That coroutine takes
 * up to 20 present ids, blocks the back key, runs co_GiftGetProcess and waits until a request
 * callback sets bFinishedRequest. Results go to temporary storage and cPresentManager for the
 * GiftGetSuccess dialog, received buttons are removed, and the count label is refreshed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ギフトリストクラス
/// </summary>
public class cScrGiftList : cScene
{
    /// <summary>
    /// ギフトリスト制限数
    /// </summary>
    private const int mGiftLimit = 100;

    /// <summary>
    /// ギフトリスト表示制限数（現在数が100以上の場合、限界に限りなく近く表記するかの数値）
    /// </summary>
    private const int GiftCountViewLimit = 100;

    /// <summary>
    /// ギフトを一括取得する時の最大値
    /// </summary>
    private const int GiftLumpSumMax = 20;

    /// <summary>
    /// Inspector-configured button paths, appended to mRootObjectName when SceneStartNortifyMessage
    /// binds them.
    /// </summary>
    public cScene.cButtonEvent[] mGiftButtonList;
    public string mRootObjectName;
    /// <summary>
    /// Cached by GetScrollInfoView. GiftAllGet, co_GiftGet and DeletePresentObjects use it directly
    /// and assume it is already set.
    /// </summary>
    private cScrollInfoView mScrollInfoView;
    public cGiftGetInfo mGiftGetInfo;
    private cGetPresentRequest mGetPresentRequest;
    /// <summary>
    /// Set false by co_GiftGetProcess and true by either request callback; the coroutine polls it
    /// every frame.
    /// </summary>
    private bool bFinishedRequest = false;
    /// <summary>
    /// Outcome of the last request. The callbacks set it, and co_GiftGet turns it false again when
    /// the server returns no ids.
    /// </summary>
    private bool bSuccessReceivePresent = false;
    private string mGiftMaxNumName = "pos_jem02/cmn_font(max)";
    /// <summary>
    /// Server response of the last successful request, cleared at the start of co_GiftGet so a
    /// failed request cannot reuse an older result.
    /// </summary>
    private GetPresent.ResultGetPresent mResultGetPresent = null;

    public cGiftGetInfo GiftGetInfo
    {
        get { return mGiftGetInfo; }
    }

    /// <summary>
    /// ギフトの数
    /// </summary>
    public int GiftMailNum
    {
        get {
            // Counts the objects in the scroll view, so the value is 0 until the view has been
            // found and cached.
            if (mScrollInfoView != null) {
                return mScrollInfoView.GetScrollObjectCount();
            }
            return 0;
        }
    }

    public override void SceneStartNortifyMessage(IWaitListener listener)
    {
        base.SceneStartNortifyMessage(listener);

        // The atlas must exist before co_InitScrollInfoView fetches it; SceneEndNortifyMessage
        // releases its texture.
        cIconUtl.InitGeneralIconAtlas();
        Init();
        foreach (cScene.cButtonEvent methodMap in mGiftButtonList)
        {
            cButtonUtl.AddButtonEvent(mRootObjectName + methodMap.buttonName, this, methodMap.methodName);
        }
    }

    public override void SceneEndNortifyMessage(IWaitListener listener)
    {
        base.SceneEndNortifyMessage(listener);

        cAtlasManager man = cAtlasManager.GetManager();
        man.DeleteTexture(cAtlasManager.eAtlasType.GeneralIcon);
    }

    /// <summary>
    ///   シーン初期化
    /// </summary>
    private void Init()
    {
        // On the first start the view is not cached yet, so this shows 0 and the Info message
        // until co_InitScrollInfoView updates the count.
        SetGiftNumText();
        InitScrollInfoView();
        CheckHaveGiftMail();
    }

    /// <summary>
    /// スクロールビューを初期化し、リスト用オブジェクトを登録する
    /// </summary>
    private void InitScrollInfoView()
    {
        cScrollInfoView infoView = GetScrollInfoView();
        if (infoView == null)
        {
            return;
        }
        // Filling is spread over frames, so the list stays incomplete until the coroutine ends.
        StartCoroutine(co_InitScrollInfoView(infoView));
    }

    private System.Collections.IEnumerator co_InitScrollInfoView(cScrollInfoView infoView)
    {
        // Existing buttons are cleared first so a restart does not duplicate them.
        infoView.DeleteScrollObjectAll(false);

        cAtlasManager man = cAtlasManager.GetManager();
        UIAtlas atlas = man.GetAtlas(cAtlasManager.eAtlasType.GeneralIcon);

        // ギフトメールを取得
        List<cGiftMailInfo> giftMailList = MakeGiftList(mGiftLimit);

        int count = 0;
        foreach (var mailInfo in giftMailList) {
            AddGiftMailObject(mailInfo, atlas);

            // 重いのでコルーチンにしてる
            count++;
            // Yields after every fourth button. With 10 mails it adds 4, waits a frame, adds 4,
            // waits again, then adds the last 2 and finishes in that frame.
            if (count % 4 == 0) {
                yield return null;            
            }
        }
        // Scroll position and the count label are reset only once all buttons exist.
        infoView.InitScrollViewPosion();
        SetGiftNumText();
    }

    /// <summary>
    /// スクロールビュー取得
    /// </summary>
    private cScrollInfoView GetScrollInfoView()
    {
        if (mScrollInfoView != null)
        {
            return mScrollInfoView;
        }

        GameObject uiRoot = FindUIObject(mGUIObjectNames[0]);
        if (uiRoot == null)
        {
            return null;
        }

        // A cScrollInfoView anywhere under the first GUI root is reused and cached; otherwise one
        // is attached to the first UIScrollView found there.
        mScrollInfoView = uiRoot.GetComponentInChildren<cScrollInfoView>();
        if (mScrollInfoView != null)
        {
            return mScrollInfoView;
        }
        
        // 合致するクラスがない場合は生成。
        UIScrollView scrollView = uiRoot.GetComponentInChildren<UIScrollView>();
        mScrollInfoView = scrollView.gameObject.AddComponent<cScrollInfoView>();
        return mScrollInfoView;
    }

    /// <summary>
    /// ギフトメールのリスト作成
    /// </summary>
    /// <param name="viewMax"></param>
    /// <returns></returns>
    private List<cGiftMailInfo> MakeGiftList(int viewMax)
    {
        List<cGiftMailInfo> retList = new List<cGiftMailInfo>();

        var table = SingletonBehaviour<IDBManager>.Instance[GameSys.Data.IDB.eIDBD.arc_present] as GameSys.Data.IDB.Impl.UserPresentPacketList;
        if (table == null)
        {
            // A null table gives an empty list, so the view stays empty and the Info message is
            // shown.
            return retList;
        }

        int officialMailNum = 0;
        foreach (var packet in table)
        {
            // viewMax counts only the unreceived packets that were added: with 130 unreceived
            // entries, the first 100 in table order are kept.
            if (officialMailNum >= viewMax)
                break;

            if (packet.received)
                continue;

            var giftMailInfo = new cGiftMailInfo(packet);
            retList.Add(giftMailInfo);
            officialMailNum++;
        }
        return retList;
    }

    /// <summary>
    /// スクロールビューにギフト情報を追加
    /// </summary>
    /// <param name="info"></param>
    /// <param name="atlas0"></param>
    private void AddGiftMailObject(cGiftMailInfo info, UIAtlas atlas0)
    {
        cInfoViewButtonCreator creator = cInfoViewButtonCreator.GetCreator();

        cScrollInfoView infoView = GetScrollInfoView();
        if (infoView == null)
        {
            return;
        }

        // ギフト情報ボタン生成
        GameObject obj = creator.CreateButton(info, null, atlas0);
        if (obj == null)
        {
            return;
        }
        infoView.AddScrollObject(obj, true);
        // Every button routes to GiftGet, which finds its gift through UIButton.current rather
        // than through a captured argument.
        cButtonUtl.AddButtonEvent(obj, new EventDelegate.Callback(GiftGet));
    }

    /// <summary>
    /// ギフトメール数表示
    /// </summary>
    private void SetGiftNumText()
    {
        GameObject obj = GameObject.Find(mGiftMaxNumName);
        if (obj == null)
        {
            return;
        }

        UILabel numLabel = obj.GetComponent<UILabel>();
        if (numLabel == null)
        {
            return;
        }

        int giftMailNum = GiftMailNum;
        // At or above the limit the label reads 100+, and below it the exact count appears: 100
        // mails show 100+, while 37 show 37.
        string viewStr = (giftMailNum >= mGiftLimit) ? string.Format("{0}+", GiftCountViewLimit) : giftMailNum.ToString();
        numLabel.text = string.Format("{0}",viewStr);
        CheckHaveGiftMail();
    }

    /// <summary>
    /// ギフトメール表示内にギフトメールがあるか
    /// </summary>
    /// <returns></returns>
    public void CheckHaveGiftMail()
    {
        // The Info object, which shows the empty-list guide text, is active only when no gift
        // buttons remain.
        bool bActive = GiftMailNum <= 0;
        GameObject obj = FindUIObject(this.mGUIObjectNames[0] + "/Anchor(center)/Info");
        obj.SetActive(bActive);

        if (bActive)
        {
            UILabel label = obj.GetComponentInChildren<UILabel>();
            if (label != null)
            {
                label.text = cText.get("guide_text.GiftList");
            }
        }
    }

    /// <summary>
    /// ギフト受け取りボタン押す時
    /// </summary>
    public void GiftGet()
    {
        UIButton button = UIButton.current;
        // Only a button carrying cGiftMailInfoView starts a receive; the single view is sent as a
        // one-element list without the bulk flag.
        cGiftMailInfoView infoView = button.GetComponent<cGiftMailInfoView>();
        if (infoView == null)
        {
            return;
        }

        cGiftMailInfoView[] infoViewList = new cGiftMailInfoView[] { infoView };
        StartCoroutine(co_GiftGet(infoViewList));
    }

    /// <summary>
    /// ギフト一括受け取り
    /// </summary>
    private void GiftAllGet()
    {
        GameObject rootObject = mScrollInfoView.gameObject;
        if (rootObject == null)
        {
            return;
        }

        List<cGiftMailInfoView> targetList = new List<cGiftMailInfoView>();
        cGiftMailInfoView[] infoViewList = rootObject.GetComponentsInChildren<cGiftMailInfoView>();
        
        // Targets follow table order and include only unreceived packets that have a button.
        // Because co_GiftGet keeps at most 20 ids, with 30 eligible gifts only the first 20 in
        // table order are sent.
        var table = SingletonBehaviour<IDBManager>.Instance[GameSys.Data.IDB.eIDBD.arc_present] as GameSys.Data.IDB.Impl.UserPresentPacketList;
        foreach (var packet in table)
        {
            if (packet.received)
                continue;

            cGiftMailInfoView targetGiftMailInfoView = FindGiftMailInfoView(infoViewList, packet.index);
            if (targetGiftMailInfoView == null)
            {
                continue;
            }
            targetList.Add(targetGiftMailInfoView);
        }
        StartCoroutine(co_GiftGet(targetList.ToArray(), true));
    }

    /// <summary>
    /// ギフトメールの名前が合致するものを検索
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    private cGiftMailInfoView FindGiftMailInfoView(cGiftMailInfoView[] targetList, string presentId)
    {
        if (targetList == null || targetList.Length <= 0)
        {
            return null;
        }
        // Returns the first view whose present index equals presentId, or null; a null or empty
        // array also gives null.
        cGiftMailInfoView info = System.Array.Find(targetList, val => val.GetGiftMailInfo().Present.index.Equals( presentId) );
        return info;
    }

    /// <summary>
    /// ギフト取得のメイン
    /// </summary>
    /// <param name="infoViewList"></param>
    /// <returns></returns>
    private IEnumerator co_GiftGet(cGiftMailInfoView[] infoViewList, bool bLumpSumGift = false)
    {
        mResultGetPresent = null;

        // Old accepted-gift data is removed before any request, including one that ends early with
        // no views.
        SingletonFactory<cTemporaryStorage>.getInstance(false).Remove("AcceptPresentList");

        if (infoViewList == null || infoViewList.Length <= 0)
        {
            yield break;
        }
        // GiftAcquisitionApi用IDリストを作成、リクエストし、結果を反映する
        List<string> presentIds = new List<string>();
        for (int i = 0; i < infoViewList.Length; i++)
        {
            // 取得できる上限
            if ( presentIds.Count >= GiftLumpSumMax ) {
                break;
            }
            
            // プレゼントIDを取得する
            GameSys.Data.IDB.Impl.PresentPacket present = infoViewList[i].GetGiftMailInfo().Present;
            if (present == null) {
                continue;
            }
            presentIds.Add(present.index);
        }

        // 画面が固まるので、戻るキーによるキャンセルを封じる
        cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Home, false);

        // 送信
        bSuccessReceivePresent = false;
        // The string form passes the id array as the coroutine's single argument. An empty array
        // makes co_GiftGetProcess end at once with the flag still false, so this path ends in the
        // Menu change below.
        yield return StartCoroutine("co_GiftGetProcess", presentIds.ToArray());

        // 取得に失敗したら終わり
        if (!bSuccessReceivePresent || mResultGetPresent == null) {
            cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Home, "Menu", false, true);
            yield break;
        }

        // 受け取ったギフトのうち、今回受け取ったものと重複するものを特定する
        string[] receivedPresentIds = mResultGetPresent.presentIds;
        // An empty id list counts as failure but still continues through the steps below, which
        // then store an empty exclusive list and delete nothing.
        if(receivedPresentIds == null || receivedPresentIds.Length <= 0)
        {
            bSuccessReceivePresent = false;
        }

        // 重複するもののユニークIDのリストを取得する
        List<string> uniqueIds = FindUniqueIds(receivedPresentIds, presentIds.ToArray());
        SingletonFactory<cTemporaryStorage>.getInstance(false).Save("ExclusivePresentList", uniqueIds);
        
        // 受け取ったギフトのスクロールビューのオブジェクトを削除する
        DeletePresentObjects(receivedPresentIds);

        //リスト更新
        if (bLumpSumGift)
        {
            // Only a bulk receive resets the scroll position after removal.
            mScrollInfoView.InitScrollViewPosion();
        }

        if (bSuccessReceivePresent)
        {
            // 成功した場合受け取りキーを有効にする
            if (bLumpSumGift)
            {
                cSceneLoader.GetMan().StartScene(cSceneGroup.Group.Home, "GiftGetSuccess", "OnStartScene", "GiftGetSuccess");
            }
            else
            {
                cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Home, true);
            }
        }
        else if (!bSuccessReceivePresent)
        {
            // 失敗した場合エラーメッセージを表示する
            string[] texts = cMenuTextManager.GetManager().GetMenuTexts("GiftGetError");
            cScrCommon.ShowDialogOK(texts[1], texts[2], null, null, () =>
            {
                // メッセージを閉じた後受け取りキーを有効にする
                cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Home, true);
            }
            );
        }
        // The count label and Info message refresh after every request that gets past the Menu
        // exit above.
        SetGiftNumText();
    }

    /// <summary>
    /// 重複（ユニークは重複していない要素のこと）するもののユニークIDのリストを取得する
    /// </summary>
    /// <param name="receivedIndexs"></param>
    /// <returns></returns>
    private List<string> FindUniqueIds(string[] arg1, string[] arg2)
    {
        List<string> retArray = new List<string>();
        if (arg1 == null) { return retArray;}
        if (arg2 == null) { return retArray;}
        foreach( string target in arg1)
        {
            var dataID = target;
            if (string.IsNullOrEmpty(dataID))
            {
                continue;
            }
            // Empty ids are skipped. Each remaining id is compared against the whole request, so
            // the cost grows with the product of both lengths.
            bool isFind = System.Array.Exists(arg2, val => val.Equals(dataID) );
            if (!isFind)
            {
                retArray.Add( dataID );
            }        
        }
        return retArray;
    }

    /// <summary>
    /// 受け取ったギフトのスクロールビューのオブジェクトを削除する
    /// </summary>
    /// <param name="indexs"></param>
    private void DeletePresentObjects(string[] presentIds)
    {
        if (presentIds == null) { return;}
        // Views are collected once before deleting, so each id is matched against the buttons that
        // existed when the result arrived.
        cGiftMailInfoView[] infoViewList = mScrollInfoView.gameObject.GetComponentsInChildren<cGiftMailInfoView>();
        if (infoViewList == null) { return;}

        foreach (string id in presentIds) 
        {
            cGiftMailInfoView info = FindGiftMailInfoView(infoViewList, id);
            if (info == null) {continue;}
            mScrollInfoView.DeleteScrollObject(info.gameObject);
        }
    }

    /// <summary>
    /// ギフト受け取りのコアな処理
    /// </summary>
    /// <param name="presentIds">受け取り対象のプレゼントID一覧</param>
    /// <returns></returns>
    private IEnumerator co_GiftGetProcess(string[] presentIds)
    {
        if (presentIds == null || presentIds.Length <= 0)
        {
            yield break;
        }

        // Reset before the request object exists, so only a callback from this request can end the
        // wait below.
        bFinishedRequest = false;

        GameObject obj = new GameObject("cGetPresentRequest");
        // Each request gets a new GameObject. Its DestroyCallback destroys that object and clears
        // mGetPresentRequest, so SucceededAcceptPresent relies on the field still being set when
        // it runs.
        mGetPresentRequest = cGameObjectUtl.AddComponentOnce<cGetPresentRequest>(obj);
        mGetPresentRequest.AttachComponent(presentIds);
        mGetPresentRequest.SucceededCallback = SucceededAcceptPresent;
        mGetPresentRequest.DestroyCallback = () =>
        {
            UnityEngine.Object.Destroy(obj);
            mGetPresentRequest = null;
        };
        mGetPresentRequest.ErrorCallback = ErrorAcceptPresent;
        mGetPresentRequest.ReqStart();

        // Waits with no timeout; only SucceededAcceptPresent or ErrorAcceptPresent can end it.
        while (!bFinishedRequest)
        {
            yield return null;
        }
    }

    /// <summary>
    /// ギフトの受け取りに成功した
    /// </summary>
    private void SucceededAcceptPresent()
    {
        // Flags are set before the response is checked, so a null response still ends the wait,
        // and co_GiftGet then treats it as a failure.
        this.bFinishedRequest = true;
        bSuccessReceivePresent = true;

        mResultGetPresent = (GetPresent.ResultGetPresent)mGetPresentRequest.ResponseInfo;
        if (mResultGetPresent == null)
        {
            return;
        }

        List<cGiftGetInfo> acceptPresentList = new List<cGiftGetInfo>();
        string[] presentIds = mResultGetPresent.presentIds;
        var table = SingletonBehaviour<IDBManager>.Instance[GameSys.Data.IDB.eIDBD.arc_present] as GameSys.Data.IDB.Impl.UserPresentPacketList;
        foreach (var presentId in presentIds)
        {
            // Ids missing from the table, and packets with no gifts, add nothing; the remaining
            // gifts are saved together for the GiftGetSuccess dialog.
            var packet = table[presentId];
            if (packet == null)
                continue;

            var mailInfo = new cGiftMailInfo(packet);
            List<cGiftGetInfo> giftList = mailInfo.GiftList;
            if (giftList.Count <= 0)
            {
                continue;
            }
            acceptPresentList.AddRange(giftList);
        }
        cPresentManager.SaveAcceptPresentList(acceptPresentList);
    }

    /// <summary>
    /// ギフトの受け取りに失敗した
    /// </summary>
    private void ErrorAcceptPresent()
    {
        this.bFinishedRequest = true;
        bSuccessReceivePresent = false;
    }

    // シーンがロードされた
    protected override void OnStartScene(object parameter)
    {
        cScrBackButton backButton = base.GetComponent<cScrBackButton>();
        if (backButton != null)
        {
            // Turns on BackOff on this object's back button component while the scene is shown.
            backButton.BackOff = true;
        }
    }

    // このシーンが終了する
    protected override void OnEndScene(object parameter)
    {
        // A non-string parameter throws on this cast. The back button is re-enabled only for a
        // null or empty string, so a non-empty parameter keeps it off.
        string parameterString = (string)parameter;

        cScrBackButton backButton = base.GetComponent<cScrBackButton>();
        if (backButton != null && string.IsNullOrEmpty(parameterString))
        {
            backButton.BackOff = false;
        }
    }


}
