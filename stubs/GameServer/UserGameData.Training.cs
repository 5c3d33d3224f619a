// Stand-in of the game's server: the user's flag tables (as GetUserAchievementData sends them): entries
// "<cluster>.<block>" of 64 flags each, the flag of number n at bit n % 64 of block n / 64 of cluster "0"
// (of the flags' cluster, for the tables that have several); and the rounds that the user has won, which
// the training unlock conditions count.
using LitJson;
using GameSys.Data.IDB;

namespace GameServer
{
	public partial class UserGameData
	{
		public uint roundsWon;

		public bool HasFlag(eIDBD table, uint no)
		{
			return HasFlag(table, "0", no);
		}

		public bool HasFlag(eIDBD table, string cluster, uint no)
		{
			string key = cluster + "." + (no / 64);
			return this.tables[table].ContainsKey(key) && ((long)this.tables[table][key]["count"] & (1L << (int)(no % 64))) != 0;
		}

		/// <summary>
		/// Sets the flag; returns its block entry.
		/// </summary>
		public JsonData SetFlag(eIDBD table, uint no)
		{
			return SetFlag(table, "0", no);
		}

		public JsonData SetFlag(eIDBD table, string cluster, uint no)
		{
			string key = cluster + "." + (no / 64);
			if (!this.tables[table].ContainsKey(key))
			{
				JsonData entry = new JsonData();
				entry["id"] = cluster;
				entry["metadata"] = (no / 64).ToString();
				entry["count"] = 0L;
				this.tables[table][key] = entry;
			}
			this.tables[table][key]["count"] = (long)this.tables[table][key]["count"] | (1L << (int)(no % 64));
			return this.tables[table][key];
		}
	}
}
