// Stand-in of the game's server: the training part of the data set, its master lists as rows.
using LitJson;

namespace GameServer
{
	public partial class GameData
	{
		/// <summary>
		/// The rows of a master data list (an object by key, or an array).
		/// </summary>
		public JsonData MasterRows(string api_name)
		{
			return this.mRoot["master"][api_name]["res_list"];
		}

		/// <summary>
		/// The doll's good training row of the training, null if there is none.
		/// </summary>
		public JsonData GoodTraining(uint training_id, string doll_id)
		{
			foreach (JsonData row in MasterRows("GetGoodTrainingList"))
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
