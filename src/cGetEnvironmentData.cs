/*
 * Handles results of the GetApiEnvironmentData module through the shared cAPIModuleRequest base:
 * success calls Succeeded, a retry request repeats the reported step, and other errors show an OK
 * dialog.
 */
using UnityEngine;

public class cGetEnvironmentData : cAPIModuleRequest<GetApiEnvironmentData>,
	GetApiEnvironmentData.IMessageHandler
{
	#region GetApiEnvironmentData.IMessageHandler の実装

	public void IGetApiEnvironmentDataSucceeded()
	{
		Debug.Log("********************** GET ENVIRONMENT DATA SUCCEEDED ************************");
		Succeeded();
	}

	/// <summary>
	/// Retries from the step the module reports.
	/// </summary>
	public void IHasNeedContinueCode( GetApiEnvironmentData.eMode current_mode )
	{
		Debug.Log("********************** NEED CONTINUE ************************");
		Retry((int)current_mode);
	}

	/// <summary>
	/// Shows the dialog first and then calls ErrorStartCallback, which may be null.
	/// </summary>
	protected override void Error( EvviNix.Game.Const.eApiResultCode err_code )
	{
		SetDialog(new ErrorDialogInfo(eDialogType.OK, "ConnectError2", GetAPIInfo(), err_code, null, ErrorDecideCallback));
		if( ErrorStartCallback != null ) ErrorStartCallback();
	}

	public override void IHasFatalErrorCode( EvviNix.Game.Const.eApiResultCode err_code )
	{
		base.IHasFatalErrorCode( err_code );
	}
	#endregion

	#region CApplicationModule の継承 / 実装

	protected override EvviNix.Game.Const.eApiInfo GetAPIInfo()
	{
		return EvviNix.Game.Const.eApiInfo.GetEnvironmentData;
	}

	#endregion
}
