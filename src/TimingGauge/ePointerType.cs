namespace TimingGauge
{
	/// <summary>
	/// ポインターの種類（0.ノーマル 1.スピード）: also the index of its icon in
	/// cTimingPointerManager.IconNames.
	/// </summary>
	public enum ePointerType
	{
		Normal,
		Speed,
	}
}
