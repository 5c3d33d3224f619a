namespace EvviNix.Game.Const
{
	/// <summary>シーケンス終了コード: an entry whose code is ALL marks every sequence as handled.</summary>
	[System.Serializable]
	public enum eSequenceFinish
	{
		ALL = 0
	}
}
