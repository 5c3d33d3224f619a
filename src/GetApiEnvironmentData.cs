/*
 * Requests environment data for the configured platform and applies the returned JSON to the
 * FunctionSwitchInfo singleton. CoMain posts the request and polls ResWait every 0.1 s until the
 * packet delegate clears it. The delegate handles the result code and, on success, feeds the data
 * string to applyFromJson. A reply that fails to parse does not fail the call. An empty JSON
 * object is applied instead and success is still reported.
 */
using System;
using System.Collections;
using UnityEngine;

public class GetApiEnvironmentData : ApiModuleBase
{
	[Serializable]
	public class ResultEnvironmentData
	{
		public string data;
	}

	public enum eMode
	{
		EnvironmentData
	}

	public interface IMessageHandler : ApiModuleBase.IMessageHandlerBase
	{
		void IGetApiEnvironmentDataSucceeded();

		void IHasNeedContinueCode(GetApiEnvironmentData.eMode current_mode);
	}

	private enum eMessageHandler
	{
		IGetApiEnvironmentDataSucceeded,
		IHasNeedContinueCode,
		IHasComCanceledByUser,
		IHasFatalErrorCode
	}

	public GetApiEnvironmentData()
	{
	}

	protected override IEnumerator CoMain()
	{
		GetApiEnvironmentData.eMode eMode = (GetApiEnvironmentData.eMode)this.Mode;
		// EnvironmentData is the only mode, so any other Mode value skips the request and reports
		// success at once.
		if (eMode == GetApiEnvironmentData.eMode.EnvironmentData)
		{
			this.ResWait = true;
			this.APIPacket.ClearPacket();
			this.APIPacket.Delegate = new PacketBase.DelegateMethod(this._GetEnvironmentData_DelegateWithData);
			this.APIPacket.ChangeServiceRetryAction(PacketBase.ServiceAction.RetryOK);
			// The platform parameter comes from the comm config's ClientVersionType.
			this.APIPacket.SetParam("platform", SingletonBehaviour<ConfigSelector>.Instance.Comm.ClientVersionType);
			this.APIPacket.post<ServerAccess.Result>(EvviNix.Game.Const.eApiInfo.GetEnvironmentData, false, false, null);
			while (this.ResWait)
			{
				yield return ApiModuleBase.genDefaultApiResponceWaitObject(0.1f);
			}
			// ResSuccess is set only by the delegate's success branch. Other results have already
			// sent their own message.
			if (!this.ResSuccess)
			{
				yield break;
			}
		}
		base.gameObject.SendMessage(GetApiEnvironmentData.eMessageHandler.IGetApiEnvironmentDataSucceeded.ToString());
		yield break;
	}

	private void _GetEnvironmentData_DelegateWithData(EvviNix.Game.Const.eApiResultCode result_code, string result_data)
	{
		switch (result_code)
		{
		// Sends nothing, so CoMain ends without a message when ResSuccess is false.
		case EvviNix.Game.Const.eApiResultCode.TsmTransactionResultUnknown:
			break;
		case EvviNix.Game.Const.eApiResultCode.CommConnectionCanceledByUser:
			base.gameObject.SendMessage(GetApiEnvironmentData.eMessageHandler.IHasComCanceledByUser.ToString(), result_code);
			break;
		case EvviNix.Game.Const.eApiResultCode.Success:
		{
			GetApiEnvironmentData.ResultEnvironmentData resultEnvironmentData = null;
			try
			{
				resultEnvironmentData = LitJson.JsonMapper.ToObject<GetApiEnvironmentData.ResultEnvironmentData>(result_data);
			}
			catch (Exception exception)
			{
				UnityEngine.Debug.LogException(exception);
				UnityEngine.Debug.LogError("Data parse error in GetApiEnvironmentData");
			}
			// Null means the parse threw. "{}" is applied instead, and ResSuccess is still set
			// below.
			if (resultEnvironmentData == null)
			{
				SingletonFactory<FunctionSwitchInfo>.getInstance(false).applyFromJson("{}");
			}
			else
			{
				// The data field is itself a JSON string, which is handed on unchanged.
				SingletonFactory<FunctionSwitchInfo>.getInstance(false).applyFromJson(resultEnvironmentData.data);
			}
			this.ResSuccess = true;
			break;
		}
		case EvviNix.Game.Const.eApiResultCode.DbReadFailed:
		case EvviNix.Game.Const.eApiResultCode.DbWriteFailed:
			// The current mode is passed so the receiver knows which request to continue.
			base.gameObject.SendMessage(GetApiEnvironmentData.eMessageHandler.IHasNeedContinueCode.ToString(), (GetApiEnvironmentData.eMode)this.Mode);
			break;
		default:
			this.APIPacket.currentResultDump();
			base.gameObject.SendMessage(GetApiEnvironmentData.eMessageHandler.IHasFatalErrorCode.ToString(), result_code);
			break;
		}
		// Cleared on every branch to release the wait loop in CoMain.
		this.ResWait = false;
	}
}
