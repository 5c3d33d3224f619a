// Stand-in of the game's server: a user's tie to another user, in the shape of the client's FriendData: the other
// user's gameuserId and the status as this user sees it (eFriendStatus: Friend, Request when this user asked,
// Waiting when the other user asked).
namespace GameServer
{
	public class FriendEntry
	{
		public string gameuserId;
		public int status;
		public ServerDate lastUpdateDate;
	}
}
