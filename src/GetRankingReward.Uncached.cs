/*
 * Sends the ranking reward request with no parameters and reports the outcome through Unity
 * SendMessage calls on the module's own GameObject. CoMain sets ResWait, clears and initialises
 * APIPacket, points its delegate at _DelegateWithData and posts. It then yields until the delegate
 * clears ResWait. The delegate turns the result code either into a message or into ResSuccess, and
 * CoMain sends the success message only when ResSuccess is true after the wait.
 */
using System.Collections;
using EvviNix.Game.Const;
using GameSys.Data.IDB.Impl;
using UnityEngine;

/// <summary>
/// ランキング報酬のAPIクラスです。
/// </summary>
public class GetRankingReward : ApiModuleBase
{
    /// <summary>
    /// インターフェイス.
    /// 通信の結果を受け取りたいクラスはこのインターフェイスを継承させる
    /// </summary>
    public interface IMessageHandler : IMessageHandlerBase
    {
        void IGetRankingRewardSucceeded();
        void IHasNeedContinueCode(eMode current_mode);
    };

    /// <summary>
    /// メッセージハンドラ名
    /// </summary>
    private enum eMessageHandler
    {
        /// <summary>
        /// Each member name is turned into a string with ToString and passed to SendMessage, so it
        /// must match a receiving method name exactly; since every call uses DontRequireReceiver, a
        /// mismatch raises no error and simply calls nothing.
        /// </summary>
        IGetRankingRewardSucceeded,
        IHasNeedContinueCode,
        IHasComCanceledByUser,
        IHasFatalErrorCode,
    };

    public enum eMode
    {
        Default = 0,
    };

    /// <summary>
    /// Coroutineメイン処理
    /// </summary>
    /// <returns>Coroutine IEnumerator</returns>
    protected override IEnumerator CoMain()
    {
        // Mode 0 (Default) is the only value with a branch; any other value skips the request and
        // goes straight to the success message.
        switch ((eMode)this.Mode)
        {
            case 0:
                // API RESPONCE WAITING ENABLED
                ResWait = true;

                //---------------------------------
                // Web 通信
                APIPacket.ClearPacket();
                APIPacket.InitPacket();
                APIPacket.Delegate = new PacketBase.DelegateMethod(this._DelegateWithData);

                APIPacket.post<ServerAccess.Result>(EvviNix.Game.Const.eApiInfo.GetRankingReward);

                // WAIT UNTIL API RESPONCE ARRIVED
                while (ResWait) yield return genDefaultApiResponceWaitObject();
                // SHOW ERROR MESSAGE IF API FAILED
                if (!ResSuccess) yield break;
                //---------------------------------

                break;
        }

        this.gameObject.SendMessage(eMessageHandler.IGetRankingRewardSucceeded.ToString(), SendMessageOptions.DontRequireReceiver);

        yield break;
    }

    /// <summary>
    /// ランキング報酬受け取り
    /// </summary>
    /// <param name="result_code">結果コード</param>
    /// <param name="result_data">戻りJSON文字列</param>
    void _DelegateWithData(eApiResultCode result_code, string result_data)
    {
        // Every branch only breaks out of the switch, so ResWait is cleared at the end for every
        // result code; only Success sets ResSuccess.
        switch (result_code)
        {
            /*-----------------------------------------
                投票した結果サーバーからでないレスポンス
              -----------------------------------------*/
            case eApiResultCode.TsmTransactionResultUnknown:
                {
                    // 通信途中でエラーが発生した状態
                    // サーバー側ではないエラーの場合はこれになるので、中断した動作の再開を行う
                    this.gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), (eMode)Mode, SendMessageOptions.DontRequireReceiver);

                    break;
                }

            case eApiResultCode.CommConnectionCanceledByUser:
                {
                    // A user cancel is forwarded with the raw result code, while the continue
                    // message above passes the current Mode cast to eMode.
                    this.gameObject.SendMessage(eMessageHandler.IHasComCanceledByUser.ToString(), result_code, SendMessageOptions.DontRequireReceiver);
                    break;
                }

            /*-----------------------------------------
                処理完了
              -----------------------------------------*/
            case eApiResultCode.Success:
                {
                    this.ResSuccess = true;

                    break;
                }

            /*-----------------------------------------
                不明
              -----------------------------------------*/
            default:
                {
                    // Codes not listed above land here, for example DbReadFailed, which this
                    // module treats as fatal, unlike GetRivalData, which asks to continue.
                    APIPacket.currentResultDump();
                    gameObject.SendMessage(GetRankingReward.eMessageHandler.IHasFatalErrorCode.ToString(), result_code, SendMessageOptions.DontRequireReceiver);
                    break;
                }
        }

        // API RESPONCE WAITING DISABLED
        this.ResWait = false;
    }

};
