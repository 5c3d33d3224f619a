/*
 * Fetches the server API endpoint for a client version and stores it in the ServerEndPoint
 * singleton. The outcome is reported to the host GameObject by SendMessage. CoMain either reuses
 * an endpoint already stored or posts a request, then polls ResWait every 0.1 s. The packet
 * delegate parses the reply and clears ResWait. It sets ResSuccess only when a non-empty
 * api_endpoint arrives, and sends its own message for every other result. The success message
 * comes from CoMain, so it is sent only after the wait ends.
 */
using System;
using System.Collections;
using UnityEngine;

public class GetApiEndPoint : ApiModuleBase
{
	[Serializable]
	public class ResultEndPoint
	{
		/// <summary>
		/// LitJson maps the reply by field name, so this must match the JSON key exactly.
		/// </summary>
		public string api_endpoint;
	}

	public enum eMode
	{
		EndPoint
	}

	public interface IMessageHandler : ApiModuleBase.IMessageHandlerBase
	{
		void IGetApiEndPointSucceeded();

		void IHasInvalidVersion(EvviNix.Game.Const.eApiResultCode err_code);

		void IEndPointDatasheetError(EvviNix.Game.Const.eApiResultCode err_code);

		void IHasNeedContinueCode(GetApiEndPoint.eMode current_mode);
	}

	/// <summary>
	/// Each name goes through ToString into SendMessage, so it must equal a receiver method name on
	/// the GameObject. Renaming one requires renaming the receiver too.
	/// </summary>
	private enum eMessageHandler
	{
		IGetApiEndPointSucceeded,
		IHasInvalidVersion,
		IEndPointDatasheetError,
		IHasNeedContinueCode,
		IHasComCanceledByUser,
		IHasFatalErrorCode
	}

	public string Req_ClientVersion
	{
		get;
		set;
	}

	public bool Req_ForceGet
	{
		get;
		set;
	}

	/// <summary>
	/// Assigned only after a reply passes both the null check and the empty check.
	/// </summary>
	private GetApiEndPoint.ResultEndPoint Res_EndPointURL
	{
		get;
		set;
	}

	public GetApiEndPoint()
	{
	}

	protected override IEnumerator CoMain()
	{
        // A stored endpoint is reused without a request unless Req_ForceGet is set.
        if (!this.Req_ForceGet && !string.IsNullOrEmpty(SingletonBehaviour<ServerEndPoint>.Instance.ApiEndPoint))
        {
            base.gameObject.SendMessage(GetApiEndPoint.eMessageHandler.IGetApiEndPointSucceeded.ToString());
            yield break;
        }
		// EndPoint is the only mode, so any other Mode value skips the request and falls straight
		// to the success message.
		GetApiEndPoint.eMode eMode = (GetApiEndPoint.eMode)this.Mode;
		if (eMode == GetApiEndPoint.eMode.EndPoint)
		{
			// Set before posting so the loop below keeps waiting until the delegate clears it.
			this.ResWait = true;
			this.APIPacket.ClearPacket();
			this.APIPacket.InitPacket();
			this.APIPacket.Delegate = new PacketBase.DelegateMethod(this._GetApiEndPoint_DelegateWithData);
			this.APIPacket.ChangeServiceRetryAction(PacketBase.ServiceAction.RetryOK);
			this.APIPacket.SetParam("version", this.Req_ClientVersion);
			this.APIPacket.post<ServerAccess.Result>(EvviNix.Game.Const.eApiInfo.GetApiEndpoint, false, false, null);
			while (this.ResWait)
			{
				yield return ApiModuleBase.genDefaultApiResponceWaitObject(0.1f);
			}
			// Only the delegate's success branch sets ResSuccess. On other results the delegate
			// has already sent its own message, so the coroutine ends without another one.
			if (!this.ResSuccess)
			{
				yield break;
			}
		}
		base.gameObject.SendMessage(GetApiEndPoint.eMessageHandler.IGetApiEndPointSucceeded.ToString());
		yield break;
	}

	private void _GetApiEndPoint_DelegateWithData(EvviNix.Game.Const.eApiResultCode result_code, string result_data)
	{
		switch (result_code)
		{
		// No message is sent here. Only ResWait is cleared, so CoMain ends silently unless
		// ResSuccess was already true.
		case EvviNix.Game.Const.eApiResultCode.TsmTransactionResultUnknown:
			break;
		case EvviNix.Game.Const.eApiResultCode.CommConnectionCanceledByUser:
			base.gameObject.SendMessage(GetApiEndPoint.eMessageHandler.IHasComCanceledByUser.ToString(), result_code);
			break;
		case EvviNix.Game.Const.eApiResultCode.Success:
		{
			GetApiEndPoint.ResultEndPoint resultEndPoint = null;
			try
			{
				resultEndPoint = LitJson.JsonMapper.ToObject<GetApiEndPoint.ResultEndPoint>(result_data);
				UnityEngine.Debug.Log("LitJson   " + result_data);
			}
			catch (Exception exception)
			{
				UnityEngine.Debug.LogException(exception);
				UnityEngine.Debug.LogError("Data parse error in GetApiEndPoint");
			}
			// Null means parsing threw or produced nothing. This is reported as fatal with
			// CommResponseDecodeFailed instead of the server's code.
			if (resultEndPoint == null)
			{
				this.APIPacket.currentResultDump();
				base.gameObject.SendMessage(GetApiEndPoint.eMessageHandler.IHasFatalErrorCode.ToString(), EvviNix.Game.Const.eApiResultCode.CommResponseDecodeFailed);
			}
			else if (string.IsNullOrEmpty(resultEndPoint.api_endpoint))
			{
				base.gameObject.SendMessage(GetApiEndPoint.eMessageHandler.IEndPointDatasheetError.ToString(), EvviNix.Game.Const.eApiResultCode.CommEndpointDatasheetError);
			}
			else
			{
				this.Res_EndPointURL = resultEndPoint;
				UnityEngine.Debug.Log("EndPointURL:" + this.Res_EndPointURL.api_endpoint);
				SingletonBehaviour<ServerEndPoint>.Instance.ApiEndPoint = this.Res_EndPointURL.api_endpoint;
				this.ResSuccess = true;
			}
			break;
		}
		case EvviNix.Game.Const.eApiResultCode.CommEndpointDatasheetError:
			base.gameObject.SendMessage(GetApiEndPoint.eMessageHandler.IEndPointDatasheetError.ToString(), EvviNix.Game.Const.eApiResultCode.CommEndpointDatasheetError);
			break;
		case EvviNix.Game.Const.eApiResultCode.DbReadFailed:
		case EvviNix.Game.Const.eApiResultCode.DbWriteFailed:
			// The current mode is passed so the receiver knows which request to continue.
			base.gameObject.SendMessage(GetApiEndPoint.eMessageHandler.IHasNeedContinueCode.ToString(), (GetApiEndPoint.eMode)this.Mode);
			break;
		default:
			this.APIPacket.currentResultDump();
			base.gameObject.SendMessage(GetApiEndPoint.eMessageHandler.IHasFatalErrorCode.ToString(), result_code);
			break;
		}
		// Cleared on every branch so the polling loop in CoMain always ends.
		this.ResWait = false;
	}
}
