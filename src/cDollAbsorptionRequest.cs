/*
 * Wraps the DollAbsorption module as a request component. It sets the target doll and material
 * slots, then turns the module's handler calls into success with the level map, retry, error, or a
 * custom not-enough-cost state.
 */
using System.Collections.Generic;


public class cDollAbsorptionRequest
	: cAPIModuleRequest<DollAbsorption>
	, DollAbsorption.IMessageHandler
{
	/// <summary>
	/// Request state code for a cost shortfall. It sits beside the base class states, and callers
	/// can compare State against it.
	/// </summary>
	public const int StateNotEnoughCost = 3;

	/// <summary>
	/// Optional callback run after State becomes StateNotEnoughCost; null is allowed.
	/// </summary>
	public System.Action NotEnoughCostCallback { get; set; }

	/// <summary>
	/// The slots array is stored by reference on the module, and nothing is stored if no module was
	/// attached.
	/// </summary>
	public void AttachComponent( uint dollNo, uint[] slots )
	{
		base.AttachComponent();

		if ( mLoadModule != null )
		{
			mLoadModule.Req_DollNo = dollNo;
			mLoadModule.Req_MaterialSlots = slots;
		}
	}


	public void IDollAbsorptionSucceeded( Dictionary<string, uint> passed_lv_map )
	{
		Debug.Log( "********************** DOLL ABSORPTION SUCCESS ************************" );
		DollAbsorptionSucceeded( passed_lv_map );
	}

	public void INotEnoughCost( EvviNix.Game.Const.eApiResultCode err_code )
	{
		Debug.Log( "********************** NOT ENOUGH COST " + err_code + " ************************" );
		NotEnoughCost();
    }

	/// <summary>
	/// ResultCode is stored before Error is called, so that the error path can read the code.
	/// </summary>
	public void IHasInvalidBadChoiceParams( EvviNix.Game.Const.eApiResultCode err_code )
	{
		Debug.Log( "********************** BAD CHOICE PARAM " + err_code + " ************************" );
		ResultCode = err_code;
		Error( err_code );
	}

	public void IHasNeedContinueCode( DollAbsorption.eMode current_mode )
	{
		Debug.Log( "********************** NEED RETRY " + current_mode + "  ************************" );
		Retry( (int)current_mode );
    }
	
	
	/// <summary>
	/// The level map from the module is passed on to Succeeded as the request's result.
	/// </summary>
	private void DollAbsorptionSucceeded( Dictionary<string, uint> passed_lv_map )
	{
		Succeeded( passed_lv_map );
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

	protected override EvviNix.Game.Const.eApiInfo GetAPIInfo()
	{
		return EvviNix.Game.Const.eApiInfo.DollAbsorption;
	}
}
