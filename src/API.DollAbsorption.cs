/*
 * Sends a doll absorption request for Req_DollNo, with optional material slots, and on success
 * applies the server's changes to local data before reporting. The callback parses the JSON reply
 * into DollAbsorptionResult and writes the edited user_doll entry. It then passes each number in
 * the two removal lists, with null data, to the inventory and parts data. Any failed step sends
 * the continue message and leaves ResSuccess false, so CoMain ends without the success message.
 * Otherwise the level map is stored, and CoMain hands it to IDollAbsorptionSucceeded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using ResultData = ServerAccess.Result;
using EvviNix.Game.Const;
using GameSys.Data.IDB;

public class DollAbsorption : ApiModuleBase
{
	#region private/inner class
	/// <summary>
	/// Field names must match the JSON keys of the reply, because JsonMapper maps them by name;
	/// rmv_patrs_list is used as it stands.
	/// </summary>
	[Serializable]
	class DollAbsorptionResult {
		public string edit_data;
		public uint edit_no;
		public uint[] rmv_inv_list;
		public uint[] rmv_patrs_list;
		/// <summary>
		/// Passed to the success handler unchanged.
		/// </summary>
		public Dictionary<string, uint> lv_map;
	}
	#endregion

	#region IMessageHandler
	public interface IMessageHandler : IMessageHandlerBase
	{
		void IDollAbsorptionSucceeded(Dictionary<string, uint> passed_lv_map);
		void INotEnoughCost(eApiResultCode err_code);
		void IHasInvalidBadChoiceParams(eApiResultCode err_code);
	}

	private enum eMessageHandler
	{
		IDollAbsorptionSucceeded,
		INotEnoughCost,
		IHasComCanceledByUser,
		IHasNeedContinueCode,
		IHasInvalidBadChoiceParams,
		IHasFatalErrorCode,
	}
	#endregion
	
	#region eMode
	public enum eMode
	{
		Absorption,
	}
	#endregion

	#region params
	public uint Req_DollNo
	{
		get;
		set;
	}
	
	public uint[] Req_MaterialSlots
	{
		get;
		set;
	}
	
	/// <summary>
	/// Set only by the Success branch of the callback; it is never null after a success, because a
	/// missing lv_map becomes an empty dictionary.
	/// </summary>
	private Dictionary<string, uint> Res_PassedLvMap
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
		case eMode.Absorption:
		{
			this.ResWait = true;
			
			APIPacket.ClearPacket();
			
			APIPacket.InitPacket();
			APIPacket.Delegate = _DollAbsorption_DelegateWithData;
			APIPacket.SetParam("doll_no", Req_DollNo);
			// The slots parameter is omitted entirely when the array is null or empty; otherwise
			// each slot number is sent as its decimal string, so {3, 7} becomes ["3", "7"].
			if (Req_MaterialSlots != null && Req_MaterialSlots.Length > 0)
				APIPacket.SetParamList("slots", Array.ConvertAll<uint, string>(Req_MaterialSlots, (i) => i.ToString()));
			APIPacket.post<ResultData>(eApiInfo.DollAbsorption);
			
			while (this.ResWait == true) {
				yield return genDefaultApiResponceWaitObject();
			}
			
			if(this.ResSuccess == false) {
				//エラーあり
				yield break;
			}
			break;
		}
		}
		SendMessage(eMessageHandler.IDollAbsorptionSucceeded.ToString(), this.Res_PassedLvMap);
		yield break;
	}

	// ==============================================
	// Callback
	// ==============================================

	private void _DollAbsorption_DelegateWithData(eApiResultCode result_code,
	                                              string result_data)
	{
		switch (result_code) {
		case eApiResultCode.Success:
		{
			//データを受け取ったら上書き
			DollAbsorptionResult ary = null;
			try {
				ary = JsonMapper.ToObject<DollAbsorptionResult>(result_data);
			} catch (Exception e){
				//パース失敗はプログラミングミス
				Debug.LogException(e);
				Debug.LogError("Data parse error in DollAbsorption");
			}
			// A parse exception is logged and leaves ary null, so it ends up here and is reported
			// as a decode failure.
			if (ary == null) {
				APIPacket.currentResultDump();
				SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), eApiResultCode.CommResponseDecodeFailed);
				break;
			}
			// Applied before the removals; if it fails, no inventory or parts entries are touched.
			if (!SingletonBehaviour<IDBManager>.Instance.ProcessResultData(eIDBD.user_doll, ary.edit_data, ary.edit_no.ToString())) {
				SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), (eMode)this.Mode);
				break;
			}
			if (ary.rmv_inv_list != null && ary.rmv_inv_list.Length > 0) {
				// A break inside foreach only leaves the loop, so this flag carries the failure
				// out to break the switch case as well.
				bool inner_succeeded = true;
				foreach (uint rmv_no in ary.rmv_inv_list) {
					if (!SingletonBehaviour<IDBManager>.Instance.ProcessResultData(eIDBD.user_inventory, null, rmv_no.ToString())) {
						SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), (eMode)this.Mode);
						inner_succeeded = false;
						break;
					}
				}
				if (!inner_succeeded) {
					break;
				}
			}
			if (ary.rmv_patrs_list != null && ary.rmv_patrs_list.Length > 0) {
				bool inner_succeeded = true;
				foreach (uint rmv_no in ary.rmv_patrs_list) {
					if (!SingletonBehaviour<IDBManager>.Instance.ProcessResultData(eIDBD.parts_entity, null, rmv_no.ToString())) {
						SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), (eMode)this.Mode);
						inner_succeeded = false;
						break;
					}
				}
				if (!inner_succeeded) {
					break;
				}
			}
			// Reached only after every write above has succeeded.
			this.Res_PassedLvMap = (ary.lv_map != null) ? ary.lv_map : new Dictionary<string, uint>();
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
		// Insufficient game coin goes to its own handler with the code instead of the fatal path.
		case eApiResultCode.NotEnoughTheGamecoin:
			SendMessage(eMessageHandler.INotEnoughCost.ToString(), result_code);
			break;
		case eApiResultCode.InvalidChoiceStuffForComposit: // not to be expected!
			APIPacket.currentResultDump();
			SendMessage(eMessageHandler.IHasInvalidBadChoiceParams.ToString(), result_code);
			break;
		default:
			APIPacket.currentResultDump();
			SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), result_code);
			break;
		}

		// Cleared after every branch, including the early breaks, so the wait loop in CoMain
		// always finishes.
		this.ResWait = false;
	}
}
