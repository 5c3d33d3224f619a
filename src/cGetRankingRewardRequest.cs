/*
 * A request wrapper for GetRankingReward that adds no parameters to the base AttachComponent;
 * success calls Succeeded() with no data, and a continue code calls Retry with the mode as an int.
 */
using UnityEngine;
using EvviNix.Game.Const;

/// <summary>
/// ランキング報酬授受リクエスト
/// 
/// JsonのGetRankingRewardを呼ぶためのリクエストクラス
/// </summary>
public class cGetRankingRewardRequest
	: cAPIModuleRequest<GetRankingReward>
	, ApiModuleBase.IMessageHandlerBase
	, GetRankingReward.IMessageHandler
{
    //==================================================================
    // IMessageHandler
    public void IGetRankingRewardSucceeded()
	{
        Debug.Log("********************** GET RANKING REWARD SUCCEEDED ************************");

        Succeeded();
    }

    public void IHasNeedContinueCode(GetRankingReward.eMode current_mode)
    {
		Debug.Log("********************** NEED CONTINUE ************************");
       	Retry((int)current_mode);
    }

    //==================================================================
    // Override
    protected override eApiInfo GetAPIInfo()
    {
        // Returned directly instead of going through the attribute lookup in the base GetAPIInfo.
        return eApiInfo.GetRankingReward;
    }

}
