/// <summary>
/// Receives the master data load module's messages. Completion is logged and calls Succeeded(null),
/// progress is only logged, and a continue message requests a restart from the mode it carries.
/// </summary>
public class cLoadingMasterDataRequest : cAPIModuleRequest<LoadingMasterData>, ApiModuleBase.IMessageHandlerBase, LoadingMasterData.IMessageHandler
{
    public cLoadingMasterDataRequest() : base() { }

    public override void AttachComponent()
	{
		base.AttachComponent();
	}

    public void IMasterDataLoadingSucceeded()
    {
        UnityEngine.Debug.Log("********************** ALL LOAD SUCCESS ************************");
        LoadingMasterDataSucceeded();
    }    
	
    public void IProgressUpdateNortify(LoadingMasterData.eMode mode)
    {
        UnityEngine.Debug.Log("********************** LOAD SUCCESS : " + mode + " ************************");
    }

    public void IHasNeedContinueCode(LoadingMasterData.eMode mode)
    {
        UnityEngine.Debug.Log("********************** NEED CONTINUE INIT : " + mode + " ************************");
        // Restarts at the given mode rather than at Default.
        ReqStart((int)mode);
    }

    private void LoadingMasterDataSucceeded()
    {
        Succeeded(null);
    }

    protected override EvviNix.Game.Const.eApiInfo GetAPIInfo()
    {
        // The API info reported for this request is the module's LastAPI.
        return mLoadModule.LastAPI;
    }
}
