/*
 * User sequence kinds with fixed, gapped values 1, 3 and 5.
 */
namespace EvviNix.Game.Const
{
	/// <summary>ユーザーシーケンス</summary>
	[System.Serializable]
	public enum eUserSequenceType
	{
		UPDATE_DAY = 1,
		EXECUTE_SCENARIO = 3,
		CHECK_TRIGGER = 5
	}
}
