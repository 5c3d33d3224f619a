namespace EvviNix.Game.Const
{
	/// <summary>適用対象の側</summary>
	[System.Serializable]
	public enum eSkillTargetSide
	{
		/// <summary>自己</summary>
		self = 1,
		/// <summary>対戦相手</summary>
		opponent,
		/// <summary>自分と相手</summary>
		both = 255
	}
}
