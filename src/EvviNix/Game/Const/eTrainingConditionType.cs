/*
 * Training unlock condition sources: Race 1, DateEvent 2, RandomEvent 3; 0 is unnamed.
 */
namespace EvviNix.Game.Const
{
	/// <summary>トレーニング解禁判定参照データ指定</summary>
	[System.Serializable]
	public enum eTrainingConditionType
	{
		Race = 1,
		DateEvent,
		RandomEvent
	}
}
