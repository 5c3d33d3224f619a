/// <summary>
/// Wraps the PartsAbsorption module as a request component. It sends a dress slot and a material
/// slot, reports success with no result value, retries the step the module reports, and turns cost,
/// parameter and full-slot failures into Error with the server code.
/// </summary>
public class cPartsAbsorptionRequest
	: cAPIModuleRequest<PartsAbsorption>
	, PartsAbsorption.IMessageHandler
{
	/// <summary>
	/// Both slot numbers are stored only when the base attach has produced a module.
	/// </summary>
	public void AttachComponent( uint dressSlot, uint matSlot )
	{
		base.AttachComponent();
		
		if ( mLoadModule != null )
		{
			mLoadModule.Req_DressSlot = dressSlot;
			mLoadModule.Req_MaterialSlot = matSlot;
		}
	}


    public void IPartsAbsorptionSucceeded()
    {
        Debug.Log("********************** DRESS ABSORPTION SUCCEEDED ************************");
        PartsAbsorptionSucceeded();
    }

    public void IHasNeedContinueCode(PartsAbsorption.eMode current_mode)
    {
        Debug.Log("********************** NEED RETRY " + current_mode + "  ************************");
        Retry((int)current_mode);
    }


	/// <summary>
	/// Unlike the doll requests, a cost shortfall here goes through Error with the code instead of
	/// a custom State.
	/// </summary>
	public void INotEnoughCost(EvviNix.Game.Const.eApiResultCode err_code)
	{
		ResultCode = err_code;
		Error(err_code);
	}


	public void IHasInvalidBadChoiceParams(EvviNix.Game.Const.eApiResultCode err_code)
	{
		ResultCode = err_code;
		Error(err_code);
	}


	/// <summary>
	/// ResultCode is stored before Error is called, the same as in the other two failure handlers.
	/// </summary>
	public void IMaterialSlotsWareFull(EvviNix.Game.Const.eApiResultCode err_code)
	{
		ResultCode = err_code;
		Error(err_code);
	}


	private void PartsAbsorptionSucceeded()
	{
		Succeeded();
	}

	protected override EvviNix.Game.Const.eApiInfo GetAPIInfo()
	{
		return EvviNix.Game.Const.eApiInfo.PartsAbsorption;
	}
}
