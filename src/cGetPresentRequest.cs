/*
 * Wraps GetPresent for callers. AttachComponent passes the gift ids to the module, and a success
 * forwards the parsed result to Succeeded. Continue codes retry the same mode, and the three
 * gift-specific failures open an OK error dialog tied to FatalError.
 */
using UnityEngine;
using EvviNix.Game.Const;

public class cGetPresentRequest : cAPIModuleRequest<GetPresent>, GetPresent.IMessageHandler 
{
    #region Methods
	public void AttachComponent(string[] presentIds)
	{
		base.AttachComponent();
		
		// The ids are stored only when the base attach produced a module. They must be set before
		// the module's CoMain runs, because it reads them when building the request.
		if (mLoadModule != null)
		{
			mLoadModule.Req_PresentIds = presentIds;
		}
	}
	
	public void IGetPresentSucceeded( GetPresent.ResultGetPresent result_get_present )
	{
		Debug.Log("********************** GET PRESENT SUCCEEDED ************************");
		
		this.Succeeded( result_get_present ); 
	}
	
	public void IPresentFailedToSelectUserData(eApiResultCode err_code)
	{
		Debug.Log("********************** PRESENT FALIED TO SELECT USERDATA ************************");
		SetDialog(new ErrorDialogInfo(eDialogType.OK, "ConnectError", GetAPIInfo(), err_code, null, FatalError));
	}
	
	public void IPresentFailedToUpdateUserData(eApiResultCode err_code)
	{
		Debug.Log("********************** PRESENT FALIED TO UPDATE USERDATA ************************");
		SetDialog(new ErrorDialogInfo(eDialogType.OK, "ConnectError", GetAPIInfo(), err_code, null, FatalError));
	}

	public void IHasNeedContinueCode(GetPresent.eMode current_mode)
	{
		Debug.Log("********************** NEED CONTINUE ************************");

		Retry((int)current_mode);
	}
	
	public void IPresentInternalError(eApiResultCode err_code)
	{
		Debug.Log("********************** PRESENT INTERNAL ERROR ************************");
		// Unlike the two user-data failures, an internal error uses the GiftGetError dialog text
		// key.
		SetDialog(new ErrorDialogInfo(eDialogType.OK, "GiftGetError", GetAPIInfo(), err_code, null, FatalError));
	}
	#endregion
	protected override eApiInfo GetAPIInfo()
	{
		return eApiInfo.GetPresent;
	}

}
