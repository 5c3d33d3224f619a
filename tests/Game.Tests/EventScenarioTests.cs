// Events and scenarios: the date event list's request, the unlock of its button, the scenario
// manager's load of the event and its scenario from their bundles, and the pass that it reports.
using System.Linq;
using EvviNix.Game.Const;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	[Collection(EngineCollection.Name)]
	public class EventScenarioTests
	{
		const cScenarioManager.eScenarioEventType Date = cScenarioManager.eScenarioEventType.Date;

		// The main doll's date event is unlocked, loaded and decoded into its steps, reported passed as
		// the scenario manager's end reports it, which brings the event's reward (300 coins) into the
		// present box, and the flags that the next list reads show it unlocked and no longer new.
		[Fact]
		public void DateEventIsUnlockedLoadedDecodedAndPassed()
		{
			using (GameRun run = new GameRun())
			{
				MstConditionalScenarioData date = NewUserWithBundles(run);
				UserAchievementUniqueEventDataList flags = (UserAchievementUniqueEventDataList)SingletonBehaviour<IDBManager>.Instance[eIDBD.flags_unique_event];
				Assert.False(flags.CheckFlag_DateUnlock((int)date.manageNo));

				cUnlockUniqueScenarioRequest unlock = GameRun.Request<cUnlockUniqueScenarioRequest>("UnlockUniqueScenario");
				unlock.AttachComponent((int)Date, (int)date.id);
				unlock.ReqStart();
				Assert.True(GameRun.Finish(unlock));
				Assert.True(flags.CheckFlag_DateUnlock((int)date.manageNo));
				Assert.False(flags.CheckFlag_DateView((int)date.manageNo));

				cScenarioManager manager = SingletonBehaviour<cScenarioManager>.Instance;
				manager.LoadEventScenario(Date, (int)date.id);
				Assert.True(GameRun.RunUntil(() => !manager.Loading), "the event did not load");
				cScnSeqViewBase[] steps = GameObject.Find("ScenarioPlayer").GetComponents<cScnSeqViewBase>();
				Assert.Equal(new[] { typeof(cScnSeqBgmView), typeof(cScnSeqEndView), typeof(cScnSeqTextView) }, steps.Select(s => s.GetType()));

				manager.StartCoroutine("co_EndScenarioPost");
				cPassedUniqueScenarioRequest passed = GameObject.Find("PassedUniqueScenario").GetComponent<cPassedUniqueScenarioRequest>();
				Assert.True(GameRun.Finish(passed));
				cRewardDetail reward = ((PassedUniqueScenario.PassedUniqueScenarioResult)passed.ResponseInfo).reward_info.Single();
				Assert.Equal(300u, reward.Item.ItemNum);
				Assert.True(reward.toPresent);
				Assert.Equal(1, UserTests.Presents("Event"));
				Assert.True(flags.CheckFlag_DateUnlock((int)date.manageNo));
				Assert.True(flags.CheckFlag_DateView((int)date.manageNo));
			}
		}

		// A pass that the server has counted already: AlreadyPassed reaches the wrapper's own callback
		// and state, as the scenario manager's end takes it (no reward), and is no success; the event's
		// reward was given once.
		[Fact]
		public void SecondPassOfAnEventIsAlreadyPassed()
		{
			using (GameRun run = new GameRun())
			{
				MstConditionalScenarioData date = NewUserWithBundles(run);
				Assert.True(GameRun.Finish(Pass(date)));

				bool already = false;
				cPassedUniqueScenarioRequest again = Pass(date);
				again.AlreadyPassedCallback = () => already = true;

				Assert.False(GameRun.Finish(again));
				Assert.True(already);
				Assert.Equal(cPassedUniqueScenarioRequest.StateAlreadyPassed, again.State);
				Assert.Equal(1, UserTests.Presents("Event"));
			}
		}

		// A scenario id that its bundle has no data for: LoadScenario gives no scenario, and the
		// manager's load ends with a player that has no steps.
		[Fact]
		public void ScenarioWithNoDataLoadsNoSteps()
		{
			using (GameRun run = new GameRun())
			{
				NewUserWithBundles(run);
				cScenarioManager manager = SingletonBehaviour<cScenarioManager>.Instance;

				Assert.Null(manager.LoadScenario(2001002));
				manager.LoadScenarioAll(new int[] { 2001002 });

				Assert.True(GameRun.RunUntil(() => !manager.Loading), "the load did not end");
				Assert.Null(GameObject.Find("ScenarioPlayer"));
			}
		}

		/// <summary>
		/// The pass as the scenario manager's end sends it, started.
		/// </summary>
		static cPassedUniqueScenarioRequest Pass(MstConditionalScenarioData date)
		{
			cPassedUniqueScenarioRequest passed = GameRun.Request<cPassedUniqueScenarioRequest>("PassedUniqueScenario");
			passed.AttachComponent((int)Date, (int)date.id);
			passed.ReqStart();
			return passed;
		}

		/// <summary>
		/// A new user whose main doll is doll01, the bundles of the data check, and the date event
		/// list's request as its screen makes it; returns the main doll's entry of that list.
		/// </summary>
		static MstConditionalScenarioData NewUserWithBundles(GameRun run)
		{
			EventDownloadTests.NewUserAfterTheCheck(run, "0");
			cGetConditionalScequenceDataListRequest list = GameRun.Request<cGetConditionalScequenceDataListRequest>("GetConditionalScenarioData");
			list.AttachComponent();
			list.ReqStart();
			Assert.True(GameRun.Finish(list));
			string dollId = cMenuDollManager.GetManager().GetMainDoll().ParamInfo.DollId;
			return ((MstConditionalScenarioDataList)SingletonBehaviour<IDBManager>.Instance[eIDBD.m_conditional_scenario_data]).Single(c => c.dollId == dollId);
		}
	}
}
