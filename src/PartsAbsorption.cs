/*
 * Asks the server to absorb a material slot into a dress slot and applies the returned changes to
 * the local IDBManager tables. CoMain posts Req_DressSlot and Req_MaterialSlot, waits while
 * ResWait is set, and sends IPartsAbsorptionSucceeded only if the response delegate set
 * ResSuccess. On success the delegate decodes a PartsAbsorptionResult and writes the edited
 * inventory record, then the edited parts record, then removes each listed inventory id. It stops
 * at the first rejected step with a retry request. Other result codes become cost, bad-choice,
 * slot-full, cancel or fatal messages.
 */
using System;
using System.Collections;
using LitJson;
using GameSys.Data;
using EvviNix.Game.Const;
using eIDBD = GameSys.Data.IDB.eIDBD;

/// <summary>
/// parts absorption.
/// </summary>
public class PartsAbsorption : ApiModuleBase
{
    #region Public enumerators definition
    /// <summary>
    /// Define API instructions mode of this module
    /// </summary>
    public enum eMode
    {
        Absorption = 0,
    }
    #endregion

	#region Public Properties
	/// <summary>
	/// Sent as "slot_no"; Req_MaterialSlot goes out as "slots" as a single value, not as a list.
	/// </summary>
	public uint		Req_DressSlot									{ get; set; }
	public uint		Req_MaterialSlot								{ get; set; }
	#endregion
	#region Define for message handler
	/// <summary>
	/// Shape of the success response read by LitJson, so field names must match the JSON keys. Each
	/// *_data string is handed to IDBManager with its *_no number, as a string, for the key.
	/// </summary>
	[Serializable]
	private class PartsAbsorptionResult
	{
		public  string  edit_inv_data;
		public  uint    edit_inv_no;
		/// <summary>
		/// Inventory ids to remove after both edits are applied; null or empty means nothing is
		/// removed.
		/// </summary>
		public  uint[]  rmv_inv_list;
		public  string  edit_parts_data;
		public  uint    edit_parts_no;
		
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
		IPartsAbsorptionSucceeded = 0,
		INotEnoughCost,
		IHasNeedContinueCode,
		IHasInvalidBadChoiceParams,
		IMaterialSlotsWareFull,
		IHasComCanceledByUser,
		IHasFatalErrorCode,
	}
	#endregion
	#region Module main functions
	protected override IEnumerator CoMain ()
    {
		switch((eMode)Mode) 
		{
		case eMode.Absorption:
			ResWait = true;
			APIPacket.ClearPacket();
			APIPacket.InitPacket();
			APIPacket.Delegate = _PartsAbsorption_DelegateWithData;				// ãœ ‰ñ“š
			APIPacket.SetParam("slot_no",Req_DressSlot );
			APIPacket.SetParam("slots",Req_MaterialSlot );
			APIPacket.post<ServerAccess.Result> (eApiInfo.PartsAbsorption);		// J0
			// The delegate clears ResWait after its switch for every result code, so this loop
			// ends once a response arrives.
			while (ResWait) {
				yield return genDefaultApiResponceWaitObject ();
			}
			// The delegate has already sent the matching error message; this only logs and ends
			// the coroutine.
			if (!ResSuccess) {
				Debug.LogError ("PartsAbsorption---faild.");
	            yield break;
	        }
			break;
		}
		gameObject.SendMessage (eMessageHandler.IPartsAbsorptionSucceeded.ToString ());
    }
	#endregion
	#region private methods

	/// <summary>
	/// API response delegate
	/// </summary>
	private void _PartsAbsorption_DelegateWithData(eApiResultCode result_code,string result_data)
	{
		switch(result_code)
		{
		case eApiResultCode.Success:		{		// ¬Œ÷	

				cDbgLog log = cDbgLog.Create ("c:\\temp\\dbg_dressEnh_140707_001_result_json.txt");
				log.Log (result_data);
				log.Close ();
				log = null;
			// Stays null when JsonMapper throws, so a parse failure is reported below as
			// CommResponseDecodeFailed instead of propagating.
			PartsAbsorptionResult evb = null;
			try {
				evb = JsonMapper.ToObject<PartsAbsorptionResult> (result_data);
			} catch (System.Exception e) {
				Debug.LogException (e);
				Debug.LogError ("Data parse error in PartsAbsorption");
				
			}
			if (evb == null) {
				APIPacket.currentResultDump ();
				gameObject.SendMessage (eMessageHandler.IHasFatalErrorCode.ToString (), eApiResultCode.CommResponseDecodeFailed);
				break;
			}
			// user_inventory.Ver1.05
			if (!SingletonBehaviour<IDBManager>.Instance.ProcessResultData (eIDBD.user_inventory, evb.edit_inv_data, evb.edit_inv_no.ToString ())) 
			{
				// The inventory edit is applied first; if IDBManager rejects it, the parts edit
				// and the removals are skipped and a retry of the current mode is requested.
				Debug.LogError("---- error : eIDBD.user_inventory");
				gameObject.SendMessage (eMessageHandler.IHasNeedContinueCode.ToString (), (eMode)Mode);
			}
			else if (!SingletonBehaviour<IDBManager>.Instance.ProcessResultData (eIDBD.parts_entity, evb.edit_parts_data, evb.edit_parts_no.ToString ())) 
			{
				// Reached only after the inventory edit was accepted; a rejected parts edit also
				// skips the removals.
				Debug.LogError("---- error : eIDBD.parts_entity");
				gameObject.SendMessage (eMessageHandler.IHasNeedContinueCode.ToString (), (eMode)Mode);
			}
			else
			{
				// The first id that ProcessResultData rejects requests a retry, and the break
				// below leaves the switch without setting ResSuccess.
				if(evb.rmv_inv_list !=null && evb.rmv_inv_list.Length >0 )
				{
					bool isSuccess = true;
					foreach (uint del_key in evb.rmv_inv_list) 
					{
						if(!SingletonBehaviour<IDBManager>.Instance.ProcessResultData (eIDBD.user_inventory, null, del_key.ToString ()))
						{
							Debug.LogError("---- error : delete eIDBD.user_inventory");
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
				// Reached when both edits and every listed removal were accepted, or when there
				// was nothing to remove.
				ResSuccess = true;
			}
			break;	
		}
		// These codes each get their own callback; only the bad-choice and slot-full cases dump
		// the current result first.
		case eApiResultCode.NotEnoughTheGamecoin:			// €‹à•s‘«
			gameObject.SendMessage(eMessageHandler.INotEnoughCost.ToString(), result_code);
			break;
		case eApiResultCode.InvalidChoiceStuffForComposit:	// Š„‚è“–‚Ä‚ÌˆÙí‘I‘ð
			APIPacket.currentResultDump();
			gameObject.SendMessage(eMessageHandler.IHasInvalidBadChoiceParams.ToString(), result_code);
			break;
		case eApiResultCode.NotEnoughTheFreeMaterialSlot:	// «Ž¿•À‚ð–žŠÖ
			APIPacket.currentResultDump();
			gameObject.SendMessage(eMessageHandler.IMaterialSlotsWareFull.ToString(), result_code);
			break;

		case eApiResultCode.CommConnectionCanceledByUser:
			gameObject.SendMessage(eMessageHandler.IHasComCanceledByUser.ToString(), result_code);
			break;
			
		// Any code not listed above, database errors included, is dumped and reported as fatal.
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
		/// Carries no result object; the only effects of the response are the IDBManager updates
		/// the delegate made.
		/// </summary>
		void IPartsAbsorptionSucceeded ();

		/// <summary>
		///  i‰»Á”ïŒP‹à
		/// </summary>
		void INotEnoughCost(eApiResultCode err_code);

		/// <summary>
		/// A retry is needed for the current mode.
		/// </summary>
		void IHasNeedContinueCode	(PartsAbsorption.eMode current_mode);

		/// <summary>
		/// —LŒø‚¶‚á‚È‚¢‘Ù”õ‘I‘ð
		/// </summary>
		void IHasInvalidBadChoiceParams(eApiResultCode err_code);

		/// <summary>
		/// «Ž¿•À‚ÌÁ”ïâ•P‰s¼‚è‚È‚¢ or «Ž¿•À‚É—]—T‚ª–³‚¢
		/// </summary>
		void IMaterialSlotsWareFull(eApiResultCode err_code);
	}
	#endregion
}
