/*
 * Sends a nickname change request and turns the server's result code into one of several messages
 * for the components of the same game object. CoMain posts UserRename with the nickname and,
 * optionally, word_check_only, then polls until the callback clears ResWait. The success message
 * is sent from CoMain after the wait, while every failure message is sent from the callback
 * itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EvviNix.Game.Const ;
using GameSys.Data;

/// <summary>
/// ユーザー名変更API.
/// </summary>
public class UserRename : ApiModuleBase
{
	// ----------------------------------------------------
	// Definistions
	// ----------------------------------------------------

    // 実行モード.
    public enum eMode
    {
        UserRename,
    }

	// メッセージハンドラー.
	//
	public interface IMessageHandler : ApiModuleBase.IMessageHandlerBase
	{
		void IUserRenameSucceeded();
		void INicknameIsTooShort(eApiResultCode err_code);
		void INicknameIsTooLong(eApiResultCode err_code);
		void INicknameIsOnlySpace(eApiResultCode err_code);
		void IHasNegativeWord(eApiResultCode err_code);
	}

	// メッセージコールのためのEnum.
	private enum eMessageHandler
	{
		IUserRenameSucceeded,
		INicknameIsTooShort,
		INicknameIsTooLong,
		IHasNegativeWord,
		INicknameIsOnlySpace,

		IHasComCanceledByUser,
		IHasNeedContinueCode,
		IHasFatalErrorCode,
	}

	// ----------------------------------------------------
	// Fields
	// ----------------------------------------------------

	public string Req_NickName { set; get; }
	public bool Req_WordCheck { set; get; }

	// ----------------------------------------------------
	// MonoBehaviour names.
	// ----------------------------------------------------
	
	/// <summary>
	/// メイン処理.
	/// </summary>
	protected override IEnumerator CoMain()
    {
		switch ((UserRename.eMode) this.Mode)
		{
			// --------------------------------

			case UserRename.eMode.UserRename:
				this.ResWait = true;

				APIPacket.ClearPacket();
				APIPacket.InitPacket();
				APIPacket.Delegate = _UserRename_DelegateWithData;
				APIPacket.SetParam("nickname", this.Req_NickName);
				// word_check_only is sent as 1 only when requested; otherwise the parameter is
				// left out entirely rather than sent as 0.
				if (this.Req_WordCheck) {
					APIPacket.SetParam("word_check_only", 1);
				}
				APIPacket.post<ServerAccess.Result>(eApiInfo.UserRename, false, false, null);

				while(this.ResWait)
					yield return genDefaultApiResponceWaitObject();

				// Leaves before the success message when the callback did not set ResSuccess; by
				// then the failure message has already been sent.
				if (!ResSuccess)
				{
					yield break;
				}
				break;

			default:
				break;
		}
		
		// Sent only after the wait, once the callback has seen Success.
		this.gameObject.SendMessage(eMessageHandler.IUserRenameSucceeded.ToString());
    }

	/// <summary>
	/// UserRename APIレスポンスコールバック.
	/// </summary>
	private void _UserRename_DelegateWithData(eApiResultCode result_code, string result_data)
	{
		switch (result_code)
		{
			// ニックネーム文字数不足.
			case eApiResultCode.NicknameIsTooShort: 
				this.gameObject.SendMessage(eMessageHandler.INicknameIsTooShort.ToString(), result_code);
				break;
			
			// ニックネーム文字数超過.
			case eApiResultCode.NicknameIsTooLong: 
				this.gameObject.SendMessage(eMessageHandler.INicknameIsTooLong.ToString(), result_code);
				break;

			// 空白のみ.
			case eApiResultCode.HasOnlySpace: 
				this.gameObject.SendMessage(eMessageHandler.INicknameIsOnlySpace.ToString(), result_code);
				break;

			// ネガティブキーワードインクルード.
			case eApiResultCode.HasNegativeChara: 
			// Three distinct server codes map to the single IHasNegativeWord message, and each
			// passes its own code so the receiver can tell them apart.
			case eApiResultCode.HasNotPositiveChara: 
			case eApiResultCode.HasNegativeWord: 
				this.gameObject.SendMessage(eMessageHandler.IHasNegativeWord.ToString(), result_code);
				break;
			
			// DB読み出しかき込みエラー.
			case eApiResultCode.DbReadFailed: 
			case eApiResultCode.DbWriteFailed:
			case eApiResultCode.TsmTransactionResultUnknown:
				// This message carries the current mode instead of the result code.
				this.gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), (UserRename.eMode) this.Mode);
				break;
		
			// ユーザーが中止.
			case eApiResultCode.CommConnectionCanceledByUser: 
				this.gameObject.SendMessage(eMessageHandler.IHasComCanceledByUser.ToString(), result_code);
				break;

			// 成功
			case eApiResultCode.Success:
				// Nothing is sent here; CoMain sends IUserRenameSucceeded after ResWait is
				// cleared.
				ResSuccess = true;
				break;

			// そのたエラー.
			default:
				APIPacket.currentResultDump();
				this.gameObject.SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), result_code);
				break;
		}

		this.ResWait = false;
	}
}
