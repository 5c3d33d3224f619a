/*
 * Wraps the GachaMain API module for callers, with AttachComponent attaching the module and
 * passing it the gacha id and discharge number. The module's handler calls land here. A success
 * stores the GachaResult and completes the request through Succeeded(null). General, cost-type,
 * internal and term errors open an OK error dialog. Currency shortages set State to one of the
 * public constants and fire the matching callback when one is set, and a continue code passes the
 * mode to Retry.
 */
using EvviNix.Game.Const;

public class cGachaMainRequest : cAPIModuleRequest<GachaMain>, ApiModuleBase.IMessageHandlerBase, GachaMain.IMessageHandler
{
    /// <summary>
    /// Public State values that let callers tell which currency shortage occurred.
    /// </summary>
    public const int StateNotEnoughTheVirtualcoin = 3;
    public const int StateNotEnoughTheGamecoin = 4;
    public const int StateNotEnoughTheGamepoint = 5;

    private GachaMain.GachaResult mGachaResult;
    
    public System.Action NotEnoughTheVirtualcoinCallback { get; set; }
    public System.Action NotEnoughTheGamecoinCallback { get; set; }
    public System.Action NotEnoughTheGamepointCallback { get; set; }

    public GachaMain.GachaResult GachaResult { get { return this.mGachaResult; }}

	public void AttachComponent(uint gachaId, uint dischargeNumber)
	{
		base.AttachComponent();
		// Parameters are copied only when base.AttachComponent left a module in mLoadModule, and
		// they must be in place before the module's request runs.
		if (this.mLoadModule != null) {
			this.mLoadModule.Req_GachaId = gachaId;
			this.mLoadModule.Req_DischargeNumber = dischargeNumber;
		}
    }
    
    public void IGachaMainSucceeded(GachaMain.GachaResult result)
    {
        Debug.Log("********************** GACHAMAIN SUCCEEDED ************************");
        this.mGachaResult = result;
        GachaMainSucceeded();
    }

    public void IGachaError(eApiResultCode err_code)
    {
        Debug.Log("********************** IGachaError [ " + err_code + " ] !!!!! ************************");
        SetDialog(new ErrorDialogInfo(eDialogType.OK, "ConnectError", GetAPIInfo(), err_code, null, null, null, null));
    }

    public void IGachaCostTypeError(eApiResultCode err_code)
    {
        Debug.Log("********************** IGachaCostTypeError [ " + err_code + " ] !!!!! ************************");
        SetDialog(new ErrorDialogInfo(eDialogType.OK, "ConnectError", GetAPIInfo(), err_code, null, null, null, null));
    }

    public void IGachaInternalError(eApiResultCode err_code)
    {
        Debug.Log("********************** IGachaInternalError [ " + err_code + " ] !!!!! ************************");
        SetDialog(new ErrorDialogInfo(eDialogType.OK, "ConnectError", GetAPIInfo(), err_code, null, null, null, null));
    }

	public void IGachaInvalidTerm(eApiResultCode err_code)
	{
		Debug.Log("********************** IGachaInvalidTerm [ " + err_code + " ] !!!!! ************************");
		// Unlike the other errors, this dialog receives ReloadGahcaList, which switches to the
		// GachaList scene in the Gacha group when called.
		SetDialog(new ErrorDialogInfo(eDialogType.OK, "GachaTermEnd", GetAPIInfo(), err_code, null, ReloadGahcaList, null, null));
    }

    public void INotEnoughTheVirtualcoin(eApiResultCode err_code)
    {
        Debug.Log("********************** INotEnoughTheVirtualcoin [ " + err_code + " ] !!!!! ************************");
        NotEnoughTheVirtualcoin();
    }

    public void INotEnoughTheGamecoin(eApiResultCode err_code)
    {
        Debug.Log("********************** INotEnoughTheGamecoin [ " + err_code + " ] !!!!! ************************");
        NotEnoughTheGamecoin();
    }

    public void INotEnoughTheGamepoint(eApiResultCode err_code)
    {
        Debug.Log("********************** INotEnoughTheGamepoint [ " + err_code + " ] !!!!! ************************");
        NotEnoughTheGamepoint();
    }
	
	public void IHasNeedContinueCode(GachaMain.eMode current_mode)
	{
		Debug.Log("********************** NEED RETRY "+ current_mode  +"  ************************");
		// The module's eMode is passed as an int to the base class's Retry.
		Retry((int)current_mode);
	}
	
	private void ReloadGahcaList()
	{
		cSceneLoader.GetMan ().ChangeScene (cSceneGroup.Group.Gacha, "GachaList", false, true);
	}

    private void GachaMainSucceeded()
    {
        Succeeded(null);
    }
    
    private void NotEnoughTheVirtualcoin()
    {
        // State is set before the callback runs, so a callback that reads State already sees
        // StateNotEnoughTheVirtualcoin; with no callback set, only State changes.
        State = StateNotEnoughTheVirtualcoin;
        if(this.NotEnoughTheVirtualcoinCallback != null)
            this.NotEnoughTheVirtualcoinCallback();
    }

    private void NotEnoughTheGamecoin()
    {
        State = StateNotEnoughTheGamecoin;
        if(this.NotEnoughTheGamecoinCallback != null)
            this.NotEnoughTheGamecoinCallback();
    }

    private void NotEnoughTheGamepoint()
    {
        State = StateNotEnoughTheGamepoint;
        if(this.NotEnoughTheGamepointCallback != null)
            this.NotEnoughTheGamepointCallback();
    }
    
	/// <summary>
	/// Identifies this API to the error dialogs built above.
	/// </summary>
	protected override eApiInfo GetAPIInfo()
	{
        return eApiInfo.GachaMain;
	}
}
