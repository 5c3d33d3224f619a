// Stand-in of the game's server: the shop's part of one user's game data: the wallet (points by type, as the
// client's user_wallet keeps them: "free_point" and "paid_point" gems, "free_medal" exchange points...) and
// how often each exchange item was taken.
using System.Collections.Generic;

namespace GameServer
{
	public partial class UserGameData
	{
		public Dictionary<string, uint> wallet = new Dictionary<string, uint>();
		public Dictionary<uint, uint> exchangeCounts = new Dictionary<uint, uint>();		// by exchange item id

		/// <summary>
		/// The points of the type held, 0 for a type never held.
		/// </summary>
		public uint Points(string point_type)
		{
			uint point;
			return this.wallet.TryGetValue(point_type, out point) ? point : 0;
		}
	}
}
