namespace EvviNix.Game.Const
{
	/// <summary>適用対象オブジェクト</summary>
	[System.Serializable]
	public enum eSkillTargetObject
	{
		/// <summary>ドール</summary>
		doll = 1,
		/// <summary>全体</summary>
		all = 255
	}
}
