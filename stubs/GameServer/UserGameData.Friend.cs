// Stand-in of the game's server: the friend side of one user's game data: its ties to other users and the
// rankings whose reward it has had.
using System.Collections.Generic;

namespace GameServer
{
	public partial class UserGameData
	{
		public Dictionary<string, FriendEntry> friends = new Dictionary<string, FriendEntry>();		// by the other user's gameuserId
		public HashSet<string> rankingRewarded = new HashSet<string>();								// ranking names

		public int FriendCount()
		{
			int count = 0;
			foreach (FriendEntry entry in this.friends.Values)
			{
				if (entry.status == (int)eFriendStatus.Friend)
				{
					++count;
				}
			}
			return count;
		}
	}
}
