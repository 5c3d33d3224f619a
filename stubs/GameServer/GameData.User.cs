// Stand-in of the game's server: the user area's part of the data set: the login bonus sheets by type
// (eLoginBonusType), each with the message of its presents, the serial code campaigns and the review reward.
using LitJson;

namespace GameServer
{
	public partial class GameData
	{
		/// <summary>
		/// The sheet of a login bonus type, as GetLoginBonus.LoginBonusInfo reads it, null if there is none.
		/// </summary>
		public JsonData LoginBonus(uint type)
		{
			return this.mRoot["loginBonus"].ContainsKey(type.ToString()) ? this.mRoot["loginBonus"][type.ToString()] : null;
		}

		/// <summary>
		/// The serial code campaigns by campaign code: {"campainCode","campainName","expirationDate":{"date"},
		/// "codes":[...],"itemType","itemId","count"}, the reward being that of each code.
		/// </summary>
		public JsonData SerialCampaigns
		{
			get { return this.mRoot["serialCampaigns"]; }
		}

		/// <summary>
		/// The reward for a review: {"message","itemType","itemId","count"}.
		/// </summary>
		public JsonData ReviewReward
		{
			get { return this.mRoot["reviewReward"]; }
		}
	}
}
