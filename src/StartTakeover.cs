/*
 * Asks the server to start an account takeover and passes the reply on to this object's message
 * handlers. CoMain posts the request and waits until the completion callback clears ResWait. The
 * callback parses a successful reply into Res_StartTakeoverResult and sets ResSuccess, or sends a
 * cancel or fatal-error message. Only after success does CoMain send IStartTakeoverSucceeded with
 * the parsed result.
 */
using System.Collections;
using System;
using EvviNix.Game.Const;


/// <summary>
/// 引継ぎ開始. Asks the server for a takeover id and code for the logged-in account.
/// </summary>
public class StartTakeover : ApiModuleBase {

	//--- サーバー返答データ型定義 ---
	[Serializable]
	public class StartTakeoverResult
	{
		public string uid;
		public string code;
		/// <summary>
		/// Left as raw JSON rather than mapped to a date type.
		/// </summary>
		public LitJson.JsonData expiration;		// nLibAccess.DateTime 形式
	}


	public StartTakeover()
		: base()
	{
	}

	//--- サーバー返答結果 ---
	public StartTakeoverResult Res_StartTakeoverResult { get; set; }

	protected override IEnumerator CoMain()
	{
		eMode current_mode = (eMode)Mode;

		switch( current_mode )
		{
			case eMode.StartTakeover:
			{
				// Both flags are set before posting, because the callback clears ResWait and a
				// stale ResSuccess would let a failed request count as success.
				ResWait		= true;
				ResSuccess	= false;

				APIPacket.ClearPacket();
				APIPacket.InitPacket();
				APIPacket.Delegate	= this._StartTakeover_DelegateWithData;

				APIPacket.post<ServerAccess.Result>( eApiInfo.StartTakeover );

				while( this.ResWait ){ yield return genDefaultApiResponceWaitObject(); }

				// On failure the callback has already sent the error message, so no success
				// message follows.
				if( this.ResSuccess == false ){ yield break; }

				break; }
		}

		// 成功応答
		this.gameObject.SendMessage( eMessageHandler.IStartTakeoverSucceeded.ToString(), Res_StartTakeoverResult );

		yield break;
	}

	//--- 完了コールバック ---
	private void _StartTakeover_DelegateWithData(eApiResultCode result_code, string result_data)
	{
		switch( result_code )
		{
			case eApiResultCode.CommConnectionCanceledByUser:
			{
				this.gameObject.SendMessage( eMessageHandler.IHasComCanceledByUser.ToString(), result_code );
				break;
			}

			case eApiResultCode.Success:
			{
				StartTakeoverResult iResult = null;
				// A parse error is only logged here; the null result then becomes a decode-failed
				// fatal error below.
				try{
					iResult = LitJson.JsonMapper.ToObject<StartTakeoverResult>( result_data );
				}catch( Exception e ){
					Debug.LogException(e);
					Debug.LogError("Data parse error in "+"StartTakeoverResult");
				}

				if( iResult == null )
				{
					APIPacket.currentResultDump();
					this.gameObject.SendMessage( eMessageHandler.IHasFatalErrorCode.ToString(), eApiResultCode.CommResponseDecodeFailed );
					break;
				}

				this.Res_StartTakeoverResult	= iResult;
				this.ResSuccess	= true;
				break;
			}

			default:
			{
				APIPacket.currentResultDump();
				this.gameObject.SendMessage( eMessageHandler.IHasFatalErrorCode.ToString(), result_code );
				break;
			}
		}

		// Cleared after every branch, so the wait in CoMain ends whatever code the server
		// returned.
		this.ResWait	= false;
	}


	public interface IMessageHandler : ApiModuleBase.IMessageHandlerBase {
		void IStartTakeoverSucceeded( StartTakeoverResult startTakeoverResult );
	}

	private enum eMessageHandler {
		IStartTakeoverSucceeded,
		IHasComCanceledByUser,
		IHasFatalErrorCode,
	}


	//--- state ---
	public enum eMode {
		StartTakeover,
	}
}
