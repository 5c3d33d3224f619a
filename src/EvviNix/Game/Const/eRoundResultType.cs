namespace EvviNix.Game.Const
{
    /// <summary>
    /// NONE is 0 and the default. W, L, R and X follow as 1 to 4.
    /// </summary>
    [System.Serializable]
	public enum eRoundResultType
	{
		/// <summary>指定なし(通常ラウンド)</summary>
		NONE,
		/// <summary>勝利</summary>
		W,
		/// <summary>敗北</summary>
		L,
		/// <summary>引分</summary>
		R,
		/// <summary>中止</summary>
		X
	}
}
