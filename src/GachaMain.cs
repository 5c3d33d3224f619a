/*
 * Sends one gacha draw request and reports the outcome to handlers on the same GameObject through
 * SendMessage. CoMain resets the APIPacket, registers _GachaMain_DelegateWithData as its callback,
 * posts the request and then polls ResWait until the callback clears it. The callback turns each
 * result code into one handler message; on Success it parses the JSON body into a GachaResult and
 * stores it in Res_GachaResult. ResWait and ResSuccess are the state the coroutine and the
 * callback share, and CoMain sends IGachaMainSucceeded with Res_GachaResult only after the wait
 * ends with ResSuccess set.
 */
using System.Collections;
using System;
using System.Collections.Generic;


public class GachaMain : ApiModuleBase {

	//--- サーバー返答データ型定義 ---
	[Serializable]
	public class ResultPrize
	{
		/// <summary>
		/// LitJson maps response JSON keys onto these public fields by name, so renaming a field
		/// breaks the mapping for that key.
		/// </summary>
		public string itemId;
		public EvviNix.Game.Const.eItemType itemType;
		public bool toPresent;
		public bool newFlag;
		/// <summary>
		/// Declaring the four-argument constructor removes the implicit parameterless one, so this
		/// empty constructor is what lets the JSON mapper create instances.
		/// </summary>
		public ResultPrize(){}
		public ResultPrize(string id0, EvviNix.Game.Const.eItemType it0, bool p0, bool n0)
		{
			itemId = id0;
			itemType = it0;
			toPresent = p0;
			newFlag = n0;
		}
	}

	/// <summary>
	/// An extra item handed out alongside the draw results, with a count; it keeps the same
	/// parameterless-constructor rule as ResultPrize for JSON mapping.
	/// </summary>
	[Serializable]
	public class ExtraPrize
	{
		public EvviNix.Game.Const.eItemType itemType;
		public string itemId;
		public uint count;
		public ExtraPrize(){}
		public ExtraPrize(string id0, EvviNix.Game.Const.eItemType it0, uint c0)
		{
			itemId		= id0;
			itemType	= it0;
			count		= c0;
		}
	}


	[Serializable]
	public class GachaResult 
	{
		/// <summary>
		/// Root object of the Success response body: the drawn prizes and the extra prizes arrive
		/// as two separate arrays.
		/// </summary>
		public ResultPrize[] gachaResult;
		public ExtraPrize[] extraResult;
    }


	public GachaMain()
		: base()
	{
	}

	//--- リクエスト引数定義 ---
	public uint Req_GachaId { get; set; }
	/// <summary>
	/// Sent to the server only when greater than 1; for 0 or 1 the discharge_number parameter is
	/// left out. For example, 10 sends discharge_number=10, while 1 sends only gacha_id.
	/// </summary>
	public uint Req_DischargeNumber { get; set; }
	
	//--- サーバー返答結果 ---
	public GachaResult Res_GachaResult { get; set; }
    
    /// <summary>
    /// Only the GachaMain mode sends a request; if Mode casts to any other value, the switch is
    /// skipped and IGachaMainSucceeded is still sent with whatever Res_GachaResult holds.
    /// </summary>
    protected override IEnumerator CoMain()
    {
        eMode current_mode = (eMode)Mode;

        switch( current_mode )
        {
            case eMode.GachaMain:
            {
		        // レスポンス待機中フラグ(コールバックで落す)
		        ResWait	= true;

		        APIPacket.ClearPacket();
		        APIPacket.InitPacket();
				// The callback is registered before post so that it is in place when the response
				// is delivered.
				APIPacket.Delegate	= this._GachaMain_DelegateWithData;

				APIPacket.SetParam( "gacha_id", Req_GachaId );
				if( Req_DischargeNumber > 1 )	APIPacket.SetParam( "discharge_number", Req_DischargeNumber );		// 1のときは省略可

        		// パケットを送信
		        APIPacket.post<ServerAccess.Result>( EvviNix.Game.Const.eApiInfo.GachaMain );

				// レスポンス完了まで待機
		        while( this.ResWait ){ yield return genDefaultApiResponceWaitObject(); }

		        // On failure the coroutine ends silently here, because the callback has already
		        // sent the matching error message for every non-success path.
		        if( this.ResSuccess == false ){ yield break; }

		        break; }
        }
        
        
	    // 成功応答
        this.gameObject.SendMessage( eMessageHandler.IGachaMainSucceeded.ToString(), Res_GachaResult );
        
		yield break;
	}
	
	//--- 完了コールバック ---
	private void _GachaMain_DelegateWithData(EvviNix.Game.Const.eApiResultCode	result_code,
						                     string							result_data)
	{
		// DB read/write failures and an unknown transaction result ask the handler to decide
		// whether to continue, passing the current mode; user cancel, the three currency shortages
		// and the four gacha errors each get their own message; any unlisted code dumps the packet
		// and is reported as fatal.
		switch( result_code )
		{
			case EvviNix.Game.Const.eApiResultCode.DbReadFailed:
			case EvviNix.Game.Const.eApiResultCode.DbWriteFailed:
			case EvviNix.Game.Const.eApiResultCode.TsmTransactionResultUnknown:
			{
				this.gameObject.SendMessage( eMessageHandler.IHasNeedContinueCode.ToString(), (eMode)Mode );
				break;
			}
			
			case EvviNix.Game.Const.eApiResultCode.CommConnectionCanceledByUser:
			{
				this.gameObject.SendMessage( eMessageHandler.IHasComCanceledByUser.ToString(), result_code );
				break;
			}

			case EvviNix.Game.Const.eApiResultCode.Success:
			{
				// A parse exception is logged and swallowed, leaving this null, so a malformed
				// body is reported below as CommResponseDecodeFailed rather than as Success.
				GachaResult	iGachaResult	= null;
				try{
					iGachaResult = LitJson.JsonMapper.ToObject<GachaResult>( result_data );
				}catch( Exception e ){
					Debug.LogException(e);
					Debug.LogError("Data parse error in "+"GachaResult");
				}
				
				if( iGachaResult == null )
				{
					APIPacket.currentResultDump();
					this.gameObject.SendMessage( eMessageHandler.IHasFatalErrorCode.ToString(), EvviNix.Game.Const.eApiResultCode.CommResponseDecodeFailed );
					break;
				}
				
				// ここでレスポンスデータを保存する
				this.Res_GachaResult	= iGachaResult;
				
				// 結果レスポンス待機中フラグ
				this.ResSuccess	= true;
				
				break;
			}

			case EvviNix.Game.Const.eApiResultCode.NotEnoughTheVirtualcoin:
			{
				this.gameObject.SendMessage( eMessageHandler.INotEnoughTheVirtualcoin.ToString(), result_code );
				break;
			}
			
			case EvviNix.Game.Const.eApiResultCode.NotEnoughTheGamecoin:
			{
				this.gameObject.SendMessage( eMessageHandler.INotEnoughTheGamecoin.ToString(), result_code );
				break;
			}
			
			case EvviNix.Game.Const.eApiResultCode.NotEnoughTheGamepoint:
			{
				this.gameObject.SendMessage( eMessageHandler.INotEnoughTheGamepoint.ToString(), result_code );
				break;
			}

			case EvviNix.Game.Const.eApiResultCode.GachaError:
			{
				this.gameObject.SendMessage( eMessageHandler.IGachaError.ToString(), result_code );
				break;
			}
			
			case EvviNix.Game.Const.eApiResultCode.GachaCostTypeError:
			{
				this.gameObject.SendMessage( eMessageHandler.IGachaCostTypeError.ToString(), result_code );
				break;
			}
			
			case EvviNix.Game.Const.eApiResultCode.GachaInternalError:
			{
				this.gameObject.SendMessage( eMessageHandler.IGachaInternalError.ToString(), result_code );
				break;
			}
			
			case EvviNix.Game.Const.eApiResultCode.GachaInvalidTerm:
			{
				this.gameObject.SendMessage( eMessageHandler.IGachaInvalidTerm.ToString(), result_code );
				break;
			}

			default:
			{
				APIPacket.currentResultDump();
				this.gameObject.SendMessage( eMessageHandler.IHasFatalErrorCode.ToString(), result_code );
				break;
			}
		}

		// Cleared on every path, including errors, so CoMain's wait loop always ends once this
		// callback has run; ResSuccess is set true only on the successful parse path.
		this.ResWait	= false;
	}


	/// <summary>
	/// Receivers implement these methods; SendMessage finds them by the string names taken from
	/// eMessageHandler.
	/// </summary>
	public interface IMessageHandler : ApiModuleBase.IMessageHandlerBase {
		void IGachaMainSucceeded( GachaResult info );
		void IGachaError( EvviNix.Game.Const.eApiResultCode err_code );
		void IGachaCostTypeError( EvviNix.Game.Const.eApiResultCode err_code );
		void IGachaInternalError( EvviNix.Game.Const.eApiResultCode err_code );
		void IGachaInvalidTerm( EvviNix.Game.Const.eApiResultCode err_code );
		void INotEnoughTheVirtualcoin( EvviNix.Game.Const.eApiResultCode err_code );
		void INotEnoughTheGamecoin( EvviNix.Game.Const.eApiResultCode err_code );
		void INotEnoughTheGamepoint( EvviNix.Game.Const.eApiResultCode err_code );
	}

	/// <summary>
	/// Each member's ToString() is used as the SendMessage method name, so a member must spell its
	/// handler method exactly, and renaming either one breaks delivery.
	/// </summary>
	private enum eMessageHandler {
		IGachaMainSucceeded,
		IGachaError,
		IGachaCostTypeError,
		IGachaInternalError,
		IGachaInvalidTerm,
		INotEnoughTheVirtualcoin,
		INotEnoughTheGamecoin,
		INotEnoughTheGamepoint,
		IHasComCanceledByUser,
		IHasNeedContinueCode,
		IHasFatalErrorCode,
	}


	//--- state ---
	public enum eMode {
		GachaMain,
	}
}
