// Stand-in of the game's server: the mission part of the data set: the rows of the mission masters (an
// object by key or, for the compe lists, an array), the computer rivals and the stamp sheets.
using System.Collections.Generic;
using LitJson;

namespace GameServer
{
	public partial class GameData
	{
		/// <summary>
		/// The rows of a master data list, whether it is kept by key or as an array.
		/// </summary>
		public IEnumerable<JsonData> MasterRows(string api_name)
		{
			JsonData list = MasterList(api_name);
			for (int i = 0; i < list.Count; ++i)
			{
				yield return list[i];
			}
		}

		/// <summary>
		/// The computer rivals, as GetRivalList sends them.
		/// </summary>
		public JsonData RivalNpcs
		{
			get { return this.mRoot["rivalNpcs"]; }
		}

		/// <summary>
		/// The prizes of a stamp sheet as GetCompeStampSheet sends them, null for an unknown sheet.
		/// </summary>
		public JsonData StampSheet(string sheet_id)
		{
			JsonData sheets = this.mRoot["stampSheets"];
			return (sheet_id != null && sheets.ContainsKey(sheet_id)) ? sheets[sheet_id] : null;
		}
	}
}
