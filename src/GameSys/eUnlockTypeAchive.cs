namespace GameSys.Data.IDB.Impl
{
	/// <summary>
	/// スキルブック解放フラグの種類, by the skill's achievement class (cSkillInfo.eType): the
	/// parameter bonus skills (Inherit) and the voice skills (Awake); the value is also the flag
	/// cluster.
	/// </summary>
	public enum eUnlockTypeAchive
	{
		BONUS	= 0,
		VOICE	= 1,
	}
}
