/*
 * Sends the player's answer to a friend request, accept or reject, for the user in Req_FriendId
 * and keeps the local friend tables in step with the reply. CoMain posts friend_id and consent as
 * an integer, waits until the callback clears ResWait, and sends the success message only when
 * ResSuccess is set. On success and on several SNS and parameter errors, the callback runs
 * DeleteIDBFriendData. That method passes null data for the friend's ID to the friend,
 * public-friend and friend-snapshot tables and marks the "friend" update signal. The two capacity
 * errors only report and leave the tables unchanged.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EvviNix.Game.Const;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;

public class ReplyRequestFriend : ApiModuleBase
{
    /// <summary>
	/// 友達申請への応答の種類
	/// </summary>
	public enum eConsentType
	{
		/// <summary>
		/// The request sends these values as integers, so Reject is 0 and Agreement is 1.
		/// </summary>
		Reject = 0,				///< 拒否
        Agreement,				///< 許可
	}

    /// <summary>
	/// 使用モード
	/// </summary>
	public enum eMode
	{
		Default = 0,	///< デフォルト(使用しない)
	}

    #region リクエストパラメータ
    /// <summary>
	/// 友達申請したユーザのID
	/// </summary>
	public string Req_FriendId { get; set; }

	/// <summary>
	/// 何に対して応答するか
	/// </summary>
	public eConsentType Req_Consent { get; set; }
    #endregion

    #region メソッドハンドラ定義
    public interface IMessageHandler : ApiModuleBase.IMessageHandlerBase
    {
        void IReplyRequestFriendSucceeded();
        void ISnsInvalidState( eApiResultCode result_code );
        void ISnsInvalidFriendRequest( eApiResultCode result_code );
        void ISnsMaxValue( eApiResultCode result_code );
        void ISnsMaxValueTarget( eApiResultCode result_code );
        void IInvalidParam( eApiResultCode result_code );
        void ISnsDataNotFound( eApiResultCode result_code );
        void IHasNeedContinueCode( ReplyRequestFriend.eMode current_mode );
    }
    #endregion

    #region 内部実装
    private enum eMessageHandler
    {
        IReplyRequestFriendSucceeded = 0,
        ISnsInvalidState,
        ISnsInvalidFriendRequest,
        ISnsMaxValue,
        ISnsMaxValueTarget,
        IInvalidParam,
        ISnsDataNotFound,
        IHasNeedContinueCode,
        IHasComCanceledByUser,
        IHasFatalErrorCode,
    }
    #endregion

    #region メインの処理
    /// <summary>
	/// メイン処理実装部
	/// </summary>
	protected override IEnumerator CoMain()
    {
        //------------------------------------------------
        // モードごとに、処理を分ける
        //------------------------------------------------
        switch ((ReplyRequestFriend.eMode)Mode)
        {
            //------------------------------------------------
            // 友達申請の承認または拒否
            //------------------------------------------------
            case ReplyRequestFriend.eMode.Default:
                {
                    // ResWait is raised before the post because the callback lowers it to end the
                    // wait loop below.
                    ResWait = true;
                    APIPacket.ClearPacket();
                    APIPacket.InitPacket();
                    APIPacket.Delegate = _DelegateWithData;
					APIPacket.SetParam("friend_id", Req_FriendId);
					// The enum is cast to int for the packet, so Agreement goes out as 1.
					APIPacket.SetParam("consent", (int)Req_Consent);
                    APIPacket.post<ServerAccess.Result>( eApiInfo.ReplyRequestFriend );

                    while (ResWait)
                    { yield return genDefaultApiResponceWaitObject(); }
                    // On every failure path the callback has already sent its own message, so the
                    // coroutine stops here.
                    if (!ResSuccess) { yield break; }
                }
                break;
        }

        //------------------------------------------------
        // 成功
        //------------------------------------------------
        gameObject.SendMessage(eMessageHandler.IReplyRequestFriendSucceeded.ToString(), SendMessageOptions.DontRequireReceiver );

        yield break;
    }

    /// <summary>
    /// APIの実行結果に応じた処理を行います。
    /// </summary>
    private void _DelegateWithData( eApiResultCode result_code, string result_data )
    {
		// TsmTransactionResultUnknown, DbReadFailed and DbWriteFailed raise IHasNeedContinueCode
		// with the mode. A user cancel raises IHasComCanceledByUser. Unlisted codes dump the
		// result and raise IHasFatalErrorCode.
		switch( result_code )
        {
		default:                            { APIPacket.currentResultDump(); gameObject.SendMessage( eMessageHandler.IHasFatalErrorCode.ToString(), result_code, SendMessageOptions.DontRequireReceiver ); } break;
		case eApiResultCode.TsmTransactionResultUnknown:
		case eApiResultCode.DbReadFailed:
        case eApiResultCode.DbWriteFailed:      { gameObject.SendMessage( eMessageHandler.IHasNeedContinueCode.ToString(), (eMode)Mode, SendMessageOptions.DontRequireReceiver ); } break;
        case eApiResultCode.CommConnectionCanceledByUser: { gameObject.SendMessage( eMessageHandler.IHasComCanceledByUser.ToString(), result_code, SendMessageOptions.DontRequireReceiver ); } break;
        case eApiResultCode.Success:
        {
            // The friend tables are processed for this ID whether the reply was accept or reject,
            // and this happens before ResSuccess is set.
            DeleteIDBFriendData(true);

            ResSuccess = true;
        } break;
		case eApiResultCode.SnsInvalidState:
		{
            DeleteIDBFriendData(true);

            gameObject.SendMessage(eMessageHandler.ISnsInvalidState.ToString(), result_code, SendMessageOptions.DontRequireReceiver);
		} break;
		case eApiResultCode.SnsInvalidFriendRequest:
		{
            DeleteIDBFriendData(true);

			gameObject.SendMessage(eMessageHandler.ISnsInvalidFriendRequest.ToString(), result_code, SendMessageOptions.DontRequireReceiver);
		} break;
		// SnsMaxValue and SnsMaxValueTarget leave the local tables untouched and only pass the
		// code on.
		case eApiResultCode.SnsMaxValue:
		{
            gameObject.SendMessage(eMessageHandler.ISnsMaxValue.ToString(), result_code, SendMessageOptions.DontRequireReceiver);
		} break;
		case eApiResultCode.SnsMaxValueTarget:
		{
			gameObject.SendMessage(eMessageHandler.ISnsMaxValueTarget.ToString(), result_code, SendMessageOptions.DontRequireReceiver);
		} break;
		case eApiResultCode.SnsDataNotFound:
		{
            DeleteIDBFriendData(true);

			gameObject.SendMessage(eMessageHandler.ISnsDataNotFound.ToString(), result_code, SendMessageOptions.DontRequireReceiver );
		} break;
		case eApiResultCode.InvalidParam:
        {
            DeleteIDBFriendData(true); // 既に自動フレンドとして走っている可能性

            gameObject.SendMessage(eMessageHandler.IInvalidParam.ToString(), result_code, SendMessageOptions.DontRequireReceiver );
        } break;
        }

        // Cleared after every branch, so CoMain's wait loop always ends once a reply arrives.
        ResWait = false;
    }
    #endregion

	/// <summary>
	/// isUpdate defaults to false, but every call in this class passes true, so the signal is
	/// always marked.
	/// </summary>
	private void DeleteIDBFriendData( bool isUpdate = false )
	{
		// All three tables get null data for the same Req_FriendId: friend, public friend, then
		// friend doll snapshot.
		SingletonBehaviour<IDBManager>.Instance.ProcessResultData( eIDBD.friend_data, null, Req_FriendId );
        SingletonBehaviour<IDBManager>.Instance.ProcessResultData( eIDBD.public_friend_data, null, Req_FriendId );
		SingletonBehaviour<IDBManager>.Instance.ProcessResultData( eIDBD.friend_user_doll_snapshot, null, Req_FriendId );	

		if( isUpdate == true )
		{
			DataUpdateSignals dataUpdateSignals = SingletonBehaviour<IDBManager>.Instance[eIDBD.update_signal] as DataUpdateSignals;
			// The "friend" signal is marked only after all three tables have been processed.
			dataUpdateSignals.markSignale("friend");
		}
	}
}
