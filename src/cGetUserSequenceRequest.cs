/// <summary>
/// Receives the user sequence module's SendMessage calls and logs each one. On completion it calls
/// Succeeded(null). A continue message requests a restart at the mode it carries, and a missing
/// header requests a restart at Default.
/// </summary>
public class cGetUserSequenceRequest : cAPIModuleRequest<GetUserSequence>, ApiModuleBase.IMessageHandlerBase, LoadingUserData.IMessageHandler
{
    public cGetUserSequenceRequest() : base() { }

    public void IUserDataLoadingSucceeded()
    {
        UnityEngine.Debug.Log("********************** ALL LOAD SUCCESS ************************");
        LoadingUserDataSucceeded();
    }    
	
    public void IProgressUpdateNortify(LoadingUserData.eMode mode)
    {
        UnityEngine.Debug.Log("********************** LOAD SUCCESS : " + mode + " ************************");
    }

    public void IMissingHeaders()
    {
        UnityEngine.Debug.Log("********************** MISSING HEADER ************************");
        // A missing header restarts from the first step rather than the failed step.
        ReqStart((int)LoadingUserData.eMode.Default);
    }

    public void IHasNeedContinueCode(LoadingUserData.eMode mode)
    {
        UnityEngine.Debug.Log("********************** NEED CONTINUE INIT : " + mode + " ************************");
        // The mode is cast straight to int, so a failure in one step is retried from that same
        // step.
        ReqStart((int)mode);
    }

    private void LoadingUserDataSucceeded()
    {
        Succeeded(null);
    }

    protected override EvviNix.Game.Const.eApiInfo GetAPIInfo()
    {
        // Reports the module's LastAPI as the API for this request.
        return mLoadModule.LastAPI;
    }
}
