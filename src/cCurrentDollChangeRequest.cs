/*
 * Wraps the CurrentDollChange module as a request component. It passes the doll number to the
 * module and maps the module's handler calls onto the base request's Succeeded and Retry.
 */
using UnityEngine;


public class cCurrentDollChangeRequest
	: cAPIModuleRequest<CurrentDollChange>
	, CurrentDollChange.IMessageHandler
{
	/// <summary>
	/// Forwards the doll number only when base.AttachComponent has left a module in mLoadModule; if
	/// it has not, the number is dropped.
	/// </summary>
	public void AttachComponent( uint dollNo )
	{
		base.AttachComponent();

		if ( mLoadModule != null )
		{
			mLoadModule.Req_DollNo = dollNo;
		}
	}


    public void ICurrentDollChangeSucceeded()
    {
		Debug.Log( "********************** CURRENT DOLL CHANGE SUCCEEDED ************************" );
		this.CurrentDollChangeSucceeded();
    }


	/// <summary>
	/// The mode is cast to int for Retry so that the same module step can run again.
	/// </summary>
	public void IHasNeedContinueCode(CurrentDollChange.eMode current_mode)
	{
		Debug.Log( "********************** NEED RETRY " + current_mode + "  ************************" );
		this.Retry( (int)current_mode );
    }
	
	
	/// <summary>
	/// Reports success to the base request with no result value.
	/// </summary>
	private void CurrentDollChangeSucceeded()
	{
		Succeeded();
	}
	
	protected override EvviNix.Game.Const.eApiInfo GetAPIInfo()
	{
		return EvviNix.Game.Const.eApiInfo.CurrentDollChange;
	}
}
