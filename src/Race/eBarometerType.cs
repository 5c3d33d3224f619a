namespace Race
{
	/// <summary>
	/// バロメータ種別: what a barometer of cBarometerList reports (the curve, the start dash, the
	/// three stamina thresholds and the last spurt).
	/// </summary>
	public enum eBarometerType
	{
		Curve,
		StartDash,
		RestVital1,
		RestVital2,
		RestVital3,
		LastSpurt,
	}
}
