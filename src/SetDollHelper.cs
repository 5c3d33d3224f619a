/*
 * Posts a doll helper setting (an optional helper id, a doll pid and a point value) and hands the
 * parsed reply to sibling components through SendMessage. CoMain posts the packet and waits until
 * _DelegateWithData clears ResWait. On Success the delegate parses result_data into
 * SetDollHelperResult, calls DeserializeData to turn its nested JSON strings into objects, and
 * stores it in Res_SetDollHelperResult. CoMain then sends ISetDollHelperSucceeded with that
 * object, or ISetDollHelperEmptySucceeded when the reply body was empty or "[]" and nothing was
 * parsed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EvviNix.Game.Const;
using GameSys.Data.IDB.Impl;
using LitJson;
using static ServerAccess;
using UnityEngine;

public class SetDollHelper : ApiModuleBase {
    
    // MessageHandler
    public interface IMessageHandler : IMessageHandlerBase {
        void ISetDollHelperSucceeded ( SetDollHelperResult helper_result );
        void ISetDollHelperEmptySucceeded ();
        void IHasNeedContinueCode ( eMode current_mode );
    };
    /// <summary>
    /// The names become SendMessage method names through ToString, so each must match a receiver
    /// method exactly.
    /// </summary>
    private enum eMessageHandler {
        ISetDollHelperSucceeded,
        ISetDollHelperEmptySucceeded,
        IHasNeedContinueCode,
        IHasComCanceledByUser,
        IHasFatalErrorCode,
    };
    
    // Modes
    public enum eMode {
        Default,
    }
    
    // サブコンポーネントの結果
    [System.Serializable]
    public class SetDollHelperResult {
        // サーバーから受け取るデータ
        public string PublicUserData;
        /// <summary>
        /// These raw fields hold JSON text embedded in the reply. DeserializeData converts them
        /// into the typed fields below and then nulls them.
        /// </summary>
        public string UserDollSnapshot;
        public string UserDollParts;
        
        // デシリアライズ後のデータ
        public PublicUserData            publicUserData       = null;
        public UserDollSnapshot          userDollSnapshotData = null;
        
        /// <summary>
        /// Each step does nothing when its source text is null or the literal "null", so its typed
        /// field keeps its null default.
        /// </summary>
        public void DeserializeData () {
            DeserializePublicUserDataContainer();
            DeserializeUserDollSnapshotContainer();
        }
        
        private void DeserializePublicUserDataContainer () {
            if ( this.PublicUserData == null ) {
                return;
            }
            // A JSON null that arrives as the string "null" is treated the same as a missing
            // value.
            if ( this.PublicUserData == "null" ) {
                return;
            }
            this.publicUserData = JsonMapper.ToObject<PublicUserData>( this.PublicUserData );
            // Clearing the raw text after parsing makes a second DeserializeData call skip this
            // container instead of parsing it again.
            this.PublicUserData = null;
        }
        
        private void DeserializeUserDollSnapshotContainer () {
            if ( this.UserDollSnapshot == null ) {
                return;
            }
            if ( this.UserDollSnapshot == "null" ) {
                return;
            }
            // The snapshot is built only when both the snapshot and the parts text are present. If
            // only the parts are missing, userDollSnapshotData stays null even though snapshot
            // text exists.
            if ( this.UserDollParts == null ) {
                return;
            }
            if ( this.UserDollParts == "null" ) {
                return;
            }
            this.userDollSnapshotData = JsonMapper.ToObject<UserDollSnapshot>( this.UserDollSnapshot );
            this.UserDollSnapshot = null;
            // The parts are parsed as a string-keyed map and attached as partsDetail only after
            // the snapshot object exists, so partsDetail is never set on a null snapshot.
            var full_user_dolls_parts = JsonMapper.ToObject<Dictionary<string, UserDoll_PartsSnapshotContainer>>( this.UserDollParts );
            this.UserDollParts = null;
            this.userDollSnapshotData.partsDetail = full_user_dolls_parts;
        }
    }
    
    // Data
    public string Req_HelperId { get; set; }
    public uint Req_DollPid { get; set; }
    public int Req_HelperPoint { get; set; }
    public SetDollHelperResult Res_SetDollHelperResult { get; set; }
    
    // Unity function
    protected override IEnumerator CoMain () {
        switch ( (eMode)Mode ) {
            default:
                break;
            case eMode.Default: {
                ResWait = true;
                APIPacket.ClearPacket();
                APIPacket.InitPacket();
                APIPacket.Delegate = new PacketBase.DelegateMethod( _DelegateWithData );
                // helper_id is left out of the packet when it is null or empty; doll_pid and
                // provide_point are always sent.
                if ( !string.IsNullOrEmpty( this.Req_HelperId ) ) {
                    APIPacket.SetParam( "helper_id", this.Req_HelperId );
                }
                APIPacket.SetParam( "doll_pid",      this.Req_DollPid  );
                APIPacket.SetParam( "provide_point", this.Req_HelperPoint  );
                APIPacket.post<Result>( eApiInfo.SetDollHelper, false, false );
                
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
        
        // A null result here means the Success reply had an empty or "[]" body, because the
        // delegate stored a null set_result in that case.
        if ( this.Res_SetDollHelperResult != null ) {
            gameObject.SendMessage( eMessageHandler.ISetDollHelperSucceeded.ToString(),
                                    this.Res_SetDollHelperResult,
                                    SendMessageOptions.RequireReceiver );
        } else {
            gameObject.SendMessage( eMessageHandler.ISetDollHelperEmptySucceeded.ToString(),
                                    SendMessageOptions.RequireReceiver );
        }
    }
    //---------------------------------------------------
    //! @brief API.
    //---------------------------------------------------
    void _DelegateWithData( eApiResultCode result_code, string result_data ) {
        // Stays null unless a Success body is parsed; this null is what becomes the empty-success
        // outcome.
        SetDollHelperResult set_result = null;
        switch ( result_code ) {
            // 再送してみてください。
            case eApiResultCode.DbReadFailed:
            case eApiResultCode.DbWriteFailed:
            case eApiResultCode.TsmTransactionResultUnknown: {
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
                // For example, a body of "[]" skips parsing, so Res_SetDollHelperResult is set to
                // null and ResSuccess to true, and CoMain sends ISetDollHelperEmptySucceeded.
                if ( (result_data != string.Empty) && (result_data != "[]") ) {
                    // Success or Error
                    try {
                        set_result = JsonMapper.ToObject<SetDollHelperResult>( result_data );
                    }
                    catch ( Exception e ) {
                        UnityEngine.Debug.LogException( e );
                        UnityEngine.Debug.LogError( "Data parse error in SetDollHelperResult" );
                    }
                    // A parse failure is logged by the catch and leaves set_result null. It is
                    // then reported as fatal with CommResponseDecodeFailed, not with the server's
                    // code. The break skips setting ResSuccess, so CoMain wakes and ends without a
                    // success message.
                    if ( set_result == null ) {
                        APIPacket.currentResultDump();
                        gameObject.SendMessage( eMessageHandler.IHasFatalErrorCode.ToString(),
                                                eApiResultCode.CommResponseDecodeFailed,
                                                SendMessageOptions.RequireReceiver );
                        break;
                    }
                    // Exceptions thrown while decoding the nested containers are not caught here.
                    set_result.DeserializeData();
                    
                }
                this.Res_SetDollHelperResult = set_result;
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
