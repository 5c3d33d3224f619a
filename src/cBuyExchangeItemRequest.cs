/*
 * Runs a BuyExchangeItem module through cAPIModuleRequest and receives its messages by
 * implementing that module's handler interface. AttachComponent attaches the module and then sets
 * the item id to buy. A success message calls Succeeded, and a continue code calls Retry with the
 * mode as an int.
 */
using EvviNix.Game.Const;
using GameSys.Data;
using UnityEngine;

public class cBuyExchangeItemRequest 
	: cAPIModuleRequest<BuyExchangeItem>
	, ApiModuleBase.IMessageHandlerBase
	, BuyExchangeItem.IMessageHandler
{
    ///----------------------------------------------------------------------------------
    // 供給側がメッセージを受け取るコンポーネントのアタッチ.
    ///----------------------------------------------------------------------------------
    public void AttachComponent(uint itemId)
    {
        // デフォルトアタッチ.
        base.AttachComponent();

        // If the base attach produced no module, the item id is not set anywhere.
        if (mLoadModule != null)
        {
            mLoadModule.Req_ItemId = itemId;
        }
    }

    public void IBuyExchangeItemSucceeded()
    {
        Debug.Log("********************** BUYEXCHANGEITEM SUCCEEDED ************************");
        Succeeded();
    }

    public void IHasNeedContinueCode(BuyExchangeItem.eMode current_mode)
    {
        Debug.Log("********************** NEED RETRY " + current_mode + "  ************************");
        // Retry receives the mode's int value so that the same request mode can run again.
        Retry((int)current_mode);
    }

    // 該当APIのAPIInfoを返す.
    protected override eApiInfo GetAPIInfo()
    {
        return eApiInfo.BuyExchangeItem;
    }
}
