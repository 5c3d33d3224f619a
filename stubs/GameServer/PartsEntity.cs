// Stand-in of the game's server: one part the user owns, in the shape of the client's PartsEntity.
namespace GameServer
{
	public class PartsEntity
	{
		public uint entityNo;
		public uint level;
		public uint lvExpanded;
		public uint skillLv;
		public uint skillLv_2;
		public uint skillLv_3;
		public uint devotedExp;
		public uint mergedMaterial_1;
		public uint mergedMaterial_2;
		public uint mergedMaterial_3;
		public uint mergedMaterial_4;
		public uint mergedMaterial_5;
	}
}
