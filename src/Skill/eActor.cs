namespace Skill
{
	/// <summary>
	/// スキルの発動者: none (weather and other skills of no doll), the user's doll and the
	/// opponent's. cRaceDoll names the two sides User and CPU, the same actors as user and npc.
	/// </summary>
	public enum eActor
	{
		none,
		user,
		npc,
		User	= user,
		CPU		= npc,
	}
}
