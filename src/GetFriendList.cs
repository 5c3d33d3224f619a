/*
 * Fetches the player's friend list and writes it into three local data-store tables, unless the
 * inherited keep-up check says a recent fetch is still current. CoMain first checks Mode,
 * Req_ForceGet, the "friend" update signal and IsKeepUp; when all allow it, it reports success
 * without contacting the server. Otherwise it posts the request and waits for the delegate, which
 * parses GetFriendListResultInfo and stores the friend, public user and snapshot JSON in that
 * order. After a successful fetch CoMain refreshes the keep-up key, sends the success message and
 * clears the "friend" signal.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using EvviNix.Game;
using Const = EvviNix.Game.Const;


using UnityEngine;

using LitJson;

public class GetFriendList : ApiModule_CheckTimeSpan
{
	#region mode
	public enum eMode
	{
		GetFriendList=0,
	}
	#endregion mode

	#region message handler
	public interface IMessageHandler : IMessageHandlerBase
	{
		void IGetFriendListSucceeded();
		void IHasNeedContinueCode(GetFriendList.eMode current_mode);
	}

	private enum eMessageHandler
	{
		IGetFriendListSucceeded = 0,
		IHasNeedContinueCode,
		IHasComCanceledByUser,
		IHasFatalErrorCode,
	}
	#endregion message handeler

	#region response data
	/// <summary>
	/// API返却で来る中身
	/// </summary>
	[Serializable]
	public class GetFriendListResultInfo
	{
		public uint friendNum;
		public string friendListJson;
		public string publicUserDataListJson;
		public string userSnapshotListJson;
		public string helperIdListJson;

		public GetFriendListResultInfo()
		{
		}
	}

	#endregion response data

	public GetFriendList():base()
	{
	}

	/// <summary>
	/// Span for the inherited keep-up check: 300 seconds, or five minutes.
	/// </summary>
	protected override double CheckSpanSec { get { return 300; } }

	/// <summary>
	/// Virtual so a subclass can run this same flow against a different API.
	/// </summary>
	public virtual EvviNix.Game.Const.eApiInfo ApiName { get { return EvviNix.Game.Const.eApiInfo.GetFriendList; } }

	public bool Req_ForceGet { get; set; }

	protected override IEnumerator CoMain()
	{
		// The skip below needs all four: Mode 0, Req_ForceGet false, the "friend" signal unmarked
		// (CancelRequestFriend and FriendRelease mark it on Sns errors) and IsKeepUp true. For
		// example, a second call inside the span with no signal marked is skipped, while setting
		// Req_ForceGet forces a fetch.
		GameSys.Data.IDB.Impl.DataUpdateSignals signal = IDBManager.Instance[GameSys.Data.IDB.eIDBD.update_signal] as GameSys.Data.IDB.Impl.DataUpdateSignals;

		// 通信を行いたいか -> keepup内部でフラグがたっていたら通信する
		if ((Mode == 0) && !Req_ForceGet && (!signal.checkSignal("friend")) && IsKeepUp()){
			// 通信周期内に走っている場合にはスキップする
			gameObject.SendMessage(eMessageHandler.IGetFriendListSucceeded.ToString(), SendMessageOptions.RequireReceiver);
			yield break;
		}

		switch ((eMode)Mode) {
		case eMode.GetFriendList:
			ResWait = true;
			// ResSuccess is reset so that success is decided only from this run's reply.
			ResSuccess = false;

			APIPacket.ClearPacket();
			APIPacket.InitPacket();
			APIPacket.Delegate = _GetPresentBoxData_DelegateWithData;
			APIPacket.post<ServerAccess.Result>(ApiName, false, false, null);

			// ここで待つ
			while (ResWait) {
				yield return genDefaultApiResponceWaitObject(0.1f);
			}

			if (!ResSuccess)
				yield break;
			break;
		}

		// A failed fetch ends at the yield break above, so UpdateKeepUpKey is reached only after a
		// successful one.
		if (ResSuccess)
		{
			// KeepUpの決められた周期で取得できたとキーをアップデートする
			UpdateKeepUpKey();
		}

		gameObject.SendMessage(eMessageHandler.IGetFriendListSucceeded.ToString(), SendMessageOptions.RequireReceiver);

		// Cleared only after a completed fetch; on failure the signal stays marked and the next
		// call fetches instead of skipping.
		signal.unmarkSignal("friend");
	}

	private void _GetPresentBoxData_DelegateWithData(EvviNix.Game.Const.eApiResultCode result_code, string result_data)
	{
		switch (result_code) {
		case Const.eApiResultCode.Success :
			GetFriendListResultInfo response_info = null;
			try {
				response_info = JsonMapper.ToObject<GetFriendListResultInfo>(result_data);
			} catch (Exception ex) {
				Debug.LogException(ex);
				Debug.LogError("Data parse error in GetFriendListResultInfo");
			}
			if (response_info == null) {
				APIPacket.currentResultDump();
				gameObject.SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(),
				                         Const.eApiResultCode.CommResponseDecodeFailed,
				                         SendMessageOptions.RequireReceiver);
				break;
			}

			// The tables are stored in order, and the first failure stops the chain with a
			// continue-code message. Tables already stored stay stored: for example, a
			// public_friend_data failure leaves the new friend_data in place.
			bool b__friend = IDBManager.Instance.ProcessResultData(GameSys.Data.IDB.eIDBD.friend_data, response_info.friendListJson, false);
			if(b__friend == false)
			{
				APIPacket.currentResultDump();
				gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(),
				                       (eMode)Mode,
				                       SendMessageOptions.RequireReceiver);
				break;
			}

			bool b__public = IDBManager.Instance.ProcessResultData(GameSys.Data.IDB.eIDBD.public_friend_data, response_info.publicUserDataListJson, false);
			if (b__public == false)
			{
				APIPacket.currentResultDump();
				gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(),
				                       (eMode)Mode,
				                       SendMessageOptions.RequireReceiver);
				break;
			}

			bool b__snapshot = IDBManager.Instance.ProcessResultData(GameSys.Data.IDB.eIDBD.friend_user_doll_snapshot, response_info.userSnapshotListJson, false);
			if (b__snapshot == false)
			{
				APIPacket.currentResultDump();
				gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(),
				                       (eMode)Mode,
				                       SendMessageOptions.RequireReceiver);
				break;
			}

			ResSuccess = true;
			break;

		// Only DbReadFailed asks for a retry here; TsmTransactionResultUnknown and DbWriteFailed
		// fall through to the fatal default.
		case EvviNix.Game.Const.eApiResultCode.DbReadFailed:
			gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(),
			                       (eMode)Mode,
			                       SendMessageOptions.RequireReceiver);
			break;
		case EvviNix.Game.Const.eApiResultCode.CommConnectionCanceledByUser:
			gameObject.SendMessage(eMessageHandler.IHasComCanceledByUser.ToString(), result_code, SendMessageOptions.RequireReceiver);
			break;

		default:
			APIPacket.currentResultDump();
			gameObject.SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), result_code, SendMessageOptions.RequireReceiver);
			break;
		}

		ResWait = false;
	}
}
