namespace TimingGauge
{
	/// <summary>
	/// タイミングパターンの種類: a normal pattern may lead to a fever entry pattern, which leads to
	/// fever time.
	/// </summary>
	public enum eTimingPatternType
	{
		None,
		Normal,
		FeverEntry,
		FeverTime,
	}
}
