// Stand-in of the game's server: one slot of the user's inventory, in the shape of the client's InventorySlot.
// An empty slot has no itemType.
namespace GameServer
{
	public class InventorySlot
	{
		public uint slotNo;
		public string itemType;				// eItemType name, e.g. "PART"
		public string itemId;
		public uint expLeft;
		public uint expGauge;
		public uint itemEntityNo;
		public bool locked;
		public ServerDate itemUpdateDate;
	}
}
