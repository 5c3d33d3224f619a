// Jobs 2 and 3, the user data: UserInitialization (CreateUserGameData with the tutorial's chosen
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
				run.Boot();
				GameRun.Login();
				GameRun.LoadMasterData();
				// What the data check leaves (its bundle controller; no bundle list is served here)
				// and does when it ends, and the menu's doll manager, which the first scene makes
				// from its prefab (not written: here its bare object).
				AssetBundleDLFromXML.getController(typeof(LoadAssetBundles_Containts));
				cMenuManager.GetManager().GameStart();
				new GameObject(cMenuDollManager.mObjName);
				cMenuManager.GetManager().CreateMenuDollManager();
				// What the tutorial's doll choice keeps.
				SystemData.CommData comm = SysDataManager.Get<SystemData.CommData>();
				comm.tutorial.dollID.Val = "2";
				comm.tutorial.userName.Val = "Tester";

				cUserInitializationRequest init = GameRun.Request<cUserInitializationRequest>("UserInitialize");
				init.AttachComponent();
				init.ReqStart();
				Assert.True(GameRun.Finish(init));
				cLoadingUserDataRequest user = GameRun.Request<cLoadingUserDataRequest>("LoadingUserData");
				user.AttachComponent();
				Assert.True(GameRun.Finish(user));

				IDBManager idb = SingletonBehaviour<IDBManager>.Instance;
				UserCommonData common = (UserCommonData)idb[eIDBD.user_data];
				Assert.Equal("200000001", common.userId);
				Assert.Equal("Tester", common.userName);
				Assert.Equal(common.userId, comm.publicUser.userID.Val);
				UserDollData doll = ((UserDollDataList)idb[eIDBD.user_doll]).Single();
				Assert.Equal("doll03", doll.dollId);
				Assert.Equal(common.currentDollNo, doll.dollNo);
			}
		}
	}
}
