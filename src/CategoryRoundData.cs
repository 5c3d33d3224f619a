/*
 * Loads one category's round data as a two-step chain: a successful GetMstRound calls reqStart
 * with GetUserRound, and that step on success calls reqStart with MAX, which only sends
 * IRoundDataLoadingSucceeded. Both replies go through one shared delegate, which writes the data
 * into the table named by the virtual IDB properties, so subclasses swap the API and tables while
 * the flow stays the same. A failed write or DbReadFailed sends IHasNeedContinueCode with the step
 * that failed. Req_CategoryID must be set before the module starts, because both steps send it.
 */
using System.Collections;


/// <summary>
/// カテゴリのラウンド取得. Loads the round master of one category (a patch keyed by the category),
/// then the player's round records of that category. Subclasses name other APIs and tables for
/// their kind of mission.
/// </summary>
public class CategoryRoundData : ApiModuleBase
{
    public interface IMessageHandler : IMessageHandlerBase
    {
        void IRoundDataLoadingSucceeded();
        /// <summary>
        /// Gets the mode that failed, which is the step to start again from.
        /// </summary>
        void IHasNeedContinueCode(eMode current_mode);
    }

    private enum eMessageHandler
    {
        IRoundDataLoadingSucceeded,
        IHasNeedContinueCode,
        IHasComCanceledByUser,
        IHasFatalErrorCode
    };

    public enum eMode
    {
        Default,
        GetMstRound,
        GetUserRound,
        /// <summary>
        /// Sends no request; it is the last step, reached only after both requests succeed.
        /// </summary>
        MAX
    };

    public virtual EvviNix.Game.Const.eApiInfo MstRoundApiName
    {
        get
        {
            return EvviNix.Game.Const.eApiInfo.GetRoundDataList;
        }
    }
    public virtual GameSys.Data.IDB.eIDBD MstRoundIDB
    {
        get
        {
            return GameSys.Data.IDB.eIDBD.m_round;
        }
    }
    public virtual GameSys.Data.IDB.eIDBD UserRoundIDB
    {
        get
        {
            return GameSys.Data.IDB.eIDBD.round_stats;
        }
    }
    /// <summary>
    /// Sent as the uint "kind" parameter of the user round request; the subclass changes it for
    /// Compe rounds.
    /// </summary>
    public virtual EvviNix.Game.Const.eMissionKind MissionKind
    {
        get
        {
            return EvviNix.Game.Const.eMissionKind.Normal;
        }
    }

    /// <summary>
    /// カテゴリID.
    /// </summary>
    public string Req_CategoryID { get; set; }

    protected override IEnumerator CoMain()
    {
        switch ((eMode)Mode)
        {
            // Default falls through to GetMstRound, so a plain start begins with the master.
            case eMode.Default:
            case eMode.GetMstRound:
                ResWait = true;
                ResSuccess = false;
                APIPacket.ClearPacket();
                APIPacket.InitPacket();
                APIPacket.Delegate = _GetMstRound_DelegateWithData;

                // MstRoundIDB must name a BaseMasterData table, because the next line reads its
                // patch version for this category.
                GameSys.Data.IDB.BaseMasterData idbd_rnd = SingletonBehaviour<IDBManager>.Instance[MstRoundIDB] as GameSys.Data.IDB.BaseMasterData;
                APIPacket.SetParam("version", idbd_rnd.PatchDataVersion(Req_CategoryID));
                APIPacket.SetParam("category_id", Req_CategoryID);

                APIPacket.post<ServerAccess.Result>(MstRoundApiName, false, false, null);

                while (ResWait)
                {
                    yield return genDefaultApiResponceWaitObject();
                }

                // On failure the delegate has already sent its message, and no further step is
                // requested, so the chain stops here.
                if (ResSuccess)
                {
                    // Only requests the next step; this run then ends at the break.
                    reqStart((int)eMode.GetUserRound);
                }
                break;

            case eMode.GetUserRound:
                ResWait = true;
                ResSuccess = false;
                APIPacket.ClearPacket();
                APIPacket.InitPacket();
                APIPacket.Delegate = _GetUserRound_DelegateWithData;

                APIPacket.SetParam("category_id", Req_CategoryID);
                APIPacket.SetParam("kind", (uint)MissionKind);

                APIPacket.post<ServerAccess.Result>(EvviNix.Game.Const.eApiInfo.GetUserRoundData, false, false, null);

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
                gameObject.SendMessage(eMessageHandler.IRoundDataLoadingSucceeded.ToString());
                break;
        }
    }

    // ---- API別処理 ---- //

    private void _GetMstRound_DelegateWithData(EvviNix.Game.Const.eApiResultCode result_code, string result_data)
    {
        _GetRound_DelegateWithData(result_code, result_data, MstRoundIDB, eMode.GetMstRound);
    }

    private void _GetUserRound_DelegateWithData(EvviNix.Game.Const.eApiResultCode result_code, string result_data)
    {
        _GetRound_DelegateWithData(result_code, result_data, UserRoundIDB, eMode.GetUserRound);
    }

    /// <summary>
    /// Both replies hold one category only, so they are stored as patches. A failure to store is
    /// retried at the same mode.
    /// </summary>
    private void _GetRound_DelegateWithData(EvviNix.Game.Const.eApiResultCode result_code, string result_data, GameSys.Data.IDB.eIDBD idbd, eMode current_mode)
    {
        switch (result_code)
        {
            case EvviNix.Game.Const.eApiResultCode.Success:
                // When the store returns false, ResSuccess stays false, so CoMain does not move on
                // and the receiver gets the mode to retry.
                if (!SingletonBehaviour<IDBManager>.Instance.ProcessResultData(idbd, result_data, true))
                {
                    gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), current_mode);
                }
                else
                {
                    ResSuccess = true;
                }
                break;

            // A server read failure is treated as retryable at the same step, like a failed local
            // store.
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

        // Cleared after the switch for every code, so the wait in CoMain always ends.
        ResWait = false;
    }
}
