/**
 * SerialCode.cs
 */
using System;
using UnityEngine;

public class SerialCode : ApiModuleBase
{
	/// <summary> 処理モード. </summary>
	public enum eMode
	{
		SerialCode = 0,
	}

    /// <summary>
    /// The receiver's methods are reached through SendMessage with eMessageHandler names, not
    /// through this interface, so each name here must match an enum member.
    /// </summary>
    public interface IMessageHandler : ApiModuleBase.IMessageHandlerBase
    {
		void ISerialCodeSucceeded(SerialCodeResult serialCode);
		void ISerialCodeError(EvviNix.Game.Const.eApiResultCode err_code);
		void ISerialCodeMissLock(EvviNix.Game.Const.eApiResultCode err_code);
		void ISerialCodeExpiration(EvviNix.Game.Const.eApiResultCode err_code);
		void ISerialCodeNotFound(EvviNix.Game.Const.eApiResultCode err_code);
		void ISerialCodeUsed(EvviNix.Game.Const.eApiResultCode err_code);
		void ISerialCodeMaxLimit(EvviNix.Game.Const.eApiResultCode err_code);
    }

    /// <summary>
    /// Each member's ToString() is the method name passed to SendMessage, so renaming a member
    /// breaks dispatch to the receiver on this GameObject. With RequireReceiver, Unity logs an
    /// error if no component there has that method.
    /// </summary>
    private enum eMessageHandler
    {
		ISerialCodeSucceeded = 0,
		ISerialCodeError,
		ISerialCodeMissLock,
		ISerialCodeExpiration,
		ISerialCodeNotFound,
		ISerialCodeUsed,
		ISerialCodeMaxLimit,
        IHasComCanceledByUser,
        IHasNeedContinueCode,
        IHasFatalErrorCode,
    }

	public SerialCode()
	{
	}

	/// <summary>
	/// Sent as the cp_id and code parameters of the request.
	/// </summary>
	public string Req_CampaignId { get; set; }
	public string Req_Code { get; set; }

	/// <summary>
	/// Set by the response delegate on Success. It is null when the payload failed to parse.
	/// </summary>
	public SerialCodeResult Res_SerialCode { get; set; }

	protected override System.Collections.IEnumerator CoMain()
	{
		switch (Mode) {
		case (int)eMode.SerialCode:
			// The delegate clears ResWait at the end of every branch, which ends the wait below.
			ResWait = true;

			APIPacket.ClearPacket();
			APIPacket.InitPacket();
			APIPacket.Delegate = _SerialCode_DelegateWithData;
			APIPacket.SetParam("cp_id", Req_CampaignId);
			APIPacket.SetParam("code", Req_Code);
			APIPacket.post<ServerAccess.Result>(EvviNix.Game.Const.eApiInfo.SerialCode, false, false, null);

			while (ResWait) yield return genDefaultApiResponceWaitObject();
			// On failure the delegate has already sent its message, so the coroutine just stops
			// here.
			if (!ResSuccess) {
				yield break;
			}

			break;
		}

		// After a successful response, sends the parsed result, which may be null, as the message
		// argument.
		gameObject.SendMessage(eMessageHandler.ISerialCodeSucceeded.ToString(), Res_SerialCode, SendMessageOptions.RequireReceiver);
	}

	private void _SerialCode_DelegateWithData(EvviNix.Game.Const.eApiResultCode result_code, string result_data)
	{
        switch (result_code)
        {
        case EvviNix.Game.Const.eApiResultCode.Success:
			SerialCodeResult serialCode = null;
			try
			{
				// On a parse failure the exception is only logged and Res_SerialCode becomes null.
				// ResSuccess is still set, so the success message goes out with null.
				serialCode = LitJson.JsonMapper.ToObject<SerialCodeResult>(result_data);
			}
			catch (Exception exception)
			{
				Debug.LogException(exception);
				Debug.LogError("Data parse error in SerialCodeResult");
			}

			Res_SerialCode = serialCode;
			ResSuccess = true;
			break;
		case EvviNix.Game.Const.eApiResultCode.SerialCodeError :
			gameObject.SendMessage(eMessageHandler.ISerialCodeError.ToString(), result_code, SendMessageOptions.RequireReceiver);	
			break;
		case EvviNix.Game.Const.eApiResultCode.SerialCodeMissLock :
			gameObject.SendMessage(eMessageHandler.ISerialCodeMissLock.ToString(), result_code, SendMessageOptions.RequireReceiver);
			break;
		case EvviNix.Game.Const.eApiResultCode.SerialCodeExpiration :
			gameObject.SendMessage(eMessageHandler.ISerialCodeExpiration.ToString(), result_code, SendMessageOptions.RequireReceiver);	
			break;
		case EvviNix.Game.Const.eApiResultCode.SerialCodeNotFound :
			gameObject.SendMessage(eMessageHandler.ISerialCodeNotFound.ToString(), result_code, SendMessageOptions.RequireReceiver);	
			break;
		case EvviNix.Game.Const.eApiResultCode.SerialCodeUserd :
			gameObject.SendMessage(eMessageHandler.ISerialCodeUsed.ToString(), result_code, SendMessageOptions.RequireReceiver);	
			break;
		case EvviNix.Game.Const.eApiResultCode.SerialCodeMaxLimit :
			gameObject.SendMessage(eMessageHandler.ISerialCodeMaxLimit.ToString(), result_code, SendMessageOptions.RequireReceiver);	
			break;
		case EvviNix.Game.Const.eApiResultCode.CommConnectionCanceledByUser:
			gameObject.SendMessage(eMessageHandler.IHasComCanceledByUser.ToString(), result_code, SendMessageOptions.RequireReceiver);
			break;
		// These three codes can be retried. The receiver gets the current mode instead of the
		// result code so it can restart that mode.
		case EvviNix.Game.Const.eApiResultCode.TsmTransactionResultUnknown:
		case EvviNix.Game.Const.eApiResultCode.DbReadFailed:
		case EvviNix.Game.Const.eApiResultCode.DbWriteFailed:
			gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), (eMode)Mode, SendMessageOptions.RequireReceiver);
			break;
		default:
			// Any other code dumps the packet result and is sent as fatal.
			APIPacket.currentResultDump();
			gameObject.SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), result_code, SendMessageOptions.RequireReceiver);
			break;
		}
        // Cleared after the messages are sent, so CoMain resumes with ResSuccess already set.
        ResWait = false;
    }

	/// <summary>
	/// Payload of a successful response, mapped by LitJson from result_data, so field names must
	/// match its JSON keys.
	/// </summary>
	[Serializable]
	public class SerialCodeResult
	{
		public EvviNix.Game.Const.eItemType itemType;
		public string itemId;
		public int count;
	}
}
