/*
 * A request wrapper for GetRivalData. AttachComponent creates the module and sets its rival id,
 * success passes the parsed list of GetRivalData.Rival to Succeeded, and a continue code logs the
 * mode and calls Retry with it.
 */
using EvviNix.Game.Const;
using GameSys.Data.IDB.Impl;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ライバル情報を取得するリクエストクラス
/// </summary>
public class cGetRivalDataRequest
    : cAPIModuleRequest<GetRivalData>
    , ApiModuleBase.IMessageHandlerBase
    , GetRivalData.IMessageHandler
{
    /// <summary>
    /// ライバル情報を取得
    /// </summary>
    public void AttachComponent(string rivalId)
    {
        base.AttachComponent();
        if (mLoadModule != null)
        {
            // A null or empty rivalId makes GetRivalData post without the rival_id parameter.
            mLoadModule.Req_RivalId = rivalId;
        }
    }

    //==================================================================
    // IMessageHandler
    public void IGetRivalDataSucceeded(List<GetRivalData.Rival> rival_list)
    {
        Debug.Log("********************** GETRIVALDATA SUCCEEDED ************************");
        Succeeded(rival_list);
    }

    public void IHasNeedContinueCode(GetRivalData.eMode current_mode)
    {
        Debug.Log("********************** NEED RETRY " + current_mode + "  ************************");
        Retry((int)current_mode);
    }


    //==================================================================
    // Override
    protected override eApiInfo GetAPIInfo()
    {
        return eApiInfo.GetRivalData;
    }

}
