// Stand-in of the game's server: the doll jobs' part of the data set (the "doll" section of Data/GameData.json):
// the doll box size, the coins an absorption takes a slot and a refresh an extra skill, and the recipes of
// evolution and instantiation in the shape of the client's MstDollEvolveRecipe, each with the doll level it
// needs ("needLevel"; a recipe without a base doll makes a doll from nothing but its price and materials).
using LitJson;

namespace GameServer
{
	public partial class GameData
	{
		public JsonData DollSetting(string name)
		{
			return this.mRoot["doll"][name];
		}

		/// <summary>
		/// The recipe of a number, null if there is none.
		/// </summary>
		public JsonData DollRecipe(string recipe_no)
		{
			JsonData recipes = DollSetting("recipes");
			return (recipe_no != null && recipes.ContainsKey(recipe_no)) ? recipes[recipe_no] : null;
		}
	}
}
