/*
 * Sends a reply to a friend request, consisting of a friend id and a consent type, through
 * ReplyRequestFriend, and converts each handler message into one of State values 3 to 8 followed
 * by its optional callback. Success reports Succeeded with no payload, and a need-continue message
 * retries in the mode it carries. The error handlers take the result code only for logging and
 * pass nothing on to the callbacks.
 */
using System;
using UnityEngine;

using EvviNix.Game.Const;

public class cReplyRequestFriendRequest : cAPIModuleRequest<ReplyRequestFriend>, ReplyRequestFriend.IMessageHandler
{
	public Action SnsInvalidStateCallback { set ; get ; }
	/// <summary>
	/// Each constant is assigned to State by its private helper just before that outcome's
	/// callback, so a callback can read State to learn which outcome fired.
	/// </summary>
	public const int StateSnsInvalidState	= 3;
	public Action SnsInvalidFriendRequestCallback { set ; get ; }
	public const int StateSnsInvalidFriendRequest	= 4;
	public Action SnsMaxValueCallback { set ; get ; }
	public const int StateSnsMaxValue	= 5;
	public Action SnsMaxValueTargetCallback { set ; get ; }
	public const int StateSnsMaxValueTarget	= 6;
	public Action InvalidParamCallback { set ; get ; }
	public const int StateInvalidParam	= 7;
	public Action SnsDataNotFoundCallback { set ; get ; }
	public const int StateSnsDataNotFound	= 8;

	public cReplyRequestFriendRequest()
    {
	}

    /// <summary>
    /// The friend id and consent type are written only when base.AttachComponent() has produced
    /// mLoadModule; otherwise no argument is set.
    /// </summary>
    public void AttachComponent(string friendId, ReplyRequestFriend.eConsentType type)
    {
        base.AttachComponent();

        if (mLoadModule != null) {
        	mLoadModule.Req_FriendId = friendId;
        	mLoadModule.Req_Consent = type;
        }
    }

    //--- IMessageHandler ---
    public void IReplyRequestFriendSucceeded()
    {
        Debug.Log("********************** REPLY_REQUEST_FRIEND SUCCEEDED ************************");

        // A reply has no result data, so Succeeded gets null.
        Succeeded(null);
    }

    public void ISnsInvalidState( EvviNix.Game.Const.eApiResultCode result_code )
    {
        Debug.Log("********************** SNS_INVALID_STATE {0} ************************", result_code);

        SnsInvalidState();
    }

    public void ISnsInvalidFriendRequest( EvviNix.Game.Const.eApiResultCode result_code )
    {
        Debug.Log("********************** SNS_INVALID_FRIEND_TARGET {0} ************************", result_code);

        SnsInvalidFriendRequest();
    }

    public void ISnsMaxValue( EvviNix.Game.Const.eApiResultCode result_code )
    {
        Debug.Log("********************** SNS_MAX_VALUE {0} ************************", result_code);

        SnsMaxValue();
    }

    public void ISnsMaxValueTarget( EvviNix.Game.Const.eApiResultCode result_code )
    {
        Debug.Log("********************** SNS_MAX_VALUE_TARGET {0} ************************", result_code);

        SnsMaxValueTarget();
    }

    public void IInvalidParam( EvviNix.Game.Const.eApiResultCode result_code )
    {
        Debug.Log("********************** INVALID_PARAM {0} ************************", result_code);

        InvalidParam();
    }

    public void ISnsDataNotFound( EvviNix.Game.Const.eApiResultCode result_code )
    {
        Debug.Log("********************** Sns_DATA_NOT_FOUND {0} ************************", result_code);

        SnsDataNotFound();
    }

    public void IHasNeedContinueCode( ReplyRequestFriend.eMode current_mode )
    {
        Debug.Log("********************** NEED RETRY " + current_mode + "  ************************");

        // The mode is passed to Retry as its int value.
        Retry((int) current_mode);
    }

    protected override eApiInfo GetAPIInfo()
    {
        return eApiInfo.ReplyRequestFriend;
    }

    /// <summary>
    /// These helpers set State first and then run the callback only if one is assigned; without a
    /// callback only State records the outcome.
    /// </summary>
    private void SnsInvalidState()
    {
        State = StateSnsInvalidState;
        if(SnsInvalidStateCallback != null)	SnsInvalidStateCallback();
    }
    
    private void SnsInvalidFriendRequest()
    {
        State = StateSnsInvalidFriendRequest;
        if(SnsInvalidFriendRequestCallback != null)	SnsInvalidFriendRequestCallback();
    }
    
    private void SnsMaxValue()
    {
        State = StateSnsMaxValue;
        if(SnsMaxValueCallback != null)	SnsMaxValueCallback();
    }
    
    private void SnsMaxValueTarget()
    {
        State = StateSnsMaxValueTarget;
        if(SnsMaxValueTargetCallback != null)	SnsMaxValueTargetCallback();
    }
    
    private void InvalidParam()
    {
        State = StateInvalidParam;
        if(InvalidParamCallback != null)	InvalidParamCallback();
    }
    
    private void SnsDataNotFound()
    {
        State = StateSnsDataNotFound;
        if(SnsDataNotFoundCallback != null)	SnsDataNotFoundCallback();
    }

}
