/*
 * Fills the NGUI widgets of the pre-round screen: the doll's name, portrait, type and total rank,
 * five parameter rows colored against an opponent, and the course name, length, curve text, icon
 * and weather icons. The doll views look up widgets by path below a root object given at
 * construction. The subclasses change the panel name and the rank-label path, and the competition
 * view adds player name, ranking and record rank. The course view resolves absolute paths across
 * the whole scene.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using System.Linq;



/// <summary>
/// Reads the doll panel under a different background sprite and takes the total rank label from
/// Strength. It also fills player name, ranking and record-rank widgets.
/// </summary>
public class cCompeRoundBeforeDollInfoView : cRoundBeforeDollInfoViewBase
{
	public cCompeRoundBeforeDollInfoView(bool _bUser, GameObject rootObj) : base(_bUser, rootObj) {}


	// 担当するドールの親オブジェクト名を返す
	protected override string cDollRootObjectName{
		get{
			return "Sprite(cmn_bg17)";
		}
	}

	// 総合力ランクの検索名
	protected override string cDollTotalParamRankObjectName{
		get{
			return "Strength/cmn_font(Strength)";
		}
	}

	// プレイヤー名の検索名
	protected string cDollPlayerNameObjectName{
		get{
			return "Player/cmn_font(PlayerName)";
		}
	}

	// 記録ランクの検索名
	protected string cDollRecordRankObjectName{
		get{
			return "Rank/cmn_font(Rank)";
		}
	}
	protected string cDollRecordRankBgObjectName{
		get{
			return "Rank/cmn_font(Rank)/Sprite(RankBG)";
		}
	}

	// ランキングの検索名
	protected string cDollRankingObjectName{
		get{
			return "RankNum/cmn_font(RankNum)";
		}
	}

	/// <summary>
	/// Fills the shared doll fields through the base SetDollInfo first, then the competition-only
	/// widgets.
	/// </summary>
	public void SetDollInfo(cRaceDollInfo info, string name, int ranking, uint lv)
	{
		SetDollInfo(info);
		SetPlayerName(name);
		SetRanking(ranking);
		SetRecordRank(lv);
	}

	private void SetPlayerName(string name)
	{
		GameObject root = mRootObject;
		if(root != null){
			Transform anchor = root.transform.FindChild(cDollPlayerNameObjectName);
			cNguiUtl.SetLabel(anchor, name);
		}
	}

	private void SetRanking(int ranking)
	{
		GameObject root = mRootObject;
		if(root != null){
			Transform anchor = root.transform.FindChild(cDollRankingObjectName);
			// A ranking of zero or below shows "---" instead of a number, e.g. 0 -> "---", 3 ->
			// "3".
			cNguiUtl.SetLabel(anchor, ranking <= 0 ? "---" : ranking.ToString());
		}
	}

	private void SetRecordRank(uint lv)
	{
		GameObject root = mRootObject;
		if(root != null){
			Transform anchor = root.transform.FindChild(cDollRecordRankObjectName);
			// The rank icon and its background sprite are both chosen from the same lv value.
			cSpriteUtl.SetSprite(anchor,cRunLevelInfo.GetRankIconName(lv));

			anchor = root.transform.FindChild(cDollRecordRankBgObjectName);
			cSpriteUtl.SetSprite(anchor,cRunLevelInfo.GetRankBgIconName(lv));
		}
	}
}

/// <summary>
/// ラウンド開始前に表示するドール情報
/// </summary>
public class cRoundBeforeDollInfoView : cRoundBeforeDollInfoViewBase
{
	/// <summary>
	/// Both overrides return the same paths as the base defaults.
	/// </summary>
	public cRoundBeforeDollInfoView(bool _bUser, GameObject rootObj) : base(_bUser, rootObj) {}


	// 担当するドールの親オブジェクト名を返す
	protected override string cDollRootObjectName{
		get{
			return "Sprite(cmn_bg09)";
		}
	}

	// 総合力ランクの検索名
	protected override string cDollTotalParamRankObjectName{
		get{
			return "Rank/cmn_font(Rank)";
		}
	}
}

/// <summary>
/// ラウンド開始前に表示するドール情報
/// </summary>
public class cRoundBeforeDollInfoViewBase
{
	/// <summary>
	/// These paths are relative to the panel named by cDollRootObjectName.
	/// </summary>
	const string cDollNameObjectName = "Name/cmn_font(Name)";
	const string cDollTypeObjectName = "Type/Sprite/cmn_font(Name)";
	const string cDollParamObjectName = "cmn_font(before)";
	const string cDollParameterRatingObjectName = "cmn_font(plus)";
	
	/// <summary>
	/// Search root for every widget lookup. The setters that use transform.FindChild skip their
	/// work when it is null.
	/// </summary>
	protected GameObject mRootObject;

	bool bUser;
	cRaceDollInfo DollInfo;


	public cRoundBeforeDollInfoViewBase(bool _bUser, GameObject rootObj)
	{
		mRootObject = rootObj;
		bUser = _bUser;
	}


	// 担当するドールの親オブジェクト名を返す
	protected virtual string cDollRootObjectName{
		get{
			return "Sprite(cmn_bg09)";
		}
	}

	// 総合力ランクの検索名
	protected virtual string cDollTotalParamRankObjectName{
		get{
			return "Rank/cmn_font(Rank)";
		}
	}

	public void SetDollInfo(cRaceDollInfo info)
	{
		// The total and four of the stats from StatusInfo feed the type label below.
		cRaceDollStatusInfo StatusInfo = info.StatusInfo;
		DollInfo = info;
		SetName(info.Name);
		SetDollImage(info.mDollId);
		SetTotalParamRank(info.TotalParam);
		SetParamType(info.TotalParam
                   ,StatusInfo.Power
					,StatusInfo.Speed
					,StatusInfo.Technique
					,StatusInfo.Stamina);
	}

	private void SetName(string name)
	{
		// The lookup path joins the panel name and the label path, e.g.
		// "Sprite(cmn_bg09)/Name/cmn_font(Name)" in the normal view.
		GameObject anchor = cGameObjectUtl.FindInChildren(mRootObject, string.Format("{0}/{1}", cDollRootObjectName, cDollNameObjectName));
		cNguiUtl.SetLabel(anchor,name);
	}

	private void SetTotalParamRank(int param)
	{
		GameObject root = mRootObject;
		if(root != null){
			Transform anchor = root.transform.FindChild(cDollTotalParamRankObjectName);
			if(anchor != null){
				// The shown rank comes from cStatusInfo.GetTotalRank on the total, not on any
				// single stat.
				cNguiUtl.SetLabel(anchor.gameObject, cStatusInfo.GetTotalRank((uint)param).ToString());
			}
		}
	}

	private void SetParamType(int total, int power, int speed, int technique, int stamina)
	{
		// Index 0 is the fallback label. Indexes 1 to 4 follow the order of the checks below:
		// power, speed, technique, stamina.
		string[] paramTypes = {cText.get(555), cText.get(551), cText.get(552), cText.get(553), cText.get(554)};
		int paramType = 0;

		// The values are converted to float so the ratios are fractional; with integer division,
		// any stat below the total would give 0.
		float ftotal = total;		
		
		float fpower = power;
		float fspeed = speed;
		float ftechnique = technique;
		float fstamina = stamina;

		// The first stat that reaches 30% of the total wins, checked in the listed order. For
		// example, total 1000 with power 250 and speed 320 gives type 2, and if no stat reaches
		// 30% the type stays 0. With a total of 0, a positive stat divides to infinity and
		// matches, while a zero stat gives NaN and does not.
		if(fpower / ftotal >= 0.3f) paramType = 1;
		else if(fspeed / ftotal >= 0.3f) paramType = 2;
		else if(ftechnique / ftotal >= 0.3f) paramType = 3;
		else if(fstamina / ftotal >= 0.3f) paramType = 4;

		GameObject anchor = cGameObjectUtl.FindInChildren(mRootObject, string.Format("{0}/{1}", cDollRootObjectName, cDollTypeObjectName));
		cNguiUtl.SetLabel(anchor, paramTypes[paramType]);
	}

	/// <summary>
	/// Refreshes the total rank, then fills rows 1 to 5 (power, speed, technique, stamina, mental).
	/// Each row's color compares the stat with oppInfo's value for the same stat.
	/// </summary>
	public void SetParameter(cRaceDollInfo info, cRaceDollInfo oppInfo)
	{
		SetTotalParamRank(info.TotalParam);
		// パワー
		SetParameter(1, 
		             info.StatusInfo.Power, 
		             GetSituation(info.StatusInfo.Power, oppInfo.StatusInfo.Power));
		// スピード
		SetParameter(2, 
		             info.StatusInfo.Speed, 
		             GetSituation(info.StatusInfo.Speed, oppInfo.StatusInfo.Speed));
		// テクニック
		SetParameter(3, 
		             info.StatusInfo.Technique, 
		             GetSituation(info.StatusInfo.Technique, oppInfo.StatusInfo.Technique));
		// スタミナ
		SetParameter(4, 
		             info.StatusInfo.Stamina, 
		             GetSituation(info.StatusInfo.Stamina, oppInfo.StatusInfo.Stamina));
		// メンタル
		SetParameter(5, 
		             info.StatusInfo.Mental, 
		             GetSituation(info.StatusInfo.Mental, oppInfo.StatusInfo.Mental));
	}

	private void SetParameter(int type, int param, int situation)
	{
		// Each row object name uses a two-digit index, e.g. type 3 -> "status/GameObject03".
		string parameterName = string.Format("status/GameObject{0:00}", type);

		GameObject anchor = cGameObjectUtl.FindInChildren(mRootObject, string.Format("{0}/{1}/{2}", cDollRootObjectName, parameterName, cDollParamObjectName));
		cNguiUtl.SetLabel(anchor, param.ToString());

		// 色の変更
		SetParameterColor(type, situation);

		GameObject anchor2 = cGameObjectUtl.FindInChildren(mRootObject, string.Format("{0}/{1}/{2}", cDollRootObjectName, parameterName, cDollParameterRatingObjectName));
		// The rating label shows cStatusInfo.GetRank of the raw stat value.
		cNguiUtl.SetLabel(anchor2, cStatusInfo.GetRank((uint)param).ToString());
	}

	private void SetParameterColor(int type, int situation)
	{
		string parameterName = string.Format("status/GameObject{0:00}", type);

		GameObject anchor = cGameObjectUtl.FindInChildren(mRootObject, string.Format("{0}/{1}/{2}", cDollRootObjectName, parameterName, cDollParamObjectName));
		if(anchor != null){
			UILabel label = anchor.GetComponent<UILabel>();
			if(label != null)
			{
				// 情勢を受けた色の仕様
				if(situation >= 0 && situation <= 2)
				{
					label.color = cParameterColorContainerUtl.GetColor(situation - 1);
				}
			}
		}
	}

	private int GetSituation(int param, int oppParam)
	{
		// Returns 2 when ahead of the opponent, 1 when equal and 0 when behind.
		if(param > oppParam) return 2;
		if(param == oppParam) return 1;
		return 0;
	}

	private void SetDollImage(string dollId)
	{
		GameObject anchor = cGameObjectUtl.FindInChildren(mRootObject, string.Format("{0}", cDollRootObjectName));
		if(anchor != null)
		{
			// texture
			string texObjectName = "Texture(chr_00001_03)";
			// The portrait is found by this fixed name inside the doll panel. A missing object or
			// component skips the texture assignment.
			GameObject texObj = cGameObjectUtl.FindInChildren(anchor, texObjectName);
			if(texObj != null)
			{
				UITexture tex = texObj.GetComponent<UITexture>();
				if(tex != null)
				{
					tex.mainTexture = cDollImageUtl.LoadTexture(dollId, eIconSize.IconTall3);
				}
			}
		}
	}
	
	public void AddParameter(int type, int plus)
	{
		switch(type){
			case 1://パワー
				break;
			case 2://スピード
				break;
			case 3://テクニック
				break;
			case 4://スタミナ
				break;
			case 5://精神
				break;
		}
	}

}

/// <summary>
/// ゲーム開始前に表示するコース情報
/// </summary>
public class cRoundBeforeCourseInfoView
{
	/// <summary>
	/// These paths are absolute and resolved with GameObject.Find across the scene, so this view
	/// does not use a root object.
	/// </summary>
	const string cCourseRootObjectName = "Anchor(center)/CourseInfo/right_slide/Sprite (cmn_bg07)02";
	const string cCourseNameObjectName = "01_Name/cmn_font(CourseName)";
	const string cCourseLengthObjectName = "02_Mile/cmn_font(Mile)";
	const string cCurveDescriptionObjectName = "03_Curve/cmn_font(Curve)";
	const string cCourseIconObjectName = "Icon/Sprite(icon_Course001_01)";
	const string cCourseWeatherObjectName = "04_Property/UIGrid";

	cCourseInfo CourseInfo;

	/// <summary>
	/// info must not be null, since its fields are read directly to fill each widget.
	/// </summary>
	public void SetCourseInfo(cCourseInfo info)
	{
		CourseInfo = info;
		SetCourseName(CourseInfo.Name);
		SetCourseLength(CourseInfo.Length);
		SetCurveDescription(CourseInfo.CurveText);
		SetCourseIcon(CourseInfo.CourseIconName, CourseInfo.LoadIconImage());
		SetWeatherIcon(CourseInfo.WeatherJson);
	}

	private void SetCourseName(string name)
	{
		GameObject anchor = GameObject.Find(string.Format("{0}/{1}", cCourseRootObjectName, cCourseNameObjectName));
		cNguiUtl.SetLabel(anchor,name);
	}

	private void SetCourseLength(float length)
	{
		GameObject anchor = GameObject.Find(string.Format("{0}/{1}", cCourseRootObjectName, cCourseLengthObjectName));
		// The length is truncated to an int and formatted with thousands separators, e.g. 1234.7
		// -> "1,234m".
		cNguiUtl.SetLabel(anchor, string.Format("{0:#,0}m", (int)length));
	}

	private void SetCurveDescription(string description)
	{
		GameObject anchor = GameObject.Find(string.Format("{0}/{1}", cCourseRootObjectName, cCurveDescriptionObjectName));
		cNguiUtl.SetLabel(anchor, description);
	}

	private void SetCourseIcon(string spriteName, Texture2D tex)
	{
		GameObject anchor = GameObject.Find(string.Format("{0}/{1}", cCourseRootObjectName, cCourseIconObjectName));
		if(anchor == null){
			return;
		}

		UITexture uiTex = anchor.GetComponent<UITexture>();
		if(uiTex == null){
			return;
		}

		uiTex.mainTexture = tex;
	}

	private void SetWeatherIcon(string situationIdJson)
	{
		cWeather weatherSetting = new cWeather();
		List<cWeatherData> weatherDataList = weatherSetting.GetAllWeatherList(situationIdJson);


		// Weather entries parsed from the JSON are reduced to distinct icon numbers, so entries
		// that share an icon produce a single icon.
		List<int> iconNoList = weatherDataList.Select(v => v.Icon).Distinct().ToList();

		GameObject anchor = GameObject.Find(string.Format("{0}/{1}", cCourseRootObjectName, cCourseWeatherObjectName));
		if(anchor == null){
			return;
		}

		UIGrid uiGrid = anchor.GetComponent<UIGrid>();
		if(uiGrid == null){
			return;
		}

		// アイコンの非表示
		TransformUtl.SetActiveChildren(anchor.transform, false);

		// The first child, now inactive, is cloned for each icon, so the grid needs at least one
		// child.
		GameObject template = anchor.transform.GetChild(0).gameObject;

		foreach(int cno in iconNoList)
		{
			GameObject obj = UnityEngine.Object.Instantiate(template) as GameObject;

			TransformUtl.Reset(obj.transform, uiGrid.transform);
			obj.SetActive(true);
			// Each clone is parented under the grid, activated and given a sprite name with a
			// two-digit icon number, e.g. 5 -> "cmn_ico_property05".
			cSpriteUtl.SetSprite(obj.transform, string.Format("cmn_ico_property{0:00}", cno));
		}

		// Lays out the new children after all of them have been added.
		uiGrid.Reposition();
	}
}
