/*
 * Wraps a GetFriendList module. Success reports no data and retry codes rerun the mode.
 * co_GetFriendList lets a caller run the whole request as a coroutine with its own temporary
 * GameObject.
 */
using System;
using System.Collections;
using EvviNix.Game.Const;
using UnityEngine;

public class cGetFriendListRequest : cAPIModuleRequest<GetFriendList>, ApiModuleBase.IMessageHandlerBase, GetFriendList.IMessageHandler {

	public void IGetFriendListSucceeded()
	{
		Debug.Log ("********************** GETFRIENDLIST SUCCEEDED ************************");
		Succeeded(null);
	}

	public void IHasNeedContinueCode(GetFriendList.eMode  current_mode ) {
		Debug.Log ("********************** NEED RETRY " + current_mode + "  ************************");
		Retry( (int)current_mode );
	}
	
	protected override eApiInfo GetAPIInfo() {
		return eApiInfo.GetFriendList;
	}
	
	/// <summary>
	/// Creates a temporary GameObject to host the wrapper, attaches the module, sets the callbacks
	/// and starts the request. It then yields one frame at a time until IsWaitingRequest turns
	/// false. The host object is destroyed only through DestroyCallback, so it lives as long as the
	/// base keeps the request alive.
	/// </summary>
	public static IEnumerator co_GetFriendList(
	        Action successCallback = null,
	        Action errorCallback = null)
	{
		var obj   = new GameObject("GetFriendList");
		var script = obj.AddComponentOnce<cGetFriendListRequest>();
		script.AttachComponent();
		script.SucceededCallback = successCallback;
		script.ErrorCallback     = errorCallback;
		script.DestroyCallback = () => {
			UnityEngine.Object.Destroy(obj);
		};
		script.ReqStart();
		while (script.IsWaitingRequest())
		{
			yield return null;
		}
	}
}
