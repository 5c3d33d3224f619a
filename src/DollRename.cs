/*
 * Asks the server to change a doll's nickname, or only to check it when Req_WordCheck is set, and
 * reports the result by SendMessage on the host GameObject. CoMain posts doll_no and nickname,
 * yields until the delegate clears ResWait, and sends IDollRenameSucceeded only if the delegate
 * set ResSuccess. The delegate maps length and word-check failures to their own messages and reads
 * no data from the response body.
 */
using UnityEngine;
using System.Collections;
using EvviNix.Game.Const;


/// <summary>ドールのニックネーム変更</summary>
public class DollRename : ApiModuleBase
{
    #region 要求&応答データ項目

    /// <summary>要求：ドールＮＯ</summary>
    public uint Req_DollNo { get; set; }

    /// <summary>要求：ニックネーム明示するかチェックをかけるか用フラグ</summary>
    public bool Req_WordCheck { get; set; }

    /// <summary>要求：ニックネーム</summary>
    public string Req_NickName { get; set; }
    #endregion

    #region コルーチンAPI実行処理

    protected override IEnumerator CoMain()
    {
        switch ((eMode)Mode)
        {
            case eMode.DollRename:
                ResWait = true;
                APIPacket.ClearPacket();
                APIPacket.InitPacket();
                APIPacket.Delegate = _DollRename_DelegateWithData;
                //PostData
                APIPacket.SetParam("doll_no", Req_DollNo);
                APIPacket.SetParam("nickname", Req_NickName);
                // word_check_only is sent as 1 only when a check is wanted. When the flag is false
                // the parameter is left out rather than sent as 0.
                if (Req_WordCheck)
                {
                    APIPacket.SetParam("word_check_only", 1);
                }
               APIPacket.post<ServerAccess.Result>(eApiInfo.DollRename);
                while (ResWait)
                {
                    yield return genDefaultApiResponceWaitObject();
                }
                // Any failure has already been reported by the delegate, so the coroutine ends
                // without the success message.
                if (!ResSuccess) { yield break; }
                break;
            default:
                break;
        }

        // Sent with no argument and identical whether the request was a check or an actual rename.
        gameObject.SendMessage(eMessageHandler.IDollRenameSucceeded.ToString());
        yield break;
    }
    #endregion

    #region コールバック処理

    /// <summary>
    ///    ドールニックネームの変更
    /// </summary>
    private void _DollRename_DelegateWithData(eApiResultCode result_code, string result_data)
    {
        // The default label sits in the middle of the switch, but C# matches labels by value, so
        // CommConnectionCanceledByUser below it still gets its own branch.
        switch (result_code)
        {
            case eApiResultCode.NicknameIsTooShortDoll: //文字数短い
                gameObject.SendMessage(eMessageHandler.INicknameIsTooShortDoll.ToString(), result_code);
                break;
            case eApiResultCode.NicknameIsTooLongDoll: //文字数長い
                gameObject.SendMessage(eMessageHandler.INicknameIsTooLongDoll.ToString(), result_code);
                break;
            // All three rejected-content codes go to IHasNegativeWord, which receives the code so
            // it can tell them apart.
            case eApiResultCode.HasNegativeWordDoll: //NGワード
            case eApiResultCode.HasNegativeCharaDoll: //NG文字：なんかよくわからないやつ
            case eApiResultCode.HasNotPositiveCharaDoll: //NG文字：なんかよくわからないやつ
                gameObject.SendMessage(eMessageHandler.IHasNegativeWord.ToString(), result_code);
                break;

            case eApiResultCode.DbReadFailed: //一般DB失敗
            case eApiResultCode.DbWriteFailed: //一般DB失敗
            case eApiResultCode.TsmTransactionResultUnknown: //整合性エラー
                gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), (eMode)Mode);
                break;
    
            case eApiResultCode.Success: //データ処理成功
                 // Success needs nothing from the response body here.
                 ResSuccess = true;
                break;
            // InactiveUserDoll shares the default body, so it is dumped and reported as fatal.
            case eApiResultCode.InactiveUserDoll: //ユーザードールが見つからないとき
            default: 
                APIPacket.currentResultDump();
                gameObject.SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), result_code);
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
        void IDollRenameSucceeded();
        void INicknameIsTooShortDoll(eApiResultCode err_code);
        void INicknameIsTooLongDoll(eApiResultCode err_code);
        void IHasNegativeWord(eApiResultCode err_code);
    }

    /// <summary>メッセージハンドラ</summary>
    private enum eMessageHandler
    {
        /// <summary>
        /// Each name is sent through ToString() as a Unity message name and must match a receiver
        /// method exactly.
        /// </summary>
        IDollRenameSucceeded,
        INicknameIsTooShortDoll,
        INicknameIsTooLongDoll,
        IHasNegativeWord,
        IHasComCanceledByUser,
        IHasNeedContinueCode,
        IHasFatalErrorCode,
    }
    #endregion

    #region モード（複数のAPI通信に対応する場合に使用する）

    /// <summary> モード（複数のAPI通信に対応する場合に使用する） </summary>
    public enum eMode
    {
        DollRename,
    }
    #endregion

}
