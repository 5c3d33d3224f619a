/*
 * Fetches the date scenario master data and stores it through IDBManager, then reports the outcome
 * to components on the same GameObject via SendMessage. CoMain posts the version of the data it
 * already holds and waits while the packet delegate sets ResSuccess and clears ResWait. Only after
 * that wait does CoMain send the succeeded message. Failure messages are sent from the delegate,
 * so CoMain just stops on them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EvviNix.Game.Const;

public class GetDateScenarioDataList : ApiModule_CheckTimeSpan
{
    public enum eMode
    {
        GetDateScenarioDataList = 0,
    }

    /// <summary>
    /// Each member name is turned into a SendMessage method name with ToString, so it must exactly
    /// match the name of the receiving method.
    /// </summary>
    private enum eMessageHandler
    {
        IGetDateScenarioDataListSucceeded = 0,
        IHasNeedContinueCode,
        IHasComCanceledByUser,
        IHasFatalErrorCode,
    }

    public interface IMessageHandler : IMessageHandlerBase
    {
        void IGetDateScenarioDataListSucceeded();
        void IHasNeedContinueCode(eMode current_mode);
    }

    protected override double CheckSpanSec { get { return 5 * 60; } }

    public bool Req_ForceGet { get; set; }

    protected override IEnumerator CoMain()
    {
		// Req_ForceGet bypasses the IsKeepUp shortcut. When it is false and IsKeepUp holds, no
		// request is made and the succeeded message is sent straight away.
		if(!Req_ForceGet && IsKeepUp())
		{
			gameObject.SendMessage(eMessageHandler.IGetDateScenarioDataListSucceeded.ToString(),
								   SendMessageOptions.DontRequireReceiver);
			yield break;
		}

        switch( ( eMode )Mode )
        {
        case eMode.GetDateScenarioDataList:
            {
                // Set before posting so the wait loop below cannot see a stale false. The delegate
                // clears it on every result code.
                ResWait = true;
                APIPacket.ClearPacket();
                APIPacket.InitPacket();
                APIPacket.Delegate = new PacketBase.DelegateMethod( _GetDateScenarioDataList_DelegateWithData );
                GameSys.Data.IDB.BaseMasterData tmpAttr = SingletonBehaviour<IDBManager>.Instance[ GameSys.Data.IDB.eIDBD.m_date_scenario_data ] as GameSys.Data.IDB.BaseMasterData;
                // Sends the DataVersion currently held for m_date_scenario_data as the version
                // parameter.
                APIPacket.SetParam( "version", tmpAttr.DataVersion );
                APIPacket.post<ServerAccess.Result>( eApiInfo.GetDateScenarioDataList, false, false );
            }
            while( ResWait ) // API応答待ち.
            {
                yield return genDefaultApiResponceWaitObject();
            }
            if( !ResSuccess )
                yield break;
            break;
        }

        gameObject.SendMessage( eMessageHandler.IGetDateScenarioDataListSucceeded.ToString(),
                               SendMessageOptions.DontRequireReceiver );
    }

    private void _GetDateScenarioDataList_DelegateWithData( eApiResultCode result_code, string result_data )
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
            // A false return from ProcessResultData is handled like a database failure: a continue
            // code for this mode is sent and ResSuccess stays false.
            if (!SingletonBehaviour<IDBManager>.Instance.ProcessResultData(GameSys.Data.IDB.eIDBD.m_date_scenario_data, result_data))
            {
                gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), eMode.GetDateScenarioDataList,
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
        ResWait = false;
    }

}
