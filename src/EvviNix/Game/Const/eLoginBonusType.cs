namespace EvviNix.Game.Const
{
	/// <summary>ログインボーナス種別 (the "type" parameter of GetLoginBonus; 0 = none)</summary>
	public static class eLoginBonusType
	{
		public const uint NORMAL = 1;
		public const uint EVENT = 2;
	}
}
