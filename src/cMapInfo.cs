/*
 * Holds the data for one course. DownloadResource must run first: it loads the course by id,
 * parses its attribute JSON and builds the weather list. The getters read that state, returning 0
 * or Day while no course is loaded.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// コ`ス表示用ク`プク`
/// </summary>
[System.Serializable]
public class cMapInfo
{
	/// <summary>
	/// コ`スデ`タ
	/// </summary>
	private cCourseData mCourseData;

	/// <summary>
	/// 天候リスト
	/// </summary>
	public List<cWeatherData> WeatherList;

	/// <summary>
	/// コ`スアトリビュ`ト配列
	/// </summary>
	[SerializeField]
	public cCourseAttributeData[] mCourseAttributeList { get; private set; }

	/// <summary>
	/// デストラクタ
	/// </summary>
	~cMapInfo()
	{
		mCourseData = null;
		mCourseAttributeList = null;
	}

	/// <summary>
	/// コ`スの初期化
	/// </summary>
	/// <param name="courseId">コ`ス番号</param>
	public bool DownloadResource(int courseId, List<int> weathers)
	{
		// On a missing course it returns false before the attribute and weather lists are set. A
		// null or empty weathers list means weather is drawn from the course's weather JSON.
		Debug.Log("cMapInfo courseId:" + courseId);
		mCourseData = cDataContainerUtl.LoadData<cCourseData>(courseId);
		if(mCourseData == null)
		{
			Debug.LogError("cCourseData CourseId:" + courseId + " is not found");
			return false;
		}
		
		//コ`スアトリビュ`ト
		mCourseAttributeList = LitJson.JsonMapper.ToObject<cCourseAttributeData[]>(mCourseData.Attribute);
		cWeather weather = new cWeather();
		if(weathers == null || weathers.Count <= 0)
		{
			weathers = weather.DrawLots(mCourseData.WeatherJson);
		}
		WeatherList = weather.GetWeatherList(weathers);
		return true;
	}

	public int GetMapId()
	{
		if(mCourseData == null) return 0;
		return mCourseData.BgId;
	}

	public int GetSituationId()
	{
		if(mCourseData == null) return 0;
		// The first weather with a positive SituationId decides the result; if there is none, the
		// result is 0.
		cWeatherData weatherData = WeatherList.Find(v=>v.SituationId > 0);
		if(weatherData == null)
		{
			return 0;
		}
		return weatherData.SituationId;
	}

	/// <summary>
	/// マップ名前v
	/// </summary>
	public string MapName
	{
		get
		{
			string num;
			if(mCourseData == null)
			{
				num = "0";
			}
			else
			{
				num = mCourseData.Name;
			}
			// Name must hold a decimal integer text id, since int.Parse throws otherwise. With no
			// course, id 0 is used.
			return cText.get(int.Parse(num));
		}
	}

	public cTimeZone.TimeZone GetTimeZone()
	{
		if(mCourseData == null) return cTimeZone.TimeZone.Day;
		int situationId = GetSituationId();
		return timezoneFromSituation(situationId);
	}

	/// <summary>
	/// ゴ`ル位置
	/// </summary>
	public float GetGoalLength()
	{
		if(mCourseData == null) return 0f;
		return mCourseData.Length * 1f;
	}

	public cTimeZone.TimeZone timezoneFromSituation(int situationId)
	{
		// Situation ids cycle through three enum values: 0 gives 1, 4 gives 2 and 5 gives 3.
		return (cTimeZone.TimeZone)((situationId % 3)+1);
	}

}
