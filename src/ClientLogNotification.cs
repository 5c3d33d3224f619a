/*
 * Sends a client log entry to the server and reports the outcome by SendMessage. CoMain builds the
 * packet from Req_LogData and the optional type and subtype values, posts it, and waits while
 * ResWait is true. The delegate decides success or one of the continue, cancel or fatal messages,
 * then releases the wait. The success message is sent only when the delegate set ResSuccess.
 */
using UnityEngine;
using System.Collections;

using EvviNix.Game.Const;

//
// API.ClientLogNotification require component.
//
public class ClientLogNotification : ApiModuleBase {
	public interface IMessageHandler : ApiModuleBase.IMessageHandlerBase {
		void IClientLogNotificationSucceeded();
		void IHasNeedContinueCode(eMode current_mode);
	}
	
	#region Message Handler
	private enum eMessageHandler {
		IClientLogNotificationSucceeded,
		IHasNeedContinueCode,
		IHasComCanceledByUser,
		IHasFatalErrorCode,
	}
	#endregion

	public enum eMode {
		ClientLogNotification,
	}

	/// <summary>
	/// Always sent as "log_data", even when null or empty.
	/// </summary>
	public string Req_LogData { get; set; }
	public uint Req_Type { get; set; }
	public uint Req_SubType { get; set; }

	/// <summary>
	/// ResSuccess is reset before posting, so each run reports only its own result.
	/// </summary>
	protected override IEnumerator CoMain() {
		// Execute main process by mode
		switch ((eMode)Mode) {
		case eMode.ClientLogNotification:
			ResWait = true;
			ResSuccess = false;

			APIPacket.ClearPacket();
			APIPacket.InitPacket();
			APIPacket.Delegate = new PacketBase.DelegateMethod(this._ClientLogNotification_DelegateWithData);
			APIPacket.SetParam("log_data", Req_LogData);

			// Zero means "not set": a Req_Type of 0 leaves "type" out of the request, while 5 is
			// sent as type=5, so an explicit 0 can never reach the server. Req_SubType follows the
			// same rule for "sub_type".
			if (Req_Type != 0) {
				APIPacket.SetParam("type", Req_Type);
			}
			if (Req_SubType != 0) {
				APIPacket.SetParam("sub_type", Req_SubType);
			}
			APIPacket.post<ServerAccess.Result>(eApiInfo.ClientLogNotification, false, false, null);
			
			// Polls with the base wait object until the delegate clears ResWait.
			while(ResWait) {
				yield return genDefaultApiResponceWaitObject();
			}
			
			if (!ResSuccess) {
				yield break;
			}
			break;
		}

		gameObject.SendMessage(eMessageHandler.IClientLogNotificationSucceeded.ToString());
		yield break;
	}

	#region Delegate method
	private void _ClientLogNotification_DelegateWithData(eApiResultCode result_code, string result_data) {
		switch (result_code) {
		case eApiResultCode.DbReadFailed:			// DB Read error
		case eApiResultCode.DbWriteFailed:			// DB Write error
		// Database and Tsm failures request a retry of the current mode through
		// IHasNeedContinueCode. ResSuccess stays false, so no success message follows.
		case eApiResultCode.TsmTransactionResultUnknown:// Tsm library error
			// Continue
			gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), (eMode)Mode);
			break;
		case eApiResultCode.CommConnectionCanceledByUser:	// Connection canceled by user
			// Canceld
			gameObject.SendMessage(eMessageHandler.IHasComCanceledByUser.ToString(), result_code);
			break;

		case eApiResultCode.Success:
			ResSuccess = true;
			break;

		// Any code not listed is treated as fatal after the current result is dumped.
		default:
			APIPacket.currentResultDump();
			gameObject.SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), result_code);
			break;
		}
		
		// Cleared on every path so CoMain never waits past the first result.
		ResWait = false;
	}
	#endregion
}
