/*
 * Tells the server that a purchase of ProductId is starting and keeps the parsed reply in
 * Response. The caller sets ProductId before CoMain runs. CoMain posts to PaymentTransaction with
 * a product_id parameter and waits for the callback to clear ResWait, then sends
 * INoticePurcaseStartSucceeded only if ResSuccess was set. The callback maps result codes to
 * eMessageHandler names sent through SendMessage, so receiver method names must match them
 * exactly.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using LitJson;
using EvviNix.Game.Const;

//========================================================================
// 【NotificationPurchaseStart】
//========================================================================
public class NotificationPurchaseStart : ApiModuleBase
{
    /// <summary>
    /// Read when CoMain builds the packet, so it must be set before the module starts.
    /// </summary>
    public string ProductId { get; set; }
    /// <summary>
    /// Filled by the callback on a Success code. Receivers read transaction data from it, such as
    /// result_data.transactionId.
    /// </summary>
    public NotificationPurchaseStartResult Response { get; set; }

    ///----------------------------------------------------------------------------------
    // メッセージ受信ハンドラインタフェース.
    ///----------------------------------------------------------------------------------
    public interface IMessageHandler : ApiModuleBase.IMessageHandlerBase
    {
        void INoticePurcaseStartSucceeded();
        void IJsonParseError();
        void IServerError();
        void ICommNetworkError(eApiResultCode err_code);
    }
    private enum eMessageHandler
    {
        INoticePurcaseStartSucceeded,
        IJsonParseError,
        IServerError,
        ICommNetworkError,
    }

    ///----------------------------------------------------------------------------------
    // APIモード.
    ///----------------------------------------------------------------------------------
    public enum eMode
    {
        NoticePurchaseStart,    // 購入開始
    }

    ///----------------------------------------------------------------------------------
    // コルーチン.
    ///----------------------------------------------------------------------------------
    protected override IEnumerator CoMain()
    {
        // Any Mode value other than NoticePurchaseStart skips the request and sends the success
        // message directly.
        switch((eMode)Mode)
        {
        	/*
        	 * 購入開始通知
        	 */
        	case eMode.NoticePurchaseStart:
            {
                // ResWait is set before posting because only the callback clears it. ResSuccess
                // starts false so CoMain stops early unless the callback marks success.
                ResWait = true;
                ResSuccess = false;
                
                APIPacket.ClearPacket();
                APIPacket.InitPacket(); 
                
                // レスポンス受取り時に呼ばれる
                APIPacket.Delegate = _DelegateWithData;
                // The product id is the only parameter sent. Each post carries whichever ProductId
                // is set at the time the coroutine runs.
                APIPacket.SetParam("product_id", ProductId);

                // パケットを送信
                APIPacket.post(eApiInfo.PaymentTransaction);
                
                // レスポンス待ち
                while(ResWait == true)
                {
                    yield return genDefaultApiResponceWaitObject();
                }
                
                // 途中失敗した場合はその場で終了.
                if (!ResSuccess)
                {
                    yield break;
                }
            }
            break;
        }
        
        // エラー無く終了.
        gameObject.SendMessage(eMessageHandler.INoticePurcaseStartSucceeded.ToString(), SendMessageOptions.RequireReceiver);
    }

    /// <summary>
    /// Mirrors the full reply envelope. JsonMapper matches these field names to JSON keys, and
    /// result_data holds the nested payload.
    /// </summary>
    [Serializable]
    public class NotificationPurchaseStartResult
    {
        public string result;
        public int result_code;
        public string result_info;
        public PurchaseStartResult result_data;
        public nLibAccess.DateTime sv_time;
    }

    [Serializable]
    public class PurchaseStartResult
    {
        /// <summary>
        /// The transaction id the server returns for this purchase start.
        /// </summary>
        public string transactionId;
    }

    ///----------------------------------------------------------------------------------
    // 通信結果取得時.
    ///----------------------------------------------------------------------------------
    private void _DelegateWithData(eApiResultCode result_code, string result_data)
    {
        /*
         * リクエスト結果から処理選択.
         */
        switch(result_code)
        {
            // 成功.
            case eApiResultCode.Success:
            {
                // Success is decided by the result code alone. Problems parsing the body are
                // reported separately through IJsonParseError.
                ResSuccess = true;
                try
                {
                    Response = JsonMapper.ToObject<NotificationPurchaseStartResult>(result_data);
                }
                catch (Exception e)
                {
                    // The exception is logged and swallowed, and the null check below decides
                    // whether a parse error is reported.
                    Debug.LogException(e);
                    Debug.LogError("Data parse error in NotificationPurchaseStart");
                }
                if (Response == null)
                {
                    APIPacket.currentResultDump();
                    // Dumps the raw result and reports a decode failure to the receiver.
                    gameObject.SendMessage(eMessageHandler.IJsonParseError.ToString(), eApiResultCode.CommResponseDecodeFailed, SendMessageOptions.RequireReceiver);
                }
            }
            break;

            // 通信失敗.
            case eApiResultCode.CommNetworkError:
            {
                // A network error passes its code so the receiver can choose the dialog.
                gameObject.SendMessage(eMessageHandler.ICommNetworkError.ToString(), result_code, SendMessageOptions.RequireReceiver);
            }
            break;

            default:
            {
                // Every other code, including server-side errors, is dumped and reported as
                // IServerError.
                APIPacket.currentResultDump();
                gameObject.SendMessage(eMessageHandler.IServerError.ToString(), result_code, SendMessageOptions.RequireReceiver);
            }
            break;
        }

        // Always runs after the switch so that CoMain's wait loop ends.
        ResWait = false;
    }
}
