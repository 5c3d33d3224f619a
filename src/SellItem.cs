/*
 * Sells the items in the given slots through the server and reflects the sale in the local
 * IDBManager tables. CoMain sends Peq_SellSlots as a string list, posts the request and waits
 * until the response delegate clears ResWait. On success the delegate decodes a SellItemResult,
 * processes the listed inventory removals and then the parts removals, and copies the two returned
 * prices into Res_GCN and Res_GPT. CoMain then sends ISellItemSucceeded. The
 * AlreadyEquippedToEitherDoll and NotHandlingItemForSallOff codes are reported as
 * IHasInvalidBadChoiceParams.
 */
using System;
using System.Collections;
using LitJson;
using GameSys.Data;
using EvviNix.Game.Const;
using eIDBD = GameSys.Data.IDB.eIDBD;

/// <summary>
/// Sell item
/// </summary>
public class SellItem : ApiModuleBase
{
    #region Public enumerators definition
    /// <summary>
    /// Define API instructions mode of this module
    /// </summary>
    public enum eMode
    {
        SellItem = 0,
    }
    #endregion
	#region Public Methods.
	public SellItem () { }
	#endregion
	#region Public properties
	/// <summary>
	/// Request slots.
	/// </summary>
	public uint[]	Peq_SellSlots				{ get; set; }
	/// <summary>
	/// Sell off Result GCN
	/// </summary>
	public uint		Res_GCN						{ get; set; }
	/// <summary>
	/// Sell off Result GPT
	/// </summary>
	public uint		Res_GPT						{ get; set; }
	#endregion
	#region Define for message handler
	[Serializable]
	private class SellItemResult
	{
		/// <summary>
		/// Ids to remove from user_inventory and parts_entity; either list may be null or empty,
		/// and that list is then skipped.
		/// </summary>
		public  uint[]  rmv_inv_list;
		public  uint[]  rmv_patrs_list;
		/// <summary>
		/// Copied into Res_GCN and Res_GPT on success; the success message carries no arguments, so
		/// the prices are available only through those properties.
		/// </summary>
		public 	uint	result_price_of_gcn;
		public	uint	result_price_of_gpt;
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
		ISellItemSucceeded = 0,
		IHasInvalidBadChoiceParams,
		IHasResultProcessError,
		IHasComCanceledByUser,
		IHasFatalErrorCode,
	}
	#endregion
	#region Module main functions
	protected override IEnumerator CoMain ()
    {
		switch ((eMode)Mode) {
		case eMode.SellItem:
			ResWait = true;
			APIPacket.ClearPacket ();
			APIPacket.InitPacket ();			
			APIPacket.Delegate = _SellItem_DelegateWithData;
			// Slots are converted to decimal strings, so {5, 9} becomes ["5", "9"]; a null or
			// empty array sends no "slots" parameter.
			if (Peq_SellSlots != null && Peq_SellSlots.Length > 0) {
				APIPacket.SetParamList ("slots", Array.ConvertAll<uint,string> (Peq_SellSlots, System.Convert.ToString));
			}
			APIPacket.post<ServerAccess.Result> (eApiInfo.SellItem);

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
		gameObject.SendMessage (eMessageHandler.ISellItemSucceeded.ToString ());
	}
	#endregion
	#region private methods

	/// <summary>
	/// API response delegate
	/// </summary>
	private void _SellItem_DelegateWithData(eApiResultCode result_code,string result_data)
	{
		switch(result_code)
		{
		case eApiResultCode.Success:		{		// 成功	
			SellItemResult evb = null;
			try {
				evb = JsonMapper.ToObject<SellItemResult> (result_data);
			} catch (System.Exception e) {
				Debug.LogException (e);
				Debug.LogError ("Data parse error in SellItem");

			}
			// evb is null when JsonMapper threw; that is reported as CommResponseDecodeFailed and
			// nothing else is processed.
			if (evb == null) {
				APIPacket.currentResultDump ();
				gameObject.SendMessage (eMessageHandler.IHasFatalErrorCode.ToString (), eApiResultCode.CommResponseDecodeFailed);
				break;
			}
			// user_inventory.
			if(evb.rmv_inv_list !=null && evb.rmv_inv_list.Length >0 )
			{
				bool isSuccess = true;
				// Each inventory id is passed to ProcessResultData with null data and the id as
				// key; the first id it rejects sends IHasResultProcessError with the current mode
				// and stops this loop.
				foreach (uint del_key in evb.rmv_inv_list) 
				{
					if(!SingletonBehaviour<IDBManager>.Instance.ProcessResultData (eIDBD.user_inventory, null, del_key.ToString ()))
					{
						gameObject.SendMessage (eMessageHandler.IHasResultProcessError.ToString (), (eMode)Mode);
						isSuccess = false;
						break;
					}
					else if(!isSuccess)
					{
						break;
					}
				}
			}
			// The parts removals are attempted the same way whether or not the inventory loop
			// stopped early.
			if(evb.rmv_patrs_list !=null && evb.rmv_patrs_list.Length >0 )
			{
				bool isSuccess = true;
				foreach (uint del_key in evb.rmv_patrs_list) 
				{
					if(!SingletonBehaviour<IDBManager>.Instance.ProcessResultData (eIDBD.parts_entity, null, del_key.ToString ()))
					{
						gameObject.SendMessage (eMessageHandler.IHasResultProcessError.ToString (), (eMode)Mode);
						isSuccess = false;
						break;
					}
					else if(!isSuccess)
					{
						break;
					}
				}
			}
			Res_GCN = evb.result_price_of_gcn;
			Res_GPT = evb.result_price_of_gpt;
			ResSuccess = true;
			break;	
		}
		// Both codes dump the current result before reporting the bad choice with the received
		// code.
		case eApiResultCode.AlreadyEquippedToEitherDoll:
		case eApiResultCode.NotHandlingItemForSallOff:
			APIPacket.currentResultDump();
			gameObject.SendMessage(eMessageHandler.IHasInvalidBadChoiceParams.ToString(), result_code);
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
		/// Takes no arguments; the sale prices are read from Res_GCN and Res_GPT.
		/// </summary>
		void ISellItemSucceeded ();
		/// <summary>
		/// 有効じゃない装備選択
		/// </summary>
		void IHasInvalidBadChoiceParams(eApiResultCode err_code);
		/// <summary>
		/// リザルト処理エラー
		/// </summary>
		void IHasResultProcessError(SellItem.eMode current_mode);
	}
	#endregion
}
