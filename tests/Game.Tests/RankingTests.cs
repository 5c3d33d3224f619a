// Issue 19, ranking and ranking rewards: GetRanking as the ranking screen asks for it, and GetRankingReward as
// the home menu asks for it, with its 30-minute cache.
using Xunit;

namespace Game.Tests
{
	[Collection(EngineCollection.Name)]
	public class RankingTests
	{
		// The ranking of the compe category that the mission screens left (cScrRanking.RankingListRequest, all
		// dolls, from the top): no user has a time there yet, so the list is empty and the user's own row is
		// unranked; the result is kept for the profile's way back.
		[Fact]
		public void RankingWithoutTimesLeavesTheUserUnranked()
		{
			using (GameRun run = new GameRun())
			{
				run.NewUser("Alice", "0");
				run.NewUser("Bob", "2");
				string gameUserId = SysDataManager.Get<SystemData.CommData>().account.gameuserID.Val;
				cMissionManager.SaveMissionCache(new cMissionInfoCache { CategoryId = "1" });

				cGetRankingRequest request = GameRun.Request<cGetRankingRequest>("cGetRankingRequest");
				request.AttachComponent("ALL", true, 0, cMissionManager.LoadMissionCache().CategoryId);
				request.ReqStart();
				Assert.True(GameRun.Finish(request));

				RankingResultData result = (RankingResultData)request.ResponseInfo;
				Assert.Same(result, SingletonFactory<cTemporaryStorage>.getInstance().Load("ranking"));
				Assert.Empty(result.RANKING.ranking_list);
				Assert.Equal(0, result.RANKING.max_page);
				RankingData own = result.RANKING.user_ranking;
				Assert.True(own.is_user);
				Assert.Equal(gameUserId, own.user_id);
				Assert.Equal("Bob", own.name);
				Assert.Equal(-1, own.rank);
				Assert.Equal(-1, own.score);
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
