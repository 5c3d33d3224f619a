// The training jobs: the list (cTrainingListRequest as the training scene makes it), a training
// (cTrainingResultRequest as the result scene makes it), and the unlock and enhance payments (through
// the two payment dialogs once a round won or an event passed meets the condition), against the server
// stand-in.
using System.Linq;
using Common.Game.Const;
using EvviNix.Game.Const;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	[Collection(EngineCollection.Name)]
	public class TrainingTests
	{
		/// <summary>
		/// Keeps the result code that a module hands to its scene or reports on its own object.
		/// </summary>
		class MessageProbe : MonoBehaviour
		{
			public eApiResultCode? Code;
			void IAPIError(eApiResultCode code) { Code = code; }
			void NotEnoughTheGamecoinError(eApiResultCode code) { Code = code; }
		}

		/// <summary>
		/// The scene loader's side of a scene's boot or start phase: whether the scene let it go on.
		/// </summary>
		class Listener : IWaitListener
		{
			public bool Exited;
			public void Enter(cSceneBase scene) { }
			public void Exit(cSceneBase scene) { Exited = true; }
		}

		static IDBManager Idb { get { return SingletonBehaviour<IDBManager>.Instance; } }
		static UserDollData Doll { get { return ((UserDollDataList)Idb[eIDBD.user_doll]).Single(); } }
		static uint Coins { get { return ((UserCommonData)Idb[eIDBD.user_data]).gameCoin; } }
		static MstTraining Training(uint id) { return ((MstTrainingList)Idb[eIDBD.m_training])[id.ToString()]; }

		// A new user (doll03) with the training list loaded by cScrTraining's boot.
		internal static void NewUserWithList(GameRun run)
		{
			run.NewUser();
			cScrTraining scene = new GameObject("Training").AddComponent<cScrTraining>();
			Listener boot = new Listener();
			scene.StartCoroutine(scene.DownloadData(boot));
			Assert.True(GameRun.RunUntil(() => boot.Exited), "the training scene's boot did not end");
		}

		// The training as its row stores it and the result scene's start requests it; seen gets the
		// result before the scene does.
		internal static cTrainingResultRequest Train(uint id, cScrTrainingResult scene, System.Action<TrainingResult.TrainingApiResult> seen = null)
		{
			SingletonFactory<cTemporaryStorage>.getInstance(false).Save(eTemporaryStorage.TRAINING_ID, id);
			scene.StartCoroutine(scene.DownloadData(new Listener()));
			cTrainingResultRequest request = scene.GetComponentInChildren<cTrainingResultRequest>();
			request.ApiDataLoadingSucceededCallback = seen + request.ApiDataLoadingSucceededCallback;
			return request;
		}

		internal static cScrTrainingResult ResultScene()
		{
			return new GameObject("TrainingResult").AddComponent<cScrTrainingResult>();
		}

		// An unlock as its row stores the id and cScrTrainingUnlockDialog requests it.
		static cTrainingUnlockPaymentRequest Unlock(uint id)
		{
			SingletonFactory<cTemporaryStorage>.getInstance(false).Save(eTemporaryStorage.TRAINING_ID, id);
			GameObject apiRequest = new GameObject("TrainingPayment");
			cTrainingUnlockPaymentRequest script = apiRequest.AddComponent<cTrainingUnlockPaymentRequest>();
			script.DestroyCallback = delegate() { Object.Destroy(apiRequest); };
			script.AttachComponent();
			script.ReqStart();
			return script;
		}

		// An enhance of a group's row to the next level, as the row stores it and
		// cScrTrainingEnhanceDialog requests it.
		static cTrainingEnhancePaymentRequest Enhance(MstTraining row)
		{
			SingletonFactory<cTemporaryStorage>.getInstance(false).Save(eTemporaryStorage.TRAINING_ID, row.id);
			SingletonFactory<cTemporaryStorage>.getInstance(false).Save(eTemporaryStorage.TRAINING_NEXT_LEVEL, row.level + 1);
			SingletonFactory<cTemporaryStorage>.getInstance(false).Save(eTemporaryStorage.TRAINING_GROUP_ID, row.groupId);
			GameObject apiRequest = new GameObject("TrainingPayment");
			cTrainingEnhancePaymentRequest script = apiRequest.AddComponent<cTrainingEnhancePaymentRequest>();
			script.DestroyCallback = delegate() { Object.Destroy(apiRequest); };
			script.AttachComponent();
			script.ReqStart();
			return script;
		}

		// A payment dialog as it starts, on the bare objects of its prefab (its YES button under the UI
		// root); the YES button, which its start wired and shows only when the condition flag is set.
		static UIButton PaymentDialog<T>() where T : cScene
		{
			const string window = "Training/TrainingPayment";
			UIButton yes = GameRun.UIObject(window + "/Anchor(center)/center_scale/cmn_button07(yes)").AddComponent<UIButton>();
			T dialog = new GameObject(typeof(T).Name).AddComponent<T>();
			dialog.mGUIObjectNames = new string[] { window };
			dialog.ListenSceneBootPhaseWaitMessage(new Listener());
			dialog.SceneStartNortifyMessage(new Listener());
			return yes;
		}

		static bool ConditionMet(uint id)
		{
			return ((UserAchievementTrainingDataList)Idb[eIDBD.flags_training]).CheckFlag((int)Training(id).manageNo);
		}

		static bool Unlocked(uint id)
		{
			return ((UserAchievementTrainingUnlockDataList)Idb[eIDBD.flags_training_unlock]).CheckFlag((int)Training(id).manageNo);
		}

		// Whether the training is open now, as the training detail lists it.
		static bool IsOpening(uint id)
		{
			cGameTurnInfo gameTurn = new cGameTurnInfo(cUserDataManager.GetManager().GetGameDateTimeInfoNowTurn());
			return Training(id).IsOpening(gameTurn, cMenuDollManager.GetManager().GetMainDoll().ParamInfo.TurnInfo);
		}

		// The four tables arrive; the costs and the period rules are read: the Monday training is
		// closed on the new user's first day, a Sunday.
		[Fact]
		public void TheListFillsTheTrainingTables()
		{
			using (GameRun run = new GameRun())
			{
				NewUserWithList(run);

				Assert.Equal(7, ((MstTrainingList)Idb[eIDBD.m_training]).Count);
				Assert.Equal(100, Training(2).consumeContainer.getCoinQty());
				Assert.Equal(1500, Training(5).unlockConsumeContainer.getCoinQty());
				Assert.Equal(2u, ((MstGoodTrainingList)Idb[eIDBD.m_good_training]).GetGoodTraining(2, "doll03").speed);
				Assert.Equal(4, ((MstTrainingUnlockList)Idb[eIDBD.m_training_unlock]).Count);
				Assert.Equal(1, ((MstFlashSkillUnlockList)Idb[eIDBD.m_flash_skill_unlock]).Count);
				Assert.True(IsOpening(2));
				Assert.False(IsOpening(7));
			}
		}

		// Running (speed 5, stamina 3, with doll03's bonus speed 2, stamina 1) for 100 coins and 10
		// physical: the result shows the growth, the doll in the IDB and the menu doll grow, and a
		// turn passes, so the Monday training opens.
		[Fact]
		public void ATrainingGrowsTheDollPaysItsCostAndPassesATurn()
		{
			using (GameRun run = new GameRun())
			{
				NewUserWithList(run);
				TrainingResult.TrainingApiResult result = null;

				cTrainingResultRequest request = Train(2, ResultScene(), delegate(TrainingResult.TrainingApiResult r) { result = r; });

				Assert.True(GameRun.Finish(request), "the training failed");
				Assert.Equal(1u, result.success_flg);
				Assert.Equal(7, result.status.Speed);
				Assert.Equal(4, result.status.Stamina);
				Assert.Equal(7, Doll.growStatus.Speed);
				Assert.Equal(90u, Doll.physical);
				Assert.Equal(1u, Doll.ageLiveTime);
				Assert.Equal(2900u, Coins);
				Assert.Equal(90, cMenuDollManager.GetManager().GetMainDoll().ParamInfo.ConditionInfo.Condition);
				Assert.Equal(1, cUserDataManager.GetManager().GetGameDateTimeInfoNowTurn());
				Assert.True(IsOpening(7));
			}
		}

		// A training out of its period and one not unlocked yet: the code goes to the scene, nothing
		// is paid.
		[Fact]
		public void ATrainingTheUserCannotTakeIsReportedToTheScene()
		{
			using (GameRun run = new GameRun())
			{
				NewUserWithList(run);
				cScrTrainingResult scene = ResultScene();
				MessageProbe probe = scene.gameObject.AddComponent<MessageProbe>();

				Train(7, scene);
				Assert.True(GameRun.RunUntil(() => probe.Code != null), "no error came");
				Assert.Equal(eApiResultCode.TrainingOutOfPeriod, probe.Code);
				probe.Code = null;
				Train(3, scene);
				Assert.True(GameRun.RunUntil(() => probe.Code != null), "no error came");
				Assert.Equal(eApiResultCode.TrainingClosing, probe.Code);
				Assert.Equal(3000u, Coins);
				Assert.Equal(100u, Doll.physical);
			}
		}

		// Passing its date event (as the scenario manager's end reports it) meets Rhythm's condition: its
		// unlock dialog shows YES, which pays 1000 coins and sets its unlock flag, and then it can be taken.
		[Fact]
		public void AnUnlockPaysItsCostAndOpensTheTraining()
		{
			using (GameRun run = new GameRun())
			{
				NewUserWithList(run);
				Assert.False(ConditionMet(8));
				cPassedUniqueScenarioRequest passed = GameRun.Request<cPassedUniqueScenarioRequest>("PassedUniqueScenario");
				passed.AttachComponent((int)cScenarioManager.eScenarioEventType.Date, 3001001);
				passed.ReqStart();
				Assert.True(GameRun.Finish(passed));
				Assert.True(ConditionMet(8));

				SingletonFactory<cTemporaryStorage>.getInstance(false).Save(eTemporaryStorage.TRAINING_ID, 8u);
				UIButton yes = PaymentDialog<cScrTrainingUnlockDialog>();
				Assert.True(yes.isEnabled);
				yes.OnClick();

				Assert.True(GameRun.RunUntil(() => Unlocked(8)), "the unlock was not bought");
				Assert.Equal(2000u, Coins);
				Assert.True(GameRun.Finish(Train(8, ResultScene())), "the unlocked training failed");
			}
		}

		// Rhythm (gauge speed 300) takes doll03 to its gauge speed cap; once more, nothing can grow:
		// the result says so and nothing is paid.
		[Fact]
		public void ATrainingThatCanGrowNothingGivesAMaxStatusResult()
		{
			using (GameRun run = new GameRun())
			{
				NewUserWithList(run);
				Assert.True(GameRun.Finish(Unlock(8)), "the unlock failed");
				Assert.True(GameRun.Finish(Train(8, ResultScene())), "the first training failed");
				TrainingResult.TrainingApiResult result = null;

				Assert.True(GameRun.Finish(Train(8, ResultScene(), delegate(TrainingResult.TrainingApiResult r) { result = r; })));
				Assert.True(result.is_max_status);
				Assert.Equal(1700u, Coins);
				Assert.Equal(90u, Doll.physical);
			}
		}

		// Rounds won meet the conditions by their count: the first Ballet's (one win), the second Weights
		// level 2's (two wins). Then Weights' enhance dialog shows YES, which pays level 2's 1500 coins and
		// sets level 2's unlock flag, which the next listing reads as that level raised.
		[Fact]
		public void AnEnhancePaysTheNextLevelsCostAndRaisesIt()
		{
			using (GameRun run = new GameRun())
			{
				NewUserWithList(run);
				Assert.True(GameRun.Finish(MissionTests.Enter("C001.1", eMissionKind.Normal)));
				Assert.True(GameRun.Finish(MissionTests.StartRound()));
				Assert.True(GameRun.Finish(MissionTests.Result(true, 40000)));
				Assert.True(ConditionMet(3));
				Assert.False(ConditionMet(5));
				Assert.True(GameRun.Finish(MissionTests.StartRound()));
				Assert.True(GameRun.Finish(MissionTests.Result(true, 40000)));
				Assert.True(ConditionMet(5));
				Assert.False(ConditionMet(6));
				uint coins = Coins;

				SingletonFactory<cTemporaryStorage>.getInstance(false).Save(eTemporaryStorage.TRAINING_NEXT_LEVEL, Training(4).level + 1);
				SingletonFactory<cTemporaryStorage>.getInstance(false).Save(eTemporaryStorage.TRAINING_GROUP_ID, Training(4).groupId);
				UIButton yes = PaymentDialog<cScrTrainingEnhanceDialog>();
				Assert.True(yes.isEnabled);
				yes.OnClick();

				Assert.True(GameRun.RunUntil(() => Unlocked(5)), "the enhance was not bought");
				Assert.Equal(coins - 1500, Coins);
			}
		}

		// Ballet's unlock and Weights' level 3 cost 5000 coins, more than the user has: each module
		// reports NotEnoughTheGamecoin, nothing is paid or unlocked.
		[Fact]
		public void NotEnoughCoinRefusesTheUnlockAndTheEnhance()
		{
			using (GameRun run = new GameRun())
			{
				NewUserWithList(run);

				cTrainingUnlockPaymentRequest unlock = Unlock(3);
				MessageProbe unlockProbe = unlock.gameObject.AddComponent<MessageProbe>();
				Assert.True(GameRun.RunUntil(() => unlockProbe.Code != null), "the unlock was not refused");
				cTrainingEnhancePaymentRequest enhance = Enhance(Training(5));
				MessageProbe enhanceProbe = enhance.gameObject.AddComponent<MessageProbe>();
				Assert.True(GameRun.RunUntil(() => enhanceProbe.Code != null), "the enhance was not refused");

				Assert.Equal(eApiResultCode.NotEnoughTheGamecoin, unlockProbe.Code);
				Assert.Equal(eApiResultCode.NotEnoughTheGamecoin, enhanceProbe.Code);
				Assert.Equal(3000u, Coins);
				UserAchievementTrainingUnlockDataList flags = (UserAchievementTrainingUnlockDataList)Idb[eIDBD.flags_training_unlock];
				Assert.False(flags.CheckFlag(3) || flags.CheckFlag(6));
			}
		}
	}
}
