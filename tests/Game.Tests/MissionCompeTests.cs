// The competitive missions: their lists and the run levels that open them, the
// rivals from other users' dolls and the computer, and the record that a compe result updates, through the
// wrappers as cScrMissionGroupSelect, cScrCompeMissionMatching and the race make them.
using System.Collections.Generic;
using System.Linq;
using EvviNix.Game.Const;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;
using Xunit;

namespace Game.Tests
{
	[Collection(EngineCollection.Name)]
	public class MissionCompeTests
	{
		// cScrMissionGroupSelect.co_CompeMissionListRequest, then its DownloadFinishedCompeMissionList:
		// the run levels of the course conditions of both masters (cScrMissionGroupSelect.GetRunLv).
		static void LoadCompeMissions()
		{
			cCompeMissionListRequest list = GameRun.Request<cCompeMissionListRequest>("cCompeMissionListRequest");
			list.AttachComponent();
			list.ReqStart();
			Assert.True(GameRun.Finish(list));

			List<string> conditions = new List<string>();
			conditions.AddRange(((MstCompeMissionCategoryList)MissionTests.Idb[eIDBD.m_compe_mission_category]).GetCourceConditionList());
			conditions.AddRange(((MstCompeMissionList)MissionTests.Idb[eIDBD.m_compe_mission]).GetCourceConditionList());
			cGetRunLvRequest runLv = GameRun.Request<cGetRunLvRequest>("cGetRunLvRequest");
			runLv.AttachComponent(conditions);
			runLv.ReqStart();
			Assert.True(GameRun.Finish(runLv));
		}

		// cScrCompeMissionMatching.co_GetRivalList, with the mission's rival settings from its master row.
		static cGetRivalListRequest GetRivals(string missionId)
		{
			MstCompeMission mission = (MstCompeMission)((MstCompeMissionList)MissionTests.Idb[eIDBD.m_compe_mission])["VS01.1"];
			cGetRivalListRequest api = GameRun.Request<cGetRivalListRequest>("GetRivalList");
			api.AttachComponent(missionId, cDollUtl.GetMainDoll().ParamInfo.DollPid, mission.rivalType, mission.npcRatio, mission.npcGroupId);
			api.ReqStart();
			return api;
		}

		// The compe category's course condition (level 1 on C001.1) is unmet for a new user and met once
		// a round of C001.1 is won.
		[Fact]
		public void WinningTheConditionCourseRaisesTheRunLevelThatOpensTheCompeCategory()
		{
			using (GameRun run = new GameRun())
			{
				run.NewUser();
				LoadCompeMissions();
				MstCompeMissionCategory category = (MstCompeMissionCategory)((MstCompeMissionCategoryList)MissionTests.Idb[eIDBD.m_compe_mission_category])["VS01"];
				Assert.Equal(1u, category.conditionList["C001.1"]);
				Assert.False(category.IsOpen());

				Assert.True(GameRun.Finish(MissionTests.Enter("C001.1", eMissionKind.Normal)));
				Assert.True(GameRun.Finish(MissionTests.StartRound()));
				Assert.True(GameRun.Finish(MissionTests.Result(true, 41250)));
				LoadCompeMissions();

				Assert.Equal(1u, cGetRunLvRequest.sRunLevelInfoDict["C001.1"].lv);
				Assert.True(category.IsOpen());
			}
		}

		// The rivals are the other users, each with the doll and record the matching screen shows
		// (cCompeUserEnemyInfo as its SetRivalList makes it), and the computer rivals of the mission's group.
		[Fact]
		public void RivalsAreTheOtherUsersDollsAndTheGroupsComputerRivals()
		{
			using (GameRun run = new GameRun())
			{
				run.NewUser("Rival", "4");
				run.NewUser("Tester", "2");
				LoadCompeMissions();

				cGetRivalListRequest api = GetRivals("VS01.1");

				Assert.True(GameRun.Finish(api));
				GetRivalList.RivalListResult rivals = (GetRivalList.RivalListResult)api.ResponseInfo;
				PublicUserData user = rivals.RivalPublicUserData.Single();
				UserDollSnapshot doll = rivals.RivalUserMaxSnapshot.Single(x => x.gameuserId == user.gameuserId);
				cCompeUserEnemyInfo enemy = new cCompeUserEnemyInfo(user, doll, rivals.RivalTimeLv[0], 0, 0, rivals.RUNDATA.Ranking);
				Assert.Equal("Rival", enemy.PlayerName);
				Assert.Equal("doll05", enemy.DollId);
				Assert.Equal(4, enemy.Snapshot.GetPartsInfoList().Count);
				Assert.Equal(1001, rivals.NPC.Single().rival_id);
				Assert.Equal(100, rivals.NPC.Single().baseStatus.Power);
			}
		}

		// The compe rounds (cScrMissionSelect.co_CompeCategoryRoundDataRequest) arrive, and a won compe round
		// records its time, places the user in the ranking and raises the level: the player's record that
		// the matching screen reads (RUNDATA) then shows it, as cScrCompeMissionSelectAfter's cCompeRecordInfo.
		// Each win brings the mission's 100 medals to the exchange points, the third (at level 2, rank F)
		// with its rank bonus of 5%.
		[Fact]
		public void CompeResultUpdatesTheRecord()
		{
			using (GameRun run = new GameRun())
			{
				run.NewUser();
				LoadCompeMissions();
				cCompeCategoryRoundDataRequest rounds = GameRun.Request<cCompeCategoryRoundDataRequest>("cCompeCategoryRoundDataRequest");
				rounds.AttachComponent("VS01");
				rounds.ReqStart();
				Assert.True(GameRun.Finish(rounds));
				Assert.Equal(1u, ((MstCompeRoundList)MissionTests.Idb[eIDBD.m_compe_round])["VS01.1.1"].cost);
				Assert.True(GameRun.Finish(MissionTests.Enter("VS01.1", eMissionKind.Compe)));
				Assert.True(GameRun.Finish(MissionTests.StartRound()));

				cResultRoundRequest result = MissionTests.Result(true, 38500);

				Assert.True(GameRun.Finish(result));
				ResultRound.ResultRoundResult info = (ResultRound.ResultRoundResult)result.ResponseInfo;
				Assert.True(info.new_record);
				Assert.Equal(1u, info.RunLevel);
				Assert.Equal(1u, info.rank);
				Assert.Equal(100u, info.EnemyMedal);
				Assert.Equal(0u, info.RankMedal);
				Assert.Equal(100u, info.GameMedal);
				cGetRivalListRequest rivals = GetRivals("VS01.1");
				Assert.True(GameRun.Finish(rivals));
				cCompeRecordInfo record = new cCompeRecordInfo(((GetRivalList.RivalListResult)rivals.ResponseInfo).RUNDATA, 0, 0);
				Assert.Equal(38.5f, record.BestTime, 3);
				Assert.Equal(cRunLevelInfo.eRank.G, record.GetNowRank());
				Assert.Equal(1, record.Ranking);

				for (int round = 2; round <= 3; ++round)
				{
					Assert.True(GameRun.Finish(MissionTests.Enter("VS01.1", eMissionKind.Compe)));
					Assert.True(GameRun.Finish(MissionTests.StartRound()));
					result = MissionTests.Result(true, 39000);
					Assert.True(GameRun.Finish(result));
				}
				info = (ResultRound.ResultRoundResult)result.ResponseInfo;
				Assert.Equal(5u, info.RankMedal);
				Assert.Equal(105u, info.GameMedal);
				Assert.Equal(30 + 100 + 100 + 105, cUserDataManager.GetManager().GetMedal());
			}
		}

		// Rivals asked for a mission that is not a compe mission: the server refuses the parameters and the
		// request starts its error.
		[Fact]
		public void RivalsOfAMissionThatIsNotCompeAreRefused()
		{
			using (GameRun run = new GameRun())
			{
				run.NewUser();
				LoadCompeMissions();
				bool errorStarted = false;

				cGetRivalListRequest api = GetRivals("C001.1");
				api.ErrorStartCallback = delegate() { errorStarted = true; };

				Assert.True(GameRun.RunUntil(() => errorStarted));
				Assert.Equal(eApiResultCode.InvalidParam, api.ResultCode);
			}
		}

		// A compe category whose end date is not set has no end: the compe screen's category list
		// (cScrMissionGroupSelect with the compe list and no section filter) is built, and the category
		// counts as started.
		[Fact]
		public void ACompeCategoryWithoutAnEndDateHasStarted()
		{
			using (GameRun run = new GameRun())
			{
				run.NewUser();
				LoadCompeMissions();
				MstCompeMissionCategory category = (MstCompeMissionCategory)((MstCompeMissionCategoryList)MissionTests.Idb[eIDBD.m_compe_mission_category])["VS01"];
				category.scheduledEndDate = null;

				cMissionCategoryFactory.Create(eMissionKind.Compe).GetCategoryListOrderByDesc((int)(MissionTests.User.missionUnlockedOrder + 10u), cDollUtl.GetMainDoll().ParamInfo.DollPid, 6, null);

				Assert.True(category.IsStart());
			}
		}
	}
}
