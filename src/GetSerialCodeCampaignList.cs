/*
 * Fetches the serial-code campaign list and hands the parsed array to the GameObject by
 * SendMessage. CoMain posts a parameterless request and waits while ResWait is true. On Success
 * the delegate parses the JSON payload into SerialCodeInfo elements, stores them in
 * Res_SerialCodeList and sets ResSuccess. CoMain then passes that array with the success message.
 * Other codes produce continue, cancel or fatal messages from the delegate.
 */
using UnityEngine;
using System.Collections;

using EvviNix.Game.Const;

//
// API.GetSerialCodeCampaignList require component.
//
public class GetSerialCodeCampaignList : ApiModuleBase {
	#region Result format
	/// <summary>
	/// Element type LitJson maps from the Success payload; the field names as written are the JSON
	/// keys it matches.
	/// </summary>
	[System.Serializable]
	public class SerialCodeInfo {
		public string campainCode;
		public string campainName;
		public nLibAccess.DateTime expirationDate;
	}

	#endregion


	public interface IMessageHandler : ApiModuleBase.IMessageHandlerBase {
		void IGetSerialCodeCampaignListSucceeded(SerialCodeInfo[] serialCodeList);
	}
	
	#region Message Handler
	private enum eMessageHandler {
		IGetSerialCodeCampaignListSucceeded,
		IHasComCanceledByUser,
		IHasNeedContinueCode,
		IHasFatalErrorCode,
	}

	#endregion
	public enum eMode {
		GetSerialCodeCampaignList,
	}

	/// <summary>
	/// Written only by the Success branch; it is null when the payload failed to parse.
	/// </summary>
	public SerialCodeInfo[] Res_SerialCodeList { get; set; }

	/// <summary>
	/// ResSuccess is reset before posting, so a value from an earlier run does not persist.
	/// </summary>
	protected override IEnumerator CoMain() {
		// Execute main process by mode
		switch ((eMode)Mode) {
		case eMode.GetSerialCodeCampaignList:
			ResWait = true;
			ResSuccess = false;
			
			APIPacket.ClearPacket();
			APIPacket.InitPacket();
			APIPacket.Delegate = new PacketBase.DelegateMethod(this._GetSerialCodeCampaignList_DelegateWithData);
			APIPacket.post<ServerAccess.Result>(eApiInfo.GetSerialCodeCampaignList, false, false, null);
			
			while(ResWait) {
				yield return genDefaultApiResponceWaitObject();
			}
			
			if (!ResSuccess) {
				yield break;
			}
			break;
		}
		
		// The array is passed as the single SendMessage argument to the receiver's
		// IGetSerialCodeCampaignListSucceeded.
		gameObject.SendMessage(eMessageHandler.IGetSerialCodeCampaignListSucceeded.ToString(), Res_SerialCodeList);
		yield break;
	}

	#region Delegate method
	private void _GetSerialCodeCampaignList_DelegateWithData(eApiResultCode result_code, string result_data) {
		switch (result_code) {
		case eApiResultCode.DbReadFailed:			// DB Read error
		case eApiResultCode.DbWriteFailed:			// DB Write error
		case eApiResultCode.TsmTransactionResultUnknown:// Tsm library error
			// Continue
			gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), (eMode)Mode);
			break;

		case eApiResultCode.Success:
			// Starts as null, so a parse failure leaves Res_SerialCodeList null while ResSuccess
			// is still set. In that case the receiver's success handler gets null instead of an
			// array.
			SerialCodeInfo[] serialCodeList = null;
			try {
				serialCodeList = LitJson.JsonMapper.ToObject<SerialCodeInfo[]>(result_data);
			}catch (System.Exception e) {
				// The exception is logged and swallowed, so a bad payload does not stop the
				// delegate from clearing ResWait.
				Debug.LogException(e);
				Debug.LogError("Data parse error in GetSerialCodeListResult");
			}
			Res_SerialCodeList = serialCodeList;
			ResSuccess = true;
			break;

		case eApiResultCode.CommConnectionCanceledByUser:	// Connection canceled by user
			// Canceld
			gameObject.SendMessage(eMessageHandler.IHasComCanceledByUser.ToString(), result_code);
			break;

		default:
			// Unlisted codes dump the current result, then report a fatal error.
			APIPacket.currentResultDump();
			gameObject.SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), result_code);
			break;
		}
		
		// Set on every path so CoMain stops waiting.
		ResWait = false;
	}
	#endregion
}
