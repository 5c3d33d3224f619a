/*
 * Drives a GetPublicUserDetailData request as a component, turns that module's handler messages
 * into State values and optional callbacks, and reads the stored response afterwards. One of the
 * two AttachComponent variants must configure the module, either with game user ids and a user
 * type or with user ids marked as friend or helper. GetSnapshot and GetUserData search
 * ResponseInfo for one user's entry and deserialize its containers before returning it.
 * co_GetUserDetailData wraps the whole sequence for one id: it builds a temporary GameObject with
 * this component, wires callbacks that save a friend confirmation on success, starts the request
 * and yields until it finishes.
 */
using System;
using System.Collections;
using UnityEngine;

using EvviNix.Game.Const;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;

public class cGetPublicUserDetailDataRequst : cAPIModuleRequest<GetPublicUserDetailData>, GetPublicUserDetailData.IMessageHandler
{
	public Action SnsDataNotFoundCallback { set ; get ; }
	/// <summary>
	/// Each State value below is assigned by its private helper just before the matching callback
	/// runs, so a callback already sees the new State.
	/// </summary>
	public const int StateSnsDataNotFound	= 3;
	public Action UserIdNotfoundCallback { set ; get ; }
	public const int StateUserIdNotfound	= 4;
	public Action InvalidParamCallback { set ; get ; }
	public const int StateInvalidParam	= 5;

	public cGetPublicUserDetailDataRequst()
    {
	}

    /// <summary>
    /// base.AttachComponent() runs first because mLoadModule is only checked afterwards; if it is
    /// still null, no request argument is set. User ids are cleared so that only the game-user-id
    /// list is sent, and rankingId defaults to null.
    /// </summary>
    public void AttachComponentGameuserIds(string[] gameuserIds, GetPublicUserDetailData.eUserType userType, string rankingId = null)
    {
        base.AttachComponent();

        if (mLoadModule != null) {
        	mLoadModule.Req_GameUserIds = gameuserIds;
        	mLoadModule.Req_UserIds = null;
        	mLoadModule.UserType = userType;
        	mLoadModule.Req_RankingId = rankingId;
        }
    }

    /// <summary>
    /// bFriend chooses the Friend or Helper user type; game user ids and the ranking id are cleared
    /// so that only the user-id list is sent.
    /// </summary>
    public void AttachComponentUserIds(string[] userIds, bool bFriend)
    {
        base.AttachComponent();

        if (mLoadModule != null) {
        	mLoadModule.Req_GameUserIds = null;
        	mLoadModule.Req_UserIds = userIds;
        	if(bFriend == true)
	    		mLoadModule.UserType = GetPublicUserDetailData.eUserType.Friend;
    		else
	    		mLoadModule.UserType = GetPublicUserDetailData.eUserType.Helper;
        	mLoadModule.Req_RankingId = null;
        }
    }

    //--- IMessageHandler ---
    public void IGetPublicUserDetailDataSucceeded( GetPublicUserDetailData.GetPublicUserDetailDataInfo user_result )
    {
        Debug.Log("********************** GETPUBLICUSERDETAILDATA SUCCEEDED ************************");

        Succeeded(user_result);
    }

    public void ISnsDataNotFound()
    {
        Debug.Log("********************** SNS DATA NOT FOUND ************************");

        SnsDataNotFound();
    }

    public void IUserIdNotfound()
    {
        Debug.Log("********************** USER ID NOT FOUND ************************");

        UserIdNotfound();
    }

    public void IInvalidParam()
    {
        Debug.Log("********************** INVALID PARAM ************************");

        InvalidParam();
    }

    public void IHasNeedContinueCode( GetPublicUserDetailData.eMode current_mode )
    {
        Debug.Log("********************** NEED RETRY " + current_mode + "  ************************");

        // The mode is passed to Retry as its int value.
        Retry((int) current_mode);
    }

    /// <summary>
    /// These helpers set State first and then run the callback only if one was assigned; an unset
    /// callback leaves only the State change.
    /// </summary>
    private void SnsDataNotFound()
    {
        State = StateSnsDataNotFound;
        if(SnsDataNotFoundCallback != null)	SnsDataNotFoundCallback();
    }
    
    private void UserIdNotfound()
    {
        State = StateUserIdNotfound;
        if(UserIdNotfoundCallback != null)	UserIdNotfoundCallback();
    }
    
    private void InvalidParam()
    {
        State = StateInvalidParam;
        if(InvalidParamCallback != null)	InvalidParamCallback();
    }

    protected override eApiInfo GetAPIInfo()
    {
        return eApiInfo.GetPublicUserDetailData;
    }

    /// <summary>
    /// An empty or null missionId returns the first snapshot whose gameuserId equals userId,
    /// whatever its mission; otherwise both gameuserId and missionId must match. Null entries are
    /// skipped, and null is returned when nothing matches or when ResponseInfo is not a
    /// GetPublicUserDetailDataInfo.
    /// </summary>
    public UserDollSnapshot GetSnapshot( string userId, string missionId = "" )
    {
        GetPublicUserDetailData.GetPublicUserDetailDataInfo       user_result     = ResponseInfo as GetPublicUserDetailData.GetPublicUserDetailDataInfo;
		if( user_result == null )	return null;
		if( user_result.UserDollSnapshot == null )	return null;

		UserDollSnapshot								result			= null;
		if( string.IsNullOrEmpty(missionId) )
		{
		    // 該当ユーザーのSnapshot取得
		    foreach( UserDollSnapshot snap in user_result.UserDollSnapshot )
		    {
		    	if( snap == null )	continue;
		        if( snap.gameuserId != userId )	continue;

		        result	= snap;
		        break;
		    }
		}
		else
		{
		    // 該当ユーザーの該当ミッションSnapshot取得
		    foreach( UserDollSnapshot snap in user_result.UserDollSnapshot )
		    {
		    	if( snap == null )	continue;
		        if( snap.gameuserId != userId )	continue;
		        if( snap.missionId != missionId )	continue;

		        result	= snap;
		        break;
		    }
		}
        
        if( result != null )
        {
			// Deserialization runs on the returned snapshot on every call, not once per response.
			result.DeserializeAllContainer();
        }

        return result;
    }

    /// <summary>
    /// An entry matches when either its gameuserId or its userId equals the argument, so either
    /// kind of id finds the same record; the first match wins and its container is deserialized
    /// before it is returned.
    /// </summary>
    public PublicUserData GetUserData( string userId )
    {
        GetPublicUserDetailData.GetPublicUserDetailDataInfo       user_result     = ResponseInfo as GetPublicUserDetailData.GetPublicUserDetailDataInfo;
		if( user_result == null )	return null;
		if( user_result.PublicUserData == null )	return null;

		PublicUserData									result			= null;
        // 該当ユーザーのPublicUserData取得
        foreach( PublicUserData pud in user_result.PublicUserData )
        {
			if( pud == null )	continue;
            if( pud.gameuserId != userId && pud.userId != userId )	continue;

            result	= pud;
            break;
        }

        if( result != null )
        {
			result.DeserializePublicUserDataContainer();
        }

        return result;
    }
    
    /// <summary>
    /// bPublic true sends friendId as a user id of the Friend type; false sends it as a game user
    /// id of the Friend type. Each outcome ends in exactly one of successCallback or errorCallback,
    /// except when friendId is the player's own public id.
    /// </summary>
    public static IEnumerator co_GetUserDetailData(string friendId, bool bPublic = true, Action successCallback = null, Action errorCallback = null)
    {
    	// Looking up the player's own id ends at once, and neither callback runs.
    	if(cUserDataManager.GetManager().GetPublicUserId() == friendId)
    		yield break;
    	
        string[] userIds = new string[1]{ friendId };

        GameObject	        apiRequest	= new GameObject("GetPublicUserDetailData");
        cGetPublicUserDetailDataRequst      script		= apiRequest.AddComponent<cGetPublicUserDetailDataRequst>();
        if(bPublic)
	        script.AttachComponentUserIds(userIds, true);
	    else
	    	script.AttachComponentGameuserIds(userIds, GetPublicUserDetailData.eUserType.Friend);

        script.SucceededCallback	= () =>
        {
            PublicUserData pud = script.GetUserData(friendId);
            if(pud != null)
            {
                cFriendManager.SaveFriendConfirm(eFriendConfirmType.Request, new cUserInfo(pud, false, true));
            }
            
	        if(successCallback != null)	successCallback();
        };

        // Data-not-found is handled like success: if the response still holds an entry for
        // friendId, it is saved as a Request confirmation, and then successCallback runs.
        script.SnsDataNotFoundCallback = () =>
        {
            PublicUserData pud = script.GetUserData(friendId);
            if(pud != null)
            {
                cFriendManager.SaveFriendConfirm(eFriendConfirmType.Request, new cUserInfo(pud, false, true));
            }
            
	        if(successCallback != null)	successCallback();
        };
        
        script.UserIdNotfoundCallback = () =>
        {
	        if(errorCallback != null)	errorCallback();
        };
        
        script.InvalidParamCallback = () =>
        {
	        if(errorCallback != null)	errorCallback();
        };

        // A title-back outcome is reported to the caller as an error, just like a missing user id
        // or an invalid parameter.
        script.TitleBackCallback    = () =>
        {
	        if(errorCallback != null)	errorCallback();
        };

        // The component lives on the temporary GameObject, so destroying the GameObject also
        // removes the request script.
        script.DestroyCallback		= () =>
        {
            GameObject.Destroy(apiRequest);
        };

        script.ReqStart();

        // Polls once per frame until the request has left its waiting state, so a caller that
        // yields on this coroutine resumes only after the callbacks above have run.
        while( script.IsWaitingRequest() )
        {
            yield return null;
        }
    }

}
