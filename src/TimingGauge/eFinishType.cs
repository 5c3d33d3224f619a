namespace TimingGauge
{
	/// <summary>
	/// タイミングの終了条件の種類 (cTimingController.IsFinished takes one and names none).
	/// </summary>
	public enum eFinishType
	{
	}
}
