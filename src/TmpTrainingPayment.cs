/*
 * Sends a training payment request built from values kept in temporary storage and reports the
 * outcome to its GameObject through SendMessage. CoMain sets the training id, next level and group
 * id on the packet, posts it to the API named by TrainingApiName, and polls until the result
 * delegate clears ResWait. On success the coroutine leaves the switch and sends
 * IDataLoadingSucceeded. On failure the delegate has already sent an error message, and the
 * coroutine ends without a success message.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class TmpTrainingPayment : ApiModule_CheckTimeSpan
{
	// interface => API追加ソース参照

    public interface IMessageHandler : IMessageHandlerBase
    {
        void IDataLoadingSucceeded();
        void IHasNeedContinueCode(eMode current_mode);
		
    }
	
    private enum eMessageHandler
    {
		IDataLoadingSucceeded,
		IHasNeedContinueCode,
         IHasComCanceledByUser,
		IHasFatalErrorCode,

        IAPIError,
		NotEnoughTheGamecoinError
    };
	
	public enum eMode
	{
        Default,
		GetTmpTrainingPayment,
		MAX
	};
	
	// item serch_list or cg list で使用している時間監視機能
	protected override double CheckSpanSec
    {
        get
        {
            // Overrides the base class span, in seconds.
            return 300.0;
        }
    }
	
    /// <summary>
    /// This is virtual, so a subclass can post to a different API while keeping the same parameters
    /// and result handling.
    /// </summary>
    public virtual EvviNix.Game.Const.eApiInfo TrainingApiName
    {
        get
        {
            return EvviNix.Game.Const.eApiInfo.BuyTrainingEnhance;
        }
    }

    public bool Req_ForceGet
    {
        get;
        set; 
    }
	
	protected override IEnumerator CoMain()
	{
		switch ((eMode)Mode)
		{
            case eMode.Default:
		    case eMode.GetTmpTrainingPayment:
		        ResWait = true;
		        ResSuccess = false;
		        APIPacket.ClearPacket();
		        APIPacket.InitPacket();
		        APIPacket.Delegate = _TrainingResult_DelegateWithData;
			
		        APIPacket.SetParam("training_id", (uint)SingletonFactory<cTemporaryStorage>.getInstance().Load(Common.Game.Const.eTemporaryStorage.TRAINING_ID));
		        APIPacket.SetParam("next_level",  (uint)SingletonFactory<cTemporaryStorage>.getInstance().Load(Common.Game.Const.eTemporaryStorage.TRAINING_NEXT_LEVEL));
		        APIPacket.SetParam("group_id",  (uint)SingletonFactory<cTemporaryStorage>.getInstance().Load(Common.Game.Const.eTemporaryStorage.TRAINING_GROUP_ID));

		        APIPacket.post<ServerAccess.Result>
		        (
		            TrainingApiName,
		            false,
		            false,
		            null
		        );
		
		        while (ResWait)
		        {
		            yield return genDefaultApiResponceWaitObject();
		        }
		
		        if (!ResSuccess)
		        {
		            // Error処理は共通処理内で行われるので終了
		            yield break;
		        }

				break;
		}

        // This line is also reached straight away when Mode is MAX, because no case matches MAX
        // and nothing is posted.
        base.gameObject.SendMessage(eMessageHandler.IDataLoadingSucceeded.ToString(), null);
	}
	
	// ---- API別処理 ---- //

    private void _TrainingResult_DelegateWithData
    (
        EvviNix.Game.Const.eApiResultCode result_code,
        string result_data
    )
    {
        switch (result_code)
        {
            case EvviNix.Game.Const.eApiResultCode.Success:
                // Success only sets the flag; result_data is not stored here.
                ResSuccess = true;
                break;
			
            case EvviNix.Game.Const.eApiResultCode.DbReadFailed:
                base.gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), eMode.GetTmpTrainingPayment);
                break;
			
            case EvviNix.Game.Const.eApiResultCode.CommConnectionCanceledByUser:
                base.gameObject.SendMessage(eMessageHandler.IHasComCanceledByUser.ToString(), result_code);
                break;

            case EvviNix.Game.Const.eApiResultCode.NotEnoughTheGamecoin:
                // A game coin shortage gets its own message, so it is handled apart from the
                // fatal-error path.
                base.gameObject.SendMessage(eMessageHandler.NotEnoughTheGamecoinError.ToString(), result_code);
                break;

            default:
                APIPacket.currentResultDump();
                base.gameObject.SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), result_code);
                break;
        }

        // Released for every result, errors included, so the polling loop in CoMain always ends.
        ResWait = false;
    }
} // class TmpTrainingPayment : ApiModule_CheckTimeSpan
