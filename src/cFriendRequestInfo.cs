/*
 * A friend request holding the other user, with send and receive variants. The variants each add a
 * public timestamp field that their constructors leave at the DateTime default.
 */
using System;

public class cFriendRequestInfo
{
	public cFriendRequestInfo(cUserInfo user)
	{
		this.UserInfo = user;
	}

	/// <summary>
	/// The protected setter lets the send and receive subclasses change the user.
	/// </summary>
	public cUserInfo UserInfo { get; protected set; }
}

public class cFriendRequestSendInfo : cFriendRequestInfo
{
	public System.DateTime SendTime;

	public cFriendRequestSendInfo(cUserInfo user)
		: base(user)
	{ }
}

public class cFriendRequestReceiveInfo : cFriendRequestInfo
{
	public System.DateTime ReceiveTime;

	public cFriendRequestReceiveInfo(cUserInfo user)
		: base(user)
	{ }
}
