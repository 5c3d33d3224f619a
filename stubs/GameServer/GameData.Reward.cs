// Stand-in of the game's server: the rewards of the data set that no master list sends: those of passing an
// event (by the event's id) and those of a doll's rating term (by the rating level that the term ended at),
// each an item container as JSON text ({"t","i","q"}).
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

		/// <summary>
		/// The rewards of a term that ended at the rating level: those of the highest level of the data set
		/// that it reached, none below them all.
		/// </summary>
		public List<string> RatingRewards(int level)
		{
			JsonData found = JsonMapper.ToObject("[]");
			int best = 0;
			foreach (KeyValuePair<string, JsonData> rewards in this.mRoot["ratingRewards"])
			{
				int at = int.Parse(rewards.Key);
				if (best < at && at <= level)
				{
					best = at;
					found = rewards.Value;
				}
			}
			return JsonMapper.ToObject<List<string>>(found.ToJson());
		}
	}
}
