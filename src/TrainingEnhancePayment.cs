/*
 * Posts a training-enhance purchase built from the training id, next level and group id held in
 * cTemporaryStorage, then reports the outcome to its game object by SendMessage. Both modes run
 * the same request. A retry requested with GetTmpTrainingPayment therefore repeats the purchase
 * with whatever values storage holds at that moment. CoMain waits until the delegate clears
 * ResWait and sends the success message only when ResSuccess was set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EvviNix.Game.Const;

public class TrainingEnhancePayment : ApiModule_CheckTimeSpan
{
	public interface IMessageHandler : ApiModuleBase.IMessageHandlerBase
	{
		void IDataLoadingSucceeded();
		void IHasNeedContinueCode(TrainingEnhancePayment.eMode current_mode);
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
	/// Virtual, so a derived module can send the same parameters to another endpoint.
	/// </summary>
	public virtual EvviNix.Game.Const.eApiInfo TrainingApiName { get { return EvviNix.Game.Const.eApiInfo.BuyTrainingEnhance; } }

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
			APIPacket.SetParam("next_level", (uint)SingletonFactory<cTemporaryStorage>.getInstance(false).Load(global::Common.Game.Const.eTemporaryStorage.TRAINING_NEXT_LEVEL));
			APIPacket.SetParam("group_id", (uint)SingletonFactory<cTemporaryStorage>.getInstance(false).Load(global::Common.Game.Const.eTemporaryStorage.TRAINING_GROUP_ID));
			// Unlike the album and ranking modules, this post passes a third argument, false, to
			// post.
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
			// Jumps into the Default request, so both modes behave the same.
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
			// GetTmpTrainingPayment is reported as the retry mode whichever mode was running.
			// Because that mode jumps to Default, the retry posts the same purchase again.
			this.gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), eMode.GetTmpTrainingPayment);
			break;

		case eApiResultCode.CommConnectionCanceledByUser:
			this.gameObject.SendMessage(eMessageHandler.IHasComCanceledByUser.ToString(), result_code);
			break;

		case eApiResultCode.NotEnoughTheGamecoin:
			// A coin shortfall gets its own message instead of the fatal one. ResSuccess stays
			// false, so no success message follows.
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
