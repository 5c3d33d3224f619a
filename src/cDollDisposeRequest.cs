/*
 * Wraps the DollDispose module as a request component. It sends a doll number, reads the removed
 * doll number and reward details back from the module, and turns a last-doll refusal into a menu
 * dialog.
 */
using UnityEngine;


public class cDollDisposeRequest
	: cAPIModuleRequest<DollDispose>
	, DollDispose.IMessageHandler
{
	public cDollDisposeRequest()
	{
	}


	public void AttachComponent( uint dollNo )
	{
		base.AttachComponent();
		
		if ( mLoadModule != null )
		{
			mLoadModule.Req_DollNo = dollNo;
		}
    }


	/// <summary>
	/// Returns 0 when no module is attached; otherwise it returns whatever the module holds in
	/// Res_RemoveDollNo.
	/// </summary>
	public uint GetRemoveDollNo()
	{
		uint lRemoveDollNo = 0;
		if ( mLoadModule != null )
		{
			lRemoveDollNo = mLoadModule.Res_RemoveDollNo;
		}
		return lRemoveDollNo;
	}


	/// <summary>
	/// Returns null when no module is attached, so callers must check the result before using it.
	/// </summary>
	public DollDispose.RewardDetail[] GetRewardDetails()
	{
		DollDispose.RewardDetail[] lRewardDetails = null;
		if ( mLoadModule != null )
		{
			lRewardDetails = mLoadModule.Res_RewardDetails;
		}
		return lRewardDetails;
	}


    /// <summary>
    /// The removed number is only logged; callers read it through GetRemoveDollNo.
    /// </summary>
    public void IDollDisposeSucceeded( uint remove_doll_no )
    {
        Debug.Log( "********************** DOLL DISPOSE SUCCEEDED ( remove doll_no:" + remove_doll_no + " ) ************************" );
        DollDisposeSucceeded();
    }
	
	
	/// <summary>
	/// A last-doll refusal does not call Error or Succeeded; it only opens the dialog.
	/// </summary>
	public void IHasInvalidChoiceLastDoll( EvviNix.Game.Const.eApiResultCode err_code )
	{
		Debug.Log( "********************** IHasInvalidChoiceLastDoll [ " + err_code + " ] ************************" );
		OpenLastDollDialog();
    }


	public void IHasNeedContinueCode(DollDispose.eMode current_mode)
	{
		Debug.Log( "********************** NEED RETRY " + current_mode + "  ************************" );
		this.Retry( (int)current_mode );
    }


	private void DollDisposeSucceeded()
	{
		Succeeded();
	}

	/// <summary>
	/// If there is no menu text manager, no dialog opens and State is left unchanged.
	/// </summary>
	private void OpenLastDollDialog()
	{
		cMenuTextManager lMenuTextManager = cMenuTextManager.GetManager();
		if ( lMenuTextManager == null )  		{			return;		}


		// Entries 1 and 2 are used as title and message, so the "DollDisposeLastDoll" text set
		// needs at least three entries.
		string[] lTexts = lMenuTextManager.GetMenuTexts("DollDisposeLastDoll");
		string title = lTexts[1];
		string msg = lTexts[2];


		// State becomes 1 only when the dialog's OK handler runs, not when the dialog opens.
		cScrCommon.ShowDialogOK( title, msg,
								 string.Empty,
								 () => State = 1 );
	}
	
	protected override EvviNix.Game.Const.eApiInfo GetAPIInfo()
	{
		return EvviNix.Game.Const.eApiInfo.DollDispose;
	}
}
