/*
 * Request wrapper for the item sale call. It hands the slots to sell to the SellItem module and
 * maps its messages to Succeeded, Error or Retry.
 */
using UnityEngine;
using EvviNix.Game.Const;


public class cSellItemRequest : cAPIModuleRequest<SellItem>, ApiModuleBase.IMessageHandlerBase, SellItem.IMessageHandler
{
	public cSellItemRequest( )
	{
	}

	public void AttachComponent( uint[] slots )
	{
		base.AttachComponent();

		if( mLoadModule != null ) {
			// Slots are only stored when the base attach produced a module.
			mLoadModule.Peq_SellSlots = slots;
		}
	}

	public void ISellItemSucceeded()
	{
		Debug.Log ("********************** SELL ITEM SUCCEEDED ************************");
		SellItemSucceeded ();
	}

	public void IHasInvalidBadChoiceParams( eApiResultCode err_code )
	{
		Debug.Log ("********************** IHasInvalidBadChoiceParams ************************");
		ResultCode = err_code;
		Error( err_code );
	}

	public void IHasResultProcessError( SellItem.eMode current_mode )
	{
		Debug.Log ("********************** IHasResultProcessError "+current_mode+"  ************************");
		// A result processing error is retried with the current mode rather than treated as fatal.
		Retry( (int)current_mode );
	}

	private void SellItemSucceeded( ) {
		Succeeded();
	}

	protected override eApiInfo GetAPIInfo()
	{
		return eApiInfo.SellItem;
	}
}
