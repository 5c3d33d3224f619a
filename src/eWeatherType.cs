using UnityEngine;

//____________________________________________________________
/// <summary>
/// 天気種類
/// </summary>
public enum eWeatherType
{
	Fine		= 1,	///< 1 晴れ
	Rain		= 2,	///< 2 雨
	Snow		= 3,	///< 3 雪

	Desert		= 4,	///< 4 砂塵
	Wind		= 5,	///< 5 風
	Heat		= 6,	///< 6 酷暑

}
