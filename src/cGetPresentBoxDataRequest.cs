/*
 * Connects GetPresentBoxData's messages to the generic request wrapper. Completion calls Succeeded
 * with no payload, a continue code retries the same mode, and error dialogs use the module's own
 * API name.
 */
using UnityEngine;
using EvviNix.Game.Const;

public class cGetPresentBoxDataRequest : cAPIModuleRequest<GetPresentBoxData>, GetPresentBoxData.IMessageHandler {
    #region Methods
	public void IPresentBoxDataLoadingSucceeded()
	{
		Debug.Log("********************** PRESENT LIST SUCCEEDED ************************");
		
		this.Succeeded(null); 
	}
	
	public void IHasNeedContinueCode(GetPresentBoxData.eMode current_mode)
	{
		Debug.Log("********************** NEED CONTINUE ************************");

		Retry((int)current_mode);
	}
	#endregion
	protected override eApiInfo GetAPIInfo()
	{
		return mLoadModule.PresentBoxDataApiName;
	}
}
