/*
 * Asks the server to make doll Req_DollNo the current doll and reports the outcome to message
 * handlers. CoMain posts one request and polls until the callback clears ResWait. The callback
 * sets ResSuccess only on Success and routes every other code to a cancel, continue or fatal
 * handler. On success the coroutine sends the success message and then marks the "mission" update
 * signal.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using ResultData = ServerAccess.Result;
using EvviNix.Game.Const;
using GameSys.Data.IDB;

public class CurrentDollChange : ApiModuleBase
{
	#region IMessageHandler
	public interface IMessageHandler : IMessageHandlerBase
	{
		void ICurrentDollChangeSucceeded();
	}

	/// <summary>
	/// Each member's name is the handler method name that ToString() produces for SendMessage, so
	/// renaming a member means renaming the matching handler method.
	/// </summary>
	private enum eMessageHandler
	{
		ICurrentDollChangeSucceeded,
		IHasComCanceledByUser,
		IHasNeedContinueCode,
		IHasFatalErrorCode,
	}
	#endregion
	
	#region eMode
	public enum eMode
	{
		CurrentDollChange,
	}
	#endregion

	#region params
	public uint Req_DollNo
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
		case eMode.CurrentDollChange:
		{
			this.ResWait = true;
			
			APIPacket.ClearPacket();
			
			APIPacket.InitPacket();
			APIPacket.Delegate = _CurrentDollChange_DelegateWithData;
			APIPacket.SetParam("doll_no", Req_DollNo);
			APIPacket.post<ResultData>(eApiInfo.CurrentDollChange);
			
			// The callback clears ResWait for every result code, so this loop ends once the post
			// is answered.
			while (this.ResWait == true) {
				yield return genDefaultApiResponceWaitObject();
			}
			
			// On failure the callback has already sent its error or continue message, so the
			// coroutine only stops here.
			if(this.ResSuccess == false) {
				//エラーあり
				yield break;
			}
			break;
		}
		}
		SendMessage(eMessageHandler.ICurrentDollChangeSucceeded.ToString());

		// Runs only after a successful change and after the success message; because the cast uses
		// as, a stored update_signal entry of another type would leave signal null.
		GameSys.Data.IDB.Impl.DataUpdateSignals signal = SingletonBehaviour<IDBManager>.Instance[eIDBD.update_signal] as GameSys.Data.IDB.Impl.DataUpdateSignals;
		signal.markSignale("mission");
		yield break;
	}

	// ==============================================
	// Callback
	// ==============================================

	/// <summary>
	/// CurrentDollChangeのコールバック
	/// </summary>
	private void _CurrentDollChange_DelegateWithData(eApiResultCode result_code,
	                                                      string result_data)
	{
		switch (result_code) {
		case eApiResultCode.Success:
			this.ResSuccess = true;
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
			// These database and transaction codes pass the current mode instead of the result
			// code.
			SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), (eMode)this.Mode);
			break;
		default:
			APIPacket.currentResultDump();
			SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), result_code);
			break;
		}
		
		this.ResWait = false;
	}
}
