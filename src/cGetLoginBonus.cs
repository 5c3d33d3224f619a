/*
 * Wraps GetLoginBonus: AttachComponent passes it the bonus type, and a success logs and stores the
 * LoginBonusInfo before calling Succeeded(null). The none, all-event-got and already-got outcomes
 * all go through LoginBonusNone, which sets State to StateLoginBonusNone and calls
 * LoginBonusNoneCallback when one is set.
 */
using EvviNix.Game.Const;

public class cGetLoginBonus : cAPIModuleRequest<GetLoginBonus>, ApiModuleBase.IMessageHandlerBase, GetLoginBonus.IMessageHandler
{
    public const int StateLoginBonusNone = 3;

    private GetLoginBonus.LoginBonusInfo mLoginBonusResult;

	public void AttachComponent(uint type)
	{
		base.AttachComponent();
		if (this.mLoadModule != null) {
			this.mLoadModule.Req_Type = type;
		}
    }

    public System.Action LoginBonusAllGetEventBonusCallback { get; set; }

    public System.Action LoginBonusAlreadyGetCallback { get; set; }

    public System.Action LoginBonusNoneCallback { get; set; }

    public GetLoginBonus.LoginBonusInfo LoginBonusResult { 
        get { return mLoginBonusResult; } 
        set { mLoginBonusResult = value; }
    }

    public void ILoginBonusSucceeded(GetLoginBonus.LoginBonusInfo info)
    {
        Debug.Log("********************** GETLOGINBONUS SUCCEEDED ************************");
        // Writes the bonus fields to the debug log before the result is stored.
        info.Print();
        this.mLoginBonusResult = info;
        Succeeded(null);
    }

    public void ILoginBonusNone(eApiResultCode err_code)
    {
        Debug.Log("********************** LOGINBONUS NONE ************************");

        LoginBonusNone();
    }

    public void ILoginBonusAllGetEventBonus(eApiResultCode err_code)
    {
        Debug.Log("********************** EVENTLOGINBONUS ALLGET ************************");

        LoginBonusNone();
    }

    /// <summary>
    /// Already-got covers the module's early exit on its keep-up check too, and it is handled the
    /// same way as no bonus.
    /// </summary>
    public void ILoginBonusAlreadyGet(eApiResultCode err_code)
    {
        Debug.Log("********************** LOGINBONUS AlreadyGet ************************");
        LoginBonusNone();
    }

    public void IHasNeedContinueCode(GetLoginBonus.eMode current_mode)
    {
        Debug.Log("********************** NEED RETRY "+ current_mode  +"  ************************");
	    Retry((int)current_mode);
    }

	protected override eApiInfo GetAPIInfo()
	{
        return eApiInfo.GetLoginBonus;
	}

    private void LoginBonusNone()
    {
        State = StateLoginBonusNone;
        if(LoginBonusNoneCallback != null)
            LoginBonusNoneCallback();
    }
}
