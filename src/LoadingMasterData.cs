/*
 * Fetches the game's master data tables from the server one table at a time, feeding each response
 * into the IDBManager singleton and reporting progress and errors to other components through
 * Unity SendMessage. CoMain sends one request for the table chosen by the inherited Mode, then
 * waits until the matching result delegate clears ResWait. If that delegate set ResSuccess, CoMain
 * calls reqStart with the next eMode value, so a run walks doll, parts, skill, merchandise,
 * episode, conditional and date tables in that order. Only the date step falls through to the
 * final success message, so IMasterDataLoadingSucceeded marks the end of the whole chain.
 */
using System.Collections.Generic;
using UnityEngine;
using EvviNix;
using EvviNix.Game;
using GameSys.Data;
using IDB = GameSys.Data.IDB;


/// <summary>
/// マスターデータロード用
/// </summary>
public class LoadingMasterData : ApiModuleBase
{

    /// <summary>
    /// メッセージハンドラ
    /// </summary>
    public interface IMessageHandler : ApiModuleBase.IMessageHandlerBase
    {
        /// <summary>
        /// Called by name through SendMessage once the last table in the chain has been stored; no
        /// argument is passed.
        /// </summary>
        void IMasterDataLoadingSucceeded();
        /// <summary>
        /// Called by name after each table is stored, with the eMode of the step that just
        /// finished, so a receiver can advance a progress display.
        /// </summary>
        void IProgressUpdateNortify(eMode completed_mode);
    }

    // メッセージハンドラ
    private enum eMessageHandler
    {
        /// <summary>
        /// The member names in this enum are turned into strings with ToString() and passed to
        /// SendMessage, so each must match a method name on a component of the same GameObject
        /// exactly; renaming one silently changes which method is reached.
        /// </summary>
        IMasterDataLoadingSucceeded,	// マスターデータのロードに成功
        IProgressUpdateNortify,         // ロードした進度を通知

        /// <summary>
        /// Sent with the eApiResultCode when the result code is CommConnectionCanceledByUser.
        /// </summary>
        IHasComCanceledByUser,      // 通信エラー
        /// <summary>
        /// Sent with the failing eMode when the server answers DbReadFailed or when IDBManager
        /// rejects a successful response, letting the receiver know which step to resume.
        /// </summary>
        IHasNeedContinueCode,   //*通信復帰エラー
        /// <summary>
        /// Sent with the eApiResultCode for any other result code, after the packet result has been
        /// dumped.
        /// </summary>
        IHasFatalErrorCode,     //*致命的なエラー
    }

    //-------------------------
    // データ
    public enum eMode
    {
        /// <summary>
        /// Default (0) is handled the same as GetDollDataList, so a module started without a mode
        /// begins the chain at the first table.
        /// </summary>
        Default,
        GetDollDataList,
        GetPartsDataList,
        GetSkillDataList,
        GetMerchandiseItemList,
        GetEpisodeDataList,
        GetConditionalDataList,
        GetDateDataList,

        /// <summary>
        /// MAX has no case in CoMain, so with Mode at MAX no request is sent and the switch falls
        /// straight through to the success message.
        /// </summary>
        MAX,
    }

    // ------------------------
    // モード開始
    private void Start()
    {
        // The string form of StartCoroutine is used, which also lets the coroutine be stopped by
        // name with StopCoroutine("CoMain").
        StartCoroutine("CoMain");
    }

    // ------------------------
    // コルーチンタスク
    protected override System.Collections.IEnumerator CoMain()
    {
        // Mode values map to eMode as Default=0, GetDollDataList=1 through GetDateDataList=7; the
        // integers passed to reqStart below rely on this order, so inserting or reordering members
        // would make each step request the wrong next table.
        switch ((eMode)Mode)
        {
            //-------------------------
            case eMode.Default:
            // Each case below follows the same pattern: reset the flags, prepare the packet,
            // attach the delegate that will handle this table, post, wait for the delegate, then
            // chain to the next mode on success.
            case eMode.GetDollDataList:
                {
                    // 実行中
                    ResWait = true;
                    // ResSuccess is cleared before the request so a value left over from an
                    // earlier step cannot make this step look successful; only the delegate's
                    // success path sets it back to true.
                    ResSuccess = false;

                    // The packet is cleared and re-initialised before each request so parameters
                    // and the delegate from the previous table are not carried into this one.
                    APIPacket.ClearPacket();
                    APIPacket.InitPacket();

                    // パケット結果処理デリゲートの設定
                    APIPacket.Delegate = new PacketBase.DelegateMethod(_GetDollDataList_DelegateWithData);

                    // パケット送信
                    IDB.Impl.MstDollList m_doll_list = SingletonBehaviour<IDBManager>.Instance[IDB.eIDBD.m_doll] as IDB.Impl.MstDollList;
                    // The locally held version of the doll table is sent as "version", read from
                    // the IDBManager entry cast to MstDollList.
                    APIPacket.SetParam("version", m_doll_list.DataVersion);
                    // post is asynchronous from the coroutine's point of view; the result arrives
                    // later through _GetDollDataList_DelegateWithData, which is what ends the wait
                    // loop.
                    APIPacket.post<ServerAccess.Result>(EvviNix.Game.Const.eApiInfo.GetDollDataList);

                    // 待機
                    while (ResWait)
                    {
                        // The loop can only end when the delegate sets ResWait to false; if no
                        // delegate call ever arrives the coroutine keeps yielding here.
                        yield return ApiModuleBase.genDefaultApiResponceWaitObject();
                    }

                    // On failure the step ends with yield break and reqStart is not called, so the
                    // chain stops and only the error message sent by the delegate reports what
                    // happened.
                    if (ResSuccess)
                    {
                        // 2 is GetPartsDataList, the next table in the chain.
                        reqStart(2);
                    }
                }
                yield break;

            //-------------------------
            case eMode.GetPartsDataList:
                {
                    // 実行中
                    ResWait = true;
                    ResSuccess = false;

                    APIPacket.ClearPacket();
                    APIPacket.InitPacket();

                    // パケット結果処理デリゲートの設定
                    APIPacket.Delegate = new PacketBase.DelegateMethod(_GetPartsDataList_DelegateWithData);

                    // パケット送信
                    IDB.Impl.MstPartsList m_parts_list = SingletonBehaviour<IDBManager>.Instance[IDB.eIDBD.m_parts] as IDB.Impl.MstPartsList;
                    // Same as the doll step, but the version comes from the parts table and the
                    // result is routed to _GetPartsDataList_DelegateWithData.
                    APIPacket.SetParam("version", m_parts_list.DataVersion);
                    APIPacket.post<ServerAccess.Result>(EvviNix.Game.Const.eApiInfo.GetPartsDataList);

                    // 待機
                    while (ResWait)
                    {
                        yield return ApiModuleBase.genDefaultApiResponceWaitObject();
                    }

                    if (ResSuccess)
                    {
                        // 3 is GetSkillDataList.
                        reqStart(3);
                    }
                }
                yield break;
            //-------------------------
            case eMode.GetSkillDataList:
                {
                    // 実行中
                    ResWait = true;
                    ResSuccess = false;

                    APIPacket.ClearPacket();
                    APIPacket.InitPacket();

                    // パケット結果処理デリゲートの設定
                    APIPacket.Delegate = new PacketBase.DelegateMethod(_GetSkillDataList_DelegateWithData);

                    // パケット送信
                    IDB.Impl.MstSkillList m_skill_list = SingletonBehaviour<IDBManager>.Instance[IDB.eIDBD.m_skill] as IDB.Impl.MstSkillList;
                    APIPacket.SetParam("version", m_skill_list.DataVersion);
                    APIPacket.post<ServerAccess.Result>(EvviNix.Game.Const.eApiInfo.GetSkillDataList);

                    // 待機
                    while (ResWait)
                    {
                        yield return ApiModuleBase.genDefaultApiResponceWaitObject();
                    }

                    if (ResSuccess)
                    {
                        // 4 is GetMerchandiseItemList.
                        reqStart(4);
                    }
                }
                yield break;

            //-------------------------
            case eMode.GetMerchandiseItemList:
                {
                    // 実行中
                    ResWait = true;
                    ResSuccess = false;

                    APIPacket.ClearPacket();
                    APIPacket.InitPacket();

                    // パケット結果処理デリゲートの設定
                    APIPacket.Delegate = new PacketBase.DelegateMethod(_GetMerchandiseItemList_DelegateWithData);

                    // パケット送信
                    IDB.Impl.MstMerchandiseItemList m_merchandise_item_list = SingletonBehaviour<IDBManager>.Instance[IDB.eIDBD.m_merchandise_item] as IDB.Impl.MstMerchandiseItemList;
                    // This request is posted without a "version" parameter, unlike the other
                    // steps; the result goes to _GetMerchandiseItemList_DelegateWithData.
                    APIPacket.post<ServerAccess.Result>(EvviNix.Game.Const.eApiInfo.GetMerchandiseItem);

                    // 待機
                    while (ResWait)
                    {
                        yield return ApiModuleBase.genDefaultApiResponceWaitObject();
                    }

                    if (ResSuccess)
                    {
                        // 5 is GetEpisodeDataList.
                        reqStart(5);
                    }
                }
                yield break;
            //-------------------------
            case eMode.GetEpisodeDataList:
                {
                    // 実行中
                    ResWait = true;
                    ResSuccess = false;

                    APIPacket.ClearPacket();
                    APIPacket.InitPacket();

                    // パケット結果処理デリゲートの設定
                    APIPacket.Delegate = new PacketBase.DelegateMethod(_GetEpisodeDataList_DelegateWithData);

                    // パケット送信
                    IDB.Impl.MstEpisodeScenarioDataList m_episode_list = SingletonBehaviour<IDBManager>.Instance[IDB.eIDBD.m_episode_scenario_data] as IDB.Impl.MstEpisodeScenarioDataList;
                    APIPacket.SetParam("version", m_episode_list.DataVersion);
                    APIPacket.post<ServerAccess.Result>(EvviNix.Game.Const.eApiInfo.GetEpisodeScenarioDataList);

                    // 待機
                    while (ResWait)
                    {
                        yield return ApiModuleBase.genDefaultApiResponceWaitObject();
                    }

                    if (ResSuccess)
                    {
                        // 6 is GetConditionalDataList.
                        reqStart(6);
                    }
                }
                yield break;
            //-------------------------
            case eMode.GetConditionalDataList:
                {
                    // 実行中
                    ResWait = true;
                    ResSuccess = false;

                    APIPacket.ClearPacket();
                    APIPacket.InitPacket();

                    // パケット結果処理デリゲートの設定
                    APIPacket.Delegate = new PacketBase.DelegateMethod(_GetConditionalDataList_DelegateWithData);

                    // パケット送信
                    IDB.Impl.MstConditionalScenarioDataList m_conditional_list = SingletonBehaviour<IDBManager>.Instance[IDB.eIDBD.m_conditional_scenario_data] as IDB.Impl.MstConditionalScenarioDataList;
                    APIPacket.SetParam("version", m_conditional_list.DataVersion);
                    APIPacket.post<ServerAccess.Result>(EvviNix.Game.Const.eApiInfo.GetConditionalScequenceDataList);

                    // 待機
                    while (ResWait)
                    {
                        yield return ApiModuleBase.genDefaultApiResponceWaitObject();
                    }

                    if (ResSuccess)
                    {
                        // 7 is GetDateDataList, the last step.
                        reqStart(7);
                    }
                }
                yield break;
            //-------------------------
            case eMode.GetDateDataList:
                {
                    // 実行中
                    ResWait = true;
                    ResSuccess = false;

                    APIPacket.ClearPacket();
                    APIPacket.InitPacket();

                    // パケット結果処理デリゲートの設定
                    APIPacket.Delegate = new PacketBase.DelegateMethod(_GetDateDataList_DelegateWithData);

                    // パケット送信
                    IDB.Impl.MstDateScenarioDataList m_date_list = SingletonBehaviour<IDBManager>.Instance[IDB.eIDBD.m_date_scenario_data] as IDB.Impl.MstDateScenarioDataList;
                    // Last request in the chain; its version comes from the date scenario table.
                    APIPacket.SetParam("version", m_date_list.DataVersion);
                    APIPacket.post<ServerAccess.Result>(EvviNix.Game.Const.eApiInfo.GetDateScenarioDataList);

                    // 待機
                    while (ResWait)
                    {
                        yield return ApiModuleBase.genDefaultApiResponceWaitObject();
                    }

                    // The date step inverts the pattern: instead of chaining it returns early on
                    // failure, so the success message after the switch is only reached when this
                    // last table was stored.
                    if (!ResSuccess)
                    {
                        // 失敗
                        yield break;
                    }
                }
                // break rather than yield break leaves the switch and reaches the
                // IMasterDataLoadingSucceeded SendMessage below; every other case ends with yield
                // break and never gets there.
                break;
        }

        //-------------------------

        // Success!
        gameObject.SendMessage(eMessageHandler.IMasterDataLoadingSucceeded.ToString());
    }

    /// <summary>
    /// マスターデータベース情報取得
    /// </summary>
    private void _GetDollDataList_DelegateWithData(EvviNix.Game.Const.eApiResultCode result_code, string result_data)
    {
        // Every branch of this switch falls through to ResWait = false at the end, which is what
        // releases the wait loop in CoMain; ResSuccess is set only on the path where the data was
        // stored.
        switch (result_code)
        {
            case EvviNix.Game.Const.eApiResultCode.Success:
                // A Success code alone is not enough: the response text is handed to IDBManager
                // for the doll table, and a false return is treated like a server read failure.
                if (SingletonBehaviour<IDBManager>.Instance.ProcessResultData(IDB.eIDBD.m_doll, result_data, false) == false)
                {
                    // The mode, not the result code, is passed so the receiver knows which table
                    // failed; ResSuccess stays false, so CoMain stops after this step.
                    gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), eMode.GetDollDataList);
                }
                else
                {
                    // Progress is reported before ResSuccess is set, so a receiver sees the step
                    // as finished slightly before CoMain resumes and calls reqStart.
                    gameObject.SendMessage(eMessageHandler.IProgressUpdateNortify.ToString(), eMode.GetDollDataList);
                    ResSuccess = true;
                }
                break;
            // DbReadFailed is reported with the same message and argument as a rejected response,
            // so the receiver cannot tell the two apart.
            case EvviNix.Game.Const.eApiResultCode.DbReadFailed:
                gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), eMode.GetDollDataList);
                break;

            // Every remaining code, including network failures and unknown values, ends up here.
            default:
                // 通信中断
                if (result_code == EvviNix.Game.Const.eApiResultCode.CommConnectionCanceledByUser)
                {
                    // A user cancel is reported without dumping the packet result, unlike the
                    // fatal branch below.
                    gameObject.SendMessage(eMessageHandler.IHasComCanceledByUser.ToString(), result_code);
                }
                else
                {
                    // The current packet result is dumped before the fatal message, so it is
                    // recorded even if the receiver tears the module down.
                    APIPacket.currentResultDump();
                    gameObject.SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), result_code);
                }
                break;
        }

        // 実行完了
        ResWait = false;
    }

    /// <summary>
    /// マスターデータベース情報取得
    /// </summary>
    private void _GetPartsDataList_DelegateWithData(EvviNix.Game.Const.eApiResultCode result_code, string result_data)
    {
        switch (result_code)
        {
            case EvviNix.Game.Const.eApiResultCode.Success:
                // Same handling as the doll delegate, applied to the parts table;
                // eMode.GetPartsDataList is the argument for both progress and error messages.
                if (SingletonBehaviour<IDBManager>.Instance.ProcessResultData(IDB.eIDBD.m_parts, result_data, false) == false)
                {
                    gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), eMode.GetPartsDataList);
                }
                else
                {
                    gameObject.SendMessage(eMessageHandler.IProgressUpdateNortify.ToString(), eMode.GetPartsDataList);
                    ResSuccess = true;
                }
                break;
            case EvviNix.Game.Const.eApiResultCode.DbReadFailed:
                gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), eMode.GetPartsDataList);
                break;

            default:
                // 通信中断
                if (result_code == EvviNix.Game.Const.eApiResultCode.CommConnectionCanceledByUser)
                {
                    gameObject.SendMessage(eMessageHandler.IHasComCanceledByUser.ToString(), result_code);
                }
                else
                {
                    APIPacket.currentResultDump();
                    gameObject.SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), result_code);
                }
                break;
        }

        // 実行完了
        ResWait = false;
    }

    /// <summary>
    /// マスターデータベース情報取得
    /// </summary>
    private void _GetSkillDataList_DelegateWithData(EvviNix.Game.Const.eApiResultCode result_code, string result_data)
    {
        switch (result_code)
        {
            case EvviNix.Game.Const.eApiResultCode.Success:
                // Same handling applied to the skill table.
                if (SingletonBehaviour<IDBManager>.Instance.ProcessResultData(IDB.eIDBD.m_skill, result_data, false) == false)
                {
                    gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), eMode.GetSkillDataList);
                }
                else
                {
                    gameObject.SendMessage(eMessageHandler.IProgressUpdateNortify.ToString(), eMode.GetSkillDataList);
                    ResSuccess = true;
                }
                break;
            case EvviNix.Game.Const.eApiResultCode.DbReadFailed:
                gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), eMode.GetSkillDataList);
                break;

            default:
                // 通信中断
                if (result_code == EvviNix.Game.Const.eApiResultCode.CommConnectionCanceledByUser)
                {
                    gameObject.SendMessage(eMessageHandler.IHasComCanceledByUser.ToString(), result_code);
                }
                else
                {
                    APIPacket.currentResultDump();
                    gameObject.SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), result_code);
                }
                break;
        }

        // 実行完了
        ResWait = false;
    }


    /// <summary>
    /// マスターデータベース情報取得
    /// </summary>
    private void _GetMerchandiseItemList_DelegateWithData(EvviNix.Game.Const.eApiResultCode result_code, string result_data)
    {
        switch (result_code)
        {
            case EvviNix.Game.Const.eApiResultCode.Success:

                // The full response text is written to the Unity log before it is processed, so
                // large payloads appear in the console on every run of this step.
                Debug.Log("_GetMerchandiseItemList_DelegateWithData " + result_data);
                // Same handling applied to the merchandise item table.
                if (SingletonBehaviour<IDBManager>.Instance.ProcessResultData(IDB.eIDBD.m_merchandise_item, result_data, false) == false)
                {
                    gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), eMode.GetMerchandiseItemList);
                }
                else
                {
                    gameObject.SendMessage(eMessageHandler.IProgressUpdateNortify.ToString(), eMode.GetMerchandiseItemList);
                    ResSuccess = true;
                }
                break;
            case EvviNix.Game.Const.eApiResultCode.DbReadFailed:
                gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), eMode.GetMerchandiseItemList);
                break;

            default:
                // 通信中断
                if (result_code == EvviNix.Game.Const.eApiResultCode.CommConnectionCanceledByUser)
                {
                    gameObject.SendMessage(eMessageHandler.IHasComCanceledByUser.ToString(), result_code);
                }
                else
                {
                    APIPacket.currentResultDump();
                    gameObject.SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), result_code);
                }
                break;
        }

        // 実行完了
        ResWait = false;
    }
    /// <summary>
    /// マスターデータベース情報取得
    /// </summary>
    private void _GetEpisodeDataList_DelegateWithData(EvviNix.Game.Const.eApiResultCode result_code, string result_data)
    {
        switch (result_code)
        {
            case EvviNix.Game.Const.eApiResultCode.Success:
                // Same handling applied to the episode scenario table.
                if (SingletonBehaviour<IDBManager>.Instance.ProcessResultData(IDB.eIDBD.m_episode_scenario_data, result_data, false) == false)
                {
                    gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), eMode.GetEpisodeDataList);
                }
                else
                {
                    gameObject.SendMessage(eMessageHandler.IProgressUpdateNortify.ToString(), eMode.GetEpisodeDataList);
                    ResSuccess = true;
                }
                break;
            case EvviNix.Game.Const.eApiResultCode.DbReadFailed:
                gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), eMode.GetEpisodeDataList);
                break;

            default:
                // 通信中断
                if (result_code == EvviNix.Game.Const.eApiResultCode.CommConnectionCanceledByUser)
                {
                    gameObject.SendMessage(eMessageHandler.IHasComCanceledByUser.ToString(), result_code);
                }
                else
                {
                    APIPacket.currentResultDump();
                    gameObject.SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), result_code);
                }
                break;
        }

        // 実行完了
        ResWait = false;
    }
    /// <summary>
    /// マスターデータベース情報取得
    /// </summary>
    private void _GetConditionalDataList_DelegateWithData(EvviNix.Game.Const.eApiResultCode result_code, string result_data)
    {
        switch (result_code)
        {
            case EvviNix.Game.Const.eApiResultCode.Success:
                // Same handling applied to the conditional scenario table.
                if (SingletonBehaviour<IDBManager>.Instance.ProcessResultData(IDB.eIDBD.m_conditional_scenario_data, result_data, false) == false)
                {
                    gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), eMode.GetConditionalDataList);
                }
                else
                {
                    gameObject.SendMessage(eMessageHandler.IProgressUpdateNortify.ToString(), eMode.GetConditionalDataList);
                    ResSuccess = true;
                }
                break;
            case EvviNix.Game.Const.eApiResultCode.DbReadFailed:
                gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), eMode.GetConditionalDataList);
                break;

            default:
                // 通信中断
                if (result_code == EvviNix.Game.Const.eApiResultCode.CommConnectionCanceledByUser)
                {
                    gameObject.SendMessage(eMessageHandler.IHasComCanceledByUser.ToString(), result_code);
                }
                else
                {
                    APIPacket.currentResultDump();
                    gameObject.SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), result_code);
                }
                break;
        }

        // 実行完了
        ResWait = false;
    }

    /// <summary>
    /// マスターデータベース情報取得
    /// </summary>
    private void _GetDateDataList_DelegateWithData(EvviNix.Game.Const.eApiResultCode result_code, string result_data)
    {
        switch (result_code)
        {
            case EvviNix.Game.Const.eApiResultCode.Success:
                // Same handling applied to the date scenario table; when this succeeds CoMain
                // falls through to IMasterDataLoadingSucceeded.
                if (SingletonBehaviour<IDBManager>.Instance.ProcessResultData(IDB.eIDBD.m_date_scenario_data, result_data, false) == false)
                {
                    gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), eMode.GetDateDataList);
                }
                else
                {
                    gameObject.SendMessage(eMessageHandler.IProgressUpdateNortify.ToString(), eMode.GetDateDataList);
                    ResSuccess = true;
                }
                break;
            // A read failure here still stops the chain at its final step, so
            // IMasterDataLoadingSucceeded is not sent even though all earlier tables were stored.
            case EvviNix.Game.Const.eApiResultCode.DbReadFailed:
                gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), eMode.GetDateDataList);
                break;

            default:
                // 通信中断
                if (result_code == EvviNix.Game.Const.eApiResultCode.CommConnectionCanceledByUser)
                {
                    gameObject.SendMessage(eMessageHandler.IHasComCanceledByUser.ToString(), result_code);
                }
                else
                {
                    APIPacket.currentResultDump();
                    // After this message ResWait is still cleared below, so CoMain resumes, sees
                    // ResSuccess false and exits without sending the success message.
                    gameObject.SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), result_code);
                }
                break;
        }

        // 実行完了
        ResWait = false;
    }
}
