/*
 * Creates a user's initial game data on the server and, when needed, refetches the user data. In
 * Initialize mode it posts CreateUserGameData with the doll token and name, then polls every 0.1 s
 * until the response callback clears ResWait. If the callback asked for a refetch, it restarts
 * itself in RetryGetUserCommonData mode, which posts GetUserData. Each callback reports the
 * outcome by sending a message, named after an eMessageHandler member, to the components of the
 * same game object. ResSuccess is set only when the returned user data was processed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EvviNix.Game.Const ;
using GameSys.Data;
using IDB = GameSys.Data.IDB;

/// <summary>
/// ユーザー初期データの保証をするAPI.
/// </summary>
public class UserInitialization : ApiModuleBase
{
	// ----------------------------------------------------
	// Definistions
	// ----------------------------------------------------

	// メッセージハンドラー.
	//
	public interface IMessageHandler : ApiModuleBase.IMessageHandlerBase
	{
		void IInitializeSucceeded();
		void INeedGetUserData();
	}

	// ----------------------------------------------------
	// Fields
	// ----------------------------------------------------

    // 実行モード.
    public enum eMode
    {
        Initialize,
        RetryGetUserCommonData,
    }

	// メッセージコールのためのEnum.
	private enum eMessageHandler
	{
		IInitializeSucceeded,
		INeedGetUserData,
		IHasComCanceledByUser,
		IHasNeedContinueCode,
		IHasFatalErrorCode,
	}
	
	// 人形トークン.
    public enum eDollToken
    {
		Unknown 	= -1,
		DollA 		= 0 ,
		DollB 		= 1 ,
		DollC 		= 2 ,
		DollD 		= 3 ,
		DollE 		= 4 ,
		DollF 		= 5 ,
		DollG 		= 6 ,
    }
	public eDollToken Req_DollToken { set; get; }
    public string Req_UserName { set; get; }
	
	// 再取得必要.
	bool NeedGetUD { set; get; }

	// ----------------------------------------------------
	// MonoBehaviour names.
	// ----------------------------------------------------
	
	/// <summary>
	/// メイン処理.
	/// </summary>
	protected override IEnumerator CoMain()
    {
		// Mode holds the int passed to reqStart, cast back to eMode; any other value falls into
		// default and ends without a request.
		switch ((UserInitialization.eMode) this.Mode)
		{
			case UserInitialization.eMode.Initialize:
				this.ResWait = true;
				// Both flags are reset before posting because the callbacks only ever set them to
				// true, so values left from an earlier run would otherwise be seen.
				this.NeedGetUD = false;
				ResSuccess = false;

				APIPacket.ClearPacket();
				APIPacket.InitPacket();
				APIPacket.Delegate = _CreateUserGameData_DelegateWithData;
				APIPacket.SetParam("selected_doll_token", (int)this.Req_DollToken);
                APIPacket.SetParam("valid_user_name", this.Req_UserName);
				APIPacket.post<ServerAccess.Result>(eApiInfo.CreateUserGameData, false, false, null);

				// The response arrives through the delegate, which clears ResWait as its last step
				// on every path.
				while(this.ResWait)
					yield return genDefaultApiResponceWaitObject();

				if (NeedGetUD)
				{
					this.NeedGetUD = false;
					// reqStart starts a fresh CoMain coroutine in retry mode, and this one then
					// reaches break and finishes; the first request has already been answered at
					// this point.
					this.reqStart((int) eMode.RetryGetUserCommonData);
				}
				break;

			case UserInitialization.eMode.RetryGetUserCommonData:
				this.ResWait = true;
				ResSuccess = false;

				APIPacket.ClearPacket();
				APIPacket.InitPacket();
				APIPacket.Delegate = _GetUserData_DelegateWithData;
				APIPacket.post<ServerAccess.Result>(eApiInfo.GetUserData, false, false, null);

				while(this.ResWait)
					yield return genDefaultApiResponceWaitObject();
			
				break;

			default:
				break;
		}
    }

	/// <summary>
	/// CreateUserGameData APIレスポンスコールバック.
	/// </summary>
	private void _CreateUserGameData_DelegateWithData(eApiResultCode result_code, string result_data)
	{
		switch (result_code)
		{
			// 台帳作成が失敗
			case eApiResultCode.CreateUserUidFailure:
			case eApiResultCode.DbReadFailed:
			case eApiResultCode.DbWriteFailed:
			case eApiResultCode.TsmTransactionResultUnknown:
				this.gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), result_code);
				break;
			
			// ユーザーが中止.
			case eApiResultCode.CommConnectionCanceledByUser: 
				this.gameObject.SendMessage(eMessageHandler.IHasComCanceledByUser.ToString(), result_code);
				break;
		
			// 再取得が必要.
			case eApiResultCode.NeedReaccessionUserData: 
				NeedGetUD = true;
				break;

			// 成功
			case eApiResultCode.Success:
				// A Success whose data cannot be processed under user_data is treated as a refetch
				// case: NeedGetUD makes CoMain run the GetUserData pass instead of reporting
				// success.
				if (!IDBManager.Instance.ProcessResultData(IDB.eIDBD.user_data, result_data))
				{
					NeedGetUD = true;
					break;
				}
				this.gameObject.SendMessage(eMessageHandler.IInitializeSucceeded.ToString());
				ResSuccess = true;
				break;

			// それ以外郎.
			case eApiResultCode.NicknameIsTooShortDoll: 
			case eApiResultCode.NicknameIsTooLongDoll:  
			case eApiResultCode.HasNegativeWordDoll:    
			case eApiResultCode.NicknameIsTooShort: 
			case eApiResultCode.NicknameIsTooLong:  
			case eApiResultCode.HasNegativeWord: 
			case eApiResultCode.InvalidParam:
			case eApiResultCode.InvalidInitialUserDollParam:
			// The listed name and parameter codes are handled exactly like any unlisted code: the
			// result is dumped and a fatal error message is sent.
			default:
				APIPacket.currentResultDump();
				this.gameObject.SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), result_code);
				break;
		}

		// Cleared after the messages are sent, so the handlers have run before CoMain resumes.
		this.ResWait = false;
	}

	/// <summary>
	/// GetUserData APIレスポンスコールバック.
	/// </summary>
	private void _GetUserData_DelegateWithData(eApiResultCode result_code, string result_data)
	{
		switch (result_code)
		{
			// データ読み出し成功.
			case eApiResultCode.Success:
				// In this pass a processing failure does not retry internally; it sends
				// INeedGetUserData and leaves any retry to the receiver.
				if (!IDBManager.Instance.ProcessResultData(IDB.eIDBD.user_data, result_data))
				{
					this.gameObject.SendMessage(eMessageHandler.INeedGetUserData.ToString());
					break;
				}
				this.gameObject.SendMessage(eMessageHandler.IInitializeSucceeded.ToString());
				ResSuccess = true;
				break;

			// 読み出しエラー.
			case eApiResultCode.DbReadFailed: 
				this.gameObject.SendMessage(eMessageHandler.INeedGetUserData.ToString());
				break;
		
			// 未初期化.
			case eApiResultCode.UninitializedUserData: 
				this.gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), result_code);
				break;
			
			// ユーザーが中止.
			case eApiResultCode.CommConnectionCanceledByUser: 
				this.gameObject.SendMessage(eMessageHandler.IHasComCanceledByUser.ToString(), result_code);
				break;
		
			// それ以外.
			default:
				APIPacket.currentResultDump();
				this.gameObject.SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), result_code);
				break;
		}

		this.ResWait = false;
	}
}
