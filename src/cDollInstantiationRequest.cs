/// <summary>
/// DOLL生成
/// </summary>
public class cDollInstantiationRequest
	: cAPIModuleRequest<DollInstantiation>
	, DollInstantiation.IMessageHandler
{
	/// <summary>
	/// Custom State codes for a cost shortfall (3) and a full doll holder (4).
	/// </summary>
	public const int StateNotEnoughCost = 3;
	public const int StateDollHolderLimitOver = 4;

	/// <summary>
	/// Optional callbacks, each run after State is set to its matching code.
	/// </summary>
	public System.Action NotEnoughCostCallback { get; set; }
	public System.Action DollHolderLimitOverCallback { get; set; }

	/// <summary>
	/// Only the recipe and the material slots are sent; both are dropped if no module was attached.
	/// </summary>
	public void AttachComponent( uint recipeNo, uint[] slots )
	{
		base.AttachComponent();
		
		if ( mLoadModule != null )
		{
			mLoadModule.Req_RecipeNo = recipeNo;	
			mLoadModule.Req_MaterialSlots = slots;
		}
	}

    /// <summary>
    /// Reports success with the new doll number as the request's result.
    /// </summary>
    public void IDollInstantiationSucceeded( uint new_doll_no )
    {
		Debug.Log( "********************** DOLL INSTANTIATION SUCCESS " + new_doll_no + " ************************" );
		DollInstantiationSucceeded( new_doll_no );
    }

    /// <summary>
    /// Completes the request with a null result instead of a doll number.
    /// </summary>
    public void INextNeedUserData()
    {
        Debug.Log( "********************** NEED USER DATA ************************" );
        Succeeded(null);
    }

    public void INotEnoughCost( EvviNix.Game.Const.eApiResultCode err_code )
    {
        Debug.Log("********************** NOT ENOUGH COST " + err_code + " ************************");
        NotEnoughCost();
    }

    public void IHasDollHolderLimitOver( EvviNix.Game.Const.eApiResultCode err_code )
    {
        Debug.Log("********************** HAS DOLL LIMIT " + err_code + " ************************");
        DollHolderLimitOver();
    }

	/// <summary>
	/// ResultCode is stored before Error is called so that the error path can read the code.
	/// </summary>
	public void IHasInvalidBadChoiceParams( EvviNix.Game.Const.eApiResultCode err_code )
	{
		Debug.Log( "********************** BAD CHOICE PARAM " + err_code + " ************************" );
		ResultCode = err_code;
		Error( err_code );
	}

    /// <summary>
    /// The mode is cast to int so that Retry can rerun that module step.
    /// </summary>
    public void IHasNeedContinueCode( DollInstantiation.eMode mode )
    {
		Debug.Log( "********************** NEED CONTINUE " + mode + " ************************" );
		Retry( (int)mode );
    }
	
	
	private void DollInstantiationSucceeded( uint new_doll_no )
	{
		Succeeded( new_doll_no );
	}
	
	/// <summary>
	/// State is set before the callback runs, so the callback already sees StateNotEnoughCost.
	/// </summary>
	private void NotEnoughCost()
	{
		State = StateNotEnoughCost;

		if( NotEnoughCostCallback != null )
		{
			NotEnoughCostCallback();
		}
	}
	
	/// <summary>
	/// State is set before the callback runs, so the callback already sees
	/// StateDollHolderLimitOver.
	/// </summary>
	private void DollHolderLimitOver()
	{
		State = StateDollHolderLimitOver;

		if( DollHolderLimitOverCallback != null )
		{
			DollHolderLimitOverCallback();
		}
	}
	
	protected override EvviNix.Game.Const.eApiInfo GetAPIInfo()
	{
		return EvviNix.Game.Const.eApiInfo.DollInstantiate;
	}
}
