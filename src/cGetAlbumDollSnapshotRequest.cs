/*
 * Requests the main doll's album snapshot by doll number and turns the module's messages into
 * Succeeded or Retry calls. co_GetAlbumDollSnapshot is a self-contained coroutine. It builds a
 * GameObject holding this request, wires the callbacks, attaches the module with the main doll's
 * dollNo, starts the request and waits until it is no longer waiting.
 */
using EvviNix.Game.Const;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// JsonのGetAlbumDollSnapshotを呼ぶためのリクエストクラス
/// </summary>
public class cGetAlbumDollSnapshotRequest
    : cAPIModuleRequest<GetAlbumDollSnapshot>
    , ApiModuleBase.IMessageHandlerBase
    , GetAlbumDollSnapshot.IMessageHandler
{
    public cGetAlbumDollSnapshotRequest()
    {
    }

    public void AttachComponent(uint dollNo)
    {
        base.AttachComponent();
        if (mLoadModule != null)
        {
            mLoadModule.Req_DollNo = dollNo;
        }
    }

    //==================================================================
    // IMessageHandler
    public void IGetAlbumDollSnapshotSucceeded()
    {
        Debug.Log("********************** GET ALBUM SUCCEEDED ************************");
        Succeeded();
    }

    public void IHasNeedContinueCode(GetAlbumDollSnapshot.eMode current_mode)
    {
        Debug.Log("********************** NEED CONTINUE ************************");
        Retry((int)current_mode);
    }

    //==================================================================
    // Override
    protected override eApiInfo GetAPIInfo()
    {
        return eApiInfo.GetAlbumDollSnapshot;
    }

    //==================================================================
    // コルーチン
    public static IEnumerator co_GetAlbumDollSnapshot(Action successCallback = null, Action errorCallback = null, bool bTitleBack = false)
    {
        var obj = new GameObject("cGetAlbumDollSnapshotRequest");
        var script = cGameObjectUtl.AddComponentOnce<cGetAlbumDollSnapshotRequest>(obj);

        // コールバック関数設定
        script.SucceededCallback = successCallback;
        // bTitleBack chooses where errorCallback goes: ErrorCallback when false, TitleBackCallback
        // when true; the other one is left unset.
        if (!bTitleBack)
        {
            script.ErrorCallback = errorCallback;
        }
        else
        {
            script.TitleBackCallback = errorCallback;
        }
        // DestroyCallback destroys the GameObject created above, which holds this request
        // component.
        script.DestroyCallback = () => UnityEngine.Object.Destroy(obj);

        // 本体のパラメーターを設定
        script.AttachComponent(cDollUtl.GetMainDoll().DollData.dollNo);
        script.ReqStart();

        // 終了確認
        while (script.IsWaitingRequest())
        {
            // Yields one frame for each check until IsWaitingRequest returns false.
            yield return null;
        }
    }
}
