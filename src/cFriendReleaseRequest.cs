/*
 * Drives a FriendRelease module and turns its handler messages into outcomes of the base request.
 * Success calls Succeeded with no data, and retry codes call Retry with the mode. Each SNS failure
 * sets State to a class constant and then invokes its optional callback. AttachComponent(friendId)
 * has to be called before the request starts so the module receives the friend id.
 */
using System;
using EvviNix.Game.Const;
using UnityEngine;

public class cFriendReleaseRequest : cAPIModuleRequest<FriendRelease> , ApiModuleBase.IMessageHandlerBase, FriendRelease.IMessageHandler {
	// リクエストの状態
	public const int StateSnsInvalidState = 3; // フレンド解除したが、無効な状態になっていた
	public const int StateSnsInvalidFriendRequest = 4; // フレンド解除したが、無効なフレンド解除だった
	/// <summary>
	/// Here 5 means data not found and 6 means no request was made, while the cancel wrapper uses 5
	/// for already-friends. State must therefore be read against this class's own constants.
	/// </summary>
	public const int StateSnsStatusRequest = 6;	// フレンド解除したが、フレンド申請していなかった
	public const int StateSnsDataNotFound = 5;	// フレンド解除したが、データが見つからなかった (IDBデータが取得できなかった)


	// コールバック
	public Action SnsInvalidStateCallback { get; set; }
	public Action SnsInvalidFriendRequestCallback { get; set; }
	public Action SnsDataNotFoundCallback { get; set; }
	public Action SnsStatusRequestCallback { get; set; }

	/// <summary>
	/// リクエストの属性を設定して実行を開始
	/// </summary>
	/// <param name='friendId'>フレンドID</param>
	public void AttachComponent(string friendId)
	{
		base.AttachComponent();
		
		// If the base created no module, the friend id is not passed on.
		if (mLoadModule != null)
		{
			mLoadModule.Req_FriendId = friendId;
		}
	}

	public void IFriendReleaseSucceeded() {
		Debug.Log ("********************** FRIEND_RELEASE SUCCEEDED ************************");
		// A release returns no payload, so Succeeded gets null.
		Succeeded(null);
	}

	public void ISnsInvalidState( eApiResultCode result_code ) {
		Debug.Log ("********************** SNS_INVALID_STATE {0} ************************", result_code);
		SnsInvalidState();
	}

	public void ISnsInvalidFriendRequest( eApiResultCode result_code ) {
		Debug.Log ("********************** SNS_INVALID_FRIEND_REQUEST {0} ************************", result_code);
		SnsInvalidFriendRequest();
	}

	public void ISnsDataNotFound( eApiResultCode result_code ) {
		Debug.Log ("********************** SNS_DATA_NOT_FOUND {0} ************************", result_code);
		SnsDataNotFound();
	}

	public void ISnsStatusRequest( eApiResultCode result_code ) {
		Debug.Log ("********************** SNS_STATUS_REQUEST {0} ************************", result_code);
		SnsStatusRequest();
	}

	public void IHasNeedContinueCode(FriendRelease.eMode current_mode ) {
		Debug.Log ("********************** NEED RETRY " + current_mode + "  ************************");
		// The mode is cast to int for the base Retry so that the same mode is run again.
		Retry( (int)current_mode );
	}
	protected override eApiInfo GetAPIInfo() {
		return eApiInfo.FriendRelease;
	}

	// フレンド解除したが、無効な状態になっていた
	private void SnsInvalidState()
	{
		// State is set before the callback runs, so the callback can read this outcome; when no
		// callback is set, only State changes.
		State = StateSnsInvalidState;
		if (SnsInvalidStateCallback != null)
		{
			SnsInvalidStateCallback();
		}
	}
	
	// フレンド解除したが、無効なフレンド解除だった
	private void SnsInvalidFriendRequest()
	{
		State = StateSnsInvalidFriendRequest;
		if (SnsInvalidFriendRequestCallback != null)
		{
			SnsInvalidFriendRequestCallback();
		}
	}

	// フレンド解除したが、データが見つからなかった (IDBデータが取得できなかった)
	private void SnsDataNotFound()
	{
		State = StateSnsDataNotFound;
		if (SnsDataNotFoundCallback != null)
		{
			SnsDataNotFoundCallback();
		}
	}
	
	// フレンド解除したが、フレンド申請していなかった
	private void SnsStatusRequest()
	{
		State = StateSnsStatusRequest;
		if (SnsStatusRequestCallback != null)
		{
			SnsStatusRequestCallback();
		}
	}
}
