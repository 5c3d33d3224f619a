/*
 * Request wrapper for the parts composition call. It gives the PartsComposition module its target
 * slot and material slots, and turns the module's messages into Succeeded, Error, Retry or a
 * not-enough-cost state with an optional callback.
 */
using UnityEngine;
using EvviNix.Game.Const;

public class cPartsCompositionRequest : cAPIModuleRequest<PartsComposition>, ApiModuleBase.IMessageHandlerBase, PartsComposition.IMessageHandler
{
	public System.Action NotEnoughCostCallback { get; set; }
	
	public cPartsCompositionRequest( )
	{
	}

	/// <summary>
	/// State value set by NotEnoughCost.
	/// </summary>
	public const int StateNotEnoughCost = 3;


	public void AttachComponent( uint partsSlotNo, uint[] stuffSlots )
	{
		base.AttachComponent();

		if( mLoadModule != null ) {
			mLoadModule.Req_PartsSlotNo = partsSlotNo;
			mLoadModule.Req_StuffSlots = stuffSlots;
		}
	}

	public void IPartsCompositionSucceeded( PartsComposition.PartsCompositionResult result )
	{
		Debug.Log ("********************** PARTS COMPOSITION SUCCESS ************************");
		PartsCompositionSucceeded (result);
	}

	public void INotEnoughCost( eApiResultCode err_code )
	{
		Debug.Log ("********************** NOT ENOUGH COST "+err_code+" ************************");
		NotEnoughCost ();
	}

	public void IHasInvalidBadChoiceParams( eApiResultCode err_code )
	{
		Debug.Log ("********************** BAD CHOICE PARAM "+err_code+" ************************");
		// Records the code in ResultCode before handing it to Error.
		ResultCode = err_code;
		Error( err_code );
	}

	public void IHasNeedContinueCode( PartsComposition.eMode current_mode )
	{
		Debug.Log ("********************** NEED RETRY "+current_mode+"  ************************");
		Retry( (int)current_mode );
	}

	private void PartsCompositionSucceeded( PartsComposition.PartsCompositionResult result ) {
		Succeeded( result );
	}
	/// <summary>
	/// Sets State first, so the callback, if any, already sees StateNotEnoughCost.
	/// </summary>
	private void NotEnoughCost(){
		State = StateNotEnoughCost;
		if(NotEnoughCostCallback != null){
			NotEnoughCostCallback();
		}
	}

	protected override eApiInfo GetAPIInfo()
	{
		return eApiInfo.PartsComposition;
	}

	/// <summary>
	/// Expects ResponseInfo to hold a PartsCompositionResult from a success. A missing
	/// boost_details yields a new empty CompositionBoostBonusDetails instead of null.
	/// </summary>
	public PartsComposition.CompositionBoostBonusDetails GetBonusDetail()
	{
		PartsComposition.PartsCompositionResult result = ResponseInfo as PartsComposition.PartsCompositionResult;
		return (result.boost_details != null)?result.boost_details: new PartsComposition.CompositionBoostBonusDetails() ;

	}

}
