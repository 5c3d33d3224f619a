/// <summary>
/// DOLLを1단계 진화
/// </summary>
public class cDollEvolutionRequest
	: cAPIModuleRequest<DollEvolution>
	, DollEvolution.IMessageHandler
{
	/// <summary>
	/// Custom State codes 3 to 5 mark evolution outcomes that are neither success nor Error;
	/// callers compare State against them.
	/// </summary>
	public const int StateNotEnoughCost = 3;
	public const int StateDollHolderLimitOver = 4;
	public const int StateInvalidDollLevelCondition = 5;

	/// <summary>
	/// Each callback is optional and runs right after State is set to its matching code.
	/// </summary>
	public System.Action NotEnoughCostCallback { get; set; }
	public System.Action DollHolderLimitOverCallback { get; set; }
	public System.Action InvalidDollLevelConditionCallback { get; set; }

	/// <summary>
	/// The recipe, the doll and the material slots are all sent, unlike instantiation, which sends
	/// no doll number.
	/// </summary>
	public void AttachComponent( uint recipeNo, uint dollNo, uint[] slots )
	{
		base.AttachComponent();
		
		if ( mLoadModule != null )
		{
			mLoadModule.Req_RecipeNo = recipeNo;
			mLoadModule.Req_DollNo = dollNo;			
			mLoadModule.Req_MaterialSlots = slots;
		}
	}

    /// <summary>
    /// Reports success with the new doll number as the request's result.
    /// </summary>
    public void IDollInstantiationSucceeded(uint new_doll_no)
    {
		Debug.Log( "********************** DOLL INSTANTIATION SUCCESS " + new_doll_no + " ************************" );
		DollInstantiationSucceeded( new_doll_no );
    }

    /// <summary>
    /// Completes the request with a null result, so callers cannot tell it from a success without a
    /// doll number by result type alone.
    /// </summary>
    public void INextNeedUserData()
    {
        Debug.Log("********************** NEED USER DATA ************************");
        Succeeded(null);
    }

    public void INotEnoughCost(EvviNix.Game.Const.eApiResultCode err_code)
    {
        Debug.Log("********************** NOT ENOUGH COST " + err_code + " ************************");
        NotEnoughCost();
    }

    /// <summary>
    /// Sets State to StateInvalidDollLevelCondition (5) and runs its callback.
    /// </summary>
    public void IInvalidDollLevelCondition(EvviNix.Game.Const.eApiResultCode err_code)
    {
		Debug.Log( "********************** IInvalidDollLevelCondition " + err_code + " ************************" );
		InvalidDollLevelCondition();
    }
	
    /// <summary>
    /// Sets State to StateDollHolderLimitOver (4) and runs its callback.
    /// </summary>
    public void IHasDollHolderLimitOver(EvviNix.Game.Const.eApiResultCode err_code)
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
    public void IHasNeedContinueCode(DollInstantiation.eMode mode)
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
	/// Like NotEnoughCost, it sets State first and then runs the callback, which may be null.
	/// </summary>
	private void InvalidDollLevelCondition()
	{
		State = StateInvalidDollLevelCondition;

		if( InvalidDollLevelConditionCallback != null )
		{
			InvalidDollLevelConditionCallback();
		}
	}

	/// <summary>
	/// Like NotEnoughCost, it sets State first and then runs the callback, which may be null.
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
		return EvviNix.Game.Const.eApiInfo.DollEvolve;
	}
}
