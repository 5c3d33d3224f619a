// Stand-in of the game's server: the item area's part of a user's game data: the points of the user's wallet
// (gems "free_point", medals "free_medal", gacha tickets "gacha_ticket"), as the client's UserWallet keeps them.
using System.Collections.Generic;

namespace GameServer
{
	public partial class UserGameData
	{
		public Dictionary<string, uint> wallet = new Dictionary<string, uint>();		// by pointType
	}
}
