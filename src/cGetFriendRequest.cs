/*
 * Wraps a GetFriendRequest module. AttachComponent copies the type into Req_Type, the success
 * handler reports no data, and retry codes rerun the mode. Fatal errors replace the base handling
 * with an OK error dialog that carries the value of GetAPIInfo and the error code, with FatalError
 * passed as its callback.
 */
using EvviNix.Game.Const;
using UnityEngine;

public class cGetFriendRequest : cAPIModuleRequest<GetFriendRequest>, ApiModuleBase.IMessageHandlerBase, GetFriendRequest.IMessageHandler {
	
	// 状態
	public const int StateLoginBonusNone = 3;
	
	private GetLoginBonus.LoginBonusInfo mLoginBonusResult;
	
	/// <summary>
	/// リクエストの属性を設定して実行を開始
	/// </summary>
	/// <param name='type'>種別</param>
	public void AttachComponent(uint type)
	{
		base.AttachComponent();
		
		if (mLoadModule != null)
		{
			mLoadModule.Req_Type = type;
		}
	}

	public void ILoginBonusSucceeded()
	{
		Debug.Log ("********************** GETLOGINBONUS SUCCEEDED ************************");
		Succeeded(null);
	}

	public void IHasNeedContinueCode(GetFriendRequest.eMode  current_mode ) {
		Debug.Log ("********************** NEED RETRY " + current_mode + "  ************************");
		Retry( (int)current_mode );
	}

	public override void IHasFatalErrorCode( eApiResultCode err_code ) {
		Debug.Log ("********************** !!!!! FATAL ERROR [ " + err_code + " ] !!!!! ************************");
		// The dialog is built with the value of GetAPIInfo and the received code, so it shows
		// whatever API this class reports.
		SetDialog( new ErrorDialogInfo( eDialogType.OK, "ConnectError", GetAPIInfo(), err_code, null, FatalError ) );
	}
	
	protected override eApiInfo GetAPIInfo() {
		return eApiInfo.GetLoginBonus;
	}
}
