// The master data (LoadingMasterData through cLoadingMasterDataRequest, as the login check
// runs it after the login), and the session rule that it rests on.
using EvviNix.Game.Const;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;
using Xunit;

namespace Game.Tests
{
	[Collection(EngineCollection.Name)]
	public class MasterDataTests
	{
		// Each table arrives as the stand-in's encoded package: the dolls table holds its 7 dolls,
		// decoded to the stats the client reads, and the chain runs to its last table.
		[Fact]
		public void MasterDataFillsTheTablesFromTheServer()
		{
			using (GameRun run = new GameRun())
			{
				run.Boot();
				GameRun.Login();

				GameRun.LoadMasterData();

				IDBManager idb = SingletonBehaviour<IDBManager>.Instance;
				MstDollList dolls = (MstDollList)idb[eIDBD.m_doll];
				Assert.Equal(7, dolls.Count);
				Assert.Equal("1", dolls.DataVersion);
				Assert.Equal(120u, dolls["doll02"].GetSpeed());
				Assert.Equal(1800u, dolls["doll07"].tensionTerm);
				Assert.Equal(2, ((MstDateScenarioDataList)idb[eIDBD.m_date_scenario_data]).Count);
			}
		}

		// A session key that the server didn't give: InvalidSessionKey reaches the wrapper as a
		// fatal code; it keeps the code, counts the try and starts its error, and the table stays
		// empty while the request waits on the player's answer.
		[Fact]
		public void SessionKeyTheServerDidNotGiveEndsInTheRequestsError()
		{
			using (GameRun run = new GameRun())
			{
				run.Boot();
				ServerAccess.SessionKey = "not-given-by-the-server";

				bool errorStarted = false;
				cLoadingMasterDataRequest master = GameRun.Request<cLoadingMasterDataRequest>("LoadingMasterData");
				master.AttachComponent();
				master.ErrorStartCallback = delegate() { errorStarted = true; };

				Assert.True(GameRun.RunUntil(() => errorStarted), "the error did not start");
				Assert.Equal(eApiResultCode.InvalidSessionKey, master.ResultCode);
				Assert.Equal(1, master.RetryCount);
				Assert.True(master.IsWaitingRequest());
				Assert.Equal(0, ((MstDollList)SingletonBehaviour<IDBManager>.Instance[eIDBD.m_doll]).Count);
			}
		}
	}
}
