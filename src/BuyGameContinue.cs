/*
 * Buys a game continue through the API and reports the outcome to a message handler by method name
 * through SendMessage. CoMain sets ResWait, resets the packet, installs the delegate and posts,
 * then polls until the delegate clears ResWait. The delegate turns each result code into one
 * handler message, or, on a parsed success, stores the result and sets ResSuccess. Only with
 * ResSuccess set does CoMain go on to send IBuyGameContinueSucceeded with the stored result.
 */
using System.Collections;
using EvviNix.Game.Const;

public class BuyGameContinue : ApiModuleBase
{
	/// <summary>
	/// Filled by LitJson from the success response body, which matches members by name, so these
	/// field names must match the JSON keys.
	/// </summary>
	[System.Serializable]
	public class BuyGameContinueResult
	{
		public string mission_id;
		public uint round_no;
		public uint bonus_dash;
	}

	//================================================================//
	// interface
	//================================================================//
	public interface IMessageHandler : ApiModuleBase.IMessageHandlerBase
	{
		void IBuyGameContinueSucceeded(BuyGameContinueResult buy_game_continue_result);
		void INotEnoughTheVirtualcoin(eApiResultCode err_code);
		void IHasMissionInvalidContext(eApiResultCode err_code);
		void IHasNeedContinueCode(eMode current_mode);
	}

	/// <summary>
	/// Each member's ToString() is the method name passed to SendMessage, so a member must be
	/// spelled exactly like the handler method it targets.
	/// </summary>
	private enum eMessageHandler
	{
		IBuyGameContinueSucceeded,
		INotEnoughTheVirtualcoin,
		IHasNeedContinueCode,
		IHasMissionInvalidContext,
		IHasComCanceledByUser,
		IHasFatalErrorCode,
	}

	public enum eMode
	{
		BuyGameContinue,
	}
	
	private void _BuyGameContinue_DelegateWithData(eApiResultCode result_code, string result_data)
	{
		switch (result_code) {
		case eApiResultCode.DbReadFailed:
		case eApiResultCode.DbWriteFailed:
		case eApiResultCode.TsmTransactionResultUnknown:
			// DB read or write failures and an unknown transaction result ask the handler for a
			// retry, passing the current mode back as the module's eMode.
			this.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), (eMode)Mode);
			break;
		case eApiResultCode.Success:
		{
			BuyGameContinueResult result = null;
			try {
				result = LitJson.JsonMapper.ToObject<BuyGameContinueResult>(result_data);
			} catch(System.Exception e) {
				Debug.LogException(e);
				Debug.LogError("Data parse error in BuyGameContinue");
			}

			// A throwing parse and a null result both end here and are reported as
			// CommResponseDecodeFailed, without setting ResSuccess.
			if (result == null) {
				// 通信に失敗
				APIPacket.currentResultDump();
				this.SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), eApiResultCode.CommResponseDecodeFailed);
				break;
			}

            // Set only when parsing succeeded.
            this.Res_BuyGameContinueResult = result;
            this.ResSuccess = true;
		} break;
        case EvviNix.Game.Const.eApiResultCode.NotEnoughTheVirtualcoin:
            this.SendMessage(eMessageHandler.INotEnoughTheVirtualcoin.ToString(), result_code);
            break;
        case EvviNix.Game.Const.eApiResultCode.MissionInvalidContext:
            APIPacket.currentResultDump();
            this.SendMessage(eMessageHandler.IHasMissionInvalidContext.ToString(), result_code);
            break;
		case eApiResultCode.CommConnectionCanceledByUser:
			SendMessage(eMessageHandler.IHasComCanceledByUser.ToString(), result_code);
			break;
			
		default:
			APIPacket.currentResultDump();
			this.SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), result_code);
			break;
		}
		// Cleared after every branch, failures included, so the polling loop in CoMain ends
		// whichever message was sent.
		this.ResWait = false;
	}
	
	//================================================================//
	// method
	//================================================================//
	override protected IEnumerator CoMain()
	{
		// モードから。
		switch((eMode)Mode)
		{
			case eMode.BuyGameContinue:
				this.ResWait = true;
				
				APIPacket.ClearPacket();
				APIPacket.InitPacket();
				APIPacket.Delegate = _BuyGameContinue_DelegateWithData;
				APIPacket.post<ServerAccess.Result>(eApiInfo.BuyGameContinue, false, false, null);
				
				while(this.ResWait)
				{
					// Checks ResWait again once per second until the delegate above clears it.
					yield return new UnityEngine.WaitForSeconds(1f);
				}
				
				// 失敗したら終わるで〜
				if(!this.ResSuccess)
					yield break;
				
				break;
		}		
		
		this.SendMessage(eMessageHandler.IBuyGameContinueSucceeded.ToString(), this.Res_BuyGameContinueResult);
	}
	
	//================================================================//
	// property
	//================================================================//
	private BuyGameContinueResult Res_BuyGameContinueResult
	{
		set; get;
	}
}
