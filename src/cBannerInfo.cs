/*
 * Holds a banner's atlas name, target scene and display window, and parses the start and end
 * strings of the window once in the constructor.
 */
using System;
using System.Globalization;
using UnityEngine;

using EvviNix.Game.Const;

/// <summary>
/// バナー情報
/// </summary>
public class cBannerInfo{
	private string	mBannerAtlasName;	//バナーの画像の名前
	private string	mSceneName;			//バナーを押されたときの飛び先
	private DateTime mStartDate;		//交代開始時刻
	private DateTime mEndDate;			//交代終了時刻
	
	public cBannerInfo( String atlasName, String sceneName, String start, String end )
	{
		this.mBannerAtlasName = atlasName;
		this.mSceneName = sceneName;	
		
		// ParseExact with the invariant culture accepts only the year/month/day
		// hours:minutes:seconds layout with 24-hour time; any other string throws FormatException
		// from the constructor, and the resulting DateTime has an unspecified time zone kind.
		this.mStartDate = DateTime.ParseExact( start, "yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
		this.mEndDate = DateTime.ParseExact( end, "yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
	}
	
	/// <summary>
	/// バナーのアトラス名を取得
	/// </summary>
	public string BannerAtlasName
	{
		get { return this.mBannerAtlasName; }
	}
	
	/// <summary>
	/// シーン名を取得
	/// </summary>
	public string SceneName
	{
		get { return this.mSceneName; }
	}
	
	/// <summary>
	/// 配信開始時刻を取得
	/// </summary>
	public DateTime StartDate
	{
		get { return this.mStartDate; }
	}
	
	/// <summary>
	/// 配信終了時刻を取得
	/// </summary>
	public DateTime EndDate
	{
		get { return this.mEndDate; }
	}
}
