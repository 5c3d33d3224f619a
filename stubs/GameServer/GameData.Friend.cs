// Stand-in of the game's server: the ranking rewards of the data set ("rankingRewards"): by ranking name, when it
// closes ("end", UTC "yyyy-MM-dd HH:mm:ss") and its "rewards", each {"rank","itemType","itemId","count"} for the
// places up to "rank", best places first.
using LitJson;

namespace GameServer
{
	public partial class GameData
	{
		public JsonData RankingRewards
		{
			get { return this.mRoot["rankingRewards"]; }
		}
	}
}
