/*
 * Four material absorption kinds, numbered by declaration order 0 to 3.
 */
namespace EvviNix.Game.Const
{
	/// <summary>
	/// 素材資材の吸収タイプ
	/// </summary>
	[System.Serializable]
	public enum eMaterialAbsorbedType
	{
		DKEY,
		DEXP,
		DPRM,
		PPRM
	}
}
