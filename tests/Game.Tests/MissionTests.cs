// The missions: the lists and rounds (cMissionListRequest, cCategoryRoundDataRequest),
// entering a mission, starting its round, its result and leaving, the skills chosen before the race, and
// the special-event lists, through the wrappers as the mission screens and the race make them.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using EvviNix.Game.Const;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	[Collection(EngineCollection.Name)]
	public class MissionTests
	{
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

		// cScrMissionGroupSelect as it boots and starts (its prefab not written: its bare object): its mission
		// list request brings both masters, and the categories that it builds its buttons from hold the open
		// one with its name from the category rows; the period rule of PeriodDecision keeps the category whose
		// end date has passed closed.
		[Fact]
		public void MissionScreenBuildsTheOpenCategoryFromTheMastersAndTheCategoryRows()
		{
			using (GameRun run = new GameRun())
			{
				EventDownloadTests.NewUserAfterTheCheck(run, "0");
				GameObject.Find(cAtlasManager.mObjName).AddComponent<cAtlasManager>();		// the menu prefab's
				cScrMissionGroupSelect screen = new GameObject("MissionSelect").AddComponent<cScrMissionGroupSelect>();
				screen.mGUIObjectNames = new string[] { "Mission/mission01" };
				WaitListener listener = new WaitListener();
				screen.SendMessage("ListenSceneBootPhaseWaitMessage", listener);
				Assert.True(GameRun.RunUntil(() => listener.TaskCount == 0), "the mission list did not load");

				screen.SendMessage("ListenSceneStartingWaitMessage", listener);

				Assert.Equal(2, ((MstMissionCategoryList)Idb[eIDBD.m_mission_category]).Count);
				Assert.Equal(300, ((MstMissionList)Idb[eIDBD.m_mission])["C001.1"].missionWinGameCoin);
				List<cMissionCategoryInfo> categories = (List<cMissionCategoryInfo>)typeof(cScrMissionGroupSelect).GetField("mCategoryList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(screen);
				Assert.Equal(new[] { "C001" }, categories.Select(c => c.CategoryId));
				Assert.Equal("First Steps", categories[0].MissionCategoryName);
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

		// The category chosen (cMissionManager.SetMissionCategory, as the group screen's button sets it) and its
		// rounds loaded, the mission screen enters the mission and keeps its first round's rows
		// (cScrMissionSelect.StartRoundBefore); the skill list that the round's screen opens (cCustomSkillUtl.ViewCustomSkill; its prefab not
		// written: its bare objects) checks the round's cost (2) against the stamina (3) at its start button
		// and starts the round, whose cost the server takes.
		[Fact]
		public void StartingTheRoundOfTheEnteredMissionPaysItsCost()
		{
			using (GameRun run = new GameRun())
			{
				EventDownloadTests.NewUserAfterTheCheck(run, "0");
				WaitListener listener = new WaitListener();
				cScrCustomizeSkillList skills = OpenSkillList(listener);
				skills.SendMessage("OnClickDecideButton");

				cStartRoundRequest start = GameObject.Find("cStartRoundRequest").GetComponent<cStartRoundRequest>();
				Assert.True(GameRun.Finish(start));
				Assert.Equal(1u, ((StartRound.StartRoundResult)start.ResponseInfo).round_no);
				Assert.Equal(1u, User.staminaLeft);
				Assert.Equal(1, cUserDataManager.GetManager().GetStaminaNow());
			}
		}

		// The skill list's start button with too little stamina (1 for the round's 2, after a lost round) opens
		// the stamina recovery and sends nothing; the stamina bought back there (cScrRoundRecoverStamina, its
		// yes), the same start button starts the round.
		[Fact]
		public void StartButtonStartsTheRoundAfterTheStaminaIsRecovered()
		{
			using (GameRun run = new GameRun())
			{
				EventDownloadTests.NewUserAfterTheCheck(run, "0");
				Assert.True(GameRun.Finish(Enter("C001.1", eMissionKind.Normal)));
				cStartRoundRequest spent = StartRound();
				Assert.True(GameRun.Finish(spent));
				Object.Destroy(spent.gameObject);
				Assert.True(GameRun.Finish(Result(false, 60000)));
				WaitListener listener = new WaitListener();
				cScrCustomizeSkillList skills = OpenSkillList(listener);

				skills.SendMessage("OnClickDecideButton");
				Assert.Null(GameObject.Find("cStartRoundRequest"));
				cScrRoundRecoverStamina recover = new GameObject("RoundRecoverStamina").AddComponent<cScrRoundRecoverStamina>();
				recover.transform.parent = new GameObject(cSceneGroup.Group.Mission.ToString()).transform;
				recover.SendMessage("SceneStartNortifyMessage", listener);
				recover.SendMessage("Decide");
				Assert.True(GameRun.RunUntil(() => cUserDataManager.GetManager().GetStaminaNow() == cUserDataManager.STAMINA_MAX), "the stamina was not recovered");
				skills.SendMessage("OnClickDecideButton");

				GameObject started = GameObject.Find("cStartRoundRequest");
				Assert.NotNull(started);
				Assert.True(GameRun.Finish(started.GetComponent<cStartRoundRequest>()));
				Assert.Equal(cUserDataManager.STAMINA_MAX - 2, cUserDataManager.GetManager().GetStaminaNow());
			}
		}

		// The category chosen (as the group screen's button sets it) and its rounds loaded, the mission screen
		// enters C001.1 and the round's screen opens the skill list (its prefab not written: its bare objects).
		static cScrCustomizeSkillList OpenSkillList(WaitListener listener)
		{
			System.Collections.IEnumerator category = cMissionManager.SetMissionCategory("C001", eMissionKind.Normal, cMissionCategoryInfo.eSectionType.Normal, 0);
			while (category.MoveNext()) ;
			LoadRounds("C001");
			cScrMissionSelect missions = new GameObject("MissionSelect").AddComponent<cScrMissionSelect>();
			typeof(cScrMissionSelect).GetMethod("StartRoundBefore", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(missions, new object[] { "C001.1", eMissionKind.Normal, 2 });
			Assert.True(GameRun.RunUntil(() => cMissionManager.LoadMissionCache() != null && cMissionManager.LoadMissionCache().RoundNo == 1), "the mission was not entered");
			cCustomSkillUtl.ViewCustomSkill(new cScene.cChangeScene(cSceneGroup.Group.Mission, "RoundBefore"));
			cScrCustomizeSkillList skills = new GameObject("CustomSkillList").AddComponent<cScrCustomizeSkillList>();
			cScrBackButton back = skills.gameObject.AddComponent<cScrBackButton>();
			back.mGUIObjectNames = new string[] { "Common/common08" };
			back.mBackScene = new cScene.cChangeScene(cSceneGroup.Group.Mission, "RoundBefore");
			skills.mGUIObjectNames = new string[] { "Mission/CustomSkillList" };
			GameRun.UIObject(skills.mGUIObjectNames[0] + "/Anchor(center)/center_scale");
			skills.SendMessage("ListenSceneBootPhaseWaitMessage", listener);
			skills.SendMessage("SceneStartNortifyMessage", listener);
			return skills;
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

		// A skill put in an empty column (cScrCustomizeSkillList.SetBringSkill, then SetSkillButton)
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

		// The special events: cScrSpMissionGroupSelect.co_SpMissionListRequest and cScrMissionSelect's special-event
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

		// The header's stamina after a round's cost was paid from full stamina: the user data's change
		// refreshes cUserDataManager's stamina info (SetStaminaInfo), which now counts down to the next point.
		[Fact]
		public void PaidRoundStartsTheStaminaCountdown()
		{
			using (GameRun run = new GameRun())
			{
				run.NewUser();
				Assert.Equal(cUserDataManager.STAMINA_MAX, cUserDataManager.GetManager().GetStaminaInfo().Stamina);
				Assert.True(GameRun.Finish(Enter("C001.1", eMissionKind.Normal)));
				Assert.True(GameRun.Finish(StartRound()));

				cStaminaInfo stamina = cUserDataManager.GetManager().GetStaminaInfo();
				Assert.True(stamina.Stamina < stamina.StaminaMax);
				Assert.InRange(stamina.Second, 1, cUserDataManager.RECOVERY_TIME);
			}
		}
	}
}
