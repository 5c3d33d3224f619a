// The missions' stamp sheets: the stamps that round results earned, as cStampSheetInfoDownloader
// (the fever stamp screens) and cMissionStampPreviewInfoDownloader (the mission select screen) fetch them.
using EvviNix.Game.Const;
using Xunit;

namespace Game.Tests
{
	[Collection(EngineCollection.Name)]
	public class MissionStampTests
	{
		// A won round of C001.1 stamps its sheet S001 once: the sheet shows the stamp and its prizes
		// (two at the third stamp), the prize at the first stamp is in the present box, and the
		// category's preview points at that next prize.
		[Fact]
		public void WonRoundStampsTheMissionsSheet()
		{
			using (GameRun run = new GameRun())
			{
				run.NewUser();
				Assert.True(GameRun.Finish(MissionTests.Enter("C001.1", eMissionKind.Normal)));
				Assert.True(GameRun.Finish(MissionTests.StartRound()));
				cResultRoundRequest result = MissionTests.Result(true, 41250);
				Assert.True(GameRun.Finish(result));
				Assert.Equal("S001", ((ResultRound.ResultRoundResult)result.ResponseInfo).sheet_id);

				cStampSheetInfoDownloader sheets = cStampSheetInfoDownloader.Instance;
				sheets.Init();
				sheets.Download("S001");
				Assert.True(GameRun.RunUntil(() => sheets.isApiEnd()));
				int previewResult = -1;
				cMissionStampPreviewInfoDownloader previews = cMissionStampPreviewInfoDownloader.Instance;
				previews.Download("C001", delegate(int end) { previewResult = end; });
				Assert.True(GameRun.RunUntil(() => previewResult >= 0));

				Assert.Equal(1, sheets.GetStampCount("S001"));
				Assert.Equal(3, sheets.GetData("S001").Blocks);
				Assert.Equal(2, sheets.GetData("S001").Get(3).Count);
				Assert.Equal(1, UserTests.Presents("Stamp"));
				Assert.Equal(1, previewResult);
				oMissionStampPreviewInfo1 next = previews.Get("C001").Get(1);
				Assert.Equal(3, next.Index);
				Assert.True(next.isMulti);
				Assert.Equal("1000", next.GetItemContainer().i);
			}
		}

		// The mission select screen asks for a second category while the first one's preview is still on
		// its way: each screen's callback hears of its own request, and the second category's preview is there.
		[Fact]
		public void SecondCategoryIsFetchedAfterTheFirst()
		{
			using (GameRun run = new GameRun())
			{
				run.NewUser();
				int first = -1;
				int second = -1;
				cMissionStampPreviewInfoDownloader previews = cMissionStampPreviewInfoDownloader.Instance;
				previews.Download("C001", delegate(int end) { first = end; });
				previews.Download("C002", delegate(int end) { second = end; });
				Assert.True(GameRun.RunUntil(() => first >= 0 && second >= 0));

				Assert.Equal(1, first);
				Assert.Equal(1, second);
				Assert.NotNull(previews.Get("C002"));
			}
		}

		// A sheet or a category that the server doesn't know: each request ends in its invalid
		// parameter state.
		[Fact]
		public void UnknownSheetOrCategoryIsAnInvalidParameter()
		{
			using (GameRun run = new GameRun())
			{
				run.NewUser();

				cGetCompeStampSheetRequest sheet = GameRun.Request<cGetCompeStampSheetRequest>("apireqStampSheetMasterData");
				sheet.AttachComponent("S999");
				sheet.ReqStart();
				cGetMissionStampPreviewInfoRequest preview = GameRun.Request<cGetMissionStampPreviewInfoRequest>("apireqMissionStampPreviewInfo");
				preview.AttachComponent("C999");
				preview.ReqStart();

				Assert.False(GameRun.Finish(sheet));
				Assert.False(GameRun.Finish(preview));
				Assert.Equal(cGetCompeStampSheetRequest.StateInvalidParam, sheet.State);
				Assert.Equal(cGetMissionStampPreviewInfoRequest.StateInvalidParam, preview.State);
			}
		}
	}
}
