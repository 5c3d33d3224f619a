/*
 * Lists the serial-code campaigns returned by a request as buttons in a scroll view. The boot
 * phase starts the fetch and holds its listener until the request stops waiting, so by the start
 * notify phase mSerialCodeList holds the response, or null if no success callback ran. InitButton
 * then empties the view and adds one button per campaign.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// シリアルコードリスト画面.
/// </summary>
public class cScrSerialCodeList : cScene
{
    /// <summary>
    /// シリアルコード情報.
    /// </summary>
    private GetSerialCodeCampaignList.SerialCodeInfo[] mSerialCodeList;
    /// <summary>
    /// スクロールビューインフォ.
    /// </summary>
    private cScrollInfoView mScrollInfoView = null;


    /// <summary>
    /// シーン起動フェイズで待機するメッセージ.
    /// </summary>
    /// <param name="listener">IWaitListener</param>
    public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
    {
        base.ListenSceneBootPhaseWaitMessage(listener);

        StartCoroutine("co_GetSerialCodeList", listener);
    }

    /// <summary>
    /// シーン起動時の通知メッセージ.
    /// </summary>
    /// <param name="listener">IWaitListener</param>
    public override void SceneStartNortifyMessage(IWaitListener listener)
    {
        base.SceneStartNortifyMessage(listener);

        InitButton();
    }

    /// <summary>
    /// シリアルコードを取得.
    /// </summary>
    /// <param name="listener">IWaitListener</param>
    /// <returns>co_GetSerialCodeList</returns>
    private IEnumerator co_GetSerialCodeList(IWaitListener listener)
    {
        // Enter here and Exit below keep the boot phase waiting for the reply, so InitButton sees
        // the result.
        listener.Enter(this);

        // Cleared first so a failed request leaves the list null and InitButton shows an empty
        // view.
        mSerialCodeList = null;

        GameObject apiRequest = new GameObject("GetSerialCodeList");
        cGetSerialCodeCampaignListRequest script = apiRequest.AddComponent<cGetSerialCodeCampaignListRequest>();
        script.AttachComponent();
        script.SucceededCallback = () =>
        {
            // 成功
            mSerialCodeList = script.ResponseInfo as GetSerialCodeCampaignList.SerialCodeInfo[];
        };

        // The request object is removed only through this callback; the coroutine itself does not
        // destroy it.
        script.DestroyCallback = () =>
        {
            // 破棄
            Destroy(apiRequest);
        };

        script.ReqStart();

        while (script.IsWaitingRequest())
        {
            yield return null;
        }

        listener.Exit(this);
    }

    /// <summary>
    /// ボタン初期化.
    /// </summary>
    private void InitButton()
    {
        cScrollInfoView view = GetScrollInfoView();
        if (view == null)
        {
            return;
        }

        // The view is emptied before the null check, so a missing list still removes buttons
        // already in the view.
        view.DeleteScrollObjectAll(false);

        if (mSerialCodeList == null)
        {
            return;
        }

        GetSerialCodeCampaignList.SerialCodeInfo[] infoTable = mSerialCodeList;
        int count = infoTable.Length;

        cInfoViewButtonCreator creator = cInfoViewButtonCreator.GetCreator();
        GameObject btnObj = null;

        foreach (GetSerialCodeCampaignList.SerialCodeInfo info in infoTable)
        {
            // Buttons follow the response order, and the scroll position is reset once after all
            // are added.
            btnObj = creator.CreateSerialCodeButton(info, null);
            view.AddScrollObject(btnObj, true);
        }

        view.InitScrollViewPosion();
    }

    /// <summary>
    /// スクロールインフォビュー取得.
    /// </summary>
    /// <returns>スクロールインフォビュー</returns>
    private cScrollInfoView GetScrollInfoView()
    {
        if (mScrollInfoView != null)
        {
            return mScrollInfoView;
        }

        GameObject obj = FindUIObject(mGUIObjectNames[0]);
        if (obj == null)
        {
            return null;
        }

        mScrollInfoView = obj.GetComponentInChildren<cScrollInfoView>();
        if (mScrollInfoView != null)
        {
            return mScrollInfoView;
        }

        // Without a cScrollInfoView under the first GUI object, one is added to the GameObject of
        // the first UIScrollView found and cached for later calls.
        UIScrollView scrollView = obj.GetComponentInChildren<UIScrollView>();

        mScrollInfoView = scrollView.gameObject.AddComponent<cScrollInfoView>();

        return mScrollInfoView;
    }
}
