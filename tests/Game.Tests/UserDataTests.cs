// The user data: UserInitialization (CreateUserGameData with the tutorial's chosen
// doll) and LoadingUserData, through their wrappers as the account fix and the login check run them.
using System.Linq;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	[Collection(EngineCollection.Name)]
	public class UserDataTests
	{
		// The new user gets the doll chosen in the tutorial (the third, doll03) as the one doll and
		// current doll, and the user's id is copied into CommData's public user.
		[Fact]
		public void NewUserGetsTheChosenStarterDollAndItsId()
		{
			using (GameRun run = new GameRun())
			{
				string userId = run.NewUser("Tester", "2");

				IDBManager idb = SingletonBehaviour<IDBManager>.Instance;
				UserCommonData common = (UserCommonData)idb[eIDBD.user_data];
				Assert.Equal("200000001", common.userId);
				Assert.Equal("Tester", common.userName);
				Assert.Equal(common.userId, userId);
				UserDollData doll = ((UserDollDataList)idb[eIDBD.user_doll]).Single();
				Assert.Equal("doll03", doll.dollId);
				Assert.Equal(common.currentDollNo, doll.dollNo);
			}
		}
	}
}
