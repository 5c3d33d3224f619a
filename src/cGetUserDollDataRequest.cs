/*
 * Wraps the GetUserDollData module as a request component for a single doll number. CreateDoll
 * uses it to load a newly created doll, setting its success and destroy callbacks before calling
 * ReqStart.
 */
using UnityEngine;


public class cGetUserDollDataRequest
	: cAPIModuleRequest<GetUserDollData>
	, GetUserDollData.IMessageHandler
{
	/// <summary>
	/// In CreateDoll this receives the new doll number from the creation step.
	/// </summary>
	public void AttachComponent( uint dollNo )
	{
		base.AttachComponent();
		
		if ( mLoadModule != null )
		{
			mLoadModule.Req_DollNo = dollNo;
		}
	}

    /// <summary>
    /// Success carries a null result; in CreateDoll the SucceededCallback only flips a flag and
    /// reads nothing from it.
    /// </summary>
    public void IGetUserDollDataSucceeded()
    {
		Debug.Log( "********************** GETUSERDOLLDATA SUCCEEDED ************************" );
		this.Succeeded(null);
    }


	/// <summary>
	/// The mode is cast to int so that Retry can rerun the same module step.
	/// </summary>
	public void IHasNeedContinueCode(GetUserDollData.eMode current_mode)
	{
		Debug.Log( "********************** NEED RETRY " + current_mode + "  ************************" );
		this.Retry( (int)current_mode );
    }
	

	protected override EvviNix.Game.Const.eApiInfo GetAPIInfo()
	{
		return EvviNix.Game.Const.eApiInfo.GetUserDollData;
	}
}
