/*
 * Wraps the GetGachaList module: AttachComponent passes it the force-get flag, a success completes
 * the request with no payload, and a continue code passes the mode to Retry.
 */
using EvviNix.Game.Const;

public class cGetGachaListRequest : cAPIModuleRequest<GetGachaList>, ApiModuleBase.IMessageHandlerBase, GetGachaList.IMessageHandler
{
	public void AttachComponent(bool bForceGet)
	{
		base.AttachComponent();
		if (this.mLoadModule != null) {
			// Set only when base.AttachComponent attached a module.
			this.mLoadModule.Req_ForceGet = bForceGet;
		}
    }
    
    public void IGetGachaListSucceeded()
    {
        Debug.Log("********************** GETGACHALIST SUCCEEDED ************************");
        GetGachaListSucceeded();
    }
	
	public void IHasNeedContinueCode(GetGachaList.eMode current_mode)
	{
		Debug.Log("********************** NEED RETRY "+ current_mode  +"  ************************");
		Retry((int)current_mode);
	}

    private void GetGachaListSucceeded()
    {
        Succeeded(null);
    }
    
	protected override eApiInfo GetAPIInfo()
	{
        return eApiInfo.GetGachaList;
	}
}
