// Rules of the game's own user-data lists: the server's JSON fills them under the keys the screens
// look their entries up by.
using GameSys.Data.IDB.Impl;
using Xunit;

namespace Game.Tests
{
	public class OwnClassesTests
	{
		// Mission stats are found by mission id, round stats by "missionId.roundNo".
		[Fact]
		public void MissionAndRoundStatsFillFromJsonUnderTheirKeys()
		{
			var missions = new UserMissionList();
			Assert.Same(missions, missions.applyFromJSON(
				"{\"m01.1\":{\"missionId\":\"m01.1\",\"totalTryMission\":3,\"totalClearMission\":1,\"rank\":2}}", false));
			Assert.Equal(3u, missions["m01.1"].totalTryMission);
			Assert.Equal(1u, missions["m01.1"].totalClearMission);
			Assert.Equal(2, missions["m01.1"].rank);
			Assert.Null(missions["m01.2"]);

			var rounds = new UserSpRoundList();
			rounds.applyFromJSON("{\"a\":{\"missionId\":\"m01.1\",\"roundNo\":2,\"dropFlag\":5}}", false);
			Assert.Equal(5u, rounds["m01.1.2"].dropFlag);
			Assert.Equal(GameSys.Data.IDB.eIDBD.sp_round_stats, rounds.getADBDataTag());
		}

		// A wallet point arrives as a partial update keyed by its type; a later one replaces it.
		[Fact]
		public void WalletPartialUpdateAddsThenReplacesThePoint()
		{
			var wallet = new UserWalletList();
			Assert.Equal(1, wallet.needPartialDataKeysNum());
			Assert.True(wallet.applyPartialUpdate("all", "{\"point\":120}", "paid_point"));
			Assert.True(wallet.applyPartialUpdate("all", "{\"point\":80}", "paid_point"));
			Assert.Equal(1, wallet.Count);
			Assert.Equal(80u, wallet["paid_point"].point);
			Assert.False(wallet.applyPartialUpdate("unknown", "{\"point\":1}", "paid_point"));
		}
	}
}
