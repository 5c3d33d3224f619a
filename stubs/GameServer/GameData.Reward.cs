// Stand-in of the game's server: the rewards of the data set that no master list sends: those of passing an
// event (by the event's id), each an item container as JSON text ({"t","i","q"}).
using System.Collections.Generic;
using LitJson;

namespace GameServer
{
	public partial class GameData
	{
		/// <summary>
		/// The rewards of passing the event, none for an event that has none.
		/// </summary>
		public List<string> EventRewards(string event_id)
		{
			JsonData rewards = this.mRoot["eventRewards"];
			return JsonMapper.ToObject<List<string>>((event_id != null && rewards.ContainsKey(event_id)) ? rewards[event_id].ToJson() : "[]");
		}
	}
}
