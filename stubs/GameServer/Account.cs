// Stand-in of the game's server: an account, as CreateAccount makes it and Login opens it.
namespace GameServer
{
	public class Account
	{
		public string gameuserId;
		public string appId;
		public string password;
		public string sessionKey;		// the key of the last Login, null before it
		public UserGameData game;		// made by CreateUserGameData, null before it
	}
}
