/*
 * Sends a friend request for one friend id through RequestFriend and maps each handler message to
 * one of State values 3 to 7 and its optional callback. Invalid-state and invalid-friend-request
 * results are not reported at once: while RetryCount is 0 or less, the request is retried after
 * one second; once it is higher, the code is stored in ResultCode and passed to Error.
 * IsFriendRequestOK is a local check on the friend_data table that tells a caller whether sending
 * a request makes sense and runs the callback for an existing relationship.
 */
using System;
using UnityEngine;

using EvviNix.Game.Const;
using GameSys.Data.IDB.Impl;

public class cRequestFriendRequest : cAPIModuleRequest<RequestFriend>, RequestFriend.IMessageHandler
{
	public Action SnsMaxValueCallback { set ; get ; }
	public const int StateSnsMaxValue	= 3;
	public Action SnsMaxValueTargetCallback { set ; get ; }
	public const int StateSnsMaxValueTarget	= 4;
	public Action SnsStatusFriendCallback { set ; get ; }
	public const int StateSnsStatusFriend	= 5;
	public Action SnsStatusWaitingCallback { set ; get ; }
	public const int StateSnsStatusWaiting	= 6;
	public Action SnsStatusRequestCallback { set ; get ; }
	public const int StateSnsStatusRequest	= 7;

	public cRequestFriendRequest()
    {
	}

    public void AttachComponent(string friendId)
    {
        base.AttachComponent();

        if (mLoadModule != null) {
        	// The friend id is set only when base.AttachComponent() has produced mLoadModule.
        	mLoadModule.Req_FriendId = friendId;
        }
    }

    //--- IMessageHandler ---
    public void IRequestFriendSucceeded()
    {
        Debug.Log("********************** REQUESTFRIEND SUCCEEDED ************************");

        Succeeded(null);
    }

    public void ISNSMaxValue( EvviNix.Game.Const.eApiResultCode result_code )
    {
        Debug.Log("********************** SNS_MAX_VALUE {0} ************************", result_code);

        SNSMaxValue();
    }

    public void ISNSMaxValueTarget( EvviNix.Game.Const.eApiResultCode result_code )
    {
        Debug.Log("********************** SNS_MAX_VALUE_TARGET {0} ************************", result_code);

        SNSMaxValueTarget();
    }

    public void ISNSInvalidState( EvviNix.Game.Const.eApiResultCode result_code )
    {
        Debug.Log("********************** SNS_INVALID_STATE {0} ************************", result_code);

        // Invoke finds RetryRequest by its string name one second later, so renaming that method
        // stops the retry; once RetryCount is above 0, the code is recorded and reported as an
        // error instead.
        if(RetryCount <= 0)
        	Invoke("RetryRequest", 1.0f);//1s Wait
        else
        {
	        ResultCode = result_code;
	        Error(result_code);
	    }
    }

    public void ISNSInvalidFriendRequest( EvviNix.Game.Const.eApiResultCode result_code )
    {
        Debug.Log("********************** SNS_INVALID_FRIEND_REQUEST {0} ************************", result_code);

        // Follows the same one-second retry rule as ISNSInvalidState.
        if(RetryCount <= 0)
        	Invoke("RetryRequest", 1.0f);//1s Wait
        else
        {
	        ResultCode = result_code;
	        Error(result_code);
	    }
    }

    /// <summary>
    /// The three status results mean a relationship with this user already exists as a friend, as
    /// an incoming request or as a pending request, and each goes to its own callback.
    /// </summary>
    public void ISNSStatusFriend( EvviNix.Game.Const.eApiResultCode result_code )
    {
        Debug.Log("********************** SNS_STATUS_FRIEND {0} ************************", result_code);

        SNSStatusFriend();
    }

    public void ISNSStatusWaiting( EvviNix.Game.Const.eApiResultCode result_code )
    {
        Debug.Log("********************** SNS_STATUS_WAITING {0} ************************", result_code);

        SNSStatusWaiting();
    }

    public void ISNSStatusRequest( EvviNix.Game.Const.eApiResultCode result_code )
    {
        Debug.Log("********************** SNS_STATUS_REQUEST {0} ************************", result_code);

        SNSStatusRequest();
    }

    public void IHasNeedContinueCode( RequestFriend.eMode current_mode )
    {
        Debug.Log("********************** NEED RETRY " + current_mode + "  ************************");

        Retry((int) current_mode);
    }

    protected override eApiInfo GetAPIInfo()
    {
        return eApiInfo.RequestFriend;
    }

    /// <summary>
    /// These helpers set State first and then run the callback only if one is assigned.
    /// </summary>
    private void SNSMaxValue()
    {
        State = StateSnsMaxValue;
        if(SnsMaxValueCallback != null)	SnsMaxValueCallback();
    }
    
    private void SNSMaxValueTarget()
    {
        State = StateSnsMaxValueTarget;
        if(SnsMaxValueTargetCallback != null)	SnsMaxValueTargetCallback();
    }
    
    private void SNSStatusFriend()
    {
        State = StateSnsStatusFriend;
        if(SnsStatusFriendCallback != null)	SnsStatusFriendCallback();
    }
    
    private void SNSStatusWaiting()
    {
        State = StateSnsStatusWaiting;
        if(SnsStatusWaitingCallback != null)	SnsStatusWaitingCallback();
    }
    
    private void SNSStatusRequest()
    {
        State = StateSnsStatusRequest;
        if(SnsStatusRequestCallback != null)	SnsStatusRequestCallback();
    }

	/// <summary>
	/// Called only by name through Invoke; it retries with mode 0.
	/// </summary>
	void RetryRequest()
	{
		Retry(0);
	}
	
	/// <summary>
	/// Returns false and runs the matching callback when friend_data already lists gameuserId as
	/// Friend, Request or Waiting; it returns true when there is no entry or the status is any
	/// other value. For example, an entry with status Waiting runs waitingCallback and returns
	/// false. Precondition: the friend_data entry must be a FriendDataList, or flist is null and
	/// the loop throws.
	/// </summary>
	public static bool IsFriendRequestOK(string gameuserId, Action friendCallback = null, Action requestCallback = null, Action waitingCallback = null)
	{
		FriendDataList flist = SingletonBehaviour<IDBManager>.Instance[GameSys.Data.IDB.eIDBD.friend_data] as FriendDataList;
		
		// -1 marks that no entry was found, which falls through the switch to true.
		int status = -1;
        
        // Only the first entry with a matching gameuserId is used.
        foreach (FriendData friend_info in flist)
        {
            if ( friend_info.gameuserId == gameuserId )
            {
            	status = friend_info.status;
            	break;
            }
        }
        
        bool result = true;
        switch (status)
        {
            case (int)eFriendStatus.Friend:
            {
            	if(friendCallback != null)	friendCallback();
            	result = false;
            	break;
            }
            case (int)eFriendStatus.Request:
            {
            	if(requestCallback != null)	requestCallback();
            	result = false;
            	break;
            }
            case (int)eFriendStatus.Waiting:
            {
            	if(waitingCallback != null)	waitingCallback();
            	result = false;
            	break;
            }
        }
        
        return result;
	}

}
