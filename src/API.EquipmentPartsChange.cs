/*
 * Sends a doll's full equipment layout to the server: the slot number of each ParamEquips part and
 * each VisualEquips part, with the head slots always sent as 0. CoMain reads both equipment sets
 * from Req_DollInfo, posts them with doll_no, and waits for the callback. The callback only
 * records success or routes the error code; no response data is parsed or stored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using ResultData = ServerAccess.Result;
using EvviNix.Game.Const;

public class DollEquipmentPartsChange : ApiModuleBase
{
	#region IMessageHandler
	public interface IMessageHandler : IMessageHandlerBase
	{
		void IDollEquipmentPartsChangeSucceeded();
		/// <summary>
		/// Receives the current mode, which matches what the callback sends for database and
		/// transaction errors.
		/// </summary>
		void IHasNeedContinueCode(eMode current_mode);
	}

	private enum eMessageHandler
	{
		IDollEquipmentPartsChangeSucceeded,
		IHasNeedContinueCode,
		IHasComCanceledByUser,
		IHasFatalErrorCode,
	}
	#endregion
	
	#region eMode
	public enum eMode
	{
		DollEquipmentPartsChange,
	}
	#endregion

	#region params
	public uint Req_DollNo
	{
		get;
		set;
	}

	/// <summary>
	/// Must be non-null and have non-null ParamEquips and VisualEquips, because CoMain dereferences
	/// all three without checks.
	/// </summary>
	public cMenuDollParameterInfo	Req_DollInfo
	{
		get;
		set;
	}
	#endregion

	/// <summary>
	/// An empty slot (a null part) is sent as 0; for example, no arm part gives ea=0, while a body
	/// part in slot 12 gives eb=12.
	/// </summary>
	private uint SlotNo(cPartsInfo inf0)
	{ return inf0==null? 0u : inf0.SlotNo; }

	/// <summary>
	/// コルーチンメイン
	/// </summary>
	protected override IEnumerator CoMain(){
		switch ((eMode)this.Mode) {
		case eMode.DollEquipmentPartsChange:
		{
			this.ResWait = true;
			
			APIPacket.ClearPacket();
			
			APIPacket.InitPacket();
			APIPacket.Delegate = _DollEquipmentPartsChange_DelegateWithData;
			APIPacket.SetParam("doll_no", Req_DollNo);
			cMenuDollEquipInfo	eqp0 = null;
			eqp0 = Req_DollInfo.ParamEquips;
			// Parameters prefixed e come from ParamEquips; body, arm, leg, ribbon and glasses map
			// to the suffixes b, a, l, x1 and x2.
			APIPacket.SetParam("eb", SlotNo(eqp0.InfoBody));
			APIPacket.SetParam("ea", SlotNo(eqp0.InfoArm));
			APIPacket.SetParam("el", SlotNo(eqp0.InfoLeg));
			APIPacket.SetParam("ex1", SlotNo(eqp0.InfoRibbon));
			APIPacket.SetParam("ex2", SlotNo(eqp0.InfoGlasses));
			APIPacket.SetParam("eh", 0);	// リボン・眼鏡などの頭系をなくした時は、現状は 0が埋まっていることを期待する.
			// The same five slots from VisualEquips use the prefix a, so both sets are sent in
			// full on every call.
			eqp0 = Req_DollInfo.VisualEquips;
			APIPacket.SetParam("ab", SlotNo(eqp0.InfoBody));
			APIPacket.SetParam("aa", SlotNo(eqp0.InfoArm));
			APIPacket.SetParam("al", SlotNo(eqp0.InfoLeg));
			APIPacket.SetParam("ax1", SlotNo(eqp0.InfoRibbon));
			APIPacket.SetParam("ax2", SlotNo(eqp0.InfoGlasses));
			APIPacket.SetParam("ah", 0);	// リボン・眼鏡などの頭系をなくした時は、現状は 0が埋まっていることを期待する.
			APIPacket.post<ResultData>(eApiInfo.DollEquipmentPartsChange);
			
			while (this.ResWait == true) {
				yield return genDefaultApiResponceWaitObject();
			}
			
			// Errors are already reported by the callback, so the coroutine just stops.
			if(this.ResSuccess == false) {
				//エラーあり
				yield break;
			}
			break;
		}
		}
		SendMessage(eMessageHandler.IDollEquipmentPartsChangeSucceeded.ToString());
		yield break;
	}

	// ==============================================
	// Callback
	// ==============================================

	/// <summary>
	/// DollEquipmentPartsChangeのコールバック
	/// </summary>
	private void _DollEquipmentPartsChange_DelegateWithData(eApiResultCode result_code,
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
			SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), (eMode)this.Mode);
			break;
		default:
			APIPacket.currentResultDump();
			SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), result_code);
			break;
		}
		
		// Cleared for every code, ending the wait loop in CoMain.
		this.ResWait = false;
	}
}
