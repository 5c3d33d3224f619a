/*
 * Fetches helper doll data from the server, optionally for one helper user, and turns the reply
 * into a list of Helper objects handed to the handler components. CoMain posts the request and
 * waits for _DelegateWithData. The delegate parses the reply as a JSON list of Helper, then has
 * each Helper parse its embedded user, doll and parts JSON strings into store objects tagged with
 * the helper's user ID. The parsed list is kept in Res_HelperList and sent with the success
 * message; a reply that does not parse is reported as fatal with CommResponseDecodeFailed.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using EvviNix.Game;
using Const = EvviNix.Game.Const;


using UnityEngine;

using LitJson;


public class GetDollHelper : ApiModuleBase
{
	/// <summary>
	/// クエス開始のヘルパーデータ格納用クラス
	/// </summary>
	[Serializable]
	public class Helper
	{
		/// <summary>ヘルパーの人形のPID</summary>
		public uint dollPid;
		/// <summary>ヘルパーのユーザーID</summary>
		public string helperId;
		/// <summary>ヘルパーのユーザーデータのJSON</summary>
		public string helperUserJson;
		/// <summary>ヘルパーの人形データのJSON</summary>
		public string helperDollJson;
		/// <summary>ヘルパーのパーツデータのJSON</summary>
		public string helperPartsJson;
		/// <summary>ヘルパーのユーザーデータ格納用クラス</summary>
		public GameSys.Data.IDB.Impl.PublicUserData publicUserData;
		/// <summary>ヘルパーの人形データと人形パーツデータ格納用クラス</summary>
		public GameSys.Data.IDB.Impl.UserDollSnapshot dollSnapshotData;

		/// <summary>
		/// デシリアライズ
		/// </summary>
		public void DeserializeData()
		{
			// User data and doll snapshot are parsed independently: either object stays null if
			// its JSON is missing, and the ID is stamped only on objects that exist.
			DeserializePublicUserDataContainer();
			DeserializeUserDollSnapshotContainer();
			if (publicUserData != null) {
				publicUserData.gameuserId = helperId;
			}
			if (dollSnapshotData != null) {
				dollSnapshotData.gameuserId = helperId;
			}
		}

		/// <summary>
		/// デシリアライズ(UserDate)
		/// </summary>
		private void DeserializePublicUserDataContainer()
		{
			if (helperUserJson == null) { return; }
			// The field may hold the literal text "null" instead of being absent; both forms leave
			// publicUserData unset.
			if (helperUserJson == "null") { return; }

			publicUserData = JsonMapper.ToObject<GameSys.Data.IDB.Impl.PublicUserData>(helperUserJson);
			// The JSON string is cleared once parsed, so a later DeserializeData call skips
			// parsing and keeps the object built here.
			helperUserJson = null;

			publicUserData.DeserializePublicUserDataContainer();
		}

		/// <summary>
		/// デシリアライズ(UserDollSnapshot)
		/// </summary>
		private void DeserializeUserDollSnapshotContainer()
		{
			if (helperDollJson == null) { return; }
			if (helperDollJson == "null") { return; }
			// A snapshot needs both doll and parts JSON; if either is null or "null",
			// dollSnapshotData is not built.
			if (helperPartsJson == null) { return; }
			if (helperPartsJson == "null") { return; }

			GameSys.Data.IDB.Impl.UserDoll_DollSnapshotContainer doll_container = JsonMapper.ToObject<GameSys.Data.IDB.Impl.UserDoll_DollSnapshotContainer>(helperDollJson);
			helperDollJson = null;

			// Parts arrive as a JSON object, mapped to one parts container per string key.
			Dictionary<string, GameSys.Data.IDB.Impl.UserDoll_PartsSnapshotContainer> parts_container = JsonMapper.ToObject<Dictionary<string, GameSys.Data.IDB.Impl.UserDoll_PartsSnapshotContainer>>(helperPartsJson);
			helperPartsJson = null;

			dollSnapshotData = new GameSys.Data.IDB.Impl.UserDollSnapshot();
			dollSnapshotData.dollDetail = doll_container;
			dollSnapshotData.partsDetail = parts_container;

			dollSnapshotData.DeserializeAllContainer();
		}
	}

	public GetDollHelper()
		: base()
	{
	}

	public string Req_HelperId { get; set; }

	public List<Helper> Res_HelperList { get; set; }

	protected override IEnumerator CoMain()
	{
		switch ((eMode)Mode) {
		case eMode.Default:
			ResWait = true;
			APIPacket.ClearPacket();
			APIPacket.InitPacket();
			APIPacket.Delegate = _DelegateWithData;
			// Without a helper ID no helper_id parameter is sent at all, so an empty string and
			// null behave the same.
			if (!string.IsNullOrEmpty(Req_HelperId))
				APIPacket.SetParam("helper_id", Req_HelperId);	// ヘルパーのユーザIDがあれば情報取得
			APIPacket.post<ServerAccess.Result>(EvviNix.Game.Const.eApiInfo.GetDollHelper, false, false, null);
			while (ResWait) {
				yield return genDefaultApiResponceWaitObject(0.1f);
			}

			if (!ResSuccess)
				yield break;

			break;
		}

		// Res_HelperList is the argument, so a handler receives the same list object stored on
		// this module.
		gameObject.SendMessage(eMessageHandler.IGetDollHelperSucceeded.ToString(), Res_HelperList, SendMessageOptions.RequireReceiver);
	}

	#region Implements

	private void _DelegateWithData(Const.eApiResultCode result_code, string result_data)
	{
		switch (result_code) {
		case Const.eApiResultCode.TsmTransactionResultUnknown:
		case Const.eApiResultCode.DbReadFailed:
		case Const.eApiResultCode.DbWriteFailed:
			gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), (eMode)Mode, SendMessageOptions.RequireReceiver);
			break;

		case Const.eApiResultCode.CommConnectionCanceledByUser:
			gameObject.SendMessage(eMessageHandler.IHasComCanceledByUser.ToString(), result_code, SendMessageOptions.RequireReceiver);
			break;

		case Const.eApiResultCode.Success:
			// 結果取得
			List<Helper> helper_list = null;
			try {
				// JsonMapper throws on malformed data; the catch logs it and leaves helper_list
				// null so the check below reports a decode failure. An empty JSON array yields an
				// empty list, which still counts as success.
				helper_list = JsonMapper.ToObject<List<Helper>>(result_data);
			} catch (Exception ex) {
				UnityEngine.Debug.LogException(ex);
				UnityEngine.Debug.LogError("Data parse error in Helper");
			}
			if (helper_list == null) {
				APIPacket.currentResultDump();
				gameObject.SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), Const.eApiResultCode.CommResponseDecodeFailed, SendMessageOptions.RequireReceiver);
				break;
			}

			foreach (Helper h in helper_list) {
				h.DeserializeData();
			}

			Res_HelperList = helper_list;
			ResSuccess = true;
			break;
			
		default:
			APIPacket.currentResultDump();
			gameObject.SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), result_code, SendMessageOptions.RequireReceiver);
			break;
		}

		ResWait = false;
	}

	#endregion

	#region message hander

	public interface IMessageHandler : IMessageHandlerBase
	{
		void IGetDollHelperSucceeded(List<GetDollHelper.Helper> helper_list);
		void IHasNeedContinueCode(GetDollHelper.eMode current_mode);
	}

	private enum eMessageHandler
	{
		IGetDollHelperSucceeded = 0,
		IHasNeedContinueCode,
		IHasComCanceledByUser,
		IHasFatalErrorCode,
	}
	#endregion message hander


	// --------------------------------------------------
	#region mode

	public enum eMode
	{
		Default = 0,
	};
	#endregion mode
}
