// Stand-in of the game's server: the data set that ships with it (Data/GameData.json): the function switches,
// the master data lists by the name of the API that sends them, the merchandise, the doll ages and what a
// new user starts with.
using System.Collections.Generic;
using System.IO;
using LitJson;

namespace GameServer
{
	public partial class GameData
	{
		private JsonData mRoot;

		public NewUserSetting NewUser { get; private set; }

		public GameData(string path)
		{
			this.mRoot = JsonMapper.ToObject(File.ReadAllText(path));
			this.NewUser = JsonMapper.ToObject<NewUserSetting>(this.mRoot["newUser"].ToJson());
		}

		/// <summary>
		/// The switches as FunctionSwitchInfo.applyFromJson reads them: {"name":state,...}.
		/// </summary>
		public string FunctionSwitchJson
		{
			get { return this.mRoot["functionSwitch"].ToJson(); }
		}

		/// <summary>
		/// The merchandise as MstMerchandiseItemList reads it: entries by "id.shopType".
		/// </summary>
		public string MerchandiseJson
		{
			get { return this.mRoot["merchandise"].ToJson(); }
		}

		public string MasterVersion(string api_name)
		{
			return (string)this.mRoot["master"][api_name]["version"];
		}

		/// <summary>
		/// The list before its encoding: {"res_list":{...},"res_count":n,"version_fid":"<api name>"}.
		/// </summary>
		public string MasterPayloadJson(string api_name)
		{
			JsonData list = this.mRoot["master"][api_name]["res_list"];
			JsonData payload = new JsonData();
			payload["res_list"] = list;
			payload["res_count"] = list.Count;
			payload["version_fid"] = api_name;
			return payload.ToJson();
		}

		/// <summary>
		/// A row of a master data list by its key, null if there is none.
		/// </summary>
		public JsonData MasterRow(string api_name, string key)
		{
			JsonData list = this.mRoot["master"][api_name]["res_list"];
			return list.ContainsKey(key) ? list[key] : null;
		}

		/// <summary>
		/// The doll age rows of the given dolls, as MstAgeDollList reads them: entries by "id.age".
		/// </summary>
		public string AgeDollsJson(ICollection<string> doll_ids)
		{
			JsonData rows = new JsonData();
			rows.SetJsonType(JsonType.Object);
			foreach (KeyValuePair<string, JsonData> row in this.mRoot["ageDolls"])
			{
				if (doll_ids.Contains((string)row.Value["id"]))
				{
					rows[row.Key] = row.Value;
				}
			}
			return rows.ToJson();
		}

		/// <summary>
		/// The doll's age row of the given age, null if there is none.
		/// </summary>
		public JsonData AgeDoll(string doll_id, uint age)
		{
			string key = doll_id + "." + age;
			return this.mRoot["ageDolls"].ContainsKey(key) ? this.mRoot["ageDolls"][key] : null;
		}
	}
}
