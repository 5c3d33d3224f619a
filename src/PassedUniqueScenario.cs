/*
 * Tells the server that a unique scenario, chosen by Req_Type and Req_Id, has been passed, and
 * hands any rewards back to listeners on the GameObject. CoMain posts the two ids and waits until
 * the delegate clears ResWait. On Success the delegate parses the JSON body into
 * Res_PassedUniqueScenario, and CoMain then sends it with the succeeded message. An AlreadyPassed
 * reply gets its own message and, like the failure codes, ends the coroutine without a success
 * message.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EvviNix.Game.Const;

public class PassedUniqueScenario : ApiModuleBase
{
    #region リクエスト/レスポンス パケット
    public enum eMode
    {
        PassedUniqueScenario = 0,
    }
    private enum eMessageHandler
    {
        IPassedUniqueScenarioSucceeded = 0,
        IAlreadyPassed,
        IHasNeedContinueCode,
        IHasComCanceledByUser,
        IHasFatalErrorCode,
    }
    public interface IMessageHandler : IMessageHandlerBase
    {
        void IPassedUniqueScenarioSucceeded(PassedUniqueScenarioResult result);
        void IAlreadyPassed(); // 既に体験済み
        void IHasNeedContinueCode(eMode current_mode);
    }
    [System.Serializable]
    public class PassedUniqueScenarioResult
    {
        /// <summary>
        /// LitJson fills this from the response JSON. It keeps its null initial value if the field
        /// is absent.
        /// </summary>
        public cRewardDetail[] reward_info = null;
    }

    public int Req_Type { get; set; }
    public int Req_Id { get; set; }
    /// <summary>
    /// Set by the delegate on Success and passed as the argument of the succeeded message.
    /// </summary>
    public PassedUniqueScenarioResult Res_PassedUniqueScenario { get; set; }

    protected override IEnumerator CoMain()
    {
        switch ((eMode)Mode)
        {
            case eMode.PassedUniqueScenario:
                {

                    ResWait = true;
                    APIPacket.ClearPacket();
                    APIPacket.InitPacket();
                    APIPacket.Delegate = new PacketBase.DelegateMethod(_PassedUniqueScenario_DelegateWithData);
                    // Both values are sent as plain parameters named type and id. Nothing here
                    // checks their range.
                    APIPacket.SetParam("type", Req_Type);
                    APIPacket.SetParam("id", Req_Id);
                    APIPacket.post<ServerAccess.Result>(eApiInfo.PassedUniqueScenario, false, false);
                }
                while (ResWait) // API応答待ち.
                {
                    yield return genDefaultApiResponceWaitObject();
                }
                if (!ResSuccess)
                    yield break;
                break;
        }

        gameObject.SendMessage(eMessageHandler.IPassedUniqueScenarioSucceeded.ToString(), Res_PassedUniqueScenario,
            SendMessageOptions.DontRequireReceiver);
    }
    private void _PassedUniqueScenario_DelegateWithData(eApiResultCode result_code, string result_data)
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
                {
                    PassedUniqueScenarioResult resData = null;
                    try
                    {
                        resData = LitJson.JsonMapper.ToObject<PassedUniqueScenarioResult>(result_data);
                    }
                    catch (System.Exception e)
                    {
                        Debug.LogException(e);
                        Debug.LogError("Data parse error in PassedUniqueScenarioResult");
                    }

                    // If parsing threw, resData is still null here, yet ResSuccess is set, so the
                    // succeeded handler receives null.
                    Res_PassedUniqueScenario = resData;
                    ResSuccess = true;
                }
                break;
            case eApiResultCode.AlreadyPassed:
                {
                    // ResSuccess is left false, so after this message CoMain ends without sending
                    // the succeeded message.
                    gameObject.SendMessage(eMessageHandler.IAlreadyPassed.ToString(), null,
                    SendMessageOptions.DontRequireReceiver);
                }
                break;
            case eApiResultCode.CommConnectionCanceledByUser:
                gameObject.SendMessage(eMessageHandler.IHasComCanceledByUser.ToString(), result_code,
                    SendMessageOptions.DontRequireReceiver);
                break;
            default:
                APIPacket.currentResultDump();
                gameObject.SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), result_code,
                    SendMessageOptions.DontRequireReceiver);
                break;
        }
        // Cleared on every result code, which is what releases the wait loop in CoMain.
        ResWait = false;
    }
    #endregion
}
