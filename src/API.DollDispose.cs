/*
 * Asks the server to dispose of doll Req_DollNo and mirrors the result locally. The callback
 * parses the reply, updates doll headers, drops the user_doll entry numbered rmv_no, and records
 * the removed number and any reward details. CoMain then sends the removed number to
 * IDollDisposeSucceeded. The reward details stay on Res_RewardDetails for the caller to read.
 * Choosing the last doll has its own handler, separate from the fatal path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using ResultData = ServerAccess.Result;
using EvviNix.Game.Const;
using GameSys.Data.IDB;

public class DollDispose : ApiModuleBase
{
	#region public class
	[Serializable]
	public class DollDisposeResult {
		public string		headers;
		public uint			rmv_no;
		public RewardDetail[] reward_info; // For dissolt in event challenge.
	}
	/// <summary>
	/// One reward entry of the reply; fields are mapped from the JSON by name, so toPresent keeps
	/// its camel-case key.
	/// </summary>
	[Serializable]
	public class RewardDetail {
		public eItemType	item_type;
		public string		item_id;
		public uint			from;
		public bool			toPresent;
	}
	#endregion

	#region IMessageHandler
	public interface IMessageHandler : IMessageHandlerBase
	{
		void IDollDisposeSucceeded(uint remove_doll_no);
		void IHasInvalidChoiceLastDoll(eApiResultCode err_code);
	}

	private enum eMessageHandler
	{
		IDollDisposeSucceeded,
		IHasComCanceledByUser,
		IHasNeedContinueCode,
		IHasInvalidChoiceLastDoll,
		IHasFatalErrorCode,
	}
	#endregion

	#region eMode
	public enum eMode {
		DollDispose,
	}
	#endregion

	#region params
	public uint Req_DollNo
	{
		get;
		set;
	}

	/// <summary>
	/// Taken from the reply's rmv_no, not copied from Req_DollNo.
	/// </summary>
	public uint Res_RemoveDollNo
	{
		get;
		set;
	}

	/// <summary>
	/// Can be null when the reply has no reward_info; the success message does not include it.
	/// </summary>
	public RewardDetail[] Res_RewardDetails
	{
		get;
		set;
	}
	#endregion

	/// <summary>
	/// コルーチンメイン
	/// </summary>
	protected override IEnumerator CoMain(){
		switch ((eMode)this.Mode) {
		case eMode.DollDispose:
		{
			this.ResWait = true;
			
			APIPacket.ClearPacket();
			
			APIPacket.InitPacket();
			APIPacket.Delegate = _DollDispose_DelegateWithData;
			APIPacket.SetParam("doll_no", Req_DollNo);
			APIPacket.post<ResultData>(eApiInfo.DollDispose);
			
			while (this.ResWait == true) {
				yield return genDefaultApiResponceWaitObject();
			}
			
			// The callback sends its own error message before leaving ResSuccess false, so this
			// only stops the coroutine.
			if(this.ResSuccess == false) {
				//エラーあり
				yield break;
			}
			break;
		}
		}
		SendMessage(eMessageHandler.IDollDisposeSucceeded.ToString(), this.Res_RemoveDollNo);
		yield break;
	}
	// ==============================================
	// Callback
	// ==============================================

	/// <summary>
	/// DollDisposeのコールバック
	/// </summary>
	private void _DollDispose_DelegateWithData(eApiResultCode result_code,
	                                                      string result_data)
	{
		switch (result_code) {
		case eApiResultCode.Success:
		{
			//データを受け取ったら上書き
			DollDisposeResult drs = null;
			try {
				drs = JsonMapper.ToObject<DollDisposeResult>(result_data);
			} catch (Exception e){
				//パース失敗はプログラミングミス
				Debug.LogException(e);
				Debug.LogError("Data parse error in DollDollDispose");
			}
			// Parse exceptions leave drs null and are reported here as a decode failure.
			if (drs == null) {
				APIPacket.currentResultDump();
				SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), eApiResultCode.CommResponseDecodeFailed);
				break;
			}
			// Dispose is done by removing. ;-)
			if (!SingletonBehaviour<IDBManager>.Instance.ProcessResultData(eIDBD.doll_headers, drs.headers, false)) {
				SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), (eMode)this.Mode);
				break;
			}
			// Null data together with the number is how the entry for rmv_no is dropped.
			if (!SingletonBehaviour<IDBManager>.Instance.ProcessResultData(eIDBD.user_doll, null, drs.rmv_no.ToString())) {
				SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), (eMode)this.Mode);
				break;
			}
			this.Res_RemoveDollNo = drs.rmv_no;
			this.Res_RewardDetails = drs.reward_info;
			this.ResSuccess = true;
			break;
		}
		case eApiResultCode.CommConnectionCanceledByUser:
			SendMessage(eMessageHandler.IHasComCanceledByUser.ToString(), result_code);
			break;
		case eApiResultCode.InactiveUserDoll:
			APIPacket.currentResultDump();
			SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), result_code);
			break;
		case eApiResultCode.DbReadFailed:
		case eApiResultCode.DbWriteFailed:
		case eApiResultCode.TsmTransactionResultUnknown:
			SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), (eMode)this.Mode);
			break;
		// Choosing the last remaining doll is reported through its own handler, together with the
		// code.
		case eApiResultCode.InvalidChoiceLastDoll:
			APIPacket.currentResultDump();
			SendMessage(eMessageHandler.IHasInvalidChoiceLastDoll.ToString(), result_code);
			break;
		default:
			APIPacket.currentResultDump();
			SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), result_code);
			break;
		}

		// Cleared for every result, so the wait loop in CoMain ends.
		this.ResWait = false;
	}
}
