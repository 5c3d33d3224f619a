/*
 * Loads two master tables in turn. The coroutine posts the category request with that table's
 * stored version, and after it succeeds, reqStart moves to GetMstMission and then to MAX, which
 * sends IMissionDataLoadingSucceeded. Both completion callbacks funnel into
 * _GetMst_DelegateWithData, which stores the reply through IDBManager. That method sets ResSuccess
 * only when storing worked and always clears ResWait to release the wait loop.
 */
using System.Collections;


/// <summary>
/// ミッションの取得. Loads the mission category master, then the mission master. Subclasses name
/// other APIs and tables for their kind of mission.
/// </summary>
public class MissionList : ApiModuleBase
{
    public interface IMessageHandler : IMessageHandlerBase
    {
        void IMissionDataLoadingSucceeded();
        void IHasNeedContinueCode(eMode current_mode);
    }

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
        GetMstCategory,
        GetMstMission,
        MAX
    };

    /// <summary>
    /// The first step uses the category API and table, and the second uses the mission pair, so an
    /// override must keep each API matched with the table that stores its reply.
    /// </summary>
    public virtual EvviNix.Game.Const.eApiInfo CategoryApiName
    {
        get
        {
            return EvviNix.Game.Const.eApiInfo.GetMissionCategoryDataList;
        }
    }
    public virtual EvviNix.Game.Const.eApiInfo MissionApiName
    {
        get
        {
            return EvviNix.Game.Const.eApiInfo.GetMissionDataList;
        }
    }

    public virtual GameSys.Data.IDB.eIDBD MstCategoryIDB
    {
        get
        {
            return GameSys.Data.IDB.eIDBD.m_mission_category;
        }
    }
    public virtual GameSys.Data.IDB.eIDBD MstMissionIDB
    {
        get
        {
            return GameSys.Data.IDB.eIDBD.m_mission;
        }
    }

    protected override IEnumerator CoMain()
    {
        switch ((eMode)Mode)
        {
            // Default falls through to the category step, so starting without a mode runs the
            // whole chain.
            case eMode.Default:
            case eMode.GetMstCategory:
                ResWait = true;
                ResSuccess = false;
                APIPacket.ClearPacket();
                APIPacket.InitPacket();
                APIPacket.Delegate = _GetMstCategory_DelegateWithData;

                // The slot for MstCategoryIDB must hold a BaseMasterData, otherwise the as-cast
                // yields null and reading DataVersion throws.
                GameSys.Data.IDB.BaseMasterData idbd_ctg = SingletonBehaviour<IDBManager>.Instance[MstCategoryIDB] as GameSys.Data.IDB.BaseMasterData;
                APIPacket.SetParam("version", idbd_ctg.DataVersion);

                APIPacket.post<ServerAccess.Result>(CategoryApiName, false, false, null);

                while (ResWait)
                {
                    yield return genDefaultApiResponceWaitObject();
                }

                // Only a stored reply advances. On any failure the coroutine ends here, and the
                // message sent by the callback decides what follows.
                if (ResSuccess)
                {
                    reqStart((int)eMode.GetMstMission);
                }
                break;

            case eMode.GetMstMission:
                ResWait = true;
                ResSuccess = false;
                APIPacket.ClearPacket();
                APIPacket.InitPacket();
                APIPacket.Delegate = _GetMstMission_DelegateWithData;

                GameSys.Data.IDB.BaseMasterData idbd_mis = SingletonBehaviour<IDBManager>.Instance[MstMissionIDB] as GameSys.Data.IDB.BaseMasterData;
                APIPacket.SetParam("version", idbd_mis.DataVersion);

                APIPacket.post<ServerAccess.Result>(MissionApiName, false, false, null);

                while (ResWait)
                {
                    yield return genDefaultApiResponceWaitObject();
                }

                if (ResSuccess)
                {
                    // MAX serves as the finished state, and its case only sends the success
                    // message.
                    reqStart((int)eMode.MAX);
                }
                break;

            case eMode.MAX:
                gameObject.SendMessage(eMessageHandler.IMissionDataLoadingSucceeded.ToString());
                break;
        }
    }

    // ---- API別処理 ---- //

    private void _GetMstCategory_DelegateWithData(EvviNix.Game.Const.eApiResultCode result_code, string result_data)
    {
        // Each wrapper passes its own table and mode, so a continue request names the step that
        // failed.
        _GetMst_DelegateWithData(result_code, result_data, MstCategoryIDB, eMode.GetMstCategory);
    }

    private void _GetMstMission_DelegateWithData(EvviNix.Game.Const.eApiResultCode result_code, string result_data)
    {
        _GetMst_DelegateWithData(result_code, result_data, MstMissionIDB, eMode.GetMstMission);
    }

    /// <summary>
    /// Stores a master table; a failure to store it is retried at the same mode.
    /// </summary>
    private void _GetMst_DelegateWithData(EvviNix.Game.Const.eApiResultCode result_code, string result_data, GameSys.Data.IDB.eIDBD idbd, eMode current_mode)
    {
        switch (result_code)
        {
            case EvviNix.Game.Const.eApiResultCode.Success:
                if (!SingletonBehaviour<IDBManager>.Instance.ProcessResultData(idbd, result_data, false))
                {
                    // A reply that arrives but can't be stored is handled like a database read
                    // failure. For example, GetMstMission is resumed without rerunning the
                    // category step.
                    gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), current_mode);
                }
                else
                {
                    ResSuccess = true;
                }
                break;

            // DbWriteFailed is not listed here, so it falls to the default case and is reported as
            // fatal.
            case EvviNix.Game.Const.eApiResultCode.DbReadFailed:
                gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), current_mode);
                break;

            case EvviNix.Game.Const.eApiResultCode.CommConnectionCanceledByUser:
                gameObject.SendMessage(eMessageHandler.IHasComCanceledByUser.ToString(), result_code);
                break;

            default:
                APIPacket.currentResultDump();
                gameObject.SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), result_code);
                break;
        }

        // This is cleared after every branch, so the CoMain wait loop ends and ResSuccess decides
        // whether the next step starts.
        ResWait = false;
    }
}
