/*
 * Posts a training-unlock purchase for the training id held in cTemporaryStorage and reports the
 * result to its game object by SendMessage, where cTrainingUnlockPaymentRequest receives it.
 * CoMain waits until the delegate clears ResWait. The success message follows only when the
 * delegate set ResSuccess, and any other response ends the coroutine after the delegate's own
 * message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EvviNix.Game.Const;

public class TrainingUnlockPayment : ApiModule_CheckTimeSpan
{
	public interface IMessageHandler : ApiModuleBase.IMessageHandlerBase
	{
		void IDataLoadingSucceeded();
		void IHasNeedContinueCode(TrainingUnlockPayment.eMode current_mode);
	};
	private enum eMessageHandler
	{
		IDataLoadingSucceeded,
		IHasNeedContinueCode,
		IHasComCanceledByUser,
		IHasFatalErrorCode,
		IAPIError,
		NotEnoughTheGamecoinError,
	};
	public enum eMode
	{
		Default,
		GetTmpTrainingPayment,

		MAX,
	}

	protected override double CheckSpanSec { get { return 300; } }
	/// <summary>
	/// Virtual, so a derived module can post the same training id to another endpoint. The request
	/// class reads it back through GetAPIInfo.
	/// </summary>
	public virtual EvviNix.Game.Const.eApiInfo TrainingApiName { get { return EvviNix.Game.Const.eApiInfo.BuyTrainingUnlock; } }

	public bool Req_ForceGet
	{
		set;
		get;
	}

	protected override IEnumerator CoMain()
	{
		switch((eMode)Mode)
		{
		case eMode.Default:
			ResWait = true;
			ResSuccess = false;

			APIPacket.ClearPacket();
			APIPacket.InitPacket();
			APIPacket.Delegate = _TrainingResult_DelegateWithData;
			APIPacket.SetParam("training_id", (uint)SingletonFactory<cTemporaryStorage>.getInstance(false).Load(global::Common.Game.Const.eTemporaryStorage.TRAINING_ID));
			APIPacket.post<ServerAccess.Result>(TrainingApiName, false, false);

			while(ResWait)
			{
				yield return genDefaultApiResponceWaitObject();
			}

			if(ResSuccess == false)
			{
				yield break;
			}
			break;
		case eMode.GetTmpTrainingPayment:
			// Same request as Default, and this is the mode that a retry comes back with.
			goto case eMode.Default;

		default: break;
		}
		this.gameObject.SendMessage(eMessageHandler.IDataLoadingSucceeded.ToString());
		yield break;
	}

	private void _TrainingResult_DelegateWithData(eApiResultCode result_code, string result_data)
	{
		switch(result_code)
		{
		case eApiResultCode.Success:
			ResSuccess = true;
			break;

		case eApiResultCode.DbReadFailed:
			// Always names GetTmpTrainingPayment, which the request class passes to Retry, so the
			// unlock is posted again.
			this.gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), eMode.GetTmpTrainingPayment);
			break;

		case eApiResultCode.CommConnectionCanceledByUser:
			this.gameObject.SendMessage(eMessageHandler.IHasComCanceledByUser.ToString(), result_code);
			break;

		case eApiResultCode.NotEnoughTheGamecoin:
			// The receiving NotEnoughTheGamecoinError shows a dialog that returns to the training
			// menu instead of treating the shortfall as fatal.
			this.gameObject.SendMessage(eMessageHandler.NotEnoughTheGamecoinError.ToString(), result_code);
			break;

		default:
			APIPacket.currentResultDump();
			this.gameObject.SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), result_code);
			break;
		}

		ResWait = false;
	}
}
