// The user area's jobs: the name, the account transfer, the daily sequence, the login bonus, serial codes,
// the review reward and the options, each through its wrapper as its screen or manager makes it.
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	[Collection(EngineCollection.Name)]
	public class UserTests
	{
		static cUserRenameRequest Rename(string name)
		{
			// As cScrUserNameRegist's co_UserNameRegist makes it.
			cUserRenameRequest script = GameRun.Request<cUserRenameRequest>("UserNameRegist");
			script.AttachComponent(name, !cUserDataManager.GetManager().IsFixedAccount());
			script.ReqStart();
			return script;
		}

		// The profile's name change of a fixed account: the server takes the name and the client's
		// user data holds it.
		[Fact]
		public void RenameMakesTheNameTheUsers()
		{
			using (GameRun run = new GameRun())
			{
				run.NewUser("Tester");

				Assert.True(GameRun.Finish(Rename("Renamed")));

				Assert.Equal("Renamed", cUserDataManager.GetManager().GetUserName());
				Assert.Equal("Renamed", ((UserCommonData)SingletonBehaviour<IDBManager>.Instance[eIDBD.user_data]).userName);
			}
		}

		// A name of spaces only passes the screen's own check; the server refuses it and the
		// wrapper runs the screen's only-space callback, the name staying as it was.
		[Fact]
		public void NameOfSpacesIsRefused()
		{
			using (GameRun run = new GameRun())
			{
				run.NewUser("Tester");
				bool onlySpace = false;
				cUserRenameRequest script = Rename("   ");
				script.NicknameIsOnlySpaceCallback = delegate() { onlySpace = true; };

				Assert.True(GameRun.RunUntil(() => onlySpace), "the only-space callback did not run");
				Assert.Equal("Tester", cUserDataManager.GetManager().GetUserName());
			}
		}
	}
}
