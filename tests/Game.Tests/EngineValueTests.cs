// Rules of the engine stand-in's values that the game's code relies on.
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class EngineValueTests
	{
		// Euler angles apply about Z, then X, then Y, and read back in 0..360.
		[Fact]
		public void EulerAnglesTurnInZXYOrderAndReadBack()
		{
			Quaternion q = Quaternion.Euler(30f, 90f, 0f);
			Vector3 f = q * Vector3.forward;
			Assert.Equal(Mathf.Cos(30f * Mathf.Deg2Rad), f.x, 4);
			Assert.Equal(-0.5f, f.y, 4);
			Assert.Equal(0f, f.z, 4);

			Vector3 e = Quaternion.Euler(-20f, 135f, 10f).eulerAngles;
			Assert.Equal(340f, e.x, 3);
			Assert.Equal(135f, e.y, 3);
			Assert.Equal(10f, e.z, 3);
		}

		// The integer range excludes its upper bound; the float range may reach it.
		[Fact]
		public void IntegerRangeExcludesMax()
		{
			bool sawMin = false;
			for (int i = 0; i < 1000; i++)
			{
				int n = Random.Range(0, 3);
				Assert.InRange(n, 0, 2);
				sawMin |= (n == 0);
				Assert.InRange(Random.Range(1f, 2f), 1f, 2f);
			}
			Assert.True(sawMin);
			Assert.Equal(5, Random.Range(5, 5));
		}
	}
}
