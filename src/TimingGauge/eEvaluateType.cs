namespace TimingGauge
{
	/// <summary>
	/// タイミング評価: in ascending order of quality, so a comparison such as >= Good means "Good or
	/// better" and None (no rating) is below every rating. Poor is given to a pointer that passes a
	/// target untapped, Bad to a tap outside every partition.
	/// </summary>
	public enum eEvaluateType
	{
		None,
		Poor,
		Bad,
		Good,
		Great,
		Excellent,
	}
}
