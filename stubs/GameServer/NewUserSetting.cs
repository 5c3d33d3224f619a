// Stand-in of the game's server: what a new user starts with (the "newUser" section of Data/GameData.json).
using System.Collections.Generic;

namespace GameServer
{
	public class NewUserSetting
	{
		public string[] starterDolls;			// the doll of each selected_doll_token (0 to 6)
		public string[] starterParts;			// parts put in the first inventory slots and worn by the starter doll
		public uint gameCoin;
		public uint gamePoint;
		public uint whiteDollAmount;
		public uint missionUnlockedOrder;
		public uint startEffectAmount;
		public uint staminaLeft;
		public string ingameOriginTime;
		public uint dollLevel;
		public uint dollExpLeft;
		public uint dollPhysical;
		public int inventorySlots;
		public int inventorySlotMax;
		public int makeNewDollInventorySlots;
		public int friendMax;
		public Dictionary<string, uint> wallet;	// points by type: "free_point" gems, "free_medal" exchange points...
	}
}
