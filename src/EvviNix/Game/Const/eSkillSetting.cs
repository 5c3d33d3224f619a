/*
 * How a skill value is set: immediate is 0, percent is 1.
 */
namespace EvviNix.Game.Const
{
	/// <summary>設定する内容の種別</summary>
	[System.Serializable]
	public enum eSkillSetting
	{
		immediate,
		percent
	}
}
