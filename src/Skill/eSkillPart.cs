namespace Skill
{
	/// <summary>
	/// スキルのパーツ: the part that a skill slot sits in.
	/// </summary>
	public enum eSkillPart
	{
		DOLL,
	}
}
