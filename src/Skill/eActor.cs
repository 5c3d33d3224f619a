namespace Skill
{
	/// <summary>
	/// スキルの発動者: none (weather and other skills of no doll), the user's doll and the
	/// opponent's.
	/// </summary>
	public enum eActor
	{
		none,
		user,
		npc,
	}
}
