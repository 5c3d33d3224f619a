/*
 * Creates a new doll on the server from a recipe and optional material slots, applies the result
 * to the local data store and reports back by SendMessage. CoMain posts recipe_no and slots, then
 * yields until the response delegate clears ResWait. On success the delegate applies the returned
 * headers, the new doll entry, and the listed inventory and parts entries to IDBManager in that
 * order, stopping at the first failure. Only when all of them succeed does it store add_no and set
 * ResSuccess. CoMain then sends IDollInstantiationSucceeded with that number; every failure
 * message comes from the delegate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using EvviNix.Game.Const;

/// <summary> ドールをインスタンス化して生成する（インスタンス確認画面での確定操作時に直で行われる操作） </summary>
public class DollInstantiation : ApiModuleBase
{

    #region 要求&応答データ項目

    /// <summary>要求：インスタ確認時に選択されたレシピNo</summary>
    public uint Req_RecipeNo { get; set; }

    /// <summary>要求：インスタ確認時に選択された材料枠の詳細構成想定値</summary>
    public uint[] Req_MaterialSlots { get; set; }

    /// <summary>応答（インスタンス確認）：作成されたドールのNo</summary>
    private uint Res_NewDollNo { get; set; }
    #endregion

    #region コルーチンAPI実行処理

    /// <summary>
    /// Any mode other than Instantiation sends no request and goes straight to the success message
    /// at the end.
    /// </summary>
    protected override  IEnumerator CoMain()
    {
        switch ((eMode)Mode)
        {
            case eMode.Instantiation:
                // Raised before the post so the wait loop holds until the delegate lowers it on
                // its final line.
                ResWait = true;
                APIPacket.ClearPacket();
                APIPacket.InitPacket();
                // Assigned before the post so the response is handled by
                // _DollInstantiate_DelegateWithData.
                APIPacket.Delegate = _DollInstantiate_DelegateWithData;
                APIPacket.SetParam("recipe_no", Req_RecipeNo);
                // A null or empty slot array omits the slots parameter. Otherwise each value is
                // sent as a decimal string, e.g. {7, 2} becomes "7", "2".
                if (Req_MaterialSlots != null && Req_MaterialSlots.Length > 0)
                {
                    APIPacket.SetParamList ("slots", System.Array.ConvertAll ( Req_MaterialSlots, i => i.ToString() ));
                }
                APIPacket.post<ServerAccess.Result>(eApiInfo.DollInstantiate);
                while (ResWait) { yield return genDefaultApiResponceWaitObject(); }
                // The delegate has already reported any failure, so the coroutine just ends.
                if (!ResSuccess) { yield break; }
                break;
            default:
                break;
        }

        // Unity calls the method of this name on each component of the GameObject, with the new
        // doll number as the argument.
        gameObject.SendMessage(eMessageHandler.IDollInstantiationSucceeded.ToString(), Res_NewDollNo);
        yield break;
    }
    #endregion


    #region コールバック処理

    /// <summary>
    ///   ドールのインスタンス化
    /// </summary>
    private void _DollInstantiate_DelegateWithData(eApiResultCode result_code, string result_data)
    {
        // Labels are matched by value, not by position. Each branch ends at ResWait = false, and
        // only the fully applied Success path sets ResSuccess.
        switch (result_code)
        {
            // Both shortage codes go to the same INotEnoughCost handler, which receives the code
            // so it can tell them apart.
            case eApiResultCode.NotEnoughTheWhiteDoll:
            case eApiResultCode.NotEnoughTheGamecoin:
                gameObject.SendMessage(eMessageHandler.INotEnoughCost.ToString(), result_code);
                break;
            case eApiResultCode.UserDollHolderLimitError : //上限エラー
                gameObject.SendMessage(eMessageHandler.IHasDollHolderLimitOver.ToString(), result_code);
                break;

            case eApiResultCode.IncompatibleDollReceipe: //無効レシピ
            case eApiResultCode.InvalidChoiceStuffForRecipe:
                APIPacket.currentResultDump();
                gameObject.SendMessage(eMessageHandler.IHasInvalidBadChoiceParams.ToString(), result_code);
                break;
           
            case eApiResultCode.DbReadFailed: //一般DB失敗
            case eApiResultCode.DbWriteFailed: //一般DB失敗
            // These codes send the current mode, not the result code, to IHasNeedContinueCode.
            case eApiResultCode.TsmTransactionResultUnknown: //整合性エラー
                gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), (eMode)Mode);
                break;

            // Sent with no argument, so the receiving method takes no parameter.
            case eApiResultCode.NeedReaccessionUserDoll: //配備データ更新
                gameObject.SendMessage(eMessageHandler.INextNeedUserData.ToString());
                break;

            case eApiResultCode.Success:

                DollInstantiationResult instantiation_result = null;
                // LitJson maps JSON keys onto the public fields of the result class by name. Any
                // exception is logged and leaves the result null.
                try { instantiation_result = LitJson.JsonMapper.ToObject<DollInstantiationResult>(result_data);}
                catch ( System.Exception e ){
                    Debug.LogException(e);
                    Debug.LogError("Data parse error in DollInstantiation");
                }

                // A failed parse is reported as CommResponseDecodeFailed in place of the Success
                // code received.
                if (instantiation_result == null) {
                    APIPacket.currentResultDump();
                    gameObject.SendMessage (eMessageHandler.IHasFatalErrorCode.ToString(), eApiResultCode.CommResponseDecodeFailed);
                    break;
                }

                // The local updates run in order, and the first failure stops the rest. Steps
                // already applied are not rolled back here.
                if(!IDBManager.Instance.ProcessResultData(GameSys.Data.IDB.eIDBD.doll_headers, instantiation_result.headers)){
                    gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), (eMode)Mode);
                    break;
                }

                // The new doll is stored under add_no as a string key, e.g. 1234 becomes "1234".
                if(!IDBManager.Instance.ProcessResultData(GameSys.Data.IDB.eIDBD.user_doll, instantiation_result.add_data, instantiation_result.add_no.ToString())){
                    gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), (eMode)Mode);
                    break;
                }

                // There is no rmv_no step, unlike the evolution response, and the result class has
                // no such field. A missing or empty list skips this step.
                if(instantiation_result.rmv_inv_list != null && instantiation_result.rmv_inv_list.Length > 0){
                    bool all_ok = true;
                    foreach(var rmv_no in instantiation_result.rmv_inv_list){
                        if(!IDBManager.Instance.ProcessResultData(GameSys.Data.IDB.eIDBD.user_inventory, null, rmv_no.ToString())){
                            gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), (eMode)Mode);
                            all_ok = false;
                            // Leaves only the foreach, so the all_ok check after the loop is what
                            // leaves the switch case.
                            break;
                        }

                        if(!all_ok){
                            break;
                        }
                    }

                    // Exits the Success case before Res_NewDollNo and ResSuccess are set, so no
                    // success message follows.
                    if(!all_ok){
                        break;
                    }
                }

                // Same pattern as the inventory step, using parts_entity and each number in
                // rmv_patrs_list.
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

                // Written only once every local update has succeeded; CoMain sends it in the
                // success message.
                this.Res_NewDollNo = instantiation_result.add_no;
                ResSuccess = true;

                break;
            case eApiResultCode.CommConnectionCanceledByUser: //ユーザによる通信キャンセル
                gameObject.SendMessage(eMessageHandler.IHasComCanceledByUser.ToString(), result_code);
                break;
            // These three codes share the default body, so they are dumped and reported as fatal
            // with their own code.
            case eApiResultCode.NotEnoughTheGamepoint:
            case eApiResultCode.NotEnoughTheVirtualcoin:
            case eApiResultCode.UserDollCreationFault: //ユーザードールの確保失敗
            default: 
                APIPacket.currentResultDump();
                gameObject.SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), result_code);
                break;
        }
        ResWait = false;
    }
    
    ///<summary>インスタ</summary>
    [System.Serializable]
    private class DollInstantiationResult {

        public string headers;
        public string add_data;
        public uint add_no;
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
        /// Failure handlers for the routed codes. IHasComCanceledByUser, IHasNeedContinueCode and
        /// IHasFatalErrorCode are also sent but are not declared here.
        /// </summary>
        void INextNeedUserData();
        void INotEnoughCost(eApiResultCode err_code);
        void IHasDollHolderLimitOver(eApiResultCode err_code);
        void IHasInvalidBadChoiceParams(eApiResultCode err_code); //無効レシピ
    }

    /// <summary>メッセージハンドラ</summary>
    private enum eMessageHandler
    {
        /// <summary>
        /// The names are turned into Unity message names by ToString(), so each must match a
        /// receiver method exactly.
        /// </summary>
        IDollInstantiationSucceeded,
        INextNeedUserData,
        INotEnoughCost,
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
        Instantiation,
    }
    #endregion
}
