//---------------------------------------------------------------
//! @file   cBarometerView.cs
//! @brief  バナー表示用データ
//---------------------------------------------------------------

using UnityEngine;


namespace Race
{
	/// <summary>
	/// Pairs a barometer with a played flag, so that cRaceBarometerUI plays each banner once while
	/// it stays selected.
	/// </summary>
	public class cBarometerView
	{
		public cBarometer	Barometer;					// バナーの抱合するバロメータ
		public bool			FinishedPlayAnimation;		// 再生済み（再生してると倍率選定でおかしくなるので）
	}	
}
