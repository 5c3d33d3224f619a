/*
 * Material composition kinds; non is 0 and the seven codes are 1–7.
 */
namespace EvviNix.Game.Const
{
	/// <summary>
	/// 素材の合成種別定数
	/// </summary>
	[System.Serializable]
	public enum eMaterialComposedType
	{
		non,
		SPD,
		POW,
		DEC,
		STM,
		HEA,
		RAD,
		CUT
	}
}
