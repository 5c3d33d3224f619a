/*
 * Serializable list of Partition entries looked up by level. Find and FindIndex take the first
 * entry whose Level is below the given level, so SortDesc must run first for that entry to be the
 * highest lower threshold.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace Partition
{
	[Serializable]
	public class PartitionList
	{
		[UnityEngine.SerializeField] List<Partition> Partitions = new List<Partition>();

		public Partition this[int i]
		{
			get
			{
				if (i < 0 || i >= Partitions.Count)
					return null;
				return Partitions[i];
			}
		}
		
		public void SortDesc()
		{
			if (Partitions != null)
			{
				Partitions = Partitions.Select(v => v).OrderByDescending(val => val.Level).ToList();
			}
		}

		public Partition Find(int level)
		{
			foreach (var p in Partitions)
			{
				// With levels 30, 20, 10, level 25 returns 20. Level 10 or less matches nothing
				// and gets a new zeroed Partition, while FindIndex returns -1.
				if (level > p.Level)
					return p;
			}
			return new Partition();
		}

		public int FindIndex(int level)
		{
			return Partitions.FindIndex(val => level > val.Level);
		}
		
		public void Add(Partition partition)
		{
			Partitions.Add(partition);
		}
	}
}
