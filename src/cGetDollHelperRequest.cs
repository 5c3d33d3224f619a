/*
 * Wraps a GetDollHelper module. AttachComponent passes the helper id to the module when the base
 * has created one. The success handler forwards the received helper list to Succeeded as the
 * request's result, and retry codes rerun the reported mode through Retry.
 */
using System.Collections.Generic;
using EvviNix.Game.Const;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;
using UnityEngine;

public class cGetDollHelperRequest : cAPIModuleRequest<GetDollHelper>, ApiModuleBase.IMessageHandlerBase, GetDollHelper.IMessageHandler {
	
	public void AttachComponent( string helperId ) {
		base.AttachComponent();
		
		if ( mLoadModule != null ) {
			mLoadModule.Req_HelperId = helperId;
		}
	}

	public void IGetDollHelperSucceeded ( List<GetDollHelper.Helper> helper_list )
	{
		Debug.Log ( "********************** GETDOLLHELPER SUCCEEDED ************************" );
		// Unlike the other wrappers here, this one returns data: the list becomes the value given
		// to Succeeded.
		Succeeded( helper_list );
	}

	public void IHasNeedContinueCode( GetDollHelper.eMode current_mode ) {
		Debug.Log ("********************** NEED RETRY " + current_mode + "  ************************");
		Retry( (int)current_mode );
	}
	
	// Connection err message manage.
	protected override eApiInfo GetAPIInfo ()
	{
		return eApiInfo.GetDollHelper;
	}
}
