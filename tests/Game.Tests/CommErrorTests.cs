// The packet's rule for a server it can't reach, on the boot's first call (GetApiEndpoint, which
// lets the packet send again by itself).
using EvviNix.Game.Const;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	[Collection(EngineCollection.Name)]
	public class CommErrorTests
	{
		// Nothing listens on the port: the packet sends again as often as the comm setting allows,
		// then the wrapper gets the client's own CommNetworkError and no endpoint is kept.
		[Fact]
		public void UnreachableServerGivesCommNetworkErrorAfterTheResends()
		{
			using (GameRun run = new GameRun(false))
			{
				Program.LoadBootLevel(run.Port.ToString());
				Assert.True(GameRun.RunUntil(() => GameObject.Find("GetEndPoint") != null), "the boot made no endpoint request");
				GameObject request = GameObject.Find("GetEndPoint");
				int resends = 0;
				request.GetComponent<PacketBase>().RetryCallback = delegate() { resends++; };
				cGetEndPoint endPoint = request.GetComponent<cGetEndPoint>();

				Assert.True(GameRun.RunUntil(() => endPoint.ResultCode != eApiResultCode.Unknown), "no result code came");
				Assert.Equal(eApiResultCode.CommNetworkError, endPoint.ResultCode);
				Assert.Equal(SingletonBehaviour<ConfigSelector>.Instance.Comm.InternalFailedRetryCount, resends);
				Assert.True(string.IsNullOrEmpty(SingletonBehaviour<ServerEndPoint>.Instance.ApiEndPoint));
			}
		}
	}
}
