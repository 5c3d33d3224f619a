// The login (Authorization through cAuthorizationRequest, as the login check runs it), and
// its branch for an account that the server doesn't know.
using Xunit;

namespace Game.Tests
{
	[Collection(EngineCollection.Name)]
	public class LoginTests
	{
		// A first run has no account: CreateAccount makes one, Login opens its session, and both
		// are kept in CommData and ServerAccess.
		[Fact]
		public void FirstRunCreatesTheAccountAndLogsIn()
		{
			using (GameRun run = new GameRun())
			{
				run.Boot();

				GameRun.Login();

				SystemData.CommData comm = SysDataManager.Get<SystemData.CommData>();
				Assert.Equal("100001", comm.account.gameuserID.Val);
				Assert.False(string.IsNullOrEmpty(ServerAccess.SessionKey));
				Assert.Equal(ServerAccess.SessionKey, comm.session.sessionID.Val);
			}
		}

		// An account kept from another server: Login gets AccountNotFound, and the client makes a
		// new account and logs in with it.
		[Fact]
		public void AccountTheServerDoesNotKnowIsReplacedByANewOne()
		{
			using (GameRun run = new GameRun())
			{
				run.Boot();
				SystemData.CommData comm = SysDataManager.Get<SystemData.CommData>();
				comm.account.gameuserID.Val = "900001";
				comm.account.password.Val = "from-another-server";

				GameRun.Login();

				Assert.Equal("100001", comm.account.gameuserID.Val);
				Assert.Equal(ServerAccess.SessionKey, comm.session.sessionID.Val);
				Assert.False(string.IsNullOrEmpty(ServerAccess.SessionKey));
			}
		}
	}
}
