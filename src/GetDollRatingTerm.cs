/*
 * Fetches the current doll rating term from the server, with no request parameters, and passes the
 * parsed result to the host GameObject. CoMain posts the request, yields until the delegate clears
 * ResWait, and sends IGetDollRatingTermSucceeded with Res_RatingResult only when ResSuccess is
 * set. The result class keeps the two bonus fields as raw strings from the JSON and decodes them
 * on each read through NextParamsBonus and NextRegistBonus.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using EvviNix.Game.Const;

/// <summary> ドールランキングの現在開催中データを取得する。 </summary>
public class GetDollRatingTerm : ApiModuleBase
{
    #region 要求&応答データ項目

    /// <summary>
    /// Private, so the parsed result reaches callers only as the argument of
    /// IGetDollRatingTermSucceeded.
    /// </summary>
    private GetDollRatingTermResult Res_RatingResult { get; set; }
    
    ///<summary>ランキング</summary>
    [System.Serializable]
    public class GetDollRatingTermResult {

        ///<summary>ランキング期間</summary>
        public uint term;
        
        ///<summary>ランキングポイント</summary>
        public uint rating_pt;
        
        /// <summary>ランキングNo</summary>
        public uint rating_id ;

        /// <summary>リワードの配布状況</summary>
        public List<cRewardDetail> reward_info;

        /// <summary>一位獲得状況</summary>
        public List<uint> rating_history = new List<uint>();

        /// <summary>
        /// Kept as the raw JSON string; NextParamsBonus decodes it on every read.
        /// </summary>
        public string next_params_bonus;

        /// <summary>
        /// Kept as the raw JSON string; NextRegistBonus decodes it on every read.
        /// </summary>
        public string next_resist_bonus;

        /// <summary>
        /// タイプ別ボーナスstatus_type:level
        /// </summary>
        public cStatusInfo NextParamsBonus
        {
            get
            {
                // Parses next_params_bonus anew on each get and returns the status info of that
                // container. Nothing is cached, so callers that read it repeatedly may keep the
                // returned value.
                return ParamsContainer.DeserializeParamsContainer(next_params_bonus).GetStatusInfo();
            }
        }

        /// <summary>
        /// 属性別ボーナスlevel:element:element:element...
        /// </summary>
        public cResistInfo NextRegistBonus
        {
            get
            {
                // Parses next_resist_bonus anew on each get and returns the resist info from that
                // container, with no caching.
                return ResistContainer.DeserializeResistContainer(next_resist_bonus).GetResistInfo();
            }
        }
    }
    #endregion

    #region コルーチンAPI実行処理

    protected override IEnumerator CoMain()
    {
        switch ((eMode)Mode)
        {
            case eMode.GetDollRatingTerm:
                ResWait = true;
                APIPacket.ClearPacket();
                APIPacket.InitPacket();
                APIPacket.Delegate = _GetDollRatingTerm_DelegateWithData;
                // No parameters are set between InitPacket and the post.
                APIPacket.post<ServerAccess.Result>(eApiInfo.GetDollRatingTerm);
                while (ResWait)
                {
                    yield return genDefaultApiResponceWaitObject();
                }
                // Any failure has already been reported by the delegate, so no success message
                // follows.
                if (!ResSuccess) { yield break; }
                break;
            default:
                break;
        }
        gameObject.SendMessage(eMessageHandler.IGetDollRatingTermSucceeded.ToString(), Res_RatingResult);
        yield break;
    }
    #endregion
    #region コールバック処理

    /// <summary>
    ///    ランキング開催情報の取得
    /// </summary>
    private void _GetDollRatingTerm_DelegateWithData(eApiResultCode result_code, string result_data)
    {
        // The default label sits between cases, but C# matches labels by value, so Success and
        // CommConnectionCanceledByUser below it still get their own branches.
        switch (result_code)
        {
            case eApiResultCode.DbReadFailed:
            case eApiResultCode.DbWriteFailed:
            case eApiResultCode.TsmTransactionResultUnknown:
                // The current mode is sent instead of the result code for these three codes.
                gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), (eMode)Mode);
                break;
            // InvalidSequence shares the default body, so it is dumped and reported as fatal.
            case eApiResultCode.InvalidSequence: //アプリ上ではOPENの表示無いはずだが・・・
            default: 
                APIPacket.currentResultDump();
                gameObject.SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), result_code);
                break;
            case eApiResultCode.Success: //データ処理成功

                GetDollRatingTermResult rankingterm_result = null;
                // LitJson fills the public fields by JSON key name. Keys left out keep their
                // defaults, such as the empty rating_history list, and any exception is logged and
                // leaves the result null.
                try { rankingterm_result = LitJson.JsonMapper.ToObject<GetDollRatingTermResult>(result_data); }
                catch ( System.Exception e ){
                    Debug.LogException(e);
                    Debug.LogError("Data parse error in GetDollRatingTerm");
                }

                // A failed parse is reported as CommResponseDecodeFailed in place of the Success
                // code.
                if (rankingterm_result == null) {
                    APIPacket.currentResultDump();
                    gameObject.SendMessage (eMessageHandler.IHasFatalErrorCode.ToString(), eApiResultCode.CommResponseDecodeFailed);
                    break;
                }

                // Stored before ResSuccess is raised, so CoMain always sends the freshly parsed
                // result.
                Res_RatingResult = rankingterm_result;
                ResSuccess = true;
                break;
            case eApiResultCode.CommConnectionCanceledByUser: //ユーザによる通信キャンセル
                gameObject.SendMessage(eMessageHandler.IHasComCanceledByUser.ToString(), result_code);
                break;
        }
        ResWait = false;
    }
    #endregion

    #region メッセージハンドラ

    /// <summary>
    ///    メッセージハンドラの定型実装の定義を追加します。
    /// </summary>
    public interface IMessageHandler : ApiModuleBase.IMessageHandlerBase
    {
        /// <summary>
        ///   結果を受け取ります。
        /// </summary>
        void IGetDollRatingTermSucceeded(GetDollRatingTermResult result);
    }

    /// <summary>メッセージハンドラ</summary>
    private enum eMessageHandler
    {
        /// <summary>
        /// Each name is sent through ToString() as a Unity message name. Only the success method is
        /// declared in IMessageHandler, but every name needs a matching receiver method.
        /// </summary>
        IGetDollRatingTermSucceeded,
        IHasNeedContinueCode,
        IHasComCanceledByUser,
        IHasFatalErrorCode,
    }
    #endregion
    #region モード（複数のAPI通信に対応する場合に使用する）

    /// <summary> モード（複数のAPI通信に対応する場合に使用する） </summary>
    public enum eMode
    {
        GetDollRatingTerm,
    }
    #endregion
}
