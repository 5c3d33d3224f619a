/*
 * Fetches album snapshot data for one doll from the server, unless the album update flag is clear
 * and the base class's keep-up check still holds, in which case it reports success at once. CoMain
 * posts the request and polls ResWait. The packet delegate sets ResSuccess, clears ResWait and
 * sends any error message itself. Outcomes reach the owning game object through Unity's
 * SendMessage, so each eMessageHandler name must exactly match a receiver method name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EvviNix.Game.Const;

public class GetAlbumDollSnapshot : ApiModule_CheckTimeSpan
{
	public interface IMessageHandler : ApiModuleBase.IMessageHandlerBase
	{
		void IGetAlbumDollSnapshotSucceeded();
		void IHasNeedContinueCode(GetAlbumDollSnapshot.eMode current_mode);
	};
	private enum eMessageHandler
	{
		IGetAlbumDollSnapshotSucceeded,
		IHasNeedContinueCode,
		IHasComCanceledByUser,
		IHasFatalErrorCode,
	};
	public enum eMode
	{
		GetAlbumDollSnapshot,
	}

	protected override double CheckSpanSec { get { return 3600; } }

	/// <summary>
	/// Sent as the doll_no parameter, so set it before CoMain starts.
	/// </summary>
	public uint Req_DollNo
	{
		set;
		get;
	}

	protected override IEnumerator CoMain()
	{
		var signal = SingletonBehaviour<IDBManager>.Instance[GameSys.Data.IDB.eIDBD.update_signal]
				as GameSys.Data.IDB.Impl.DataUpdateSignals;
		if(Mode == (int)eMode.GetAlbumDollSnapshot)
		{
			// The network is skipped only when both conditions hold, so a marked album forces a
			// fresh request even inside the keep-up span.
			if(!cDataUpdateSignalsUtl.CheckAlbum() && IsKeepUp() == true)
			{
				gameObject.SendMessage(	eMessageHandler.IGetAlbumDollSnapshotSucceeded.ToString());
				yield break;
			}
		}

		switch((eMode)Mode)
		{
		case eMode.GetAlbumDollSnapshot:
			ResWait = true;
			ResSuccess = false;

			APIPacket.ClearPacket();
			APIPacket.InitPacket();
			APIPacket.Delegate = _GetAlbumDollSnapshot_DelegateWithData;
			APIPacket.SetParam("doll_no", Req_DollNo);
			APIPacket.post<ServerAccess.Result>(eApiInfo.GetAlbumDollSnapshot, false);

			while(ResWait)
			{
				yield return genDefaultApiResponceWaitObject();
			}

			// On failure the delegate has already sent an error or continue message, so leaving
			// here avoids also sending a success message.
			if(ResSuccess == false)
			{
				yield break;
			}
			break;

		default: break;
		}
		if(ResSuccess)
		{
			UpdateKeepUpKey();
		}
		// The album mark is cleared only after a successful fetch, so a failed one leaves it set
		// and the next run requests again.
		cDataUpdateSignalsUtl.UnmarkAlbum();
		gameObject.SendMessage(eMessageHandler.IGetAlbumDollSnapshotSucceeded.ToString());
		yield break;
	}

	private void _GetAlbumDollSnapshot_DelegateWithData(
		eApiResultCode result_code, 
		string result_data)
	{
		switch (result_code)
		{
		case EvviNix.Game.Const.eApiResultCode.DbReadFailed:
		case EvviNix.Game.Const.eApiResultCode.DbWriteFailed:
		case EvviNix.Game.Const.eApiResultCode.TsmTransactionResultUnknown:
			gameObject.SendMessage(	eMessageHandler.IHasNeedContinueCode.ToString(),
					(eMode)Mode);
			break;
		case EvviNix.Game.Const.eApiResultCode.Success:
			// An empty JSON array "[]" skips ProcessResultData but still counts as success. A
			// non-empty result that the album_doll_snapshot table rejects is treated as retryable.
			if(result_data != "[]" && !SingletonBehaviour<IDBManager>.Instance.ProcessResultData(GameSys.Data.IDB.eIDBD.album_doll_snapshot, result_data))
			{
				APIPacket.currentResultDump();
				gameObject.SendMessage(	eMessageHandler.IHasNeedContinueCode.ToString(),
						(eMode)Mode);
				break;
			}
			ResSuccess = true;
			break;
		case EvviNix.Game.Const.eApiResultCode.CommConnectionCanceledByUser:
			gameObject
					.SendMessage(
							eMessageHandler.IHasComCanceledByUser
									.ToString(), 
							result_code);
			break;
		default:
			APIPacket.currentResultDump();
			gameObject.SendMessage(	eMessageHandler.IHasFatalErrorCode.ToString(),
					result_code);
			break;
		}

		// Clearing ResWait in every branch is what lets the polling loop in CoMain end.
		ResWait = false;
	}
}
