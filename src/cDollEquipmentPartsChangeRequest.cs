/*
 * Wraps the DollEquipmentPartsChange module as a request component. It passes the doll number and
 * parameter info to the module, and on success runs the unlock-story sequence after reporting
 * completion.
 */
using UnityEngine;


public class cDollEquipmentPartsChangeRequest
	: cAPIModuleRequest<DollEquipmentPartsChange>
	, DollEquipmentPartsChange.IMessageHandler
{
	/// <summary>
	/// info0 is stored by reference on the module, and only when a module exists.
	/// </summary>
	public void AttachComponent( uint dollNo, cMenuDollParameterInfo info0 )
	{
		base.AttachComponent();
		
		if ( mLoadModule != null )
		{
			mLoadModule.Req_DollNo = dollNo;
			mLoadModule.Req_DollInfo = info0;
		}
	}
	
	
    public void IDollEquipmentPartsChangeSucceeded()
    {
		Debug.Log( "********************** CURRENT DOLL EQUIPMENT PARTS CHANGE SUCCEEDED ************************" );
		this.DollEquipmentPartsChangeSucceeded();
    }


	public void IHasNeedContinueCode(DollEquipmentPartsChange.eMode current_mode)
	{
		Debug.Log( "********************** NEED RETRY " + current_mode + "  ************************" );
		this.Retry( (int)current_mode );
    }
	
	
	/// <summary>
	/// Succeeded runs before the story sequence is shown, so listeners of the request hear of
	/// success first.
	/// </summary>
	private void DollEquipmentPartsChangeSucceeded()
	{
		Succeeded();
		cScenarioUtl.ShowUnlockStorySequence();
	}

	protected override EvviNix.Game.Const.eApiInfo GetAPIInfo()
	{
		return EvviNix.Game.Const.eApiInfo.DollEquipmentPartsChange;
	}
}
