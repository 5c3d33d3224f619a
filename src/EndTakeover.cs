/*
 * Posts the takeover id and code and waits for the delegate. On success the parsed reply is kept
 * in Res_EndTakeoverResult and passed as the argument of IEndTakeoverSucceeded. Four
 * takeover-specific codes each get their own message carrying the code, while cancel and any other
 * code are handled as in the other API modules. The returned game user id is not saved here.
 */
using System.Collections;
using System;
using EvviNix.Game.Const;


/// <summary>
/// 引継ぎ完了. Redeems a takeover id and code; the server gives back the taken-over game user id,
/// which from then on logs in with this device's app id and password (those of the session's
/// account).
/// </summary>
public class EndTakeover : ApiModuleBase {

	//--- サーバー返答データ型定義 ---
	[Serializable]
	public class EndTakeoverResult
	{
		/// <summary>
		/// The game user id of the taken-over account, read by LitJson from the reply member of the
		/// same name.
		/// </summary>
		public string gameuserId;
	}


	public EndTakeover()
		: base()
	{
	}

	//--- リクエスト引数定義 ---
	public string Req_UserId { get; set; }
	/// <summary>
	/// Sent as "code", and Req_UserId as "uid"; both must be set before the module starts.
	/// </summary>
	public string Req_Password { get; set; }

	//--- サーバー返答結果 ---
	public EndTakeoverResult Res_EndTakeoverResult { get; set; }

	protected override IEnumerator CoMain()
	{
		eMode current_mode = (eMode)Mode;

		switch( current_mode )
		{
			case eMode.EndTakeover:
			{
				ResWait		= true;
				ResSuccess	= false;

				APIPacket.ClearPacket();
				APIPacket.InitPacket();
				APIPacket.Delegate	= this._EndTakeover_DelegateWithData;

				APIPacket.SetParam( "uid", Req_UserId );
				APIPacket.SetParam( "code", Req_Password );

				APIPacket.post<ServerAccess.Result>( eApiInfo.EndTakeover );

				while( this.ResWait ){ yield return genDefaultApiResponceWaitObject(); }

				// Failure leaves without the success message, because the delegate has already
				// reported it.
				if( this.ResSuccess == false ){ yield break; }

				// Leaving through break, not yield break, is what reaches the success send below.
				break; }
		}

		// 成功応答
		this.gameObject.SendMessage( eMessageHandler.IEndTakeoverSucceeded.ToString(), Res_EndTakeoverResult );

		yield break;
	}

	//--- 完了コールバック ---
	private void _EndTakeover_DelegateWithData(eApiResultCode result_code, string result_data)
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
				EndTakeoverResult iResult = null;
				try{
					iResult = LitJson.JsonMapper.ToObject<EndTakeoverResult>( result_data );
				}catch( Exception e ){
					Debug.LogException(e);
					Debug.LogError("Data parse error in "+"EndTakeoverResult");
				}

				if( iResult == null )
				{
					APIPacket.currentResultDump();
					this.gameObject.SendMessage( eMessageHandler.IHasFatalErrorCode.ToString(), eApiResultCode.CommResponseDecodeFailed );
					break;
				}

				// Set before ResSuccess, so the coroutine finds the result in place once the wait
				// ends.
				this.Res_EndTakeoverResult	= iResult;
				this.ResSuccess	= true;
				break;
			}

			// Each takeover-specific code gets its own message and skips the result dump that the
			// default branch does.
			case eApiResultCode.TakeoverDataNotFound:
			{
				this.gameObject.SendMessage( eMessageHandler.ITakeoverDataNotFound.ToString(), result_code );
				break;
			}

			case eApiResultCode.AccountNotFound:
			{
				this.gameObject.SendMessage( eMessageHandler.IAccountNotFound.ToString(), result_code );
				break;
			}

			case eApiResultCode.InvalidParam:
			{
				this.gameObject.SendMessage( eMessageHandler.IInvalidParam.ToString(), result_code );
				break;
			}

			case eApiResultCode.InvalidTakeoverState:
			{
				this.gameObject.SendMessage( eMessageHandler.IInvalidTakeoverState.ToString(), result_code );
				break;
			}

			default:
			{
				APIPacket.currentResultDump();
				this.gameObject.SendMessage( eMessageHandler.IHasFatalErrorCode.ToString(), result_code );
				break;
			}
		}

		// Runs after every branch, so the wait in CoMain ends whatever the code.
		this.ResWait	= false;
	}


	public interface IMessageHandler : ApiModuleBase.IMessageHandlerBase {
		void IEndTakeoverSucceeded( EndTakeoverResult endTakeoverResult );
		void ITakeoverDataNotFound( eApiResultCode err_code );
		void IAccountNotFound( eApiResultCode err_code );
		void IInvalidParam( eApiResultCode err_code );
		void IInvalidTakeoverState( eApiResultCode err_code );
	}

	private enum eMessageHandler {
		IEndTakeoverSucceeded,
		ITakeoverDataNotFound,
		IAccountNotFound,
		IInvalidParam,
		IInvalidTakeoverState,
		IHasComCanceledByUser,
		IHasFatalErrorCode,
	}


	//--- state ---
	public enum eMode {
		EndTakeover,
	}
}
