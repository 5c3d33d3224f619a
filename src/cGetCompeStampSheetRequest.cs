/*
 * Wraps the GetCompeStampSheet module as a request component. It sends a sheet id, keeps the
 * returned result for later reads through Result, and maps an invalid parameter to a custom State
 * code with an optional callback.
 */
using UnityEngine;


public class cGetCompeStampSheetRequest
	: cAPIModuleRequest<GetCompeStampSheet>
	, GetCompeStampSheet.IMessageHandler
{
	/// <summary>
	/// Custom State code that marks a rejected sheet id.
	/// </summary>
	public const int StateInvalidParam = 3;
	
	/// <summary>
	/// Stays null until a success arrives, so Result is null before then and after any failure.
	/// </summary>
	private GetCompeStampSheet.GetCompeStampSheetResult m_result;
	

	public GetCompeStampSheet.GetCompeStampSheetResult Result
	{
		get
		{
			return m_result;
		}
	}
	
	public System.Action InvalidParamCallback { get; set; }
	
	/// <summary>
	/// The sheet id is passed to the module only when one is attached.
	/// </summary>
	public void AttachComponent( string strSheetId )
	{
		base.AttachComponent();

		if ( mLoadModule != null )
		{
			mLoadModule.Req_SheetId = strSheetId;
		}
	}
	
	public void IGetCompeStampSheetSucceeded( GetCompeStampSheet.GetCompeStampSheetResult result )
    {
		Debug.Log( "********************** GET COMPE-STAMP-SHEET SUCCEEDED ************************" );
		this.GetCompeStampSheetSucceeded( result );
    }

	public void IHasNeedContinueCode( GetCompeStampSheet.eMode current_mode )
	{
		Debug.Log( "********************** GET COMPE-STAMP-SHEET NEED RETRY " + current_mode + "  ************************" );
		this.Retry( (int)current_mode );
    }
	
	/// <summary>
	/// An invalid parameter ends in State 3 and the callback, not in Error.
	/// </summary>
	public void IInvalidParam( EvviNix.Game.Const.eApiResultCode result_code )
	{
		Debug.Log( "********************** GET COMPE-STAMP-SHEET INVALID_PARAM {0} ************************", result_code );
		this.InvalidParam();
    }
	
	
	/// <summary>
	/// The result is stored before Succeeded is called, so code that runs from the success path can
	/// already read it through Result.
	/// </summary>
	private void GetCompeStampSheetSucceeded( GetCompeStampSheet.GetCompeStampSheetResult result )
	{
		m_result = result;
		Succeeded( result );
	}
	
	protected override EvviNix.Game.Const.eApiInfo GetAPIInfo()
	{
		return EvviNix.Game.Const.eApiInfo.GetCompeStampSheet;
	}
	
	/// <summary>
	/// State is set before the callback runs, so the callback already sees StateInvalidParam.
	/// </summary>
	private void InvalidParam()
	{
		State = StateInvalidParam;
		
		if( InvalidParamCallback != null )
		{
			InvalidParamCallback();
		}
	}
}
