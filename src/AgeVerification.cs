/*
 * Fetches the purchase total and the purchase-limit master data from the server and reports both
 * to one listener. A request starts in Default mode and posts the price query. On success it
 * restarts itself in GetPurchaseLimitList mode, so one RequestStart can produce two
 * IConnectSuccess calls. CoMain and the two response delegates share ResWait, ResSuccess and
 * mRetry: the coroutine waits while ResWait is true, each delegate clears it as its last step, and
 * failures that can be retried bump mRetry and restart the current mode. The limit list is
 * refetched only when forced or when the keep-up check has lapsed; otherwise the stored master
 * data is handed over.
 */
using System.Collections;
using UnityEngine;
using System;
using EvviNix.Game.Const;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;

public class AgeVerification : ApiModule_CheckTimeSpan
{
    /// <summary> 処理モード. </summary>
    public enum eMode
    {
        /// <summary> 情報取得. </summary>
        Default = 0,

        /// <summary>
        /// Posts the same price request as Default. The price delegate reports under this mode
        /// whichever of the two started it.
        /// </summary>
        GetPurchaseTotalPayed = 1,

        /// <summary>
        /// Fetches the limit list, or reuses the stored copy while IsKeepUp() holds.
        /// </summary>
        GetPurchaseLimitList = 2,
    }

    /// <summary>
    /// Callback target set by SetListener, and every call to it below is skipped when it is null.
    /// For GetPurchaseTotalPayed the result is a ResultPurchasePayed, which is null when its JSON
    /// failed to parse. For GetPurchaseLimitList it is the MstPurchaseLimitList held by IDBManager.
    /// </summary>
    public interface IMessageHandler
    {
        void IConnectSuccess(eMode mode, object result);
        void IConnectFailed(eMode mode, eMessageHandler message, string errorcode);
    }

    /// <summary>
    /// Reason passed to IConnectFailed: ITimeout once retries are used up, ICancel when the user
    /// cancelled the connection, and IFailed for any other non-success code.
    /// </summary>
    public enum eMessageHandler
    {
        ISuccess = 0,
        IFailed,
        ITimeout,
        ICancel,
    }

    /// <summary>
    /// Filled by LitJson from the GetPurchasePrice response, so field names must match the JSON
    /// keys.
    /// </summary>
    [System.Serializable]
    public class ResultPurchasePayed
    {
        /// <summary> 年 </summary>
        public string year;

        /// <summary> 月 </summary>
        public string month;

        /// <summary> 購入金額合計 </summary>
        public uint purchasePrice;
    }
    IMessageHandler mListener;

    /// <summary>
    /// Counts failures since the last RequestStart or RequestRetry, which both reset it to zero.
    /// The restarts issued from the delegates keep the count, so the limit covers a whole attempt
    /// across those restarts.
    /// </summary>
    int mRetry;

    int RetryCount
    {
        get
        {
            // Read from config on each access. With a value of 3, the first two failures raise
            // mRetry to 1 and 2, both below 3, so the mode restarts each time. The third failure
            // reaches 3 and is reported as ITimeout. A value of 0 or 1 reports the first failure
            // at once.
            return SingletonBehaviour<ConfigSelector>.Instance.Comm.InternalFailedRetryCount;
        }
    }

    protected override double CheckSpanSec
    {
        get
        {
            // In limit-list mode CoMain skips the server call while IsKeepUp() holds, unless
            // Req_ForceGet is set.
            return 300;     // 5分
        }
    }

    /// <summary>
    /// When true, the limit list is requested even if the stored copy is still current. This class
    /// does not clear it after use.
    /// </summary>
    public bool Req_ForceGet { get; set; }

    protected override IEnumerator CoMain()
    {
        switch (Mode)
        {
            case (int)eMode.Default:
            case (int)eMode.GetPurchaseTotalPayed:
                {
                    // ResSuccess is reset before each post so a true left from an earlier pass
                    // cannot trigger the chain to the limit list.
                    ResWait = true;
                    ResSuccess = false;
                    // Clear then init so parameters from a previous mode's request are not carried
                    // into this post.
                    APIPacket.ClearPacket();
                    APIPacket.InitPacket();
                    APIPacket.Delegate = _GetPurchasePrice_DelegateWithData;
                    APIPacket.post<ServerAccess.Result>(eApiInfo.GetPurchasePrice, false, false, null);

                    while (ResWait) yield return genDefaultApiResponceWaitObject();
                    // Only a successful price response moves on, and the follow-up runs as a new
                    // reqStart in limit-list mode.
                    if (ResSuccess)
                    {
                        reqStart((int)eMode.GetPurchaseLimitList);
                    }
                }
                break;
            case (int)eMode.GetPurchaseLimitList:
                if (Req_ForceGet || !IsKeepUp())
                {
                    ResWait = true;
                    ResSuccess = false;
                    APIPacket.ClearPacket();
                    APIPacket.InitPacket();
                    APIPacket.Delegate = _GetPurchaseLimitList_DelegateWithData;

                    // The stored entry's DataVersion is sent as the version parameter. The cast
                    // expects the IDB entry for this tag to be a BaseMasterData.
                    var idbd_pl = SingletonBehaviour<IDBManager>.Instance[MstPurchaseLimitList.ADBDataTag] as BaseMasterData;
                    APIPacket.SetParam("version", idbd_pl.DataVersion);

                    APIPacket.post<ServerAccess.Result>(eApiInfo.GetPurchaseLimitList, false, false, null);

                    while (ResWait) yield return genDefaultApiResponceWaitObject();
                    if (ResSuccess)
                    {
                        // Only a successful fetch refreshes the keep-up key, so after a failure
                        // IsKeepUp() stays as it was.
                        UpdateKeepUpKey();
                    }
                }
                else
                {
                    // Cached path: no request is made and the listener gets the stored data
                    // straight away. ResWait and ResSuccess are left untouched.
                    if (mListener != null)
                    {
                        var res_data = SingletonBehaviour<IDBManager>.Instance[MstPurchaseLimitList.ADBDataTag] as MstPurchaseLimitList;
                        mListener.IConnectSuccess(eMode.GetPurchaseLimitList, res_data);
                    }
                }
                break;
        }

    }

    void _GetPurchasePrice_DelegateWithData(eApiResultCode result_code, string result_data)
    {
        // Computed only for non-success codes; on Success it stays null.
        var errorCode = result_code != eApiResultCode.Success ? ApiCodeUtility.GetErrorCode(eApiInfo.GetPurchasePrice, result_code) : null;
        switch (result_code)
        {
            case eApiResultCode.Success:
                if (mListener != null)
                {
                    ResultPurchasePayed rpp = null;
                    try
                    {
                        // On a parse failure rpp stays null and the exception is only logged. The
                        // listener still gets IConnectSuccess with null, and ResSuccess still
                        // becomes true, so the chain to the limit list goes on.
                        rpp = LitJson.JsonMapper.ToObject<ResultPurchasePayed>(result_data);
                    }
                    catch (Exception exception)
                    {
                        Debug.LogException(exception);
                        Debug.LogError("Data parse error in ResultPurchasePrice");
                    }

                    mListener.IConnectSuccess(eMode.GetPurchaseTotalPayed, rpp);
                }
                // Set even without a listener, so the limit-list step still runs.
                ResSuccess = true;
                break;
            case eApiResultCode.DbReadFailed:
                // Pre-increment: the count includes this failure before it is compared.
                if ((++mRetry) < RetryCount)
                {
                    // Restarts the same mode. ResSuccess stays false, so when ResWait clears
                    // below, the current CoMain pass does not chain.
                    reqStart(Mode);
                }
                else if (mListener != null)
                {
                    mListener.IConnectFailed(eMode.GetPurchaseTotalPayed, eMessageHandler.ITimeout, errorCode);
                }
                break;
            case eApiResultCode.CommConnectionCanceledByUser:
                if (mListener != null) { mListener.IConnectFailed(eMode.GetPurchaseTotalPayed, eMessageHandler.ICancel, errorCode); }
                break;
            default:
                // Other codes dump the packet's current result before IFailed is reported.
                APIPacket.currentResultDump();
                if (mListener != null) { mListener.IConnectFailed(eMode.GetPurchaseTotalPayed, eMessageHandler.IFailed, errorCode); }
                break;
        }
        // Cleared last, after ResSuccess and the listener calls, so CoMain resumes with the final
        // ResSuccess in place.
        ResWait = false;
    }

    void _GetPurchaseLimitList_DelegateWithData(eApiResultCode result_code, string result_data)
    {
        var errorCode = result_code != eApiResultCode.Success ? ApiCodeUtility.GetErrorCode(eApiInfo.GetPurchaseLimitList, result_code) : null;
        switch (result_code)
        {
            case eApiResultCode.Success:
                // Hands the response to IDBManager for this tag, keyed by
                // MstPurchaseLimit.UniqueKey, and the listener then reads the entry back from
                // IDBManager. A false return takes the same retry path as DbReadFailed.
                if (SingletonBehaviour<IDBManager>.Instance.ProcessResultData(MstPurchaseLimitList.ADBDataTag, result_data, MstPurchaseLimit.UniqueKey))
                {
                    if (mListener != null)
                    {
                        var res_data = SingletonBehaviour<IDBManager>.Instance[MstPurchaseLimitList.ADBDataTag] as MstPurchaseLimitList;
                        mListener.IConnectSuccess(eMode.GetPurchaseLimitList, res_data);
                    }
                    ResSuccess = true;
                }
                else
                {
                    // Here result_code is Success, so errorCode is null if the retries run out and
                    // ITimeout is reported.
                    if ((++mRetry) < RetryCount)
                    {
                        reqStart(Mode);
                    }
                    else if (mListener != null)
                    {
                        mListener.IConnectFailed(eMode.GetPurchaseLimitList, eMessageHandler.ITimeout, errorCode);
                    }
                }
                break;
            case eApiResultCode.DbReadFailed:
                if ((++mRetry) < RetryCount)
                {
                    reqStart(Mode);
                }
                else if (mListener != null)
                {
                    mListener.IConnectFailed(eMode.GetPurchaseLimitList, eMessageHandler.ITimeout, errorCode);
                }
                break;
            case eApiResultCode.CommConnectionCanceledByUser:
                if (mListener != null) { mListener.IConnectFailed(eMode.GetPurchaseLimitList, eMessageHandler.ICancel, errorCode); }
                break;
            default:
                APIPacket.currentResultDump();
                if (mListener != null) { mListener.IConnectFailed(eMode.GetPurchaseLimitList, eMessageHandler.IFailed, errorCode); }
                break;
        }
        ResWait = false;

    }

    public void SetListener(IMessageHandler listener)
    {
        mListener = listener;
    }

    /// <summary>
    /// Resets the retry count and starts from Default, which runs the price request and then the
    /// limit list.
    /// </summary>
    public void RequestStart()
    {
        mRetry = 0;
        reqStart((int)eMode.Default);
    }

    /// <summary>
    /// Resets the count and restarts whatever mode last ran. If the failure was in
    /// GetPurchaseLimitList, only the limit list is requested again.
    /// </summary>
    public void RequestRetry()
    {
        mRetry = 0;
        reqStart(Mode);
    }
}
