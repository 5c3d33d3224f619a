/*
 * Sends a list of friend ids through UpdateFriendFlag and reports success with no payload,
 * retrying in the given mode on a need-continue message. It overrides fatal-error handling so that
 * an OK error dialog built from this API's info and the error code is shown, and FatalError is
 * handed to that dialog as an action.
 */
using System;
using UnityEngine;

using EvviNix.Game.Const;

public class cUpdateFriendFlagRequest : cAPIModuleRequest<UpdateFriendFlag>, UpdateFriendFlag.IMessageHandler
{

	public cUpdateFriendFlagRequest()
    {
	}

    public void AttachComponent(string[] friendIds)
    {
        base.AttachComponent();

        if (mLoadModule != null) {
        	// The id list is set only when base.AttachComponent() has produced mLoadModule.
        	mLoadModule.Req_FriendIds = friendIds;
        }
    }

    //--- IMessageHandler ---
    public void IUpdateFriendFlagSucceeded()
    {
        Debug.Log("********************** UPDATE_FRIEND_FLAG SUCCEEDED ************************");

        Succeeded(null);
    }

    public void IHasNeedContinueCode( UpdateFriendFlag.eMode current_mode )
    {
        Debug.Log("********************** NEED RETRY " + current_mode + "  ************************");

        Retry((int) current_mode);
    }

	/// <summary>
	/// Instead of failing straight away, a fatal code opens an OK dialog under the "ConnectError"
	/// key carrying this API's info and err_code, and FatalError is passed to the dialog as its
	/// action.
	/// </summary>
	public override void IHasFatalErrorCode( eApiResultCode err_code )
	{
        Debug.Log("********************** !!!!! FATAL ERROR [ " + err_code + " ] !!!!! ************************");

        SetDialog(
			new ErrorDialogInfo( eDialogType.OK, 
				"ConnectError",
				GetAPIInfo(),
				err_code, 
				null,
	  			new Action( this.FatalError ),
				null, 
				null )
		);
	}

    protected override eApiInfo GetAPIInfo()
    {
        return eApiInfo.UpdateFriendFlag;
    }
}
