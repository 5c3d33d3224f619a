/*
 * Skill attributes start at 1, so Hybrid is 6 and 0 is unnamed.
 */
namespace EvviNix.Game.Const
{
	/// <summary>スキル適用属性</summary>
	[System.Serializable]
	public enum eSkillAttributeType
	{
		Power = 1,
		Speed,
		Mental,
		Technic,
		Stamina,
		Hybrid
	}
}
