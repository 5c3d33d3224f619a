/*
 * Doll sequence kinds with fixed, gapped values: 2, 6 and 7.
 */
namespace EvviNix.Game.Const
{
	/// <summary>ドールシーケンス種別</summary>
	[System.Serializable]
	public enum eDollSequenceType
	{
		RATING_INTERIM = 2,
		ALTERNATION = 6,
		HELPER_SELECT = 7
	}
}
