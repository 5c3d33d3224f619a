/*
 * Fetches the conditional scenario master data into IDBManager and pairs it with a request wrapper
 * that receives the module's messages. The module's CoMain skips the server when Req_ForceGet is
 * false and IsKeepUp holds. Otherwise it posts the held DataVersion of m_conditional_scenario_data
 * and waits for the delegate to settle ResSuccess and clear ResWait. The wrapper turns the
 * succeeded message into Succeeded and a continue code into Retry with the mode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EvviNix.Game.Const;


public class GetConditionalScequenceDataList : ApiModule_CheckTimeSpan
{

    #region リクエスト/レスポンス パケット
    public enum eMode
    {
        GetConditionalScequenceDataList = 0,
    }
    /// <summary>
    /// Sent by name through SendMessage, so each member must exactly match a receiver method.
    /// </summary>
    private enum eMessageHandler
    {
        IGetConditionalScequenceDataListSucceeded = 0,
        IHasNeedContinueCode,
        IHasComCanceledByUser,
        IHasFatalErrorCode,
    }


    public interface IMessageHandler : IMessageHandlerBase
    {
        void IGetConditionalScequenceDataListSucceeded();
        void IHasNeedContinueCode(eMode current_mode);
    }

    protected override double CheckSpanSec { get { return 5 * 60; } }

    public bool Req_ForceGet { get; set; }

    protected override IEnumerator CoMain()
    {
		// A forced fetch always goes to the server. Otherwise a passing IsKeepUp reports success
		// with no request.
		if(!Req_ForceGet && IsKeepUp())
		{
			gameObject.SendMessage(eMessageHandler.IGetConditionalScequenceDataListSucceeded.ToString(),
								   SendMessageOptions.DontRequireReceiver);
			yield break;
		}

        switch( (eMode)Mode )
        {
        case eMode.GetConditionalScequenceDataList:
            {
                ResWait = true;
                APIPacket.ClearPacket();
                APIPacket.InitPacket();
                APIPacket.Delegate = new PacketBase.DelegateMethod( _GetConditionalScequenceDataList_DelegateWithData );
                // The entry is cast to BaseMasterData to read its DataVersion, which is sent as
                // the version parameter.
                GameSys.Data.IDB.BaseMasterData tmpAttr = SingletonBehaviour<IDBManager>.Instance[ GameSys.Data.IDB.eIDBD.m_conditional_scenario_data ] as GameSys.Data.IDB.BaseMasterData;
                APIPacket.SetParam( "version", tmpAttr.DataVersion );
                APIPacket.post<ServerAccess.Result>( eApiInfo.GetConditionalScequenceDataList, false, false );
            }
            while( ResWait ) // API応答待ち.
            {
                yield return genDefaultApiResponceWaitObject();
            }
            if( !ResSuccess )
                yield break;
            break;
        }

        gameObject.SendMessage( eMessageHandler.IGetConditionalScequenceDataListSucceeded.ToString(),
                               SendMessageOptions.DontRequireReceiver );
    }

    private void _GetConditionalScequenceDataList_DelegateWithData( eApiResultCode result_code, string result_data )
    {
        switch( result_code )
        {
        case eApiResultCode.DbReadFailed:
        case eApiResultCode.DbWriteFailed:
        case eApiResultCode.TsmTransactionResultUnknown:
            gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), (eMode)Mode,
                SendMessageOptions.DontRequireReceiver);
            break;
        case eApiResultCode.Success:
            // Data that IDBManager cannot process is treated like a database error: a continue
            // code is sent and ResSuccess stays false.
            if (!SingletonBehaviour<IDBManager>.Instance.ProcessResultData(GameSys.Data.IDB.eIDBD.m_conditional_scenario_data, result_data))
            {
                gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), eMode.GetConditionalScequenceDataList,
                    SendMessageOptions.DontRequireReceiver);
                break;
            }
            ResSuccess = true;
            break;
        case eApiResultCode.CommConnectionCanceledByUser:
            gameObject.SendMessage( eMessageHandler.IHasComCanceledByUser.ToString(), result_code,
                SendMessageOptions.DontRequireReceiver );
            break;
        default:
            APIPacket.currentResultDump ();
            gameObject.SendMessage( eMessageHandler.IHasFatalErrorCode.ToString(), result_code,
                SendMessageOptions.DontRequireReceiver );
            break;
        }
        // Cleared after every case so the polling loop in CoMain can end.
        ResWait = false;
    }

    #endregion
}

public class cGetConditionalScequenceDataListRequest : cAPIModuleRequest<GetConditionalScequenceDataList>, ApiModuleBase.IMessageHandlerBase, GetConditionalScequenceDataList.IMessageHandler
{
    public cGetConditionalScequenceDataListRequest()
    {
    }

    /// <summary>
    /// Adds nothing to the base call, so Req_ForceGet is left as the module holds it.
    /// </summary>
    public override void AttachComponent()
    {
        base.AttachComponent();
    }

    public void IGetConditionalScequenceDataListSucceeded()
    {
        Debug.Log("********************** GET CONDITIONAL SCENARIO SUCCEEDED ************************");
        // No result object is passed, since the data already went into IDBManager in the delegate.
        Succeeded();
    }

    public void IHasNeedContinueCode(GetConditionalScequenceDataList.eMode current_mode)
    {
        Debug.Log("********************** NEED CONTINUE ************************");
        // Retries with the mode cast to int. The only eMode member has the value 0.
        Retry((int)current_mode);
    }

    protected override eApiInfo GetAPIInfo()
    {
        return eApiInfo.GetConditionalScequenceDataList;
    }
}
