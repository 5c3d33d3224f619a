// Stand-in of the Unity engine (UnityEngine.Profiler): memory figures from the .NET runtime.
using System;

namespace UnityEngine
{
	public static class Profiler
	{
		public static uint usedHeapSize
		{
			get { return (uint)Math.Min(GC.GetTotalMemory(false), uint.MaxValue); }
		}

		public static uint GetTotalReservedMemory()
		{
			return (uint)Math.Min(GC.GetGCMemoryInfo().TotalCommittedBytes, uint.MaxValue);
		}
	}
}
