/*
 * Handles the results of the GetApiEndPoint module through the shared cAPIModuleRequest base.
 * AttachComponent passes the client version into the module, and the handler methods turn success,
 * retry and error results into base calls or OK dialogs. An invalid version or a datasheet error
 * shows a dialog whose callback sets State to the matching constant before calling FatalError.
 */
using UnityEngine;

public class cGetEndPoint : cAPIModuleRequest<GetApiEndPoint>,
	GetApiEndPoint.IMessageHandler
{
	#region 固有の定義

	/// <summary>
	/// Set in State just before FatalError, so whatever reads State can tell which of these two
	/// errors ended the request.
	/// </summary>
	public const int StateInvalidVersion = 3;
	public const int StateEndPointDatasheetError = 4;

	#endregion

	/// <summary>
	/// The version is set only if mLoadModule is non-null after the base AttachComponent call.
	/// </summary>
	public void AttachComponent(string clientVersion)
	{
		base.AttachComponent();

		if(mLoadModule != null)
		{
			mLoadModule.Req_ClientVersion = clientVersion;
		}
	}

	#region GetApiEndPoint.IMessageHandler の実装

	public void IGetApiEndPointSucceeded()
	{
		Debug.Log("********************** GET API ENDPOINT SUCCEEDED ************************");
		Succeeded();
	}

	public void IHasInvalidVersion(EvviNix.Game.Const.eApiResultCode err_code)
	{
		Debug.Log("********************** INVALID VERSION ************************");
		SetDialog(new ErrorDialogInfo(eDialogType.OK, "LoginError", GetAPIInfo(), err_code, null, InvalidVersion));
	}

	public void IEndPointDatasheetError(EvviNix.Game.Const.eApiResultCode err_code)
	{
		Debug.Log("********************** ENDPOINT DATASHEET ERROR ************************");
		SetDialog(new ErrorDialogInfo(eDialogType.OK, "LoginError", GetAPIInfo(), err_code, null, EndPointDatasheetError));
	}

	/// <summary>
	/// Retries from the step the module reports.
	/// </summary>
	public void IHasNeedContinueCode( GetApiEndPoint.eMode current_mode )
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
		return EvviNix.Game.Const.eApiInfo.GetApiEndpoint;
	}

	/// <summary>
	/// Runs as the dialog callback, so State changes only after the user closes the dialog.
	/// </summary>
	private void InvalidVersion()
	{
		State = StateInvalidVersion;
		FatalError();
	}

	private void EndPointDatasheetError()
	{
		State = StateEndPointDatasheetError;
		FatalError();
	}

	#endregion
}
