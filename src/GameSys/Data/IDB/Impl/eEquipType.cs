namespace GameSys.Data.IDB.Impl
{
	/// <summary>
	/// 装備の種類: parts that carry parameter values, and parts that only change the look.
	/// </summary>
	public enum eEquipType
	{
		Parameter,
		Visual,
	}
}
