/*
 * Six part regions, numbered 0 (BODY) to 5 (EXT2) by declaration order.
 */
namespace EvviNix.Game.Const
{
	[System.Serializable]
	public enum ePartsRegionType
	{
		BODY,
		ARMS,
		LEGS,
		HAIR,
		EXT1,
		EXT2
	}
}
