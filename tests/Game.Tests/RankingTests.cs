// Ranking and ranking rewards: GetRanking as the ranking screen asks for it, and GetRankingReward as
// the home menu asks for it, with its 30-minute cache.
using System.Linq;
using Xunit;

namespace Game.Tests
{
	[Collection(EngineCollection.Name)]
	public class RankingTests
	{
		// A compe round won as the race reports it (the mission entered, the round started, its result).
		static void WinCompeRound(uint time)
		{
			Assert.True(GameRun.Finish(MissionTests.Enter("VS01.1", EvviNix.Game.Const.eMissionKind.Compe)));
			Assert.True(GameRun.Finish(MissionTests.StartRound()));
			Assert.True(GameRun.Finish(MissionTests.Result(true, time)));
		}

		// The ranking of the compe category that the mission screens left (cScrRanking.RankingListRequest, all
		// dolls, from the top) after Alice won its round once and Bob twice: Bob's faster time first, Alice
		// second, each with the run level of the wins, and Bob's own row in first place; the result is kept for
		// the profile's way back.
		[Fact]
		public void RankingOrdersTheUsersByTheirTimes()
		{
			using (GameRun run = new GameRun())
			{
				run.NewUser("Alice", "0");
				WinCompeRound(40000);
				string alice = SysDataManager.Get<SystemData.CommData>().account.gameuserID.Val;
				run.NewUser("Bob", "2");
				WinCompeRound(39000);
				WinCompeRound(38500);
				string gameUserId = SysDataManager.Get<SystemData.CommData>().account.gameuserID.Val;
				cMissionManager.SaveMissionCache(new cMissionInfoCache { CategoryId = "VS01" });

				cGetRankingRequest request = GameRun.Request<cGetRankingRequest>("cGetRankingRequest");
				request.AttachComponent("ALL", true, 0, cMissionManager.LoadMissionCache().CategoryId);
				request.ReqStart();
				Assert.True(GameRun.Finish(request));

				RankingResultData result = (RankingResultData)request.ResponseInfo;
				Assert.Same(result, SingletonFactory<cTemporaryStorage>.getInstance().Load("ranking"));
				Assert.Equal(new[] { "Bob", "Alice" }, result.RANKING.ranking_list.Select(r => r.name));
				Assert.Equal(new[] { 1, 2 }, result.RANKING.ranking_list.Select(r => r.rank));
				Assert.Equal(2u, result.RUNLV[gameUserId]);
				Assert.Equal(1u, result.RUNLV[alice]);
				RankingData own = result.RANKING.user_ranking;
				Assert.True(own.is_user);
				Assert.Equal(gameUserId, own.user_id);
				Assert.Equal(1, own.rank);
			}
		}

		// The home menu's request (cScrMenu.co_RequestGetRankingReward) posts GetRankingReward once; a second
		// one within 30 minutes succeeds without posting.
		[Fact]
		public void SecondRewardRequestWithinTheCachePostsNothing()
		{
			using (GameRun run = new GameRun())
			{
				run.NewUser("Alice", "0");
				ApiModule_CheckTimeSpan.ClearKeyList();

				Assert.Equal(EvviNix.Game.Const.eApiInfo.GetRankingReward, RequestReward());
				Assert.Equal(EvviNix.Game.Const.eApiInfo.UnknownAPI, RequestReward());
			}
		}

		// The API that the request posted, after it succeeded.
		static EvviNix.Game.Const.eApiInfo RequestReward()
		{
			cGetRankingRewardRequest script = GameRun.Request<cGetRankingRewardRequest>("GetRankingReward");
			script.AttachComponent();
			script.SucceededCallback = () => { };
			script.ErrorCallback = () => { };
			PacketBase packet = script.GetComponent<PacketBase>();
			script.ReqStart();
			Assert.True(GameRun.Finish(script));
			return packet.latestApiName;
		}
	}
}
