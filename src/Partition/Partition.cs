/*
 * Serializable level threshold paired with a value, searched by PartitionList.
 */
using System;

namespace Partition
{
	[Serializable]
	public class Partition
	{
		public int Level;
		public int Value;
	}
}
