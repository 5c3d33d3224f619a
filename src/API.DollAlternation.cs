/*
 * Replaces a doll through the server and then reloads the new doll's data, using chained modes. In
 * Alternation mode, CoMain posts doll_no, buy_cnt and any skills. The callback parses the reply,
 * applies doll headers, stores the added doll and drops the old one by number. If that succeeds,
 * reqStart moves on to GetUserDollData, which runs a temporary cGetUserDollDataRequest for add_no
 * and waits for its callbacks. Only if that also succeeds does reqStart run MAX mode, the one path
 * that sends the success message with the stored result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using ResultData = ServerAccess.Result;
using EvviNix.Game.Const;
using GameSys.Data.IDB;

public class DollAlternation : ApiModuleBase
{
	#region public class
	[Serializable]
	public class DollAlternationResult {
		public string		headers;
		public string		add_data;
		public uint			add_no;
		public uint			rmv_no;
		public cRewardDetail[] reward_info;	// だんらくチャレンジ報酬に含まれた代替したドールと装備品の追加情報
	}
	#endregion

	#region IMessageHandler
	public interface IMessageHandler : IMessageHandlerBase
	{
		void IDollAlternationSucceeded(DollAlternationResult result);
		void INextNeedUserData();
		void IProgressUpdateNortify(eMode completed_mode);
	}

	private enum eMessageHandler
	{
		IDollAlternationSucceeded,
		INextNeedUserData,
		IProgressUpdateNortify,
		IHasNeedContinueCode,
		IHasComCanceledByUser,
		IHasFatalErrorCode,
	}
	#endregion

	#region eMode
	/// <summary>
	/// The order is the sequence reqStart walks: Alternation, then GetUserDollData, then MAX.
	/// </summary>
	public enum eMode {
		Alternation,
		GetUserDollData,
		MAX
	}
	#endregion

	#region params
	public uint Req_DollNo
	{
		get;
		set;
	}

	public uint Req_BuyCnt
	{
		get;
		set;
	}

	public string[] Req_Skills
	{
		get;
		set;
	}

	/// <summary>
	/// Filled by the Alternation callback and read by the two later modes after the reqStart
	/// hand-overs.
	/// </summary>
	private DollAlternationResult Res_Alternation
	{
		get;
		set;
	}

	#endregion

	#region IEnumerator
	/// <summary>
	/// コルーチンメイン
	/// </summary>
	protected override IEnumerator CoMain(){
		switch ((eMode)this.Mode) {
		case eMode.Alternation:
		{
			this.ResWait = true;
			
			APIPacket.ClearPacket();
			
			APIPacket.InitPacket();
			APIPacket.Delegate = _DollAlternation_DelegateWithData;
			APIPacket.SetParam("doll_no", Req_DollNo);
			APIPacket.SetParam("buy_cnt", Req_BuyCnt);
			// Skills are left out of the request when the array is null or empty.
			if (Req_Skills != null && Req_Skills.Length > 0)
				APIPacket.SetParamList("skill", Req_Skills);
			APIPacket.post<ResultData>(eApiInfo.DollAlternation);
			
			while (this.ResWait == true) {
				yield return genDefaultApiResponceWaitObject();
			}
			
			// On failure the callback has already sent an error or continue message, so no further
			// mode is started.
			if (this.ResSuccess == true) {
				reqStart((int)eMode.GetUserDollData);
			}
			yield break;
		}
		case eMode.GetUserDollData:
		{
			this.ResWait = true;
			// Reset because it still holds true from the Alternation step; only SucceededCallback
			// sets it again.
			this.ResSuccess = false;
			
			GameObject apiRequest = new GameObject("GetUserDollData");
			cGetUserDollDataRequest script = apiRequest.AddComponent<cGetUserDollDataRequest>();
			// Needs Res_Alternation from a successful Alternation step; entering this mode without
			// one would dereference null.
			script.AttachComponent(this.Res_Alternation.add_no);
			script.SucceededCallback = delegate() {
				this.ResSuccess = true;
			};
			// ResWait is cleared only here, so the loop below waits for this callback even after
			// SucceededCallback has run.
			script.DestroyCallback = delegate() {
				this.ResWait = false;
				UnityEngine.GameObject.Destroy(apiRequest);
			};
			
			script.ReqStart();
			
			while (this.ResWait == true) {
				yield return genDefaultApiResponceWaitObject();
			}
			
			if (this.ResSuccess == true) {
				reqStart((int)eMode.MAX);
			}
			yield break;
		}
		// MAX sends no request; breaking out lets the success message below run.
		case eMode.MAX:
			break;
		}
		// Only MAX mode reaches this line, because the other cases end with yield break.
		SendMessage(eMessageHandler.IDollAlternationSucceeded.ToString(), this.Res_Alternation);
		yield break;
	}
	#endregion

	#region API
	// ==============================================
	// Callback
	// ==============================================

	/// <summary>
	/// DollAlternationのコールバック
	/// </summary>
	private void _DollAlternation_DelegateWithData(eApiResultCode result_code,
	                                               string result_data)
	{
		switch (result_code) {
		case eApiResultCode.Success:
		{
			//データを受け取ったら上書き
			DollAlternationResult ary = null;
			try {
				ary = JsonMapper.ToObject<DollAlternationResult>(result_data);
			} catch (Exception e){
				//パース失敗はプログラミングミス
				Debug.LogException(e);
				Debug.LogError("Data parse error in DollAlternation");
			}
			if (ary == null) {
				APIPacket.currentResultDump();
				SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), eApiResultCode.CommResponseDecodeFailed);
				break;
			}
			// Headers, the added doll and the removed doll are applied in that order; the first
			// failure sends the continue message and skips the rest, leaving Res_Alternation
			// unset.
			if (!SingletonBehaviour<IDBManager>.Instance.ProcessResultData(eIDBD.doll_headers, ary.headers, false)) {
				SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), (eMode)this.Mode);
				break;
			}
			if (!SingletonBehaviour<IDBManager>.Instance.ProcessResultData(eIDBD.user_doll, ary.add_data, ary.add_no.ToString())) {
				SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), (eMode)this.Mode);
				break;
			}
			if (!SingletonBehaviour<IDBManager>.Instance.ProcessResultData(eIDBD.user_doll, null, ary.rmv_no.ToString())) {
				SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), (eMode)this.Mode);
				break;
			}
			this.Res_Alternation = ary;
			this.ResSuccess = true;
			break;
		}
		// This code is reported as a need for fresh user data, not as an error.
		case eApiResultCode.NeedReaccessionUserDoll:
			SendMessage(eMessageHandler.INextNeedUserData.ToString());
			break;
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
		default:
			APIPacket.currentResultDump();
			SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), result_code);
			break;
		}

		this.ResWait = false;
	}

	#endregion
}
