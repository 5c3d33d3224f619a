// The boot: the start's boot level, cSceneLoader.Start and cBootstrap, up to the data level.
using Xunit;

namespace Game.Tests
{
	[Collection(EngineCollection.Name)]
	public class BootTests
	{
		// GetApiEndpoint keeps the stand-in's endpoint, GetEnvironmentData applies its switches
		// (BUY_GEM in maintenance, the rest available), and the data level opens.
		[Fact]
		public void BootKeepsTheEndpointAppliesTheSwitchesAndOpensTheDataLevel()
		{
			using (GameRun run = new GameRun())
			{
				run.Boot();

				Assert.Equal("http://127.0.0.1:" + run.Port + "/api", SingletonBehaviour<ServerEndPoint>.Instance.ApiEndPoint);
				FunctionSwitchInfo switches = SingletonFactory<FunctionSwitchInfo>.getInstance(false);
				Assert.True(switches.isMaintenance(FunctionSwitchInfo.SWITCH_ID_BUY_GEM));
				Assert.False(switches.isHidden(FunctionSwitchInfo.SWITCH_ID_BUY_GEM));
				Assert.False(switches.isMaintenance(FunctionSwitchInfo.SWITCH_ID_GACHA));
			}
		}
	}
}
