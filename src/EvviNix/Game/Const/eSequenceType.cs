/*
 * Sequence target kinds: USER is 0 and DOLL is 1.
 */
namespace EvviNix.Game.Const
{
	/// <summary>シーケンス対象種別</summary>
	[System.Serializable]
	public enum eSequenceType
	{
		USER,
		DOLL
	}
}
