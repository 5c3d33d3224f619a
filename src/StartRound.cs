/*
 * Sends the round-start request and delivers the server's reply to listeners on the same
 * GameObject. Callers set Req_DollNo, optionally Req_SlotNo, and Mode. CoMain builds the packet,
 * registers _StartRound_DelegateWithData, posts, and polls until that delegate clears ResWait. The
 * delegate turns each result code into one SendMessage call, and on Success it stores the parsed
 * StartRoundResult and sets ResSuccess. The coroutine then sends the success message only when
 * ResSuccess is true.
 */
using UnityEngine;
using System.Collections;

using LitJson;

/// <summary>
/// ラウンド開始API(現行サーバをを参考に記述してあります。)
/// </summary>
public class StartRound : ApiModuleBase
{
    /// <summary>
    /// Receivers are called by name through SendMessage, so these method names must match the
    /// eMessageHandler members.
    /// </summary>
    public interface IMessageHandler : ApiModuleBase.IMessageHandlerBase
    {
        void IStartRoundSucceeded(StartRoundResult start_round_result);
        // プレイスタミナ不足
        void INotEnoughEnergy(EvviNix.Game.Const.eApiResultCode err_code);
        void IHasMissionInvalidContext(EvviNix.Game.Const.eApiResultCode err_code);
        void IHasNeedContinueCode(eMode current_mode);
    }

    /// <summary>
    /// Each member's ToString() is the SendMessage method name, and DontRequireReceiver hides any
    /// mismatch.
    /// </summary>
    private enum eMessageHandler
    {
        IStartRoundSucceeded,
        INotEnoughEnergy,
        IHasNeedContinueCode,
        IHasMissionInvalidContext,
        IHasComCanceledByUser,
        IHasFatalErrorCode,
    }

    public enum eMode
    {
        StartRound,    //!< A-3-8-1 ラウンド開始 の為に呼出
    };

    /// <summary>
    /// A-3-8-3
    /// 編成No
    /// ※Index化？
    /// </summary>
    public uint Req_DollNo
    {
        get;
        set;
    }

    /// <summary>
    /// A-3-8-5
    /// スロット
    /// </summary>
    public uint Req_SlotNo
    {
        get;
        set;
    }

    private StartRoundResult Res_StartRoundResult
    {
        get;
        set;
    }

    protected override IEnumerator CoMain()
    {
        switch ((eMode)this.Mode)
        {
            case eMode.StartRound:
                this.ResWait = true;
                //あらかじめ済ませておく
                APIPacket.ClearPacket();
                APIPacket.InitPacket();
                APIPacket.Delegate = this._StartRound_DelegateWithData;
                APIPacket.SetParam("doll_no", Req_DollNo);
                // Slot 0 means no slot, so the key is left out of the request entirely.
                if (Req_SlotNo != 0)
                {
                    APIPacket.SetParam("slot", Req_SlotNo);
                }
                // 現行の ServerAccess.Result はゲーム開始直後でないと使われることはないので
                APIPacket.post<ServerAccess.Result>(EvviNix.Game.Const.eApiInfo.StartRound);
                // Only the response delegate clears ResWait, so the coroutine waits here until a
                // result code arrives.
                while (this.ResWait)
                {
                    yield return ApiModuleBase.genDefaultApiResponceWaitObject();
                }


                // Error receivers were already notified by the delegate, so this exit skips the
                // success message.
                if (!this.ResSuccess) yield break;
                break;
        }

        this.gameObject.SendMessage(eMessageHandler.IStartRoundSucceeded.ToString(), this.Res_StartRoundResult, SendMessageOptions.DontRequireReceiver);

        yield break;
    }

    /// <summary>
    /// Response callback. It routes result_code to one handler message, parses the body on Success,
    /// and ends by clearing ResWait so that CoMain resumes.
    /// </summary>
    private void _StartRound_DelegateWithData(EvviNix.Game.Const.eApiResultCode result_code, string result_data)
    {
        StartRoundResult responce = null;

        switch (result_code)
        {
            case EvviNix.Game.Const.eApiResultCode.DbReadFailed:
            case EvviNix.Game.Const.eApiResultCode.DbWriteFailed:
                this.gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), (eMode)this.Mode, SendMessageOptions.DontRequireReceiver);
                break;
            // This code sends no message and only lets the wait end.
            case EvviNix.Game.Const.eApiResultCode.TsmTransactionResultUnknown:
                ;
                break;
            case EvviNix.Game.Const.eApiResultCode.Success:
                responce = null;
                try
                {
					// If parsing throws, responce stays null and the decode-failure branch below
					// handles it.
					responce = JsonMapper.ToObject<StartRoundResult>(result_data);
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e);
                    Debug.LogError("Data parse error in StartRound");
                }

                // An empty or unparsable body is reported as CommResponseDecodeFailed despite the
                // Success code.
                if (responce == null)
                {
                    APIPacket.currentResultDump();
                    this.gameObject.SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), EvviNix.Game.Const.eApiResultCode.CommResponseDecodeFailed, SendMessageOptions.DontRequireReceiver);
                }
                this.Res_StartRoundResult = responce;
                this.ResSuccess = (responce != null);
                break;
            // Lack of stamina goes to INotEnoughEnergy without a response dump, unlike the
            // invalid-context and fatal paths.
            case EvviNix.Game.Const.eApiResultCode.MissionCostNotEnoughTheEng:
                this.gameObject.SendMessage(eMessageHandler.INotEnoughEnergy.ToString(), result_code, SendMessageOptions.DontRequireReceiver);
                break;
            case EvviNix.Game.Const.eApiResultCode.MissionInvalidContext:
                APIPacket.currentResultDump();
                this.gameObject.SendMessage(eMessageHandler.IHasMissionInvalidContext.ToString(), result_code, SendMessageOptions.DontRequireReceiver);
                break;

            case EvviNix.Game.Const.eApiResultCode.CommConnectionCanceledByUser:
                this.gameObject.SendMessage(eMessageHandler.IHasComCanceledByUser.ToString(), result_code, SendMessageOptions.DontRequireReceiver);
                break;
            default:
                APIPacket.currentResultDump();
                this.gameObject.SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), result_code, SendMessageOptions.DontRequireReceiver);
                break;
        }

        this.ResWait = false;
    }

    //!< Res_StartRoundLoad(A-3-8-20)
    [System.Serializable]
    public class StartRoundResult
    {
        /// <summary>
        /// JsonMapper fills these fields by matching JSON key names, so renaming a field stops that
        /// key from being read.
        /// </summary>
        public string mission_id;
        public uint round_no;
        public uint eff_amount;
        public int ck;
    }
}
