/*
 * Fetches exchange item data from the server and writes it into the local database, as an
 * ApiModuleBase module whose CoMain coroutine drives a single request. CoMain resets ResWait and
 * ResSuccess, registers the callback, posts, and polls until the callback clears ResWait. The
 * callback parses the reply into ExchangeItemResult and passes the master string, then the user
 * string, to IDBManager.ProcessResultData. Each outcome is reported with GameObject.SendMessage
 * using an eMessageHandler member name, so receivers must have methods with exactly those names.
 * RequireReceiver makes Unity log an error when no receiver exists.
 */
using System.Collections;
using System;
using UnityEngine;
using LitJson;
using EvviNix.Game.Const;
using GameSys.Data;
using IDB = GameSys.Data.IDB;

//========================================================================
// 【GetExchangeItem】
//========================================================================
public class GetExchangeItem : ApiModuleBase
{
    ///----------------------------------------------------------------------------------
    // メッセージ受信ハンドラインタフェース.
    ///----------------------------------------------------------------------------------
    public interface IMessageHandler : ApiModuleBase.IMessageHandlerBase
    {
        void IGetExchangeItemSucceeded();
        void IHasNeedContinueCode(eMode current_mode);
    }
    /// <summary>
    /// Members are sent by their ToString() names through SendMessage, so renaming one breaks
    /// dispatch. IHasComCanceledByUser and IHasFatalErrorCode are not declared in IMessageHandler
    /// above.
    /// </summary>
    private enum eMessageHandler
    {
        IGetExchangeItemSucceeded,
        IHasNeedContinueCode,
        IHasComCanceledByUser,
        IHasFatalErrorCode
    }

    ///----------------------------------------------------------------------------------
    // APIモード.
    ///----------------------------------------------------------------------------------
    public enum eMode
    {
        GetExchangeItem,
    }

    /// <summary>
    /// JsonMapper fills both fields by matching JSON keys to field names, and each string is handed
    /// unchanged to IDBManager.ProcessResultData.
    /// </summary>
    [Serializable]
    public class ExchangeItemResult
    {
        public string ItemData;
        public string UserItemData;
    }

    ///----------------------------------------------------------------------------------
    // コルーチン.
    ///----------------------------------------------------------------------------------
    protected override IEnumerator CoMain()
    {
        // Mode is stored as an int and cast here. A value other than GetExchangeItem skips the
        // switch and goes straight to the success message.
        switch((eMode)Mode)
        {
            case eMode.GetExchangeItem:
            {
                // ResWait must be true before posting because the callback is what clears it.
                // ResSuccess starts false so that only a successful callback lets CoMain report
                // success.
                ResWait = true;
                ResSuccess = false;
                
                // Clearing and then initialising the packet drops parameters and state left over
                // from an earlier request.
                APIPacket.ClearPacket();
                APIPacket.InitPacket(); 
                
                // レスポンス受取り時に呼ばれる
                APIPacket.Delegate = _GetExchangeItem_DelegateWithData;

                // パケットを送信
                APIPacket.post(eApiInfo.GetExchangeItem);
                
                // レスポンス待ち
                while(ResWait == true)
                {
                    // Yields repeatedly until _GetExchangeItem_DelegateWithData sets ResWait to
                    // false on any result code.
                    yield return genDefaultApiResponceWaitObject();
                }
                
                // 途中失敗した場合はその場で終了.
                if(!ResSuccess)
                    yield break;
            }
            break;
        }
        
        // エラー無く終了.
        gameObject.SendMessage(eMessageHandler.IGetExchangeItemSucceeded.ToString(), SendMessageOptions.RequireReceiver);
    }


    ///----------------------------------------------------------------------------------
    // 通信結果取得時.
    ///----------------------------------------------------------------------------------
    private void _GetExchangeItem_DelegateWithData(eApiResultCode result_code, string result_data)
    {
        /*
         * リクエスト結果から処理選択.
         */
        switch(result_code)
        {
            // 成功.
            case eApiResultCode.Success:
            {
                // Stays null if parsing throws. A reply that parses to null is handled further
                // down as a success with nothing stored.
                ExchangeItemResult get_data = null;

                Debug.Log("_GetExchangeItem_DelegateWithData " + result_data);
                
                try
                {
                    get_data = JsonMapper.ToObject<ExchangeItemResult>(result_data);
                }
                catch (Exception e)
                {
                    Debug.LogError("_GetExchangeItem_DelegateWithData " + e.Message);
                    // A parse failure is reported as a continue code, which the receiver can use
                    // to retry. The break still reaches the ResWait reset below.
                    this.gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), (eMode)Mode, SendMessageOptions.RequireReceiver);
                    break;
                }
                
                // A null result sets ResSuccess without writing anything to the database.
                if (get_data != null)
                {
                    // The user table is processed only if the master table succeeds. A failure at
                    // either step sends a continue code and leaves ResSuccess false, so CoMain
                    // ends without a success message.
                    if (SingletonBehaviour<IDBManager>.Instance.ProcessResultData(IDB.eIDBD.m_exchange_item, get_data.ItemData))
                    {
                        if (SingletonBehaviour<IDBManager>.Instance.ProcessResultData(IDB.eIDBD.user_exchange_item, get_data.UserItemData))
                        {
                            ResSuccess = true;
                        }
                        else
                        {
                            this.gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), (eMode)Mode, SendMessageOptions.RequireReceiver);
                        }
                    }
                    else
                    {
                        this.gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), (eMode)Mode, SendMessageOptions.RequireReceiver);
                    }
                }
                else
                {
                    ResSuccess = true;
                }
            }
            break;

            // A database read failure on the server is also treated as retryable rather than
            // fatal.
            case eApiResultCode.DbReadFailed:
            {
                this.gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), (eMode)Mode, SendMessageOptions.RequireReceiver);
            }
            break;

            // ユーザーキャンセル.
            case eApiResultCode.CommConnectionCanceledByUser:
            {
                // A user cancel passes the raw result code to the receiver.
                this.gameObject.SendMessage(eMessageHandler.IHasComCanceledByUser.ToString(), result_code, SendMessageOptions.RequireReceiver);
            }
            break;

            default:
            {
                // Dumps the current packet result before reporting any unlisted code as fatal.
                APIPacket.currentResultDump();
                this.gameObject.SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), result_code, SendMessageOptions.RequireReceiver);
            }
            break;
        }

        // Every branch reaches this line, which releases the wait loop in CoMain. If it were
        // skipped, the coroutine would never finish.
        ResWait = false;
    }
}
