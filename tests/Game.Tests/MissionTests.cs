// Jobs 1, 3 and 4 of the missions: the lists and rounds (cMissionListRequest, cCategoryRoundDataRequest),
// entering a mission, starting its round, its result and leaving, the skills chosen before the race, and
// the special-event lists, through the wrappers as the mission screens and the race make them.
using System.Collections.Generic;
using System.Linq;
using EvviNix.Game.Const;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;
using Xunit;

namespace Game.Tests
{
	[Collection(EngineCollection.Name)]
	public class MissionTests
	{
		// The group screen's category filter (cScrMissionGroupSelect's boot list, built from these rows).
		class CategoryFilter : cMissionCategoryList
		{
			public List<MstMissionCategory> Open()
			{
				return GetOpenMissionCategoryList(MainDoll.DollPid, 6);
			}
		}

		internal static cMenuDollParameterInfo MainDoll
		{
			get { return cMenuDollManager.GetManager().GetMainDoll().ParamInfo; }
		}

		internal static IDBManager Idb
		{
			get { return SingletonBehaviour<IDBManager>.Instance; }
		}

		internal static UserDollData Doll
		{
			get { return ((UserDollDataList)Idb[eIDBD.user_doll])[cUserDataManager.GetManager().GetMainDollNo().ToString()]; }
		}

		internal static UserCommonData User
		{
			get { return (UserCommonData)Idb[eIDBD.user_data]; }
		}

		// cScrMissionSelect.EnterMissionRequest.
		internal static cEnterMissionRequest Enter(string missionId, eMissionKind kind)
		{
			cEnterMissionRequest api = GameRun.Request<cEnterMissionRequest>("cEnterMissionRequest");
			api.AttachComponent(missionId, kind);
			api.ReqStart();
			return api;
		}

		// cScrCustomizeSkillList.StartRoundRequest, with the album slot of a mission without one.
		internal static cStartRoundRequest StartRound(System.Action notEnoughEnergy = null)
		{
			cStartRoundRequest api = GameRun.Request<cStartRoundRequest>("cStartRoundRequest");
			api.AttachComponent((uint)MainDoll.UniqueId, 0);
			api.NotEnoughEnergyCallback = notEnoughEnergy;
			api.ReqStart();
			return api;
		}

		// cRound.co_ResultRoundRequest with the parameter that MakeResultRequestParameter reports, after
		// the race doll's status was registered as UserRaceDollInfo does.
		internal static cResultRoundRequest Result(bool win, uint time)
		{
			CheatProtect.SetUserStatusInfo(cDollUtl.GetDollStatus((int)cUserDataManager.GetManager().GetMainDollNo()));
			cResultRoundRequest.RequestParameter parameter = new cResultRoundRequest.RequestParameter();
			parameter.DollNo = cUserDataManager.GetManager().GetMainDollNo();
			parameter.Result = win;
			parameter.RecordTime = time;
			cResultRoundRequest api = GameRun.Request<cResultRoundRequest>("cResultRoundRequest");
			api.AttachComponent(parameter);
			api.ReqStart();
			return api;
		}

		// cScrMissionSelect.co_CategoryRoundDataRequest.
		internal static void LoadRounds(string categoryId)
		{
			cCategoryRoundDataRequest api = GameRun.Request<cCategoryRoundDataRequest>("cCategoryRoundDataRequest");
			api.AttachComponent(categoryId);
			api.ReqStart();
			Assert.True(GameRun.Finish(api));
		}

		// cScrMissionGroupSelect.co_MissionListRequest: both masters arrive, and the screen's filter (the
		// period rule of PeriodDecision) keeps the category whose end date has passed closed.
		[Fact]
		public void MissionListLoadsTheMastersAndThePeriodRuleClosesTheEndedCategory()
		{
			using (GameRun run = new GameRun())
			{
				run.NewUser();

				cMissionListRequest api = GameRun.Request<cMissionListRequest>("cMissionListRequest");
				api.AttachComponent();
				api.ReqStart();

				Assert.True(GameRun.Finish(api));
				Assert.Equal(2, ((MstMissionCategoryList)Idb[eIDBD.m_mission_category]).Count);
				Assert.Equal(300, ((MstMissionList)Idb[eIDBD.m_mission])["C001.1"].missionWinGameCoin);
				Assert.Equal(new[] { "C001" }, new CategoryFilter().Open().Select(c => c.id));
			}
		}

		// The rounds of the chosen category arrive as a patch of the round table.
		[Fact]
		public void CategoryRoundDataLoadsTheRoundsOfTheCategory()
		{
			using (GameRun run = new GameRun())
			{
				run.NewUser();

				LoadRounds("C001");

				MstRoundList rounds = (MstRoundList)Idb[eIDBD.m_round];
				Assert.Equal(new[] { "C001.1.1", "C001.1.2" }, rounds.Select(r => r.GetUniqueKey()).OrderBy(k => k));
				Assert.Equal(1u, rounds["C001.1.2"].cost);
			}
		}

		// A mission entered, its first round starts and its cost (2) is paid from the stamina (3).
		[Fact]
		public void StartingTheRoundOfTheEnteredMissionPaysItsCost()
		{
			using (GameRun run = new GameRun())
			{
				run.NewUser();

				Assert.True(GameRun.Finish(Enter("C001.1", eMissionKind.Normal)));
				cStartRoundRequest start = StartRound();

				Assert.True(GameRun.Finish(start));
				Assert.Equal(1u, ((StartRound.StartRoundResult)start.ResponseInfo).round_no);
				Assert.Equal(1u, User.staminaLeft);
				Assert.Equal(1, cUserDataManager.GetManager().GetStaminaNow());
			}
		}

		// A won round gives the mission's coins and exp and moves on to its next round, which the
		// category's round records then show as won.
		[Fact]
		public void WonRoundGivesTheRewardsAndTheNextRound()
		{
			using (GameRun run = new GameRun())
			{
				run.NewUser();
				Assert.True(GameRun.Finish(Enter("C001.1", eMissionKind.Normal)));
				Assert.True(GameRun.Finish(StartRound()));

				cResultRoundRequest result = Result(true, 41250);

				Assert.True(GameRun.Finish(result));
				ResultRound.ResultRoundResult info = (ResultRound.ResultRoundResult)result.ResponseInfo;
				Assert.False(info.end);
				Assert.Equal(2u, info.round_no);
				Assert.Equal(3300u, User.gameCoin);
				Assert.Equal(40u, Doll.expLeft);
				LoadRounds("C001");
				Assert.NotNull(((UserRoundList)Idb[eIDBD.round_stats])["C001.1.1"]);
			}
		}

		// The last round won ends the mission: its exp (60 with 40 left to the next level) takes the doll
		// to level 2 (lv_map) with 80 left to level 3, and the user's mission data, as the login check loads
		// it on the next start, counts the try and the clear and flags the mission in its category.
		[Fact]
		public void LastRoundWonClearsTheMission()
		{
			using (GameRun run = new GameRun())
			{
				run.NewUser();
				Assert.True(GameRun.Finish(Enter("C001.1", eMissionKind.Normal)));
				Assert.True(GameRun.Finish(StartRound()));
				Assert.True(GameRun.Finish(Result(true, 41250)));
				Assert.True(GameRun.Finish(StartRound()));

				cResultRoundRequest result = Result(true, 40100);

				Assert.True(GameRun.Finish(result));
				ResultRound.ResultRoundResult info = (ResultRound.ResultRoundResult)result.ResponseInfo;
				Assert.True(info.end);
				Assert.Equal(new[] { "2" }, info.lv_map.Keys);
				Assert.Equal(2u, Doll.level);
				Assert.Equal(80u, Doll.expLeft);
				cLoadingUserDataRequest user = GameRun.Request<cLoadingUserDataRequest>("LoadingUserData");
				user.AttachComponent();
				Assert.True(GameRun.Finish(user));
				UserMission mission = ((UserMissionList)Idb[eIDBD.mission_stats])["C001.1"];
				Assert.Equal(1u, mission.totalTryMission);
				Assert.Equal(1u, mission.totalClearMission);
				Assert.Equal(1u, ((UserMissionAchievementList)Idb[eIDBD.mission_achievement])["C001"].missionFlag);
			}
		}

		// A lost round gives the consolation coins, and the race leaves the mission (cRound.co_ExitMission).
		[Fact]
		public void LostRoundGivesTheLosersCoinsAndTheMissionIsLeft()
		{
			using (GameRun run = new GameRun())
			{
				run.NewUser();
				Assert.True(GameRun.Finish(Enter("C001.1", eMissionKind.Normal)));
				Assert.True(GameRun.Finish(StartRound()));
				Assert.True(GameRun.Finish(Result(false, 60000)));

				cExitMissionRequest exit = GameRun.Request<cExitMissionRequest>("cExitMissionRequest");
				exit.AttachComponent();
				exit.ReqStart();

				Assert.True(GameRun.Finish(exit));
				Assert.Equal(3050u, User.gameCoin);
				Assert.Equal(100u, Doll.expLeft);
			}
		}

		// A mission the server doesn't have is not open (IMissionNotOpen), one whose category's period is
		// over is closing (IMissionClosing); either way the request keeps the code.
		[Fact]
		public void UnknownOrEndedMissionIsRefused()
		{
			using (GameRun run = new GameRun())
			{
				run.NewUser();

				cEnterMissionRequest unknown = Enter("C009.1", eMissionKind.Normal);
				Assert.True(GameRun.RunUntil(() => unknown.ResultCode != eApiResultCode.Unknown));
				cEnterMissionRequest ended = Enter("C002.1", eMissionKind.Normal);
				Assert.True(GameRun.RunUntil(() => ended.ResultCode != eApiResultCode.Unknown));

				Assert.Equal(eApiResultCode.MissionNoMatch, unknown.ResultCode);
				Assert.Equal(eApiResultCode.MissionClosingByExpiation, ended.ResultCode);
			}
		}

		// The mission entered again after a lost round: its first round costs 2 with 1 stamina left, the
		// server refuses it and the request calls the screen's not-enough-energy callback, which opens the
		// stamina recovery.
		[Fact]
		public void RoundCostingMoreThanTheStaminaIsRefused()
		{
			using (GameRun run = new GameRun())
			{
				run.NewUser();
				Assert.True(GameRun.Finish(Enter("C001.1", eMissionKind.Normal)));
				Assert.True(GameRun.Finish(StartRound()));
				Assert.True(GameRun.Finish(Result(false, 60000)));
				Assert.True(GameRun.Finish(Enter("C001.1", eMissionKind.Normal)));

				bool notEnough = false;
				cStartRoundRequest start = StartRound(delegate() { notEnough = true; });

				Assert.True(GameRun.RunUntil(() => notEnough));
				Assert.Equal(cStartRoundRequest.StateNotEnoughEnergy, start.State);
				Assert.Equal(1u, User.staminaLeft);
			}
		}

		// Job 3: a skill put in an empty column (cScrCustomizeSkillList.SetBringSkill, then SetSkillButton)
		// is kept in the doll's BringingSkillList in SystemData and read back from its file.
		[Fact]
		public void ChosenSkillIsKeptInTheSavedSkillData()
		{
			using (GameRun run = new GameRun())
			{
				run.NewUser();
				BringingSkillList selecting = SystemData.TmpSkillData.FindByDollPid(MainDoll.DollPid);

				selecting.Swap(null, new Skill.cSkillKey { id = "SK002", lv = 1 });
				SystemData.TmpSkillData.SaveSkill(selecting);
				SysDataManager.Get<SystemData.TmpSkillData>().Initialize();
				Assert.Equal(0, SysDataManager.Load());

				Skill.cSkillKey kept = SystemData.TmpSkillData.FindByDollPid(MainDoll.DollPid).Keys.Single();
				Assert.Equal("SK002", kept.id);
				Assert.Equal(1u, kept.lv);
			}
		}

		// Job 4: cScrSpMissionGroupSelect.co_SpMissionListRequest and cScrMissionSelect's special-event
		// round request fill the special-event tables.
		[Fact]
		public void SpecialEventListAndRoundsFillTheirTables()
		{
			using (GameRun run = new GameRun())
			{
				run.NewUser();

				cSpMissionListRequest list = GameRun.Request<cSpMissionListRequest>("cSpMissionListRequest");
				list.AttachComponent();
				list.ReqStart();
				Assert.True(GameRun.Finish(list));
				cSpCategoryRoundDataRequest rounds = GameRun.Request<cSpCategoryRoundDataRequest>("cSpCategoryRoundDataRequest");
				rounds.AttachComponent("SP01");
				rounds.ReqStart();
				Assert.True(GameRun.Finish(rounds));

				Assert.NotNull(((MstSpMissionCategoryList)Idb[eIDBD.m_sp_mission_category])["SP01"]);
				Assert.Equal(200, ((MstSpMissionList)Idb[eIDBD.m_sp_mission])["SP01.1"].missionWinGameCoin);
				Assert.Equal(1u, ((MstSpRoundList)Idb[eIDBD.m_sp_round])["SP01.1.1"].cost);
				Assert.Equal(0, ((MstRoundList)Idb[eIDBD.m_round]).Count);
			}
		}
	}
}
