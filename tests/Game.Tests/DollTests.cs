// The doll jobs: make and switch the current doll, evolve, instantiate, absorb, dispose, rename
// and refresh a doll, its rating, helpers and the album, each through its request wrapper as its screen
// (or, for the screens that are not written, its AttachComponent) makes it, against the server stand-in.
using System;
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
	public class DollTests
	{
		static UserDollDataList Dolls
		{
			get { return (UserDollDataList)SingletonBehaviour<IDBManager>.Instance[eIDBD.user_doll]; }
		}

		static UserCommonData User
		{
			get { return (UserCommonData)SingletonBehaviour<IDBManager>.Instance[eIDBD.user_data]; }
		}

		// cScrDollChangeMenu.co_CheckChangeDoll for a character the user has no doll of: the new doll's
		// number as the request gives it back.
		static uint CreateDoll(int index)
		{
			uint dollNo = 0;
			cCreateDollRequest script = GameRun.Request<cCreateDollRequest>("CurrentDollChange");
			script.AttachComponent((uint)index);
			script.SucceededCallback = () => { dollNo = (uint)script.ResponseInfo; };
			script.ReqStart();
			Assert.True(GameRun.Finish(script), "the doll was not made");
			return dollNo;
		}

		// A character the user has no doll of is made (MakeNewDollCurrentChange, then its
		// GetUserDollData) and becomes the current doll; the former one is switched back to.
		[Fact]
		public void NewDollIsMadeCurrentAndTheFormerOneSwitchedBackTo()
		{
			using (GameRun run = new GameRun())
			{
				run.NewUser();

				uint dollNo = CreateDoll(5);

				Assert.Equal("doll06", Dolls[dollNo.ToString()].dollId);
				Assert.Equal(2, Dolls.Count);
				Assert.Equal(dollNo, cUserDataManager.GetManager().GetMainDollNo());

				cCurrentDollChangeRequest change = GameRun.Request<cCurrentDollChangeRequest>("CurrentDollChange");
				change.AttachComponent(1);
				change.ReqStart();
				Assert.True(GameRun.Finish(change));
				Assert.Equal(1u, cUserDataManager.GetManager().GetMainDollNo());
			}
		}

		// The new doll's error path: with the doll box full (three dolls), a new doll is refused with
		// UserDollHolderLimitError, which CreateDoll hands to the wrapper's error; an instantiation
		// gets its DollHolderLimitOver state.
		[Fact]
		public void FullDollBoxRefusesANewDoll()
		{
			using (GameRun run = new GameRun())
			{
				run.NewUser();
				CreateDoll(0);
				CreateDoll(1);

				cCreateDollRequest create = GameRun.Request<cCreateDollRequest>("CurrentDollChange");
				create.AttachComponent(3);
				create.ReqStart();
				Assert.True(GameRun.RunUntil(() => create.ResultCode == eApiResultCode.UserDollHolderLimitError));

				cDollInstantiationRequest make = GameRun.Request<cDollInstantiationRequest>("DollInstantiation");
				make.AttachComponent(4, null);
				make.ReqStart();
				Assert.False(GameRun.Finish(make));
				Assert.Equal(cDollInstantiationRequest.StateDollHolderLimitOver, make.State);
				Assert.Equal(3, Dolls.Count);
			}
		}

		// Evolve and instantiate: recipe 1 turns doll03 into doll06 in its place (and as the
		// current doll) for 500 coins; recipe 4 makes a doll05 for 1000.
		[Fact]
		public void RecipesEvolveAndInstantiateDollsForTheirPrice()
		{
			using (GameRun run = new GameRun())
			{
				run.NewUser();

				cDollEvolutionRequest evolve = GameRun.Request<cDollEvolutionRequest>("DollEvolution");
				evolve.AttachComponent(1, 1, new uint[0]);
				evolve.ReqStart();
				Assert.True(GameRun.Finish(evolve));
				uint evolved = (uint)evolve.ResponseInfo;
				Assert.Equal("doll06", Dolls[evolved.ToString()].dollId);
				Assert.Null(Dolls["1"]);
				Assert.Equal(evolved, User.currentDollNo);

				cDollInstantiationRequest make = GameRun.Request<cDollInstantiationRequest>("DollInstantiation");
				make.AttachComponent(4, null);
				make.ReqStart();
				Assert.True(GameRun.Finish(make));
				Assert.Equal("doll05", Dolls[((uint)make.ResponseInfo).ToString()].dollId);
				Assert.Equal(1500u, User.gameCoin);
			}
		}

		// The error paths of evolution: below the recipe's level and without its price, each
		// with its callback; the doll and the coins stay.
		[Fact]
		public void EvolutionIsRefusedBelowTheLevelAndWithoutThePrice()
		{
			using (GameRun run = new GameRun())
			{
				run.NewUser();
				bool level = false, cost = false;

				cDollEvolutionRequest evolve = GameRun.Request<cDollEvolutionRequest>("DollEvolution");
				evolve.AttachComponent(2, 1, null);
				evolve.InvalidDollLevelConditionCallback = () => { level = true; };
				evolve.ReqStart();
				Assert.False(GameRun.Finish(evolve));
				evolve = GameRun.Request<cDollEvolutionRequest>("DollEvolution");
				evolve.AttachComponent(3, 1, null);
				evolve.NotEnoughCostCallback = () => { cost = true; };
				evolve.ReqStart();
				Assert.False(GameRun.Finish(evolve));

				Assert.True(level && cost);
				Assert.Equal("doll03", Dolls["1"].dollId);
				Assert.Equal(3000u, User.gameCoin);
			}
		}

		// Dispose and absorb: disposing doll03 leaves its four parts in the inventory; the
		// new doll absorbs two of them (50 experience each, 100 coins each): it reaches level 2,
		// and the slots are empty.
		[Fact]
		public void DisposedDollsPartsAreAbsorbedByAnother()
		{
			using (GameRun run = new GameRun())
			{
				run.NewUser();
				uint other = CreateDoll(0);

				cDollDisposeRequest dispose = GameRun.Request<cDollDisposeRequest>("DollDispose");
				dispose.AttachComponent(1);
				dispose.ReqStart();
				Assert.True(GameRun.Finish(dispose));
				Assert.Null(Dolls["1"]);

				cDollAbsorptionRequest absorb = GameRun.Request<cDollAbsorptionRequest>("DollAbsorption");
				absorb.AttachComponent(other, new uint[] { 1, 2 });
				absorb.ReqStart();
				Assert.True(GameRun.Finish(absorb));
				Assert.Equal(new[] { "2" }, ((Dictionary<string, uint>)absorb.ResponseInfo).Keys);
				Assert.Equal(2u, Dolls[other.ToString()].level);
				UserInventory inventory = (UserInventory)SingletonBehaviour<IDBManager>.Instance[eIDBD.user_inventory];
				Assert.Null(inventory["2"].itemId);
				Assert.Equal(2800u, User.gameCoin);
			}
		}

		// The error path of absorption: a part the doll wears is a bad choice; the wrapper
		// starts its error with the code and the part stays.
		[Fact]
		public void WornPartIsNotAbsorbed()
		{
			using (GameRun run = new GameRun())
			{
				run.NewUser();

				cDollAbsorptionRequest absorb = GameRun.Request<cDollAbsorptionRequest>("DollAbsorption");
				absorb.AttachComponent(1, new uint[] { 1 });
				absorb.ReqStart();

				Assert.True(GameRun.RunUntil(() => absorb.ResultCode == eApiResultCode.InvalidChoiceStuffForComposit));
				UserInventory inventory = (UserInventory)SingletonBehaviour<IDBManager>.Instance[eIDBD.user_inventory];
				Assert.Equal("P1001", inventory["1"].itemId);
			}
		}

		// The rename: cScrDollReName.co_DollRename renames the main doll; its callback keeps the name.
		[Fact]
		public void MainDollIsRenamed()
		{
			using (GameRun run = new GameRun())
			{
				run.NewUser();
				cMenuDoll menuDoll = cMenuDollManager.GetManager().GetMainDoll();

				cDollRenameRequest rename = GameRun.Request<cDollRenameRequest>("DollRename");
				rename.AttachComponent((uint)menuDoll.ParamInfo.UniqueId, "Alice", !cUserDataManager.GetManager().IsFixedAccount());
				rename.SucceededCallback = () => { menuDoll.ParamInfo.Name = "Alice"; };
				rename.ReqStart();

				Assert.True(GameRun.Finish(rename));
				Assert.Equal("Alice", menuDoll.ParamInfo.Name);
			}
		}

		// The rename's error path: a name past 10 letters gets the wrapper's too-long state.
		[Fact]
		public void TooLongNameIsRefused()
		{
			using (GameRun run = new GameRun())
			{
				run.NewUser();

				cDollRenameRequest rename = GameRun.Request<cDollRenameRequest>("DollRename");
				rename.AttachComponent(1, "Alexandrina", false);
				rename.ReqStart();

				Assert.False(GameRun.Finish(rename));
				Assert.Equal(cDollRenameRequest.StateNicknameIsTooLongDoll, rename.State);
			}
		}

		// The refresh as its screens run it. Two skills chosen in the doll's BringingSkillList, their
		// skill book rows kept as cScrPassiveSkillSelect.SetBringSkill keeps them; the confirm screen (its
		// prefab not written: its bare objects) takes them in SetSkillButton, and its decide button
		// (CheckEnoughCost, then OpenStaging) buys the place beyond the one that the doll's age gives for
		// 1000 coins. The next generation, one year older with the same pid and both skills inherited,
		// takes the doll's place as the current doll.
		[Fact]
		public void RefreshBuysThePlaceBeyondTheAgesAndKeepsTheChosenSkills()
		{
			using (GameRun run = new GameRun())
			{
				EventDownloadTests.NewUserAfterTheCheck(run, "0");
				cMenuDollParameterInfo param = cMenuDollManager.GetManager().GetMainDoll().ParamInfo;
				BringingSkillList selecting = new BringingSkillList(param.DollPid);
				selecting.Swap(null, new Skill.cSkillKey { id = "SK001", lv = 1 });
				selecting.Swap(null, new Skill.cSkillKey { id = "SK003", lv = 1 });
				cTemporaryStorage.getInstance().Save(Common.Game.Const.eTemporaryStorage.SELECT_SKILL_LIST, selecting.GetSkillDataList());

				cScrPassiveSkillSelectConfirm confirm = new GameObject("PassiveSkillSelectListConfirm").AddComponent<cScrPassiveSkillSelectConfirm>();
				confirm.mGUIObjectNames = new string[] { "Doll/PassiveSkillSelectListConfirm" };
				GameRun.UIObject(confirm.mGUIObjectNames[0] + "/Anchor(center)/right_slide/cmn_window01/UIPanel");
				confirm.SendMessage("SetSkillButton");
				confirm.SendMessage("CheckEnoughCost");

				cDollAlternationRequest request = GameObject.Find("DollAlternation").GetComponent<cDollAlternationRequest>();
				Assert.True(GameRun.Finish(request), "the refresh did not succeed");
				UserDollData next = Dolls.Single();
				Assert.Equal(1u, next.age);
				Assert.Equal(param.DollPid, next.dollPid);
				Assert.Equal(1u, next.inheritBuyCount);
				Assert.Equal(new[] { "SK001.1", "SK003.1" }, LitJson.JsonMapper.ToObject<Dictionary<string, Skill.cSkillKey>>(next.inheritSkillKey).Values.Select(k => k.UniqueKey));
				Assert.Equal(next.dollNo, User.currentDollNo);
				Assert.Equal(2000u, User.gameCoin);
			}
		}

		// The rating term as cScrInterimRating fetches it before it opens, and the interim rating
		// and rewards its callback keeps: after a round won in the first term (rating 10, level 1) and two
		// weeks of age, the doll is in its second term, the first ended at grade 0 (level 1) and brought
		// the data set's rewards of level 1 (100 coins and 10 points) into the present box.
		[Fact]
		public void RatingTermGivesThePastTermsAndTheirRewards()
		{
			using (GameRun run = new GameRun())
			{
				run.NewUser();
				Assert.True(GameRun.Finish(MissionTests.Enter("C001.1", eMissionKind.Normal)));
				Assert.True(GameRun.Finish(MissionTests.StartRound()));
				Assert.True(GameRun.Finish(MissionTests.Result(true, 41250)));
				// Two weeks of age (14 turns, as no request ages a doll that far in a test's time).
				run.ServerState.FindAccount(SysDataManager.Get<SystemData.CommData>().account.gameuserID.Val).game.CurrentDoll.ageLiveTime = 14;

				// cScrInterimRating.ChangeScene pools the screen's preload, the screen (its bare object) runs
				// its preload request, and its callback runs as the scene loader runs the pooled one: it keeps
				// the rating and its rewards, and its last step, the UI camera of the UI root (a prefab not
				// written), fails.
				cScrInterimRating.ChangeScene();
				GameObject screen = new GameObject("InterimRating");
				screen.transform.parent = new GameObject(cSceneGroup.Group.Doll.ToString()).transform;
				screen.AddComponent<cScrInterimRating>().ListenPreloadSceneWaitMessage(new WaitListener());
				cSceneLoader.SceneChangeContext context = cSceneLoader.GetPoolContext(cSceneGroup.Group.Doll, "InterimRating");
				Assert.True(GameRun.RunUntil(() => context.CallBack != null), "the rating term did not load");
				try
				{
					context.CallBack();
				}
				catch (NullReferenceException)
				{
				}

				cRatingRewardInfo reward = (cRatingRewardInfo)SingletonFactory<cTemporaryStorage>.getInstance().Load(Common.Game.Const.eTemporaryStorage.RATING_REWARD);
				Assert.False(reward.RatingInfo.IsFinalRating());
				Assert.Equal(2u, reward.RatingInfo.Term);
				Assert.Equal(new uint[] { 0, 0 }, reward.RatingInfo.SeasonHistory);
				Assert.Equal(new[] { 0, 0 }, reward.RatingInfo.RatingInfo.GetRatingHistory());
				Assert.Equal(new[] { 100u, 10u }, reward.RewardList.Select(r => r.Item.ItemNum));
				Assert.Equal(2, UserTests.Presents("Rating"));
			}
		}

		// A training that takes the doll from the last turn of its first term into its second
		// queues its RATING_INTERIM; the sequence manager, started as the menu's start starts it, plays the
		// rating's event (its window, a screen not written: its bare object under the scene loader, opens
		// and closes) and pools the interim rating, whose own fetch of the rating term finishes the entry.
		[Fact]
		public void TermEndingTrainingQueuesTheInterimRatingThatItsFetchFinishes()
		{
			using (GameRun run = new GameRun())
			{
				TrainingTests.NewUserWithList(run);
				run.ServerState.FindAccount(SysDataManager.Get<SystemData.CommData>().account.gameuserID.Val).game.CurrentDoll.ageLiveTime = 13;
				Assert.True(GameRun.Finish(TrainingTests.Train(2, TrainingTests.ResultScene())), "the training failed");
				cSequenceManager sequence = SingletonBehaviour<cSequenceManager>.Instance;
				Assert.True(sequence.CheckDollSequence(eDollSequenceType.RATING_INTERIM));

				cSceneLoader.GetMan().StartScene(cSceneGroup.Group.Home, "Menu", true);
				sequence.StartAction(0f);
				Assert.True(GameRun.RunUntil(() => cScenarioManager.Instance.Playing), "the rating's event did not start");
				Transform events = new GameObject(cSceneGroup.Group.Event.ToString()).transform;
				events.parent = cSceneLoader.GetMan().transform;
				GameObject window = new GameObject("EventWindow");
				window.transform.parent = events;
				Engine.Step();
				window.SetActive(false);
				Assert.True(GameRun.RunUntil(() => cSceneLoader.GetPoolContext(cSceneGroup.Group.Doll, "InterimRating") != null), "the interim rating was not pooled");

				GameObject screen = new GameObject("InterimRating");
				screen.transform.parent = new GameObject(cSceneGroup.Group.Doll.ToString()).transform;
				screen.AddComponent<cScrInterimRating>().ListenPreloadSceneWaitMessage(new WaitListener());
				UserSequenceList sequences = (UserSequenceList)SingletonBehaviour<IDBManager>.Instance[eIDBD.user_sequence];
				string key = "1." + cDollUtl.GetMainDoll().ParamInfo.DollPid;
				Assert.True(GameRun.RunUntil(() => sequences[key].code == (uint)eSequenceFinish.ALL), "the rating sequence was not finished");
				Assert.False(sequence.CheckDollSequence(eDollSequenceType.RATING_INTERIM));
			}
		}

		// Another user's doll is in the helper list as cScrHelperSelect fetches it; set as
		// the main doll's helper as cScrHelperConfirm sets it, it comes back from GetDollHelper at
		// the next load.
		[Fact]
		public void OtherUsersDollIsSetAsHelperAndComesBackAtTheNextLoad()
		{
			using (GameRun run = new GameRun())
			{
				run.NewUser("Helper", "0");
				string helperId = SysDataManager.Get<SystemData.CommData>().account.gameuserID.Val;
				run.NewUser();

				cGetHelperListRequest list = GameRun.Request<cGetHelperListRequest>("GetHelperList");
				list.AttachComponent(30, cHelperSelectParam.ForceGetFlag);
				list.ReqStart();
				Assert.True(GameRun.Finish(list));
				Assert.Equal(new[] { helperId }, cFriendManager.MakePublicHelperDataList().Select(user => user.gameuserId));

				cUserInfoDetail helper = new cUserInfoDetail(helperId, false, false);
				uint dollPid = cMenuDollManager.GetManager().GetMainDoll().DollData.dollPid;
				cSetDollHelperRequest set = GameRun.Request<cSetDollHelperRequest>("SetDollHelper");
				set.AttachComponent(helper.GameUserId, dollPid, helper.GetSupportPoint());
				set.SucceededCallback = () => { cMenuDollManager.GetManager().SetHelperDataList(dollPid, helper.GameUserId, set.ResponseInfo as SetDollHelper.SetDollHelperResult); };
				set.ReqStart();
				Assert.True(GameRun.Finish(set));

				cLoadingUserDataRequest load = GameRun.Request<cLoadingUserDataRequest>("LoadingUserData");
				load.AttachComponent();
				Assert.True(GameRun.Finish(load));
				GetDollHelper.Helper kept = cMenuDollManager.GetManager().GetMainDollHelperData();
				Assert.Equal(helperId, kept.helperId);
				Assert.Equal("Helper", kept.publicUserData.detail.userName);
				Assert.Equal("doll01", kept.dollSnapshotData.dollDetail.dollId);
			}
		}

		// The album: cScrSelectMemories saves the main doll in album slot 1; its download
		// (co_GetAlbumDollSnapshot) gives the snapshot back under the doll's pid and that slot.
		[Fact]
		public void AlbumKeepsTheMainDollsSnapshot()
		{
			using (GameRun run = new GameRun())
			{
				run.NewUser();
				uint dollPid = cMenuDollManager.GetManager().GetMainDoll().ParamInfo.DollPid;

				cSetAlbumDollSnapshotRequest save = GameRun.Request<cSetAlbumDollSnapshotRequest>("cSetAlbumDollSnapshotRequest");
				save.AttachComponent(1);
				save.ReqStart();
				Assert.True(GameRun.Finish(save));

				bool downloaded = false;
				System.Collections.IEnumerator download = cGetAlbumDollSnapshotRequest.co_GetAlbumDollSnapshot(() => { downloaded = true; }, null, false);
				Assert.True(GameRun.RunUntil(() => !download.MoveNext()));
				Assert.True(downloaded);
				AlbumDollSnapshot snapshot = ((AlbumDollSnapshotList)SingletonBehaviour<IDBManager>.Instance[eIDBD.album_doll_snapshot]).GetSnapshot(dollPid, 1);
				Assert.Equal("doll03", snapshot.dollDetail.dollId);
			}
		}

		// The staging camera that the level-up and alternation stagings make (cScrStagingBase.Init)
		// for a start animation that the main doll has no camera clips of (its model is not built
		// here), and a motion added from a character with no camera clips: the camera gets no clips,
		// and neither they nor the staging's skip fail.
		[Fact]
		public void StagingCameraGetsNoClipsWhereTheDollHasNone()
		{
			using (GameRun run = new GameRun())
			{
				run.NewUser();
				Assert.NotNull(cMenuDollManager.GetManager().GetMainDoll());
				cStagingBaseCamera camera = new GameObject("Staging").AddComponent<cStagingBaseCamera>();
				Animation anim = CameraRig(camera);

				camera.CreateCamera(50);
				camera.AddCameraAnimation(50, 0, new GameObject("chara").AddComponent<cCharacter>());
				Assert.Equal(0, anim.GetClipCount());
				camera.Skip();
			}
		}

		// The camera controller prefab (not written) as cStagingBaseCamera.CreateCamera keeps it: the
		// rig with its animated camera under the translation layer.
		static Animation CameraRig(cStagingBaseCamera camera)
		{
			GameObject rig = new GameObject("CameraController");
			GameObject layer = new GameObject("TranslationLayer");
			layer.transform.parent = rig.transform;
			GameObject controlled = new GameObject("ControlledCamera");
			controlled.transform.parent = layer.transform;
			controlled.AddComponent<Camera>();
			typeof(cStagingBaseCamera).GetField("mCamera", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(camera, rig);
			return controlled.AddComponent<Animation>();
		}
	}
}
