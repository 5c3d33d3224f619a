// Stand-in of the game's server: the training part of the data set, a doll's good training row.
using LitJson;

namespace GameServer
{
	public partial class GameData
	{
		/// <summary>
		/// The doll's good training row of the training, null if there is none.
		/// </summary>
		public JsonData GoodTraining(uint training_id, string doll_id)
		{
			foreach (JsonData row in MasterList("GetGoodTrainingList"))
			{
				if ((int)row["id"] == training_id && (string)row["dollId"] == doll_id)
				{
					return row;
				}
			}
			return null;
		}
	}
}
