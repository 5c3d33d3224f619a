/*
 * Sends a parts composition request for one parts slot with a list of stuff slots, applies the
 * server's changes to IDBManager and returns the decoded response to handlers. CoMain builds the
 * packet, posts it and waits on ResWait, then sends IPartsCompositionSucceeded with
 * Res_PartsCompositionResult if ResSuccess was set. The response delegate decodes a
 * PartsCompositionResult and writes the inventory edit, then the parts edit when one is present.
 * It then removes the listed inventory ids and after them the listed parts ids. A rejected step
 * requests a retry of the current mode, and the database and transaction-unknown codes do the
 * same.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using GameSys.Data;
using EvviNix.Game.Const;
using eIDBD = GameSys.Data.IDB.eIDBD;

/// <summary>
/// Parts composition
/// </summary>
public class PartsComposition : ApiModuleBase
{
    #region Public enumerators definition
    /// <summary>
    /// Define API instructions mode of this module
    /// </summary>
    public enum eMode
    {
        Composition = 0,
    }
    #endregion
	#region Public Methods.
	public PartsComposition () { }
	#endregion
	#region Public Properties
	public uint		Req_PartsSlotNo										{ get; set; }
	/// <summary>
	/// Each slot is converted to a decimal string and sent as the "slots" list, so {3, 7} becomes
	/// ["3", "7"]; a null or empty array sends no "slots" parameter at all.
	/// </summary>
	public uint[]	Req_StuffSlots										{ get; set; }
	/// <summary>
	/// Assigned only after every edit and removal in the delegate was accepted, so a handler
	/// receives it only together with fully applied local updates.
	/// </summary>
	public PartsCompositionResult	Res_PartsCompositionResult			{ get; private set; }

	#endregion
	#region Define for message handler
	/// <summary>
	/// Decoded from the response's boost_details object and passed on to handlers unchanged.
	/// </summary>
	[Serializable]
	public class CompositionBoostBonusDetails
	{
		public uint no;
		public uint rate;
	}

	[Serializable]
	public class PartsCompositionResult
	{
		public  string  edit_inv_data;
		public  uint    edit_inv_no;
		public  uint[]  rmv_inv_list;
		public  string  edit_parts_data;
		public  uint    edit_parts_no;
		/// <summary>
		/// Parts ids to remove; the spelling must stay as is because LitJson matches fields to JSON
		/// keys by name.
		/// </summary>
		public  uint[]  rmv_patrs_list;
		/// <summary>
		/// Copied from the response as is; this module does not read it.
		/// </summary>
		public Dictionary<string,uint> lv_map;
		public CompositionBoostBonusDetails boost_details;
	}
	/// <summary>
	/// Define for message handler
	/// </summary>
	private enum eMessageHandler
	{
		/// <summary>
		/// Names are sent verbatim through SendMessage, so they must match IMessageHandler method
		/// names.
		/// </summary>
		IPartsCompositionSucceeded = 0,
		INotEnoughCost,
		IHasComCanceledByUser,
		IHasNeedContinueCode,
		IHasInvalidBadChoiceParams,
		IHasFatalErrorCode,
	}

	#endregion

	#region Module main functions
	protected override IEnumerator CoMain ()
    {
		switch ((eMode)Mode) {
		case eMode.Composition:
			ResWait = true;
			APIPacket.ClearPacket ();
			APIPacket.InitPacket ();			
			APIPacket.Delegate = _PartsComposition_DelegateWithData;
			APIPacket.SetParam ("slot_no", Req_PartsSlotNo);
			if (Req_StuffSlots != null && Req_StuffSlots.Length > 0) {
				APIPacket.SetParamList ("slots", Array.ConvertAll<uint,string> (Req_StuffSlots, System.Convert.ToString));
			}
			APIPacket.post<ServerAccess.Result> (eApiInfo.PartsComposition);

			// The delegate clears ResWait after its switch for every result code, so this loop
			// ends once a response arrives.
			while (ResWait) {
				yield return genDefaultApiResponceWaitObject ();
			}
			if (!ResSuccess) {
	            yield break;
	        }
			break;
		}
		gameObject.SendMessage (eMessageHandler.IPartsCompositionSucceeded.ToString (),Res_PartsCompositionResult);
	}
	#endregion
	#region private methods

	/// <summary>
	/// API response delegate
	/// </summary>
	private void _PartsComposition_DelegateWithData(eApiResultCode result_code,string result_data)
	{
		switch(result_code)
		{
		case eApiResultCode.Success:		{		// 成功	
			PartsCompositionResult evb = null;
			try {
				evb = JsonMapper.ToObject<PartsCompositionResult> (result_data);
			} catch (System.Exception e) {
				Debug.LogException (e);
				Debug.LogError ("Data parse error in PartsComposition");

			}
			// evb is null only when JsonMapper threw or returned nothing; that is reported as
			// CommResponseDecodeFailed.
			if (evb == null) {
				APIPacket.currentResultDump ();
				gameObject.SendMessage (eMessageHandler.IHasFatalErrorCode.ToString (), eApiResultCode.CommResponseDecodeFailed);
				break;
			}
			// user_inventory.Ver1.05
			if (!SingletonBehaviour<IDBManager>.Instance.ProcessResultData (eIDBD.user_inventory, evb.edit_inv_data, evb.edit_inv_no.ToString ())) 
			{
				gameObject.SendMessage (eMessageHandler.IHasNeedContinueCode.ToString (), (eMode)Mode);
			}
			else if(evb.edit_parts_data != null && !SingletonBehaviour<IDBManager>.Instance.ProcessResultData (eIDBD.parts_entity, evb.edit_parts_data, evb.edit_parts_no.ToString ()))
			{
				// Reached when the response carried parts data and IDBManager rejected it; a null
				// edit_parts_data skips this step and goes straight to the removals.
				gameObject.SendMessage (eMessageHandler.IHasNeedContinueCode.ToString (), (eMode)Mode);
			}
			else
			{
				// Inventory removals run before parts removals. A failed removal requests a retry
				// and ends the processing.
				if(evb.rmv_inv_list !=null && evb.rmv_inv_list.Length >0 )
				{
					bool isSuccess = true;
					foreach (uint del_key in evb.rmv_inv_list) 
					{
						if(!SingletonBehaviour<IDBManager>.Instance.ProcessResultData (eIDBD.user_inventory, null, del_key.ToString ()))
						{
							gameObject.SendMessage (eMessageHandler.IHasNeedContinueCode.ToString (), (eMode)Mode);
							isSuccess = false;
							break;
						}
						else if(!isSuccess)
						{
							break;
						}
					}
					if(!isSuccess)
					{
						break;
					}
				}
				// A failed parts removal, like a failed inventory removal, breaks out of the
				// switch before Res_PartsCompositionResult and ResSuccess are set, so CoMain ends
				// without the success message.
				if(evb.rmv_patrs_list !=null && evb.rmv_patrs_list.Length >0 )
				{
					bool isSuccess = true;
					foreach (uint del_key in evb.rmv_patrs_list) 
					{
						if(!SingletonBehaviour<IDBManager>.Instance.ProcessResultData (eIDBD.parts_entity, null, del_key.ToString ()))
						{
							gameObject.SendMessage (eMessageHandler.IHasNeedContinueCode.ToString (), (eMode)Mode);
							isSuccess = false;
							break;
						}
						else if(!isSuccess)
						{
							break;
						}
					}
					if(!isSuccess)
					{
						break;
					}
				}
				// Stored only here, once every step above passed.
				Res_PartsCompositionResult = evb;
				ResSuccess = true;
			}
			break;	
		}
		case eApiResultCode.NotEnoughTheGamecoin:			// 資金不足
			gameObject.SendMessage(eMessageHandler.INotEnoughCost.ToString(), result_code);
			break;
		case eApiResultCode.InvalidChoiceStuffForComposit:
			APIPacket.currentResultDump();
			gameObject.SendMessage(eMessageHandler.IHasInvalidBadChoiceParams.ToString(), result_code);
			break;
		// These codes are treated as retryable, so the handler is asked to repeat the current mode
		// instead of getting a fatal error.
		case eApiResultCode.TsmTransactionResultUnknown:
		case eApiResultCode.DbReadFailed:
		case eApiResultCode.DbWriteFailed:
			gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), (eMode)Mode);
			break;

		case eApiResultCode.CommConnectionCanceledByUser:
			gameObject.SendMessage(eMessageHandler.IHasComCanceledByUser.ToString(), result_code);
			break;
			
		// Any code not listed above is dumped and reported as fatal.
		default:
			APIPacket.currentResultDump();
			gameObject.SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), result_code);
			break;
		}
		// Cleared on every path so the wait loop in CoMain can exit.
		ResWait = false;
	}
	#endregion

	#region Message handler define

	/// <summary>
	/// This module-specified message-handler interface
	/// if you want callback functions
	/// Must to implement.
	/// </summary>
	public interface IMessageHandler : ApiModuleBase.IMessageHandlerBase
	{
		/// <summary>
		/// Receives the same object stored in Res_PartsCompositionResult, lv_map and boost_details
		/// included.
		/// </summary>
		void IPartsCompositionSucceeded (PartsCompositionResult result);		/* This event success */

		/// <summary>
		///  強化費用不足
		/// </summary>
		void INotEnoughCost(eApiResultCode err_code);

		/// <summary>
		/// A retry is needed for the current mode.
		/// </summary>
		void IHasNeedContinueCode	(PartsComposition.eMode current_mode);

		/// <summary>
		/// 有効じゃない装備選択
		/// </summary>
		void IHasInvalidBadChoiceParams(eApiResultCode err_code);
	}
	#endregion
}
