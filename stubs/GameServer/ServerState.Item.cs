// Stand-in of the game's server: the item area's part of the state: the presents of a new user.
using System;
using LitJson;
using EvviNix.Game.Const;

namespace GameServer
{
	public partial class ServerState
	{
		private void AddNewUserPresents(UserGameData game, GameData data)
		{
			foreach (JsonData present in data.NewUserPresents)
			{
				game.AddPresent((uint)(int)present["category"], (uint)(int)present["type"], (string)present["param"],
					(eItemType)Enum.Parse(typeof(eItemType), (string)present["itemType"]), (string)present["itemId"], (uint)(int)present["count"]);
			}
		}
	}
}
