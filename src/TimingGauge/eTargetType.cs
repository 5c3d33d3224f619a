namespace TimingGauge
{
	/// <summary>
	/// 目標のタイプ: also the index of its icon in cTimingTargetManager.IconNames.
	/// </summary>
	public enum eTargetType
	{
		Normal,
		Fever,
		Coin,
	}
}
