/*
 * Wraps the GetDollRatingTerm module as a request component. It sends no parameters of its own,
 * passes the module's result object to Succeeded, and retries the step the module reports.
 */
using UnityEngine;


public class cGetDollRatingTermRequest
	: cAPIModuleRequest<GetDollRatingTerm>
	, GetDollRatingTerm.IMessageHandler
{
	public void IGetDollRatingTermSucceeded(GetDollRatingTerm.GetDollRatingTermResult result)
    {
		Debug.Log( "********************** GET DOLL RATING TERM SUCCESS ************************" );
		GetDollRatingTermSucceeded(result);
    }

    public void IHasNeedContinueCode(GetDollRatingTerm.eMode mode)
    {
		Debug.Log( "********************** NEED CONTINUE " + mode + " ************************" );
		Retry( (int)mode );
    }
	
	
	/// <summary>
	/// The result is handed to Succeeded and not stored on this class, so callers must take it from
	/// the success path.
	/// </summary>
	private void GetDollRatingTermSucceeded(GetDollRatingTerm.GetDollRatingTermResult result)
	{
		Succeeded( result );
	}
	
	protected override EvviNix.Game.Const.eApiInfo GetAPIInfo()
	{
		return EvviNix.Game.Const.eApiInfo.GetDollRatingTerm;
	}
}
