/*
 * Drives a CancelRequestFriend module and turns its handler messages into outcomes of the base
 * request. Success calls Succeeded with no data, and retry codes call Retry with the mode as an
 * int. Each SNS failure sets State to its own constant and then invokes its optional callback.
 * AttachComponent(friendId) has to be called before the request starts so the friend id reaches
 * the module.
 */
using System;
using EvviNix.Game.Const;
using UnityEngine;

public class cCancelRequestFriendRequest : cAPIModuleRequest<CancelRequestFriend>, ApiModuleBase.IMessageHandlerBase, CancelRequestFriend.IMessageHandler {

	// リクエストの状態
	public const int StateSnsInvalidState = 3; // フレンド申請したが、無効な状態になっていた
	/// <summary>
	/// These values are written to State so that callers can tell which SNS outcome ended the
	/// request.
	/// </summary>
	public const int StateSnsInvalidFriendRequest = 4; // フレンド申請したが、無効なフレンド申請だった
	public const int StateSnsStatusFriend = 5; // フレンド申請したが、すでに友達だった
	public const int StateSnsDataNotFound = 6; // フレンド申請したが、データが見つからなかった

	// コールバック
	public Action SnsInvalidStateCallback { get; set; }
	public Action SnsInvalidFriendRequestCallback { get; set; }
	public Action SnsStatusFriendCallback { get; set; }
	public Action SnsDataNotFoundCallback { get; set; }

	/// <summary>
	/// リクエストの属性を設定して実行を開始
	/// </summary>
	/// <param name='friendId'>フレンドID</param>
	public void AttachComponent(string friendId)
	{
		base.AttachComponent();
		
		// If the base created no module, the friend id is dropped without notice.
		if (mLoadModule != null)
		{
			mLoadModule.Req_FriendId = friendId;
		}
	}

	public void ICancelRequestFriendSucceeded()
	{
		Debug.Log ("********************** CANCEL_REQUEST_FRIEND SUCCEEDED ************************");
		// A cancel returns no payload, so Succeeded gets null.
		Succeeded(null);
	}

	public void ISnsInvalidState( eApiResultCode result_code ) {
		Debug.Log ("********************** SNS_INVALID_STATE {0} ************************", result_code);
		SnsInvalidState();
	}

	public void ISnsInvalidFriendRequest( eApiResultCode result_code ) {
		Debug.Log ("********************** SNS_INVALID_FRIEND_TARGET {0} ************************", result_code);
		SnsInvalidFriendRequest();
	}

	public void ISnsStatusFriend( eApiResultCode result_code ) {
		Debug.Log ("********************** SNS_STATUS_FRIEND {0} ************************", result_code);
		SnsStatusFriend();
	}

	public void ISnsDataNotFound( eApiResultCode result_code ) {
		Debug.Log ("********************** SNS_DATA_NOT_FOUND {0} ************************", result_code);
		SnsDataNotFound();
	}

	public void IHasNeedContinueCode(CancelRequestFriend.eMode  current_mode ) {
		Debug.Log ("********************** NEED RETRY " + current_mode + "  ************************");
		// The base Retry takes the mode as an int, so the enum is cast back to its numeric value.
		Retry( (int)current_mode );
	}
	
	protected override eApiInfo GetAPIInfo() {
		return eApiInfo.CancelRequestFriend;
	}
	
	// フレンド申請したが、無効な状態になっていた
	private void SnsInvalidState()
	{
		// State is set before the callback, so a callback that reads State already sees this
		// outcome; a null callback leaves only the State change.
		State = StateSnsInvalidState;
		if (SnsInvalidStateCallback != null)
		{
			SnsInvalidStateCallback();
		}
	}
	
	// フレンド申請したが、無効なフレンド申請だった
	private void SnsInvalidFriendRequest()
	{
		State = StateSnsInvalidFriendRequest;
		if (SnsInvalidFriendRequestCallback != null)
		{
			SnsInvalidFriendRequestCallback();
		}
	}
	
	// フレンド申請したが、すでに友達だった
	private void SnsStatusFriend()
	{
		State = StateSnsStatusFriend;
		if (SnsStatusFriendCallback != null)
		{
			SnsStatusFriendCallback();
		}
	}

	// フレンド申請したが、データが見つからなかった
	private void SnsDataNotFound()
	{
		State = StateSnsDataNotFound;
		if (SnsDataNotFoundCallback != null)
		{
			SnsDataNotFoundCallback();
		}
	}
}
