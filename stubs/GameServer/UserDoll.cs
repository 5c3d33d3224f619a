// Stand-in of the game's server: one doll the user owns, in the shape of the client's UserDollData.
// The parts slots hold inventory slot numbers, 0 for none.
namespace GameServer
{
	public class UserDoll
	{
		public string userId;
		public uint dollPid;
		public uint nameNo;
		public uint level;
		public uint expLeft;
		public uint expGauge;
		public uint liveTime;
		public uint dollNo;
		public uint age;
		public uint ratingPoint;
		public string ratingHistory;
		public string dollId;
		public uint ageLiveTime;
		public uint lifetimeLeft;
		public uint physical;
		public uint tension;
		public string biasParamsJson;
		public string growParamsJson;
		public string biasResistJson;
		public string growResistJson;
		public uint bodyPartsSlot;
		public uint armPartsSlot;
		public uint legPartsSlot;
		public uint hairPartsSlot;
		public uint extendPartsSlot_1;
		public uint extendPartsSlot_2;
		public uint bodyOverSlot;
		public uint armOverSlot;
		public uint legOverSlot;
		public uint hairOverSlot;
		public uint extendOverSlot_1;
		public uint extendOverSlot_2;
		public uint inheritBuyCount;
		public string awakeSkillKey;
		public string inheritSkillKey;
	}
}
