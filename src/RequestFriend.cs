/*
 * Sends a friend request for one friend id and reports the outcome to other components on the same
 * GameObject through Unity SendMessage. CoMain builds and posts the packet, then yields until
 * _DelegateWithData, registered as the packet delegate, clears ResWait. The success message goes
 * out only if the delegate set ResSuccess. The delegate maps each server result code to a named
 * handler message. For the four friend-status codes it first marks the "friend" update signal
 * through UpdateIDBFriendData. Req_FriendId must be set before the coroutine runs, because it is
 * read when the packet is built.
 */
using System;
using static ServerAccess;
using System.Collections;
using EvviNix.Game.Const;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;
using UnityEngine;

public class RequestFriend : ApiModuleBase {
    // MessageHandler
    public interface IMessageHandler : IMessageHandlerBase {
        void IRequestFriendSucceeded ();
        void ISNSInvalidState (EvviNix.Game.Const.eApiResultCode result_code);
        void ISNSInvalidFriendRequest (EvviNix.Game.Const.eApiResultCode result_code);
        void ISNSMaxValue (EvviNix.Game.Const.eApiResultCode result_code);
        void ISNSMaxValueTarget (EvviNix.Game.Const.eApiResultCode result_code);
        void ISNSStatusFriend (EvviNix.Game.Const.eApiResultCode result_code);
        void ISNSStatusWaiting (EvviNix.Game.Const.eApiResultCode result_code);
        void ISNSStatusRequest (EvviNix.Game.Const.eApiResultCode result_code);
        void IHasNeedContinueCode (eMode current_mode);
    };
    /// <summary>
    /// Each entry is turned into a method name with ToString for SendMessage, so it must match a
    /// receiver method exactly. IHasComCanceledByUser and IHasFatalErrorCode are not declared in
    /// IMessageHandler above, so receivers must provide them some other way.
    /// </summary>
    private enum eMessageHandler {
        IRequestFriendSucceeded,
        ISNSInvalidState,
        ISNSInvalidFriendRequest,
        ISNSMaxValue,
        ISNSMaxValueTarget,
        ISNSStatusFriend,
        ISNSStatusWaiting,
        ISNSStatusRequest,
        IHasNeedContinueCode,
        IHasComCanceledByUser,
        IHasFatalErrorCode,
    };
    // Modes
    public enum eMode {
        Default,
    }
    // Data
    public string Req_FriendId { get; set; }
    /////////////////////////// Unity function ///////////////////////////
    // Co-routine.
    protected override IEnumerator CoMain () {
        // Any Mode value other than Default takes the empty default branch: no request is sent,
        // and control reaches the success message at the end.
        switch ( (eMode)Mode ) {
            default:
                break;
            case eMode.Default: {
                // Raised before posting so the loop below holds until _DelegateWithData lowers it
                // as its last step.
                ResWait = true;
                APIPacket.ClearPacket();
                APIPacket.InitPacket();
                // The delegate has to be in place before post, since the reply is delivered
                // through it.
                APIPacket.Delegate = new PacketBase.DelegateMethod( _DelegateWithData );
                APIPacket.SetParam( "friend_id", Req_FriendId );
                APIPacket.post<Result>( eApiInfo.RequestFriend, false, false );
                
                // wait...
                while ( ResWait ) {
                    yield return genDefaultApiResponceWaitObject();
                }
                // success or not?
                if ( !ResSuccess ) {
                    // On any code other than Success the delegate has already sent its own handler
                    // message, so the coroutine only ends here and sends no success.
                    yield break;
                }
            }
                break;
        }
        
        
        // The single-argument SendMessage uses Unity's default option, which requires a receiver,
        // the same as the explicit calls in the delegate.
        gameObject.SendMessage( eMessageHandler.IRequestFriendSucceeded.ToString() );
    }
    //---------------------------------------------------
    //! @brief API.
    //---------------------------------------------------
    void _DelegateWithData( eApiResultCode result_code, string result_data ) {
        // Every branch falls through to clearing ResWait, so any result code wakes the coroutine;
        // only the Success branch sets ResSuccess.
        switch ( result_code ) {
            // 送信済み
            case eApiResultCode.SnsStatusRequest: {
                // The four friend-status outcomes (request sent, waiting, already friends, invalid
                // friend request) mark the friend signal before notifying. The limit and
                // invalid-state outcomes do not.
                UpdateIDBFriendData();
                gameObject.SendMessage( eMessageHandler.ISNSStatusRequest.ToString(),
                                        result_code,
                                        SendMessageOptions.RequireReceiver );
            }
                break;
            
            // 承認待ち
            case eApiResultCode.SnsStatusWaiting: {
                UpdateIDBFriendData();
                gameObject.SendMessage( eMessageHandler.ISNSStatusWaiting.ToString(),
                                        result_code,
                                        SendMessageOptions.RequireReceiver );
            }
                break;
            
            // すでに友達
            case eApiResultCode.SnsStatusFriend: {
                UpdateIDBFriendData();
                gameObject.SendMessage( eMessageHandler.ISNSStatusFriend.ToString(),
                                        result_code,
                                        SendMessageOptions.RequireReceiver );
            }
                break;
            
            // 無効な状態による失敗
            case eApiResultCode.SnsInvalidFriendRequest: {
                UpdateIDBFriendData();
                gameObject.SendMessage( eMessageHandler.ISNSInvalidFriendRequest.ToString(),
                                        result_code,
                                        SendMessageOptions.RequireReceiver );
            }
                break;
            
            // 上限数
            case eApiResultCode.SnsMaxValueTarget: {
                gameObject.SendMessage( eMessageHandler.ISNSMaxValueTarget.ToString(),
                                        result_code,
                                        SendMessageOptions.RequireReceiver );
            }
                break;

            // 上限数
            case eApiResultCode.SnsMaxValue: {
                gameObject.SendMessage( eMessageHandler.ISNSMaxValue.ToString(),
                                        result_code,
                                        SendMessageOptions.RequireReceiver );
            }
                break;
            
            // 無効な状態
            case eApiResultCode.SnsInvalidState: {
                gameObject.SendMessage( eMessageHandler.ISNSInvalidState.ToString(),
                                        result_code,
                                        SendMessageOptions.RequireReceiver );
            }
                break;
            
            // 再送してみてください。
            case eApiResultCode.DbReadFailed:
            case eApiResultCode.DbWriteFailed:
            case eApiResultCode.TsmTransactionResultUnknown: {
                gameObject.SendMessage( eMessageHandler.IHasNeedContinueCode.ToString(),
                                        (eMode)Mode,
                                        SendMessageOptions.RequireReceiver );
            }
                break;
                
            case eApiResultCode.Success: {
                ResSuccess = true;
            }
                break;

            case eApiResultCode.CommConnectionCanceledByUser: {
                gameObject.SendMessage( eMessageHandler.IHasComCanceledByUser.ToString(),
                                        result_code,
                                        SendMessageOptions.RequireReceiver );
            }
                break;
            
            default: {
                // The raw result is dumped before the fatal message so that unexpected codes leave
                // a trace.
                APIPacket.currentResultDump();
                gameObject.SendMessage( eMessageHandler.IHasFatalErrorCode.ToString(),
                                        result_code,
                                        SendMessageOptions.RequireReceiver );
            }
                break;
        }
        
        // waking up.
        ResWait = false;
    }
    //---------------------------------------------------
    //! @brief FRIENDLIST更新時間を更新する
    //---------------------------------------------------
    private void UpdateIDBFriendData() {
        // The IDB slot is cast with as; if it holds another type, data_signal is null and the next
        // line throws.
        DataUpdateSignals data_signal = SingletonBehaviour<IDBManager>.Instance[eIDBD.update_signal] as DataUpdateSignals;
        // Marks the "friend" key so that code watching update signals knows the friend data has
        // changed.
        data_signal.markSignale("friend");
        return;
    }
}
