/*
 * Holds the state of a mission run across its rounds: mission and category ids, run levels, round
 * data, per-side doll info, bonuses, results and round records. RemoveRound resets the per-round
 * part, and RemoveMission resets the mission part and then calls RemoveRound. SaveRoundRecord and
 * CalcGoalTime combine the live doll from cPlayerManager with the goal length of the cached map
 * info.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using EvviNix.Game;

/// <summary>
/// Mission info cache.
/// </summary>
[Serializable]
public class cMissionInfoCache
{
	public EvviNix.Game.Const.eMissionKind MissionType{ get; set; }

	public cMissionCategoryInfo.eSectionType SectionType{ get; set; }
	public string CategoryId{ get; set; }
	public string MissionId{ get; set; }

	public int RoundNo{ get; set; }
	public int Point{ get; set; }
	public string EnemyUserId{ get; set; }
	public cMissionCategoryData mMissionCategoryData;
    public cMissionData mMissionData;
	[UnityEngine.SerializeField]
	private int mContinueCount;

	private cMapInfo mMapInfo;
	public cUserRunLevelInfo UserRunLevelInfo;
	public cUserRunLevelInfo NPCRunLevelInfo;
	public cRoundData mRoundData;
	public uint AlbumSlotNo;
	public int ItemCount;
	public int MedalCount;
	public cRaceDollInfo[] mDollInfo;

	[HideInInspector]
	public cRoundAchievement.Result mAchievement;

	[HideInInspector]
	public cRoundBonus mRoundBonus;

	public int RoundNum;

	// ミッション成績
	public int CategoryRank { get; set; }

	// 続けて挑戦
	public int ContinueCount
	{
		get { return mContinueCount; }
		set { mContinueCount = value; }
	}

	public cMissionInfoCache()
	{
		mMapInfo = new cMapInfo();
		// Two doll slots, indexed by side 0 and 1 through GetRaceDollInfo.
		mDollInfo = new cRaceDollInfo[2];
		RoundRecordList = new cRoundRecordList();
	}

	// 宝箱獲得率
	public float ItemRate
	{
		// Each item counts as 0.1; for example, 5 items give a rate of 0.5.
		get { return ItemCount * 0.1f; }
	}

	// メダル獲得率
	public float MedalRate
	{
		get { return MedalCount * 0.1f; }
	}

	public cRoundRecordList RoundRecordList { get; set; }

	public ResultRound.ResultRoundResult ResultInfo { get; set; }

	public cDollBuildUpInfo BeforeDollStatusInfo { get; set; }

    public int DollNextNeedExp { get; set; }

    /// <summary>
    /// ドールステータスパラメーター情報
    /// </summary>
    public cMenuDollParameterInfo DollParamInfo { get; set; }

	public cMisteryBoxCounter DropRarityCounter { get; set; }

	// 天候情報
	public List<int> WeatherIdList { get; set; }


	public void Clear()
	{
		mContinueCount = 0;
		mRoundBonus = null;
	}

	/// <summary>
	/// Uses course id 0 when no round data is set, and always returns true.
	/// </summary>
	public bool DownloadResource()
	{
		int courseId = 0;
		if (mRoundData != null)
		{
			courseId = mRoundData.CourseId;
		}

		mMapInfo.DownloadResource(courseId, WeatherIdList);

		return true;
	}

	public cMapInfo GetMapInfo()
	{
		return mMapInfo;
	}

	public cRaceDollInfo GetRaceDollInfo(int side)
	{
		if (mDollInfo == null)
		{
			return null;
		}

		if (side < 0 || side >= mDollInfo.Length)
		{
			return null;
		}

		return mDollInfo[side];
	}

	public void SaveRoundRecord(int side, float timer)
	{
		cRaceDoll doll = cPlayerManager.GetManager().GetPlayer(side);
		cRaceDollInfo info = GetRaceDollInfo(side);
		if (info == null)
		{
			return;
		}

		float mileage = doll.GetMileage();
		float goalLength = mMapInfo.GetGoalLength();

		// ゴール時に飛びがあったら補正
		float amari = 0f;
		if (mileage > goalLength)
		{
			amari = mileage - goalLength;
			mileage = goalLength;	// 距離はゴールマイルに補正
		}

		// The distance is clamped before this check, but once a goal time is stored for the side,
		// later calls change nothing.
		if (info.mTimer > 0)
		{
			return;
		}

		// 余分な距離分を基のスピードで割って時間から差し引く
		float timeOffset = amari / doll.GetSpeed();
		timer = timer - timeOffset;

		info.SaveGoalInfo(timer, mileage);
	}

	public float CalcGoalTime(int side, float currentRaceTime)
	{
		cRaceDoll doll = cPlayerManager.GetManager().GetPlayer(side);

		float currentMileage = doll.GetMileage();
		float restLength = mMapInfo.GetGoalLength() - currentMileage;
		if (restLength <= 0)
		{
			return currentRaceTime;
		}

		float maxSpeed = doll.CalcBaseMaxSpeed();	// 素の最高速度
		// Example: 300 left at a base maximum speed of 30 adds 10 seconds to the current race
		// time.
		float restTime = restLength / maxSpeed;

		Debug.Log("RestLength:" + restLength);
		Debug.Log("Speed:" + maxSpeed);
		Debug.Log("RestTime:" + restTime);

		return currentRaceTime + restTime;
	}

	// 現在のラウンドNo
	public int GetCurrentRoundNo()
	{
		if (mRoundData == null)
		{
			return 0;
		}
		return mRoundData.RoundNo;
	}

	// ラウンド数
	public int GetRoundNum()
	{
		return RoundNum;
	}

	// ファイナルラウンド
	public bool IsFinal()
	{
		// With no round data and RoundNum 0, this compares 0 >= 0 and reports the final round.
		return GetCurrentRoundNo() >= GetRoundNum();
	}

	public EnemyAIData ChooseAI()
	{
		if (mRoundData == null)
		{
			return null;
		}

		if (mRoundData.AIData == null)
		{
			return null;
		}

		int currentMax = 0;

		// Range with int arguments gives 0 to 99.
		int dice = UnityEngine.Random.Range(0, 100);

		foreach (var data in mRoundData.AIData)
        {
			// Rates are added up in list order. With rates 30 and 70, a dice of 0 to 30 picks the
			// first entry and 31 to 99 the second. If the rates add up to less than the dice, null
			// is returned.
			currentMax += data.Rate;
			if (currentMax >= dice)
			{
				return data;
			}
        }

		return null;
	}

    // アルバムを使っているか
	public bool CheckUseAlbum()
	{
		return AlbumSlotNo != 0;
	}

	/// <summary>
	/// ラウンド解放
	/// </summary>
	public void RemoveRound()
	{
		mRoundData = null;
		ContinueCount = 0;
		// After this, GetRaceDollInfo returns null for every side until mDollInfo is assigned
		// again.
		mDollInfo = null;
		mRoundBonus = null;
		ResultInfo = null;
		BeforeDollStatusInfo = null;
		DollNextNeedExp = 0;
		DollParamInfo = null;
	}

	/// <summary>
	/// ミッション情報を解放
	/// </summary>
	public void RemoveMission()
	{
		RoundNo = 0;
		RoundNum = 0;
		mMissionData = null;
		UserRunLevelInfo = null;
		NPCRunLevelInfo = null;
		AlbumSlotNo = 0;
		ItemCount = 0;
		MedalCount = 0;

		// The mission type, category id, mission id, category rank and category data are not reset
		// here.
		RemoveRound();

		RoundRecordList.Clear();

		DropRarityCounter = new cMisteryBoxCounter();
	}
}
