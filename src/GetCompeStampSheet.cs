/*
 * Fetches one stamp sheet by its ID from the server and hands the parsed sheet to the host
 * GameObject. CoMain posts sheet_id, yields until the response delegate clears ResWait, and on
 * ResSuccess sends IGetCompeStampSheetSucceeded with Res_StampSheet. The delegate parses the JSON
 * into GetCompeStampSheetResult with LitJson. It treats only Success and InvalidParam specially;
 * every other code, including user cancellation and database errors, goes to IHasFatalErrorCode.
 */
using UnityEngine;
using System.Collections;
using EvviNix.Game.Const;


/// <summary> スタンプ獲得報酬リスト </summary>
public class GetCompeStampSheet : ApiModuleBase
{
    #region 要求&応答データ項目

    /// <summary>要求：スタンプシートID</summary>
    public string Req_SheetId { get; set; }

    /// <summary>応答：スタンプ情報</summary>
    public GetCompeStampSheetResult Res_StampSheet { get; private set; }

    /// <summary>
    /// One entry of mst_stamp_list. LitJson fills these fields by matching JSON keys to the names
    /// as written.
    /// </summary>
    [System.Serializable]
    public class StampPrizeInfo
    {
        /// <summary>達成スタンプ数</summary>
        public uint  stamp_num;

        /// <summary>受取順番</summary>
        public uint order;

        /// <summary>報酬種別</summary>
        public string payload_type;

        /// <summary>報酬内容</summary>
        public string reward_payload;
    }

    /// <summary>
    /// sheet_id starts as string.Empty, so it stays empty rather than null when the JSON omits it.
    /// mst_stamp_list has no initializer and stays null in that case.
    /// </summary>
    [System.Serializable]
    public class GetCompeStampSheetResult
    {
        /// <summary>スタンプシートID</summary>
        public string sheet_id = string.Empty;

        /// <summary>報酬リスト</summary>
        public StampPrizeInfo[] mst_stamp_list;

        /// <summary>スタンプ数</summary>
        public uint stamp_num;

    }

    #endregion

    #region コルーチンAPI実行処理

    protected override IEnumerator CoMain()
    {
        switch ((eMode)Mode)
        {
            case eMode.GetCompeStampSheet:
                ResWait = true;
                APIPacket.ClearPacket();
                APIPacket.InitPacket();
                // Assigned before the post so the response reaches
                // _GetCompeStampSheet_DelegateWithData.
                APIPacket.Delegate = _GetCompeStampSheet_DelegateWithData;
                //PostData
                APIPacket.SetParam("sheet_id", Req_SheetId);
                APIPacket.post<ServerAccess.Result>(eApiInfo.GetCompeStampSheet);
                while (ResWait)
                {
                    yield return genDefaultApiResponceWaitObject();
                }
                // Any failure has already been reported by the delegate.
                if (!ResSuccess) { yield break; }
                break;
            default:
                break;
        }
        // The parsed sheet object is passed as the single argument of the Unity message.
        gameObject.SendMessage(eMessageHandler.IGetCompeStampSheetSucceeded.ToString(), Res_StampSheet);
        yield break;
    }
    #endregion

    #region コールバック処理

    /// <summary>
    ///    スタンプシート情報の取得
    /// </summary>
    private void _GetCompeStampSheet_DelegateWithData(eApiResultCode result_code, string result_data)
    {
        switch (result_code)
        {
            case eApiResultCode.Success: //データ処理成功
                GetCompeStampSheetResult stampPrizeResult = null;
                // Any exception from LitJson is logged and leaves stampPrizeResult null.
                try { stampPrizeResult = LitJson.JsonMapper.ToObject<GetCompeStampSheetResult>(result_data); }
                catch ( System.Exception e ){
                    Debug.LogException(e);
                    Debug.LogError("Data parse error in GetCompeStampSheet");
                }

                // A failed parse is reported as CommResponseDecodeFailed instead of the Success
                // code received.
                if (stampPrizeResult == null) {
                    APIPacket.currentResultDump();
                    gameObject.SendMessage (eMessageHandler.IHasFatalErrorCode.ToString(), eApiResultCode.CommResponseDecodeFailed);
                    break;
                }

                // Res_StampSheet is replaced only after a successful parse, before ResSuccess is
                // raised.
                Res_StampSheet = stampPrizeResult;

                ResSuccess = true;
                break;

            case eApiResultCode.InvalidParam: //パラメータ不正
                // Invalid parameters are dumped like fatal errors but go to their own
                // IInvalidParam handler.
                APIPacket.currentResultDump();
                gameObject.SendMessage(eMessageHandler.IInvalidParam.ToString(), result_code);
                break;

            // No DB-retry or cancel branch exists here, so those codes also end up as fatal
            // errors.
            default:
                APIPacket.currentResultDump();
                gameObject.SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), result_code);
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
        void IGetCompeStampSheetSucceeded( GetCompeStampSheetResult result );
        void IInvalidParam(eApiResultCode result_code);
        void IHasNeedContinueCode(eMode current_mode);
    }

    /// <summary>メッセージハンドラ</summary>
    private enum eMessageHandler
    {
        /// <summary>
        /// Each name is used through ToString() as a Unity message name and must match a receiver
        /// method exactly.
        /// </summary>
        IGetCompeStampSheetSucceeded,
        IHasNeedContinueCode,
        IHasFatalErrorCode,
        IInvalidParam,
    }
    #endregion

    #region モード（複数のAPI通信に対応する場合に使用する）

    /// <summary> モード（複数のAPI通信に対応する場合に使用する） </summary>
    public enum eMode
    {
        GetCompeStampSheet,
    }
    #endregion
}
