/*
 * Sends one exchange-item purchase request for Req_ItemId and reports the result to the same
 * GameObject through SendMessage. CoMain resets APIPacket, registers
 * _BuyExchangeItem_DelegateWithData as the response callback, posts, and then polls until that
 * callback clears ResWait. CoMain sends IBuyExchangeItemSucceeded only if the callback set
 * ResSuccess; every failure is reported from the callback instead.
 */
using System.Collections;
using EvviNix.Game.Const;

public class BuyExchangeItem : ApiModuleBase 
{
	#region Nested
	public interface IMessageHandler : IMessageHandlerBase
	{
   		void IBuyExchangeItemSucceeded();
		void IHasNeedContinueCode(eMode current_mode);
	}
	
	enum eMessageHandler : int {
		IBuyExchangeItemSucceeded,
		IHasNeedContinueCode,
		IHasComCanceledByUser,
		IHasFatalErrorCode,
	}
	#endregion
	
	#region Enums
	public enum eMode : int {
		BuyExchangeItem,
	};
	#endregion

	#region Property
	public uint Req_ItemId { get; set; }
	#endregion

	#region Others
	protected override IEnumerator CoMain()
	{
		eMode mode = (eMode)this.Mode;
		
		switch (mode)
		{
		case eMode.BuyExchangeItem:
			{
				// ResSuccess is reset so that a success left over from an earlier run cannot make
				// this run report success after a failed response.
				ResWait = true;
				ResSuccess = false;

				//APIパケット初期化
				APIPacket.ClearPacket();
				APIPacket.InitPacket();
				
				//APIパケット設定
				APIPacket.Delegate = new PacketBase.DelegateMethod(_BuyExchangeItem_DelegateWithData);
				APIPacket.SetParam( "item_id", this.Req_ItemId );
				
				//APIパケット送信
				APIPacket.post<ServerAccess.Result>(eApiInfo.BuyExchangeItem);
				//レスポンスまで待機
				while(ResWait){
					yield return genDefaultApiResponceWaitObject();
				}
				if (!ResSuccess)
				{
					yield break;
				}
			}
			break;
		}
		
		this.gameObject.SendMessage( eMessageHandler.IBuyExchangeItemSucceeded.ToString() );
	}
	#endregion
	#region API response & error handling
	/// <summary>
	/// Maps the server result to at most one handler message, and DbReadFailed asks the listener to
	/// continue with the current mode. ResWait is cleared on every path, so the wait loop in CoMain
	/// always ends.
	/// </summary>
	void _BuyExchangeItem_DelegateWithData(eApiResultCode result_code, string result_data) {
		switch (result_code) {
		case eApiResultCode.Success:
			ResSuccess = true;
			break;
		case eApiResultCode.DbReadFailed:
			this.gameObject.SendMessage( eMessageHandler.IHasNeedContinueCode.ToString(), (eMode)this.Mode );
			break;
		case eApiResultCode.CommConnectionCanceledByUser:
			this.gameObject.SendMessage( eMessageHandler.IHasComCanceledByUser.ToString(), result_code );
			break;
		default:
			APIPacket.currentResultDump();
			this.gameObject.SendMessage( eMessageHandler.IHasFatalErrorCode.ToString(), result_code );
			break;
		}
		
	    ResWait = false;
	}
	#endregion
}
