/*
 * Skill types; invalid is 0, so a default value reads as invalid.
 */
namespace EvviNix.Game.Const
{
	/// <summary>スキルの対応種別</summary>
	[System.Serializable]
	public enum eSkillType
	{
		invalid,
		Active,
		Passive,
		Event
	}
}
