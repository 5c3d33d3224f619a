/*
 * Posts the CheckTrigger API request with no parameters and relays the outcome to the GameObject
 * by SendMessage. CoMain posts, waits while ResWait is true, and sends ICheckTriggerSucceeded only
 * when the delegate has set ResSuccess. The delegate maps database and Tsm failures to a continue
 * message, user cancel to a cancel message, and any other failing code to a fatal message.
 */
using UnityEngine;
using System.Collections;

using EvviNix.Game.Const;

//
// API.CheckTrigger require component.
//
public class CheckTrigger : ApiModuleBase {
	public interface IMessageHandler : ApiModuleBase.IMessageHandlerBase {
		void ICheckTriggerSucceeded();
	}
	
	#region Message Handler
	private enum eMessageHandler {
		ICheckTriggerSucceeded,
		IHasNeedContinueCode,
		IHasComCanceledByUser,
		IHasFatalErrorCode,
	}
	#endregion

	public enum eMode {
		CheckTrigger,
	}

	protected override IEnumerator CoMain() {
		// Execute main process by mode
		switch ((eMode)Mode) {
		case eMode.CheckTrigger:
			ResWait = true;
			
			APIPacket.ClearPacket();
			APIPacket.InitPacket();
			APIPacket.Delegate = new PacketBase.DelegateMethod(this._CheckTrigger_DelegateWithData);
			APIPacket.post<ServerAccess.Result>(eApiInfo.CheckTrigger, false, false, null);
			
			while(ResWait) {
				yield return genDefaultApiResponceWaitObject();
			}
			
			if (!ResSuccess) {
				yield break;
			}
			break;
		}

		gameObject.SendMessage(eMessageHandler.ICheckTriggerSucceeded.ToString(),null);
		yield break;
	}

	#region Delegate method
	private void _CheckTrigger_DelegateWithData(eApiResultCode result_code, string result_data) {
		switch (result_code) {
		case eApiResultCode.DbReadFailed:			// DB Read error
		case eApiResultCode.DbWriteFailed:			// DB Write error
		// These three codes ask the receiver to retry in the current mode instead of failing.
		// ResSuccess is left unset.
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

		// Unlisted codes dump the current result first, so the raw server reply is on record
		// before the fatal-error message is sent.
		default:
			APIPacket.currentResultDump();
			gameObject.SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), result_code);
			break;
		}
		
		// Runs after every branch, releasing the wait loop in CoMain whatever the outcome.
		ResWait = false;
	}
	#endregion
}
