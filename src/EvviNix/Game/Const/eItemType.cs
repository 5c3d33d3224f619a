/*
 * Item type codes; invalid is 0 and non is 1, the rest follow.
 */
namespace EvviNix.Game.Const
{
	[System.Serializable]
	public enum eItemType
	{
		invalid,
		non,
		PART,
		MTRL,
		FCN,
		GCN,
		GPT,
		DOLL,
		FMDL,
		GTIC,
		SCEN,
		EVPT,
		XLOT
	}
}
