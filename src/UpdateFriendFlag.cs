/*
 * Posts the chosen friend ids as one list parameter and reports the result to sibling components
 * through SendMessage. CoMain builds the packet, waits until _StartRound_DelegateWithData clears
 * ResWait, and sends the success message only when the delegate saw Success. The delegate itself
 * reports every failure: a retry message carrying the current mode for database or transaction
 * codes, a cancel message, or a fatal message after dumping the result.
 */
using System;
using static ServerAccess;
using System.Collections;
using EvviNix.Game.Const;
using UnityEngine;

/// <summary>
/// Sends the friend ids chosen for a round so their friend flags are updated.
/// </summary>
public class UpdateFriendFlag : ApiModuleBase {
    // MessageHandler
    public interface IMessageHandler : IMessageHandlerBase {
        void IUpdateFriendFlagSucceeded ();
        void IHasNeedContinueCode ( eMode current_mode );
    };
    private enum eMessageHandler {
        IUpdateFriendFlagSucceeded,
        IHasNeedContinueCode,
        IHasComCanceledByUser,
        IHasFatalErrorCode,
    };
    // Modes
    public enum eMode {
        UpdateFriendFlag,
    }
    // Data
    public string[] Req_FriendIds { get; set; }
    /////////////////////////// Unity function ///////////////////////////
    // Co-routine.
    protected override IEnumerator CoMain () {
        // Any mode other than UpdateFriendFlag skips the request and goes straight to the success
        // message below.
        switch ( (eMode)Mode ) {
            default:
                break;
            case eMode.UpdateFriendFlag: {
                // ゲーム開始(フレンドフラグの更新)
                ResWait = true;
                APIPacket.ClearPacket();
                APIPacket.InitPacket();
                APIPacket.Delegate = new PacketBase.DelegateMethod( _StartRound_DelegateWithData );
                // The whole array is sent under the single key "friend_ids" rather than as
                // separate parameters.
                APIPacket.SetParamList( "friend_ids", Req_FriendIds );
                APIPacket.post<Result>( eApiInfo.UpdateFriendFlag, false, false );
                
                // wait...
                while ( ResWait ) {
                    yield return genDefaultApiResponceWaitObject();
                }
                // success or not?
                if ( !ResSuccess ) {
                    yield break;
                }
            }
                break;
        }
        
        gameObject.SendMessage( eMessageHandler.IUpdateFriendFlagSucceeded.ToString() );
    }
    //---------------------------------------------------
    //! @brief API.
    //---------------------------------------------------
    void _StartRound_DelegateWithData( eApiResultCode result_code, string result_data ) {
        // Every branch falls through to clearing ResWait; only Success sets ResSuccess, so every
        // other code makes CoMain end silently.
        switch ( result_code ) {
            // 再送してみてください。
            case eApiResultCode.DbReadFailed:
            case eApiResultCode.DbWriteFailed:
            case eApiResultCode.TsmTransactionResultUnknown: {
                // The mode, not the result code, is passed so that the receiver can restart the
                // same request.
                gameObject.SendMessage( eMessageHandler.IHasNeedContinueCode.ToString(),
                                        (eMode)Mode,
                                        SendMessageOptions.RequireReceiver );
            }
                break;
                
            case eApiResultCode.CommConnectionCanceledByUser: {
                gameObject.SendMessage( eMessageHandler.IHasComCanceledByUser.ToString(),
                                        result_code,
                                        SendMessageOptions.RequireReceiver );
            }
                break;
                
            case eApiResultCode.Success: {
                ResSuccess = true;
            }
                break;
        
            default: {
                // データの準備に失敗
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
}
