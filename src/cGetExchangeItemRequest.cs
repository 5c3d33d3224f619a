/*
 * Receives GetExchangeItem's success and continue-code messages. The method names match the names
 * that module sends through SendMessage. Success calls Succeeded, and a continue code calls Retry
 * with the mode's int value.
 */
using EvviNix.Game.Const;
using GameSys.Data;
using UnityEngine;

public class cGetExchangeItemRequest 
    : cAPIModuleRequest<GetExchangeItem>
    , ApiModuleBase.IMessageHandlerBase
    , GetExchangeItem.IMessageHandler
{
    public void IGetExchangeItemSucceeded()
    {
        Debug.Log("********************** GETEXCHANGEITEMLIST SUCCEEDED ************************");
        Succeeded();
    }

    public void IHasNeedContinueCode(GetExchangeItem.eMode current_mode)
    {
        Debug.Log("********************** NEED RETRY " + current_mode + "  ************************");
        Retry((int)current_mode);
    }

    protected override eApiInfo GetAPIInfo()
    {
        // Identifies the API this request wraps.
        return eApiInfo.GetExchangeItem;
    }
}
