// Stand-in of the game's server: the rewards that go to the present box (a stamp sheet's prizes, an event's
// rewards), told as the client's cRewardDetail reads them.
using LitJson;
using EvviNix.Game.Const;

namespace GameServer
{
	public partial class GameApi
	{
		/// <summary>
		/// An item reward (an item container as JSON text) put in the user's present box with the message,
		/// as the client's cRewardDetail reads it.
		/// </summary>
		private static JsonData GiveReward(UserGameData game, string item_json, string message)
		{
			ItemContainer item = ItemContainer.DeserializeItemContainer(item_json);
			game.AddPresent(1, 0, message, item.t, item.i, (uint)item.q);
			return RewardDetail(item_json);
		}

		private static JsonData RewardDetail(string item_json)
		{
			JsonData reward = new JsonData();
			reward["rpType"] = (int)eRewardPayloadType.ITEM;
			reward["rpJson"] = item_json;
			reward["scene"] = 0;
			reward["from"] = 0;
			reward["toPresent"] = true;
			return reward;
		}
	}
}
