/// <summary>
/// Wraps the DollAlternation module as a request component. It passes the doll number, buy count
/// and skill list to the module, then maps its handler calls to success with the result, success
/// with null, retry, or a log-only progress notice.
/// </summary>
public class cDollAlternationRequest
	: cAPIModuleRequest<DollAlternation>
	, DollAlternation.IMessageHandler
{
	/// <summary>
	/// Values are copied onto the module only when the base attach has produced one.
	/// </summary>
	public void AttachComponent( uint dollNo, uint buyCnt, string[] skills )
	{
		base.AttachComponent();
		
		if ( mLoadModule != null )
		{
			mLoadModule.Req_DollNo = dollNo;
			mLoadModule.Req_BuyCnt = buyCnt;
			mLoadModule.Req_Skills = skills;
		}
	}

    public void IDollAlternationSucceeded(DollAlternation.DollAlternationResult result)
    {
		// The result's add_no is read here for the log, so a null result would throw before
		// Succeeded is called.
		Debug.Log( "********************** DOLL ALTERNATION SUCCESS " + result.add_no + " ************************" );
		DollAlternationSucceeded( result );
    }

    /// <summary>
    /// Completes the request with a null result instead of a DollAlternationResult.
    /// </summary>
    public void INextNeedUserData()
    {
        Debug.Log("********************** NEED USER DATA ************************");
        Succeeded(null);
    }

    /// <summary>
    /// Progress notices are only logged; they change no state.
    /// </summary>
    public void IProgressUpdateNortify(DollAlternation.eMode mode)
    {
        Debug.Log("********************** SUCCESS : " + mode + " ************************");
    }

    public void IHasNeedContinueCode(DollInstantiation.eMode mode)
    {
		Debug.Log( "********************** NEED CONTINUE " + mode + " ************************" );
		Retry( (int)mode );
    }
	
	
	/// <summary>
	/// The whole alternation result object is passed to Succeeded as the request's result.
	/// </summary>
	private void DollAlternationSucceeded(DollAlternation.DollAlternationResult result)
	{
		Succeeded(result);
	}
	
	protected override EvviNix.Game.Const.eApiInfo GetAPIInfo()
	{
		return EvviNix.Game.Const.eApiInfo.DollAlternation;
	}
}
