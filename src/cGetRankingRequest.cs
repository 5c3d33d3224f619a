/*
 * Wraps the Ranking module. AttachComponent creates it and copies the doll id, from-top flag, page
 * and ranking name into its request properties, and the handlers pass the loaded RankingResultData
 * to Succeeded or the mode to Retry.
 */
using UnityEngine;
using EvviNix.Game.Const;


/// <summary>
/// ランキング情報の取得リクエストクラス
/// </summary>
public class cGetRankingRequest
    : cAPIModuleRequest<Ranking>
    , ApiModuleBase.IMessageHandlerBase
    , Ranking.IMessageHandler
{
    public cGetRankingRequest()
    {
    }

    public void AttachComponent(string dollId, bool is_from_top, int page, string ranking_name)
    {
        base.AttachComponent();
        if (mLoadModule != null)
        {
            mLoadModule.Req_DollId = dollId;
            mLoadModule.Req_IsFromTop = is_from_top;
            mLoadModule.Req_Page = page;
            mLoadModule.Req_RankingName = ranking_name;
        }
    }

    //==========================================================
    // メッセージハンドラ
    public void IDataLoadingSucceeded(RankingResultData result_data)
    {
        Debug.Log("********************** RANKING DATA LOADING SUCCEEDED ************************");
        Succeeded(result_data);
    }

    public void IHasNeedContinueCode(Ranking.eMode current_mode)
    {
        Debug.Log("********************** RANKING DATA LOADING NEED CONTINUE ************************");
        Retry((int)current_mode);
    }

    //==========================================================
    // virtual関数
    protected override eApiInfo GetAPIInfo()
    {
        // Returns the module's virtual GetRanking value, so it reads mLoadModule and is only
        // meaningful after AttachComponent.
        return mLoadModule.GetRanking;
    }
}
