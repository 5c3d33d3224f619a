/*
 * Wraps the BuyGameContinue module. Success becomes Succeeded with the result, and a database
 * failure becomes Retry with the same mode. An invalid mission context shows an OK dialog, and
 * closing it sets State to StateMissionInvalidContext. Error is overridden to show an OK dialog
 * that reports the BuyGameContinue API.
 */
using System;
using UnityEngine;

using EvviNix.Game.Const;

public class cContinueRoundRequest : cAPIModuleRequest<BuyGameContinue>, BuyGameContinue.IMessageHandler
{
	#region Public Properties
	public System.Action NotEnoughTheVirtualCoinCallback { protected get; set; }
	#endregion

    /// <summary>
    /// These values extend the base request's State numbers; a caller watching State sees 3 once
    /// the invalid-context dialog is closed.
    /// </summary>
    public const int StateMissionInvalidContext = 3;    //!< ラウンドデータ再取得
    public const int StateNotTheVirtualCoin = 4;

    public override void AttachComponent()
	{
		base.AttachComponent();
	}

	#region BuyGameContinue.IMessageHandler

    public override void IHasFatalErrorCode(EvviNix.Game.Const.eApiResultCode err_code)
    {
        base.IHasFatalErrorCode(err_code);
    }

	public void IBuyGameContinueSucceeded( BuyGameContinue.BuyGameContinueResult result )
	{
		Debug.Log("********************** CONTINUE ROUND SUCCEEDED ************************");
		Succeeded(result);
	}
	
	public void INotEnoughTheVirtualcoin( eApiResultCode err_code )
	{
		Debug.Log("********************** NOT ENOUGH THE VIRTUALCOIN ************************");
	}
	
	/// <summary>
	/// ミッション情報の再取得
	/// </summary>
	public void IHasMissionInvalidContext( eApiResultCode err_code )
	{
		Debug.Log("********************** MISSION INVALID CONTEXT ************************");
		// Closing the dialog runs MissionInvalidContext.
		SetDialog(new ErrorDialogInfo(eDialogType.OK, "ConnectError", GetAPIInfo(), err_code, null, MissionInvalidContext));
	}
	/// <summary>
	/// Dialog close callback; the State change is how the caller learns that round data must be
	/// fetched again.
	/// </summary>
	private void MissionInvalidContext()
	{
		State = StateMissionInvalidContext;
	}

	public void IHasNeedContinueCode( BuyGameContinue.eMode current_mode )
	{
        Debug.Log("********************** NEED CONTINUE ************************");
        Retry((int)current_mode);

	}

    #endregion

	/// <summary>
	/// Every error shows an OK dialog, which is reported under the BuyGameContinue API info.
	/// </summary>
	protected override void Error( eApiResultCode err_code )
	{
		// エラー時ダイアログ
		SetDialog(new ErrorDialogInfo(eDialogType.OK, "ConnectError", GetAPIInfo(), err_code, null, ErrorDecideCallback));
	}

	protected override eApiInfo GetAPIInfo()
	{
		return eApiInfo.BuyGameContinue;
	}
}
