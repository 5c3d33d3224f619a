/*
 * Requests the login bonus for one type and reports the result to a message handler, but skips the
 * request when the base class's keep-up check, keyed by that type, holds. In that case CoMain
 * reports AlreadyGet with no network call. Otherwise it posts type, waits for the delegate to
 * clear ResWait, and sends ILoginBonusSucceeded only when a parsed LoginBonusInfo was stored. A
 * success and the three no-bonus codes call UpdateKeepUpKey, so later runs for the same type can
 * take the early exit.
 */
using System.Collections;
using EvviNix.Game.Const;

public class GetLoginBonus : ApiModule_CheckTimeSpan
{
	//================================================================//
	// protected property
	//================================================================//
	protected override double CheckSpanSec{
		// Overrides the base class's CheckSpanSec with a fixed 300.
		get{return 300;}
	}
	
	//================================================================//
	// struct
	//================================================================//
	[System.Serializable]
	public class LoginBonusInfo
	{
		public uint bonusId;
		public uint sheetId;
		public uint stamp;
		public LoginBonusPrize[] bonus_prize_list;
		public uint now_stamp_number;
		public uint next_stamp_number;

		/// <summary>
		/// Debug logging only; it prints the scalar fields and leaves bonus_prize_list out.
		/// </summary>
		public void Print()
		{
			Debug.Log("bonusId:"+this.bonusId+" sheetId:"+this.sheetId+" stamp:"+ this.stamp+" now_stamp_number:"+ this.now_stamp_number+" next_stamp_number:"+this.next_stamp_number);
		}
	}
	
	[System.Serializable]
	public class LoginBonusPrize
	{
		public uint stamp;
		public eItemType itemType;
		public string itemId;
		public uint count;
		
		public void Print()
		{
			Debug.Log("stamp:"+ this.stamp+" itemType:"+this.itemType+" itemId:"+this.itemId+" count:"+ this.count);
		}
	}

	//================================================================//
	// interface
	//================================================================//
	public interface IMessageHandler : ApiModuleBase.IMessageHandlerBase
	{
		void ILoginBonusSucceeded(LoginBonusInfo info);
		void ILoginBonusAlreadyGet(eApiResultCode err_code);
		void ILoginBonusAllGetEventBonus(eApiResultCode err_code);
		void ILoginBonusNone(eApiResultCode err_code);
		void IHasNeedContinueCode(eMode current_mode);
	}

	/// <summary>
	/// Member names double as SendMessage method names through ToString, so they must match the
	/// handler methods exactly.
	/// </summary>
	private enum eMessageHandler
	{
		ILoginBonusSucceeded,
		ILoginBonusAlreadyGet,
		ILoginBonusAllGetEventBonus,
		ILoginBonusNone,
		INotEnoughTheVirtualcoin,
		IHasNeedContinueCode,
		IHasComCanceledByUser,
		IHasFatalErrorCode,
	}

	public enum eMode
	{
		GetLoginBonus,
	}

	//================================================================//
	// method
	//================================================================//
	private void _LoginBonus_DelegateWithData(eApiResultCode result_code, string result_data)
	{
		switch (result_code) {
		case eApiResultCode.DbReadFailed:
		case eApiResultCode.DbWriteFailed:
		case eApiResultCode.TsmTransactionResultUnknown:
			SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), (eMode)Mode);
			break;
		case eApiResultCode.Success:
			LoginBonusInfo lbi = null;
			
			try {
				lbi = LitJson.JsonMapper.ToObject<LoginBonusInfo>(result_data);
			} catch(System.Exception e) {
				Debug.LogException(e);
				Debug.LogError("Data parse error in LoginBonusPrize");
			}
			
			if (lbi == null) {
				// 通信に失敗
				APIPacket.currentResultDump();
				SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), eApiResultCode.CommResponseDecodeFailed);
				break;
			}
			
			// Set only once the data has parsed.
			this.Res_LoginBonusInfo = lbi;

			// The keep-up key is refreshed here only after a parsed success, and in the three
			// no-bonus cases below. Fatal, cancel and retry codes leave it untouched, so the
			// server is asked again next time for that type.
			UpdateKeepUpKey( this.Req_Type.ToString() );
			ResSuccess = true;
			break;
			
		// These three results mark the type as handled and inform the handler but do not set
		// ResSuccess, so CoMain stops without sending ILoginBonusSucceeded.
		case eApiResultCode.LoginbonusNoneBonus:
			UpdateKeepUpKey( this.Req_Type.ToString() );
			SendMessage(eMessageHandler.ILoginBonusNone.ToString(), result_code);
			break;
			
		case eApiResultCode.LoginbonusAllGetEventBonus:
			UpdateKeepUpKey( this.Req_Type.ToString() );
			SendMessage(eMessageHandler.ILoginBonusAllGetEventBonus.ToString(), result_code);
			break;
			
		case eApiResultCode.LoginbonusAlreadyGetBonus:
			UpdateKeepUpKey( this.Req_Type.ToString() );
			SendMessage(eMessageHandler.ILoginBonusAlreadyGet.ToString(), result_code);
			break;
			
		case eApiResultCode.CommConnectionCanceledByUser:
			SendMessage(eMessageHandler.IHasComCanceledByUser.ToString(), result_code);
			break;
			
		default:
			APIPacket.currentResultDump();
			SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), result_code);
			break;
		}
		
		ResWait = false;
		
	}
	
	//================================================================//
	// method
	//================================================================//
	override protected IEnumerator CoMain()
	{
		// 今回はスルー
		if(IsKeepUp(this.Req_Type.ToString()))
		{
			SendMessage(eMessageHandler.ILoginBonusAlreadyGet.ToString(), eApiResultCode.LoginbonusAlreadyGetBonus);
			yield break;
		}

		// モードから。
		switch((eMode)Mode)
		{
		case eMode.GetLoginBonus:
			ResWait = true;
			// Reset before each post so that a success left over from an earlier run cannot let
			// CoMain report success after a failed response.
			ResSuccess = false;
			
			APIPacket.ClearPacket();
			APIPacket.InitPacket();
			APIPacket.Delegate = _LoginBonus_DelegateWithData;
			APIPacket.SetParam("type", this.Req_Type);

			APIPacket.post<ServerAccess.Result>(eApiInfo.GetLoginBonus, false, false, null);
			
			while(ResWait)
			{
				yield return genDefaultApiResponceWaitObject(0.1f);
			}
			
			// 失敗したら終わるで〜
			if(!ResSuccess)
				yield break;
			
			break;
		}		

		SendMessage(eMessageHandler.ILoginBonusSucceeded.ToString(), this.Res_LoginBonusInfo);
	}
	
	//================================================================//
	// property
	//================================================================//
	public uint Req_Type
	{
		set; get;
	}
	
	//================================================================//
	// property
	//================================================================//
	private LoginBonusInfo Res_LoginBonusInfo
	{
		set; get;
	}
}
