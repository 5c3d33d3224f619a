/*
 * Downloads four training master tables in a fixed chain and stores each in the local IDB:
 * training, good training, training unlock and flash skill unlock. Each CoMain run handles one
 * mode. It sends the local table's DataVersion, polls until that step's delegate clears ResWait,
 * and on success requests the next mode with reqStart. The delegates store data through
 * ProcessResultData and report errors by SendMessage, so a failed step stops the chain. The MAX
 * run renews the keep-up key and reports completion. A Default run skips every request when
 * IsKeepUp is true, unless Req_ForceGet is set.
 */
using System;
using System.Collections;

public class TrainingList : ApiModule_CheckTimeSpan
{
	// interface => API追加ソース参照

    public interface IMessageHandler : IMessageHandlerBase
    {
        void IMissionDataLoadingSucceeded();
        void IHasNeedContinueCode(eMode current_mode);
		
    }
	
    /// <summary>
    /// Each member's ToString result is the SendMessage method name, so the names must match the
    /// receiver's handler methods.
    /// </summary>
    private enum eMessageHandler
    {
		IMissionDataLoadingSucceeded,
		IHasNeedContinueCode,
        IHasComCanceledByUser,
		IHasFatalErrorCode
    };

	public enum eMode
	{
        Default,
		GetMstTraining,
		GetMstGoodTraining,
        GetMstTrainingUnlock,
        GetMstFlashSkillUnlock,
		/// <summary>
		/// MAX does not fetch anything; its run only renews the keep-up key and sends the
		/// completion message.
		/// </summary>
		MAX
	};
	
	// item serch_list or cg list で使用している時間監視機能
	protected override double CheckSpanSec
    {
        get
        {
            // Overrides the base class span, in seconds, for this data.
            return 300.0;
        }
    }
	
    /// <summary>
    /// The API names and table ids below are virtual, so a subclass can run the same four-step
    /// chain against other endpoints and tables. Each step pairs its API with the table whose
    /// version it sends and into which its delegate stores the result.
    /// </summary>
    public virtual EvviNix.Game.Const.eApiInfo TrainingApiName
    {
        get
        {
            return EvviNix.Game.Const.eApiInfo.GetTrainingList;
        }
    }
    public virtual EvviNix.Game.Const.eApiInfo GoodTrainingApiName
    {
        get
        {
            return EvviNix.Game.Const.eApiInfo.GetGoodTrainingList;
        }
    }
    public virtual EvviNix.Game.Const.eApiInfo TrainingUnlockApiName
    {
        get
        {
            return EvviNix.Game.Const.eApiInfo.GetTrainingUnlockList;
        }
    }
    public virtual EvviNix.Game.Const.eApiInfo FlashSkillUnlockApiName
    {
        get
        {
            return EvviNix.Game.Const.eApiInfo.GetFlashSkillUnlockList;
        }
    }

	public virtual GameSys.Data.IDB.eIDBD MstTrainingIDB
    {
        get
        {
            return GameSys.Data.IDB.eIDBD.m_training;
        }
    }
	public virtual GameSys.Data.IDB.eIDBD MstGoodTrainingIDB
    {
        get
        {
            return GameSys.Data.IDB.eIDBD.m_good_training;
        }
    }
    public virtual GameSys.Data.IDB.eIDBD MstTrainingUnlockIDB
    {
        get
        {
            return GameSys.Data.IDB.eIDBD.m_training_unlock;
        }
    }
    public virtual GameSys.Data.IDB.eIDBD MstFlashSkillUnlockIDB
    {
        get
        {
            return GameSys.Data.IDB.eIDBD.m_flash_skill_unlock;
        }
    }

	
    /// <summary>
    /// When true, a Default run fetches even if IsKeepUp is true; it has no effect on other modes.
    /// </summary>
    public bool Req_ForceGet
    {
        get;
        set; 
    }
	
	protected override IEnumerator CoMain()
	{
        // Only a Default start can skip the requests. A run started at an explicit step, such as
        // GetMstGoodTraining, always posts and then continues the chain from that step.
        if (Mode == (int)eMode.Default && !Req_ForceGet && IsKeepUp())
        {
            // Reports success without any request and leaves the keep-up key unchanged.
            gameObject.SendMessage(eMessageHandler.IMissionDataLoadingSucceeded.ToString());
            yield break;
        }
		
		switch ((eMode)Mode)
		{
            case eMode.Default:
		    case eMode.GetMstTraining:
		        // Each step resets both flags, so a result left from the previous step cannot end
		        // this wait or advance the chain.
		        ResWait = true;
		        ResSuccess = false;
		        APIPacket.ClearPacket();
		        APIPacket.InitPacket();
		        APIPacket.Delegate = _GetMstTraning_DelegateWithData;
		
		        // The table must be a BaseMasterData; otherwise the as-cast yields null and
		        // reading DataVersion throws.
		        GameSys.Data.IDB.BaseMasterData idbd_ctg = SingletonBehaviour<IDBManager>.Instance[MstTrainingIDB] as GameSys.Data.IDB.BaseMasterData;
		        APIPacket.SetParam("version", idbd_ctg.DataVersion);
				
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
		
		        // On failure nothing is requested and the chain stops here; the delegate has
		        // already sent the error message.
		        if (ResSuccess)
		        {
		            // Each successful step requests the next mode, so a full run makes four posts
		            // followed by the MAX run.
		            reqStart((int)eMode.GetMstGoodTraining);
		        }
				break;
			
			case eMode.GetMstGoodTraining:
		        ResWait = true;
		        ResSuccess = false;
		        APIPacket.ClearPacket();
		        APIPacket.InitPacket();
		        APIPacket.Delegate = _GetMstGoodTraning_DelegateWithData;
		
		        // The version is read from MstGoodTrainingIDB, the same table this step's delegate
		        // writes into.
		        GameSys.Data.IDB.BaseMasterData idbd_gt = SingletonBehaviour<IDBManager>.Instance[MstGoodTrainingIDB] as GameSys.Data.IDB.BaseMasterData;
		        APIPacket.SetParam("version", idbd_gt.DataVersion);
				
		        APIPacket.post<ServerAccess.Result>
		        (
		            GoodTrainingApiName,
		            false,
		            false,
		            null
		        );
		
		        while (ResWait)
		        {
		            yield return genDefaultApiResponceWaitObject();
		        }
		
		        if (ResSuccess)
		        {
		            reqStart((int)eMode.GetMstTrainingUnlock);
		        }
				break;

            case eMode.GetMstTrainingUnlock:
                ResWait = true;
                ResSuccess = false;
                APIPacket.ClearPacket();
                APIPacket.InitPacket();
                APIPacket.Delegate = _GetTrainingUnlock_DelegateWithData;

                GameSys.Data.IDB.BaseMasterData idbd_md = SingletonBehaviour<IDBManager>.Instance[MstTrainingUnlockIDB] as GameSys.Data.IDB.BaseMasterData;
                APIPacket.SetParam("version", idbd_md.DataVersion);

                APIPacket.post<ServerAccess.Result>
                (
                    TrainingUnlockApiName,
                    false,
                    false,
                    null
                );

                while (ResWait)
                {
                    yield return genDefaultApiResponceWaitObject();
                }

                if (ResSuccess)
                {
                    reqStart((int)eMode.GetMstFlashSkillUnlock);
                }
                break;

            case eMode.GetMstFlashSkillUnlock:
                ResWait = true;
                ResSuccess = false;
                APIPacket.ClearPacket();
                APIPacket.InitPacket();
                APIPacket.Delegate = _GetFlashSkillUnlock_DelegateWithData;

                GameSys.Data.IDB.BaseMasterData idbd_fs = SingletonBehaviour<IDBManager>.Instance[MstFlashSkillUnlockIDB] as GameSys.Data.IDB.BaseMasterData;
                APIPacket.SetParam("version", idbd_fs.DataVersion);

                APIPacket.post<ServerAccess.Result>
                (
                    FlashSkillUnlockApiName,
                    false,
                    false,
                    null
                );

                while (ResWait)
                {
                    yield return genDefaultApiResponceWaitObject();
                }

                if (ResSuccess)
                {
                    reqStart((int)eMode.MAX);
                }
                break;

			case eMode.MAX:
				// ResSuccess still holds the value from the previous step, so the freshness key is
				// renewed only after the flash skill unlock step succeeded.
				if(ResSuccess)
				{
					UpdateKeepUpKey();
				}
		        // Sent whether or not the key was renewed, so a MAX run that is started directly
		        // also reports success.
		        gameObject.SendMessage(eMessageHandler.IMissionDataLoadingSucceeded.ToString());
				break;
		}
	}
	
	// ---- API別処理 ---- //

    private void _GetMstTraning_DelegateWithData
    (
        EvviNix.Game.Const.eApiResultCode result_code,
        string result_data
    )
    {
        // On Success the data is stored into MstTrainingIDB. ResSuccess becomes true, and the
        // chain advances, only if ProcessResultData returns true.
        switch (result_code)
        {
        case EvviNix.Game.Const.eApiResultCode.Success:
            if (!SingletonBehaviour<IDBManager>.Instance.ProcessResultData(MstTrainingIDB, result_data, false))
            {
                // The failed step's mode is passed, so a receiver can restart the chain from this
                // step instead of from the beginning.
                gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), eMode.GetMstTraining);
            }
            else
            {
                ResSuccess = true;
            }
            break;

        case EvviNix.Game.Const.eApiResultCode.DbReadFailed:
            // A read failure on the server is reported the same way as a failed store: as a
            // continue for the same step.
            gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), eMode.GetMstTraining);
            break;

        case EvviNix.Game.Const.eApiResultCode.CommConnectionCanceledByUser:
            gameObject.SendMessage(eMessageHandler.IHasComCanceledByUser.ToString(), result_code);
            break;

        default:
            // Any other code dumps the current result before the fatal-error message is sent.
            APIPacket.currentResultDump();
            gameObject.SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), result_code);
            break;
        }

        // Runs for every result, so the polling loop in CoMain always ends whatever the outcome.
        ResWait = false;
    }

    private void _GetMstGoodTraning_DelegateWithData
    (
        EvviNix.Game.Const.eApiResultCode result_code,
        string result_data
    )
    {
        // Handled the same way as the training step, but data goes into MstGoodTrainingIDB and
        // GetMstGoodTraining is named as the step to continue from.
        switch (result_code)
        {
        case EvviNix.Game.Const.eApiResultCode.Success:
            if (!SingletonBehaviour<IDBManager>.Instance.ProcessResultData(MstGoodTrainingIDB, result_data, false))
            {
                gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), eMode.GetMstGoodTraining);
            }
            else
            {
                ResSuccess = true;
            }
            break;

        case EvviNix.Game.Const.eApiResultCode.DbReadFailed:
            gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), eMode.GetMstGoodTraining);
            break;

        case EvviNix.Game.Const.eApiResultCode.CommConnectionCanceledByUser:
            gameObject.SendMessage(eMessageHandler.IHasComCanceledByUser.ToString(), result_code);
            break;

        default:
            APIPacket.currentResultDump();
            gameObject.SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), result_code);
            break;
        }

        ResWait = false;
    }

    private void _GetTrainingUnlock_DelegateWithData
    (
        EvviNix.Game.Const.eApiResultCode result_code,
        string result_data
    )
    {
        // Stores into MstTrainingUnlockIDB, and its continue messages name GetMstTrainingUnlock.
        switch (result_code)
        {
            case EvviNix.Game.Const.eApiResultCode.Success:
                if (!SingletonBehaviour<IDBManager>.Instance.ProcessResultData(MstTrainingUnlockIDB, result_data, false))
                {
                    gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), eMode.GetMstTrainingUnlock);
                }
                else
                {
                    ResSuccess = true;
                }
                break;

            case EvviNix.Game.Const.eApiResultCode.DbReadFailed:
                gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), eMode.GetMstTrainingUnlock);
                break;

            case EvviNix.Game.Const.eApiResultCode.CommConnectionCanceledByUser:
                gameObject.SendMessage(eMessageHandler.IHasComCanceledByUser.ToString(), result_code);
                break;

            default:
                APIPacket.currentResultDump();
                gameObject.SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), result_code);
                break;
        }

        ResWait = false;
    }

    private void _GetFlashSkillUnlock_DelegateWithData
    (
        EvviNix.Game.Const.eApiResultCode result_code,
        string result_data
    )
    {
        // Last step of the chain: data is stored into MstFlashSkillUnlockIDB. The ResSuccess it
        // sets is the value the MAX run checks before renewing the keep-up key.
        switch (result_code)
        {
            case EvviNix.Game.Const.eApiResultCode.Success:
                if (!SingletonBehaviour<IDBManager>.Instance.ProcessResultData(MstFlashSkillUnlockIDB, result_data, false))
                {
                    gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), eMode.GetMstFlashSkillUnlock);
                }
                else
                {
                    ResSuccess = true;
                }
                break;

            case EvviNix.Game.Const.eApiResultCode.DbReadFailed:
                gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), eMode.GetMstFlashSkillUnlock);
                break;

            case EvviNix.Game.Const.eApiResultCode.CommConnectionCanceledByUser:
                gameObject.SendMessage(eMessageHandler.IHasComCanceledByUser.ToString(), result_code);
                break;

            default:
                APIPacket.currentResultDump();
                gameObject.SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), result_code);
                break;
        }

        // Cleared after ResSuccess is set, so CoMain sees the final flag when the wait ends.
        ResWait = false;
    }


} // class TrainingList : ApiModule_CheckTimeSpan
