/*
 * Sends a cancel-friend-request call for one friend ID and turns the server's result code into a
 * message sent by name to the handler components on the same game object. CoMain posts the request
 * and polls until _DelegateWithData clears ResWait. The delegate sends every failure message
 * itself, and CoMain sends the success message only when ResSuccess was set. On success and on the
 * four Sns codes, DeleteIDBFriendData hands the friend ID to three local friend tables. The Sns
 * paths also mark the "friend" update signal that GetFriendList checks before skipping its
 * request.
 */
using System.Collections;

using EvviNix.Game;
using Const = EvviNix.Game.Const;


using UnityEngine;


public class CancelRequestFriend : ApiModuleBase
{
	// --------------------------------------------------
	#region member variable

	// request
	/// <summary>フレンド ユーザーID</summary>
	public string Req_FriendId { get; set; }

	#endregion member variable


	// --------------------------------------------------
	#region mode

	public enum eMode
	{
		Default = 0,
	};
	#endregion mode


	// --------------------------------------------------
	#region constructer

	public CancelRequestFriend()
		: base()
	{
	}

	#endregion constructer

	protected override IEnumerator CoMain()
	{
		// Mode comes from the base class; any value other than Default skips the switch and goes
		// straight to the success message.
		switch ((eMode)Mode) {
		case eMode.Default:
			ResWait = true;
			APIPacket.ClearPacket();
			APIPacket.InitPacket();
			APIPacket.Delegate = _DelegateWithData;
			APIPacket.SetParam("friend_id", Req_FriendId);
			APIPacket.post<ServerAccess.Result>(EvviNix.Game.Const.eApiInfo.CancelRequestFriend, false, false, null);
			// The delegate sets ResWait to false at the end of every branch, so this loop ends
			// once the server answers with any code.
			while (ResWait) {
				yield return genDefaultApiResponceWaitObject(0.1f);
			}

			if (!ResSuccess)
				yield break;

			break;
		}

		// SendMessage calls the method whose name equals the enum member's text, so each
		// eMessageHandler name must match a handler method exactly; RequireReceiver logs an error
		// if no component has it.
		gameObject.SendMessage(eMessageHandler.ICancelRequestFriendSucceeded.ToString(), SendMessageOptions.RequireReceiver);
	}

	#region Implements

	private void _DelegateWithData(Const.eApiResultCode result_code, string result_data)
	{
		switch (result_code) {
		case Const.eApiResultCode.Success:
			DeleteIDBFriendData();
			ResSuccess = true;
			break;

		case Const.eApiResultCode.TsmTransactionResultUnknown:
		case Const.eApiResultCode.DbReadFailed:
		case Const.eApiResultCode.DbWriteFailed:
			// These three codes send back the current mode, which the request wrappers in this
			// codebase pass to Retry; no local data is touched.
			gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), (eMode)Mode, SendMessageOptions.RequireReceiver);
			break;

		case Const.eApiResultCode.CommConnectionCanceledByUser:
			gameObject.SendMessage(eMessageHandler.IHasComCanceledByUser.ToString(), result_code, SendMessageOptions.RequireReceiver);
			break;

		case Const.eApiResultCode.SnsInvalidState:
			DeleteIDBFriendData(true);
			gameObject.SendMessage(eMessageHandler.ISnsInvalidState.ToString(), result_code, SendMessageOptions.RequireReceiver);
			break;

		case Const.eApiResultCode.SnsInvalidFriendRequest:
			DeleteIDBFriendData(true);
			gameObject.SendMessage(eMessageHandler.ISnsInvalidFriendRequest.ToString(), result_code, SendMessageOptions.RequireReceiver);
			break;

		case Const.eApiResultCode.SnsStatusFriend:
			DeleteIDBFriendData(true);
			gameObject.SendMessage(eMessageHandler.ISnsStatusFriend.ToString(), result_code, SendMessageOptions.RequireReceiver);
			break;

		case Const.eApiResultCode.SnsDataNotFound:
			DeleteIDBFriendData(true);
			gameObject.SendMessage(eMessageHandler.ISnsDataNotFound.ToString(), result_code, SendMessageOptions.RequireReceiver);
			break;

		default:
			APIPacket.currentResultDump();
			gameObject.SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), result_code, SendMessageOptions.RequireReceiver);
			break;
		}
		ResWait = false;
	}

	#endregion

	void DeleteIDBFriendData(bool isUpdate = false)
	{
		// Passes null data with the friend ID for friend_data, public_friend_data and
		// friend_user_doll_snapshot, in that order. Success calls this with isUpdate false, so
		// only the Sns paths mark the signal.
		IDBManager.Instance.ProcessResultData(GameSys.Data.IDB.eIDBD.friend_data, null, Req_FriendId);
		IDBManager.Instance.ProcessResultData(GameSys.Data.IDB.eIDBD.public_friend_data, null, Req_FriendId);
		IDBManager.Instance.ProcessResultData(GameSys.Data.IDB.eIDBD.friend_user_doll_snapshot, null, Req_FriendId);
		if (isUpdate) {
			GameSys.Data.IDB.Impl.DataUpdateSignals signal = IDBManager.Instance[GameSys.Data.IDB.eIDBD.update_signal] as GameSys.Data.IDB.Impl.DataUpdateSignals;
			signal.markSignale("friend");
		}
	}

	#region message hander

	public interface IMessageHandler : IMessageHandlerBase
	{
		void ICancelRequestFriendSucceeded();
		void ISnsInvalidState(Const.eApiResultCode result_code);
		void ISnsInvalidFriendRequest(Const.eApiResultCode result_code);
		void ISnsStatusFriend(Const.eApiResultCode result_code);
		void ISnsDataNotFound(Const.eApiResultCode result_code);
		void IHasNeedContinueCode(CancelRequestFriend.eMode current_mode);
	}

	private enum eMessageHandler
	{
		ICancelRequestFriendSucceeded = 0,
		ISnsInvalidState,
		ISnsInvalidFriendRequest,
		ISnsStatusFriend,
		ISnsDataNotFound,
		IHasNeedContinueCode,
		IHasComCanceledByUser,
		IHasFatalErrorCode,
	}
	#endregion message hander
}
