/*
 * Asks the server to unlock the unique scenario given by Req_Type and Req_Id, then reports to
 * listeners on the same GameObject. CoMain posts the two values and waits for the delegate to
 * clear ResWait. The response body is not read, so a Success code alone is enough for the
 * parameterless succeeded message.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EvviNix.Game.Const;

public class UnlockUniqueScenario : ApiModuleBase
{

    #region リクエスト/レスポンス パケット
    public enum eMode
    {
        UnlockUniqueScenario = 0,
    }
    /// <summary>
    /// Each name is passed to SendMessage with ToString, so it must equal the handler method name.
    /// </summary>
    private enum eMessageHandler
    {
        IUnlockUniqueScenarioSucceeded = 0,
        IHasNeedContinueCode,
        IHasComCanceledByUser,
        IHasFatalErrorCode,
    }
    public interface IMessageHandler : IMessageHandlerBase
    {
        void IUnlockUniqueScenarioSucceeded();
        void IHasNeedContinueCode(eMode current_mode);
    }

    public int Req_Type { get; set; }
    public int Req_Id { get; set; }

    protected override IEnumerator CoMain()
    {
        switch ((eMode)Mode)
        {
            case eMode.UnlockUniqueScenario:
                {

                    // ResWait must be true before post is called, because the delegate sets it
                    // false and the loop below would otherwise exit immediately.
                    ResWait = true;
                    APIPacket.ClearPacket();
                    APIPacket.InitPacket();
                    APIPacket.Delegate = new PacketBase.DelegateMethod(_UnlockUniqueScenario_DelegateWithData);
                    APIPacket.SetParam("type", Req_Type);
                    APIPacket.SetParam("id", Req_Id);
                    APIPacket.post<ServerAccess.Result>(eApiInfo.UnlockUniqueScenario, false, false);
                }
                while (ResWait) // API応答待ち.
                {
                    yield return genDefaultApiResponceWaitObject();
                }
                // Non-success paths have already sent their own message from the delegate.
                if (!ResSuccess)
                    yield break;
                break;
        }

        gameObject.SendMessage(eMessageHandler.IUnlockUniqueScenarioSucceeded.ToString(),
            SendMessageOptions.DontRequireReceiver);
    }
    private void _UnlockUniqueScenario_DelegateWithData(eApiResultCode result_code, string result_data)
    {
        switch (result_code)
        {
            case eApiResultCode.DbReadFailed:
            case eApiResultCode.DbWriteFailed:
            case eApiResultCode.TsmTransactionResultUnknown:
                gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), (eMode)Mode,
                    SendMessageOptions.DontRequireReceiver);
                break;
            case eApiResultCode.Success:
                ResSuccess = true;
                break;
            case eApiResultCode.CommConnectionCanceledByUser:
                gameObject.SendMessage(eMessageHandler.IHasComCanceledByUser.ToString(), result_code,
                    SendMessageOptions.DontRequireReceiver);
                break;
            // Every code without its own case dumps the current result and is reported as fatal
            // along with that code.
            default:
                APIPacket.currentResultDump();
                gameObject.SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), result_code,
                    SendMessageOptions.DontRequireReceiver);
                break;
        }
        ResWait = false;
    }
    #endregion
}
