/*
 * Runs the server call that executes a list of scenarios, together with its request wrapper.
 * ExecuteScenario posts Req_ScenarioIds as strings, waits for its delegate, parses a Success body
 * into ExecuteScenarioResult and sends it with the succeeded message. cExecuteScenarioRequest
 * receives those messages: AttachComponent sets the ids on the attached module, a success is
 * passed to Succeeded with the result, and a continue code leads to Retry with the mode.
 * ScenarioQueueData is the element type of the returned scenario list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EvviNix.Game.Const;

/// <summary>
/// Plain data class that LitJson fills for each entry of scenario_id_list in the response.
/// </summary>
public class ScenarioQueueData
{
    public int scenarioId;
    public uint[] relatedSlotList;
    public bool contribByHelper;
    public string mainEffectID;
    public uint mainEffectRank;
};

public class ExecuteScenario : ApiModuleBase
{

    #region リクエスト/レスポンス パケット
    public enum eMode
    {
        ExecuteScenario = 0,
    }
    private enum eMessageHandler
    {
        IExecuteScenarioSucceeded = 0,
        IHasNeedContinueCode,
        IHasComCanceledByUser,
        IHasFatalErrorCode,
    }
    public interface IMessageHandler : IMessageHandlerBase
    {
        void IExecuteScenarioSucceeded(ExecuteScenarioResult resData);
        void IHasNeedContinueCode(eMode current_mode);
    }
    [System.Serializable]
    public class ExecuteScenarioResult
    {
        public ScenarioQueueData[] scenario_id_list;

        public cRewardDetail[] reward_info;

        /// <summary>
        /// Copies reward_info into a new list, so changes to the list do not touch the array. A
        /// null reward_info makes the List constructor throw ArgumentNullException.
        /// </summary>
        public System.Collections.Generic.List<cRewardDetail> GetRewardList()
        {
            return new List<cRewardDetail>(reward_info);
        }
    }
    public int[] Req_ScenarioIds { get; set; }
    public ExecuteScenarioResult Res_ExecuteScenario { get; set; }

    protected override IEnumerator CoMain()
    {
        switch ((eMode)Mode)
        {
            case eMode.ExecuteScenario:
                {
                    ResWait = true;
                    APIPacket.ClearPacket();
                    APIPacket.InitPacket();
                    APIPacket.Delegate = new PacketBase.DelegateMethod(_ExecuteScenario_DelegateWithData);

                    // A null or empty id array leaves scenario_id_list out of the request
                    // entirely. Otherwise {3, 17} is sent as {"3", "17"}.
                    if (Req_ScenarioIds != null && Req_ScenarioIds.Length > 0)
                    {
                        APIPacket.SetParamList("scenario_id_list", System.Array.ConvertAll<int, string>(Req_ScenarioIds,
                        (i) => { return i.ToString(); }));
                    }
                    APIPacket.post<ServerAccess.Result>(eApiInfo.ExecuteScenario, false, false);
                }
                while (ResWait) // API応答待ち.
                {
                    yield return genDefaultApiResponceWaitObject();
                }
                if (!ResSuccess)
                    yield break;
                break;
        }

        gameObject.SendMessage(eMessageHandler.IExecuteScenarioSucceeded.ToString(), Res_ExecuteScenario,
            SendMessageOptions.DontRequireReceiver);
    }

    private void _ExecuteScenario_DelegateWithData(eApiResultCode result_code, string result_data)
    {

        switch (result_code)
        {
            case eApiResultCode.DbReadFailed:
            case eApiResultCode.DbWriteFailed:
            case eApiResultCode.TsmTransactionResultUnknown:
                gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), (eMode)Mode,
                    SendMessageOptions.DontRequireReceiver);
                break;
            case eApiResultCode.Success:
                {
                    ExecuteScenarioResult resData = null;
                    try
                    {
                        resData = LitJson.JsonMapper.ToObject<ExecuteScenarioResult>(result_data);
                    }
                    catch (System.Exception e)
                    {
                        Debug.LogException(e);
                        Debug.LogError("Data parse error in ExecuteScenarioResult");
                    }

                    // A parse failure leaves resData null but still counts as success, so
                    // IExecuteScenarioSucceeded may receive null.
                    Res_ExecuteScenario = resData;
                    ResSuccess = true;
                }
                break;
            case eApiResultCode.CommConnectionCanceledByUser:
                gameObject.SendMessage(eMessageHandler.IHasComCanceledByUser.ToString(), result_code,
                    SendMessageOptions.DontRequireReceiver);
                break;
            default:
                APIPacket.currentResultDump();
                gameObject.SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), result_code,
                    SendMessageOptions.DontRequireReceiver);
                break;
        }
        // Cleared on every path so the wait loop in CoMain ends.
        ResWait = false;

    }
    #endregion
}

public class cExecuteScenarioRequest : cAPIModuleRequest<ExecuteScenario>, ApiModuleBase.IMessageHandlerBase, ExecuteScenario.IMessageHandler
{
    public cExecuteScenarioRequest()
    {
    }

    /// <summary>
    /// Must run before the module's coroutine posts, since CoMain reads Req_ScenarioIds when
    /// building the packet. The ids are kept only if the base call produced a module.
    /// </summary>
    public void AttachComponent(int[] ids)
    {
        base.AttachComponent();

        if (mLoadModule != null)
        {
            mLoadModule.Req_ScenarioIds = ids;
        }
    }

    public void IExecuteScenarioSucceeded(ExecuteScenario.ExecuteScenarioResult resData)
    {
        Debug.Log("********************** EXECUTE SCENARIO SUCCEEDED ************************");
        // Passes the parsed result, possibly null, on to Succeeded.
        Succeeded(resData);
    }

    public void IHasNeedContinueCode(ExecuteScenario.eMode current_mode)
    {
        Debug.Log("********************** NEED CONTINUE ************************");
        // The mode is cast to int for Retry. The only eMode member has the value 0.
        Retry((int)current_mode);
    }

    protected override eApiInfo GetAPIInfo()
    {
        return eApiInfo.ExecuteScenario;
    }
}
