/// <summary>
/// Pairs a friend confirmation type with user info; both can be set only inside the class.
/// </summary>
public class cFriendConfirmInfo
{
	public cFriendConfirmInfo(eFriendConfirmType type, cUserInfo info)
	{
		this.ConfirmType = type;
		this.UserInfo = info;
	}

	public eFriendConfirmType ConfirmType { get; private set; }
	public cUserInfo UserInfo { get; private set; }
}
