// Stand-in of the game's server: the item area's part of the data set: the materials by item id, the
// constants of each dress level map (cDressLevelMap) and the presents that a new user finds in the box.
using LitJson;

namespace GameServer
{
	public partial class GameData
	{
		/// <summary>
		/// The material of an item id (an MstMaterial row: "no", "absorbedType", "rarity", the bonuses,
		/// "salesPrice"...), null if there is none.
		/// </summary>
		public JsonData Material(string item_id)
		{
			JsonData list = this.mRoot["materials"];
			return (item_id != null && list.ContainsKey(item_id)) ? list[item_id] : null;
		}

		/// <summary>
		/// The materials by item id.
		/// </summary>
		public JsonData Materials
		{
			get { return this.mRoot["materials"]; }
		}

		/// <summary>
		/// The exp that a dress of the level map class needs for each level.
		/// </summary>
		public cDressLevelMap DressLevelMap(string lv_map_class)
		{
			JsonData k = this.mRoot["dressLevelMaps"][lv_map_class];
			return new cDressLevelMap((float)(double)k[0], (float)(double)k[1], (float)(double)k[2]);
		}

		/// <summary>
		/// The presents of a new user: category, type, param, itemType (eItemType name), itemId, count.
		/// </summary>
		public JsonData NewUserPresents
		{
			get { return this.mRoot["newUserPresents"]; }
		}
	}
}
