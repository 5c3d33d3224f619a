/*
 * Sends a doll evolution request to the server, applies the response to the local data store and
 * reports the outcome to the host GameObject by SendMessage. CoMain builds the packet from
 * Req_DollNo, Req_RecipeNo and the optional material slots, posts it, and yields until the
 * response delegate clears ResWait. CoMain and the delegate share ResWait, ResSuccess and
 * Res_NewDollNo. The delegate sends every failure message itself. On success it applies the
 * returned headers, new doll, rmv_no entry, inventory and parts entries to IDBManager in that
 * order, then sets ResSuccess. In Evolution mode CoMain sends IDollInstantiationSucceeded with the
 * new doll number only when ResSuccess is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EvviNix.Game.Const;

/// <summary>ドール進化する（進化先のドールNoを渡して、ドールを生成する） /// </summary>
public class DollEvolution : ApiModuleBase
{

    #region 要求&応答データ項目

    /// <summary>要求：元となるドールNo</summary>
    public uint Req_DollNo { get; set; }

    /// <summary>要求：インスタ確認時に選択されたレシピNo</summary>
    public uint Req_RecipeNo { get; set; }

    /// <summary>要求：インスタ確認時に選択された材料枠の詳細構成想定値</summary>
    public uint[] Req_MaterialSlots { get; set; }

    /// <summary>応答（インスタンス確認）：作成されたドールのNo</summary>
    private uint Res_NewDollNo { get; set; }
    #endregion

    #region コルーチンAPI実行処理

    /// <summary>
    /// Any mode other than Evolution sends no request and goes straight to the success message at
    /// the end.
    /// </summary>
    protected override IEnumerator CoMain()
    {
        switch ((eMode)Mode)
        {
            case eMode.Evolution:
                // ResWait is raised before the post so the wait loop below holds until the
                // delegate lowers it, which it does at the end of every branch.
                ResWait = true;
                APIPacket.ClearPacket();
                APIPacket.InitPacket();
                // The delegate is assigned before the post so the response for this request is
                // handled by _DollEvolve_DelegateWithData.
                APIPacket.Delegate = _DollEvolve_DelegateWithData;
                APIPacket.SetParam("doll_no", Req_DollNo);
                APIPacket.SetParam("recipe_no", Req_RecipeNo);
                // A null or empty slot array leaves the slots parameter out entirely rather than
                // sending an empty list.
                if (Req_MaterialSlots != null && Req_MaterialSlots.Length > 0)
                {
                    // Each slot is sent as its decimal string in the same order, e.g. {3, 0, 12}
                    // becomes "3", "0", "12".
                    APIPacket.SetParamList ("slots", System.Array.ConvertAll ( Req_MaterialSlots, i => i.ToString() ));
                }
                APIPacket.post<ServerAccess.Result>(eApiInfo.DollEvolve);
                // Yields the wait object from the base class on each pass until the delegate
                // clears ResWait.
                while (ResWait) { yield return genDefaultApiResponceWaitObject(); }
                // On any failure the delegate has already sent the matching error message, so the
                // coroutine ends here without a success message.
                if (!ResSuccess) { yield break; }
                break;
            default:
                break;
        }

        // Unity calls the method of this name on every component of this GameObject and passes the
        // new doll number as its single argument.
        gameObject.SendMessage(eMessageHandler.IDollInstantiationSucceeded.ToString(), Res_NewDollNo);
        yield break;
    }
    #endregion

    #region コールバック処理

    /// <summary>
    ///    ドール進化する（進化先のドールNoを指定してドールを生成する）
    /// </summary>
    private void _DollEvolve_DelegateWithData(eApiResultCode result_code, string result_data)
    {
        // Every branch falls through to ResWait = false, so CoMain always resumes. Only the
        // Success path with all local updates applied sets ResSuccess.
        switch (result_code)
        {
            // Sent with no argument, unlike the other error messages, so the receiving
            // INextNeedUserData takes no parameter.
            case eApiResultCode.NeedReaccessionUserDoll: //配備データ更新
                gameObject.SendMessage(eMessageHandler.INextNeedUserData.ToString());
                break;
            case eApiResultCode.NotEnoughTheGamecoin:
                gameObject.SendMessage(eMessageHandler.INotEnoughCost.ToString(), result_code);
                break;
            case eApiResultCode.InvalidDollLevelCondition:
                gameObject.SendMessage(eMessageHandler.IInvalidDollLevelCondition.ToString(), result_code);
                break;
            case eApiResultCode.UserDollHolderLimitError:
                gameObject.SendMessage(eMessageHandler.IHasDollHolderLimitOver.ToString(), result_code);
                break;
            case eApiResultCode.IncompatibleDollReceipe: //無効レシピ
            case eApiResultCode.InvalidChoiceStuffForRecipe:
                // The current result is dumped before the bad recipe or material choice is
                // reported, as in the default branch.
                APIPacket.currentResultDump();
                gameObject.SendMessage(eMessageHandler.IHasInvalidBadChoiceParams.ToString(), result_code);
                break;
            case eApiResultCode.TsmTransactionResultUnknown: //整合性エラー
            case eApiResultCode.DbReadFailed: //一般DB失敗
            case eApiResultCode.DbWriteFailed: //一般DB失敗
                // These three codes send the current mode instead of the result code, so their
                // handler receives an eMode value.
                gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), (eMode)Mode);
                break;
            case eApiResultCode.CommConnectionCanceledByUser: //ユーザによる通信キャンセル
                gameObject.SendMessage(eMessageHandler.IHasComCanceledByUser.ToString(), result_code);
                break;
            case eApiResultCode.Success: //データ処理成功
                DollInstantiationResult instantiation_result = null;
                // LitJson fills the result class by matching JSON keys to its public field names.
                // Any exception from malformed or mismatched data is logged and leaves
                // instantiation_result null.
                try { instantiation_result = LitJson.JsonMapper.ToObject<DollInstantiationResult>(result_data);}
                catch ( System.Exception e ){
                    Debug.LogException(e);
                    Debug.LogError("Data parse error in DollEvolution");
                }

                // A failed parse is reported as CommResponseDecodeFailed, not as the Success code
                // that actually arrived.
                if (instantiation_result == null) {
                    APIPacket.currentResultDump();
                    gameObject.SendMessage (eMessageHandler.IHasFatalErrorCode.ToString(), eApiResultCode.CommResponseDecodeFailed);
                    break;
                }

                // The local updates run in a fixed order, and the first failure stops the rest.
                // Updates already applied are not undone by this method.
                if(!IDBManager.Instance.ProcessResultData(GameSys.Data.IDB.eIDBD.doll_headers, instantiation_result.headers)){
                    gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), (eMode)Mode);
                    break;
                }

                // The new doll data is stored under its number as a string key, e.g. add_no 1234
                // becomes key "1234".
                if(!IDBManager.Instance.ProcessResultData(GameSys.Data.IDB.eIDBD.user_doll, instantiation_result.add_data, instantiation_result.add_no.ToString())){
                    gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), (eMode)Mode);
                    break;
                }

                // Passes null data with rmv_no as the key, in the same string form used for the
                // new doll.
                if(!IDBManager.Instance.ProcessResultData(GameSys.Data.IDB.eIDBD.user_doll, null, instantiation_result.rmv_no.ToString())){
                    gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), (eMode)Mode);
                    break;
                }

                // A missing or empty rmv_inv_list skips this step and goes on to the parts list.
                if(instantiation_result.rmv_inv_list != null && instantiation_result.rmv_inv_list.Length > 0){
                    bool all_ok = true;
                    foreach(var rmv_no in instantiation_result.rmv_inv_list){
                        if(!IDBManager.Instance.ProcessResultData(GameSys.Data.IDB.eIDBD.user_inventory, null, rmv_no.ToString())){
                            gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), (eMode)Mode);
                            all_ok = false;
                            // This break only leaves the foreach, so the all_ok check after the
                            // loop is what leaves the switch case.
                            break;
                        }

                        if(!all_ok){
                            break;
                        }
                    }
                    // Leaves the Success case before Res_NewDollNo and ResSuccess are set, so
                    // CoMain ends without the success message.
                    if(!all_ok){
                        break;
                    }
                }

                // Follows the same pattern as the inventory list, applied to parts_entity with
                // each number in rmv_patrs_list.
                if(instantiation_result.rmv_patrs_list != null && instantiation_result.rmv_patrs_list.Length > 0){
                    bool all_ok = true;
                    foreach(var rmv_no in instantiation_result.rmv_patrs_list){
                        if(!IDBManager.Instance.ProcessResultData(GameSys.Data.IDB.eIDBD.parts_entity, null, rmv_no.ToString())){
                            gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), (eMode)Mode);
                            all_ok = false;
                            break;
                        }

                        if(!all_ok){
                            break;
                        }
                    }
                    if(!all_ok){
                        break;
                    }
                }

                // Stored only after every local update has succeeded; CoMain reads it for the
                // success message.
                this.Res_NewDollNo = instantiation_result.add_no;
                ResSuccess = true;
                break;

            default: 
                APIPacket.currentResultDump();
                // Any code not listed above, including failures of the connection itself, is
                // passed through unchanged as fatal.
                gameObject.SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), result_code);
                break;
        }
        ResWait = false;
    }

    /// <summary>
    /// Shape of the Success payload. Field names must match the JSON keys for LitJson to fill them,
    /// and a uint field missing from the JSON stays 0.
    /// </summary>
    [System.Serializable]
    private class DollInstantiationResult
    {
        public string headers;
        public string add_data;
        public uint add_no;
        public uint rmv_no;
        public uint[] rmv_inv_list;
        public uint[] rmv_patrs_list;
    }
    #endregion

    #region メッセージハンドラ

    /// <summary>
    ///    メッセージハンドラの定型実装の定義を追加します。
    /// </summary>
    public interface IMessageHandler : ApiModuleBase.IMessageHandlerBase
    {
        /// <summary>
        ///   ドールの作成命令の答えを受け取ります。
        /// </summary>
        /// <param name="new_doll_no"></param>
        void IDollInstantiationSucceeded(uint new_doll_no);

        /// <summary>
        /// Receives the failure messages routed by the delegate. IHasComCanceledByUser,
        /// IHasNeedContinueCode and IHasFatalErrorCode are also sent but are not declared in this
        /// interface.
        /// </summary>
        void INextNeedUserData();
        void INotEnoughCost(eApiResultCode err_code);
        void IInvalidDollLevelCondition(eApiResultCode err_code);
        void IHasDollHolderLimitOver(eApiResultCode err_code);
        void IHasInvalidBadChoiceParams(eApiResultCode err_code); //無効レシピ
    }

    /// <summary>メッセージハンドラ</summary>
    private enum eMessageHandler
    {
        /// <summary>
        /// Each name is sent through ToString() as a Unity message name, so it must match a
        /// receiver method exactly. Renaming a member changes which method gets called.
        /// </summary>
        IDollInstantiationSucceeded,
        INextNeedUserData,
        INotEnoughCost,
        IInvalidDollLevelCondition,
        IHasComCanceledByUser,
        IHasNeedContinueCode,
        IHasDollHolderLimitOver,
        IHasInvalidBadChoiceParams,
        IHasFatalErrorCode,
    }
    #endregion

    #region モード（複数のAPI通信に対応する場合に使用する）

    /// <summary> モード（複数のAPI通信に対応する場合に使用する） </summary>
    public enum eMode
    {
        /// <summary>
        /// The only mode for which CoMain sends a request.
        /// </summary>
        Evolution,
    }
    #endregion
}
