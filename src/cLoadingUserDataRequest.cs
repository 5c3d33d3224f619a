/// <summary>
/// Receives the user data load module's messages. Once every step has loaded, it reports success
/// and then initialises the user, item and menu doll managers. Continue messages restart at the
/// mode they carry, and a missing header restarts at Default.
/// </summary>
public class cLoadingUserDataRequest : cAPIModuleRequest<LoadingUserData>, ApiModuleBase.IMessageHandlerBase, LoadingUserData.IMessageHandler
{
    public cLoadingUserDataRequest() : base() { }

    public void IUserDataLoadingSucceeded()
    {
        UnityEngine.Debug.Log("********************** ALL LOAD SUCCESS ************************");
        LoadingUserDataSucceeded();
        // These run after Succeeded(null), in this order: user data, then the item info list, then
        // the menu dolls.
        cUserDataManager.GetManager().InitUserData();
        cInvItem.GetManager().InitItemInfoList();
        cMenuDollManager.GetManager().InitMenuDollAll();
    }    
	
    public void IProgressUpdateNortify(LoadingUserData.eMode mode)
    {
        UnityEngine.Debug.Log("********************** LOAD SUCCESS : " + mode + " ************************");
    }

    public void IMissingHeaders()
    {
        UnityEngine.Debug.Log("********************** MISSING HEADER ************************");
        // A missing header restarts the load from the first step.
        ReqStart((int)LoadingUserData.eMode.Default);
    }

    public void IHasNeedContinueCode(LoadingUserData.eMode mode)
    {
        UnityEngine.Debug.Log("********************** NEED CONTINUE INIT : " + mode + " ************************");
        // The mode is cast to int unchanged, so the failed step itself is retried.
        ReqStart((int)mode);
    }

    private void LoadingUserDataSucceeded()
    {
        Succeeded(null);
    }

    protected override EvviNix.Game.Const.eApiInfo GetAPIInfo()
    {
        return mLoadModule.LastAPI;
    }
}
