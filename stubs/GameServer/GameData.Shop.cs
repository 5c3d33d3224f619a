// Stand-in of the game's server: the shop's part of the data set: whole master lists by the name of the API
// that sends them, a merchandise by its key and the prices of the gem shop (the "shop" section).
using LitJson;

namespace GameServer
{
	public partial class GameData
	{
		/// <summary>
		/// The rows of a master data list by their keys.
		/// </summary>
		public JsonData MasterList(string api_name)
		{
			return this.mRoot["master"][api_name]["res_list"];
		}

		/// <summary>
		/// The merchandise of the key "id.shopType", null if there is none.
		/// </summary>
		public JsonData Merchandise(string key)
		{
			JsonData list = this.mRoot["merchandise"];
			return list.ContainsKey(key) ? list[key] : null;
		}

		/// <summary>
		/// What a gem-shop API costs and gives, e.g. {"gems":1,"slots":5} for BuyExpandInventory.
		/// </summary>
		public JsonData ShopPrice(string api_name)
		{
			return this.mRoot["shop"][api_name];
		}
	}
}
