/*
 * Sends a friend-release call for one friend ID and turns the server's result code into a message
 * sent by name to the handler components on the same game object. CoMain posts the request and
 * waits until _DelegateWithData clears ResWait. Failure messages come from the delegate, while
 * CoMain sends IFriendReleaseSucceeded only after ResSuccess is set. The success path and the four
 * Sns error paths all pass the friend ID to three local friend tables through DeleteIDBFriendData;
 * only the Sns paths also mark the "friend" update signal.
 */
using System.Collections;

using EvviNix.Game;
using Const = EvviNix.Game.Const;


using UnityEngine;


public class FriendRelease : ApiModuleBase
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

	public FriendRelease()
		: base()
	{
	}

	#endregion constructer

	protected override IEnumerator CoMain()
	{
		switch ((eMode)Mode) {
		case eMode.Default:
			ResWait = true;
			APIPacket.ClearPacket();
			APIPacket.InitPacket();
			APIPacket.Delegate = _DelegateWithData;
			APIPacket.SetParam("friend_id", Req_FriendId);
			// Posted with friend_id as its only parameter; the reply arrives through
			// _DelegateWithData, not as a return value.
			APIPacket.post<ServerAccess.Result>(EvviNix.Game.Const.eApiInfo.FriendRelease, false, false, null);
			while (ResWait) {
				yield return genDefaultApiResponceWaitObject(0.1f);
			}

			// On any failure code the delegate has already sent its own message, so the coroutine
			// ends without reporting success.
			if (!ResSuccess)
				yield break;

			break;
		}

		gameObject.SendMessage(eMessageHandler.IFriendReleaseSucceeded.ToString(), SendMessageOptions.RequireReceiver);
	}

	#region Implements

	private void _DelegateWithData(Const.eApiResultCode result_code, string result_data)
	{
		switch (result_code) {
		case Const.eApiResultCode.Success:
			DeleteIDBFriendData();
			ResSuccess = true;
			break;

		// Retry-type codes: the handler gets the current mode back and no local data is touched.
		case Const.eApiResultCode.TsmTransactionResultUnknown:
		case Const.eApiResultCode.DbReadFailed:
		case Const.eApiResultCode.DbWriteFailed:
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

		case Const.eApiResultCode.SnsDataNotFound:
			DeleteIDBFriendData(true);
			gameObject.SendMessage(eMessageHandler.ISnsDataNotFound.ToString(), result_code, SendMessageOptions.RequireReceiver);
			break;

		// This module handles SnsStatusRequest where CancelRequestFriend handles SnsStatusFriend,
		// and the code has its own handler method.
		case Const.eApiResultCode.SnsStatusRequest:
			DeleteIDBFriendData(true);
			gameObject.SendMessage(eMessageHandler.ISnsStatusRequest.ToString(), result_code, SendMessageOptions.RequireReceiver);
			break;

		// Codes not listed above dump the current result and are reported as fatal with the
		// original code.
		default:
			APIPacket.currentResultDump();
			gameObject.SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), result_code, SendMessageOptions.RequireReceiver);
			break;
		}

		ResWait = false;
	}

	#endregion

	void DeleteIDBFriendData(bool isUpdate=false)
	{
		IDBManager.Instance.ProcessResultData(GameSys.Data.IDB.eIDBD.friend_data, null, Req_FriendId);
		IDBManager.Instance.ProcessResultData(GameSys.Data.IDB.eIDBD.public_friend_data, null, Req_FriendId);
		IDBManager.Instance.ProcessResultData(GameSys.Data.IDB.eIDBD.friend_user_doll_snapshot, null, Req_FriendId);
		if(isUpdate) {
			// The signal entry is fetched by indexer and cast with as, then marked under "friend",
			// the same key GetFriendList checks and clears.
			GameSys.Data.IDB.Impl.DataUpdateSignals signal = IDBManager.Instance[GameSys.Data.IDB.eIDBD.update_signal] as GameSys.Data.IDB.Impl.DataUpdateSignals;
			signal.markSignale("friend");
		}
	}

	#region message hander

	public interface IMessageHandler : IMessageHandlerBase
	{
		void IFriendReleaseSucceeded();
		void ISnsInvalidState(Const.eApiResultCode result_code);
		void ISnsInvalidFriendRequest(Const.eApiResultCode result_code);
		void ISnsDataNotFound(Const.eApiResultCode result_code);
		void ISnsStatusRequest(Const.eApiResultCode result_code);
		void IHasNeedContinueCode(FriendRelease.eMode current_mode);
	}

	/// <summary>
	/// Member names are sent as method names via ToString, so renaming one means renaming the
	/// matching handler method too.
	/// </summary>
	private enum eMessageHandler
	{
		IFriendReleaseSucceeded = 0,
		ISnsInvalidState,
		ISnsInvalidFriendRequest,
		ISnsDataNotFound,
		ISnsStatusRequest,
		IHasNeedContinueCode,
		IHasComCanceledByUser,
		IHasFatalErrorCode,
	}
	#endregion message hander
}
