// The rule that cScenarioMan's json decoder rests on: it creates each step as the class
// "zScn." + the name of its eSeqClassType.
using System;
using System.Reflection;
using Xunit;

namespace Game.Tests
{
	public class ScenarioTests
	{
		[Fact]
		public void EverySequenceClassTypeNamesAStepClass()
		{
			Assembly game = typeof(zScn.oScnSeq1).Assembly;
			foreach (zScn.eSeqClassType c in Enum.GetValues(typeof(zScn.eSeqClassType)))
			{
				Type type = game.GetType("zScn." + c.ToString());
				Assert.True(type != null, c.ToString());
				zScn.oScnSeq1 seq = Activator.CreateInstance(type) as zScn.oScnSeq1;
				Assert.True(seq != null, c.ToString());
			}
		}
	}
}
