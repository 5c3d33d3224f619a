/*
 * Sends one serial code to the server and reports the outcome to the same GameObject through Unity
 * SendMessage. CoMain clears and initialises the packet, sets the delegate and the "serial"
 * parameter, posts, then polls while ResWait is true. The delegate sets ResSuccess for chosen
 * result codes and clears ResWait for every code. CoMain sends ISendSerialCodeSucceeded only when
 * ResSuccess is set; the continue, cancel and fatal messages come from the delegate instead.
 */
using UnityEngine;
using System.Collections;

using EvviNix.Game.Const;

//
// API.AutoSerialCode require component.
//
public class AutoSerialCode : ApiModuleBase {
	public interface IMessageHandler : ApiModuleBase.IMessageHandlerBase {
		void ISendSerialCodeSucceeded();
		void IHasNeedContinueCode(eMode current_mode);
	}
	
	#region Message Handler
	/// <summary>
	/// Each member name is sent as a string through ToString(), so renaming a member changes which
	/// receiver method SendMessage looks for.
	/// </summary>
	private enum eMessageHandler {
		ISendSerialCodeSucceeded,
		IHasNeedContinueCode,
		IHasComCanceledByUser,
		IHasFatalErrorCode,
	}
	#endregion

	public enum eMode {
		AutoSerialCode,
	}

	virtual public eApiInfo ApiName {
		get {return eApiInfo.AutoSerialCode;}
	}

	public string Req_Serial { get; set; }

	protected override IEnumerator CoMain() {
		// Execute main process by mode
		switch ((eMode)Mode) {
		case eMode.AutoSerialCode:
			// Both flags are set before posting because the delegate clears ResWait when a result
			// arrives; setting them after post could overwrite that result and leave the loop
			// waiting.
			ResWait = true;
			ResSuccess = false;

			APIPacket.ClearPacket();
			APIPacket.InitPacket();
			APIPacket.Delegate = new PacketBase.DelegateMethod(this._AutoSerialCode_DelegateWithData);
			APIPacket.SetParam("serial", Req_Serial);
			APIPacket.post<ServerAccess.Result>(this.ApiName, false, false, null);
			
			while(ResWait) {
				yield return genDefaultApiResponceWaitObject();
			}
			
			if (!ResSuccess) {
				yield break;
			}
			break;
		}

		gameObject.SendMessage(eMessageHandler.ISendSerialCodeSucceeded.ToString());
		yield break;
	}

	#region Delegate method
	private void _AutoSerialCode_DelegateWithData(eApiResultCode result_code, string result_data) {
		switch (result_code) {
		case eApiResultCode.DbReadFailed:			// DB Read error
			// Continue
			gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), (eMode)Mode);
			break;
		case eApiResultCode.CommConnectionCanceledByUser:	// Connection canceled by user
			// Canceld
			gameObject.SendMessage(eMessageHandler.IHasComCanceledByUser.ToString(), result_code);
			break;

		// Every serial-code error falls through to the Success handling. Each one stores the code
		// from the URL-scheme launch and sets ResSuccess, so CoMain still sends
		// ISendSerialCodeSucceeded for these codes.
		case eApiResultCode.SerialCodeError:
		case eApiResultCode.SerialCodeMissLock:
		case eApiResultCode.SerialCodeExpiration:
		case eApiResultCode.SerialCodeNotFound:
		case eApiResultCode.SerialCodeUserd:
		case eApiResultCode.SerialCodeMaxLimit:
			cAutoSerialCode.SentSerialCode = PluginInterface.GetSerialCodeFromURLSchemeLaunch();
			ResSuccess = true;
			break;

		case eApiResultCode.Success:
			cAutoSerialCode.SentSerialCode = PluginInterface.GetSerialCodeFromURLSchemeLaunch();
			ResSuccess = true;
			break;

		default:
			APIPacket.currentResultDump();
			gameObject.SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), result_code);
			break;
		}
		
		// Cleared for every result code, so CoMain always stops polling; for continue, cancel or
		// fatal codes ResSuccess is still false, and CoMain ends without the success message.
		ResWait = false;
	}
	#endregion
}
