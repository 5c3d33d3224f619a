/*
 * Builds a mission's round panels by probing master entries keyed "missionId.roundNo" from round 1
 * upward until one is missing. Each entry is combined with the user's drop flags, the round and
 * course data and a computed NPC combat power. cRoundFactory picks the subclass by mission kind,
 * and the subclasses only change which master and user tables are read. GetRoundList must run
 * before the cost, count and completion methods, because they read the list it caches.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

using EvviNix.Game.Const;

using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;

/// <summary>
/// ラウンドファクトリ
/// </summary>
public class cRoundFactory
{
	/// <summary>
	/// 引数に応じたラウンドリストクラスを返します.
	/// </summary>
	/// <param name="type">ミッションの種類.</param>
	public static cRoundList Create(eMissionKind type)
	{
		cRoundList roundList = null;
		switch(type){
		case eMissionKind.Normal:
			roundList = new cRoundList();
			break;
		case eMissionKind.SpEvent:
			roundList = new cSpRoundList();
			break;
		case eMissionKind.Compe:
			roundList = new cCompeRoundList();
			break;
		// Unknown kinds fall back to the normal round list, the same as Normal.
		default:
			roundList = new cRoundList();
			break;
		}
		return roundList;
	}
}


/// <summary>
/// ラウンドリスト処理
/// </summary>
public class cRoundList
{
	/// <summary>
	/// Cached result of the last GetRoundList call. It is null until then, and the summary methods
	/// return 0 or false while it is null.
	/// </summary>
	private List<cRoundPanelInfo> mRoundList;

	public cRoundList()
	{
	}

	public List<cRoundPanelInfo> GetRoundList(string missionId)
	{
		mRoundList = new List<cRoundPanelInfo>();
		int roundNo = 1;
		// Rounds are numbered contiguously from 1. The first round whose master, round or course
		// data is missing ends the list, so rounds after a gap are never reached.
		while(true){
			cRoundPanelInfo info = GetRoundInfo(missionId, roundNo);
			if(info == null){ break; }
			mRoundList.Add(info);
			++roundNo;
		}

		return mRoundList;
    }

	public cRoundPanelInfo GetRoundInfo(string missionId, int roundNo)
	{
		MstRoundList mstRoundList = GetMstRoundList();
		UserRoundList userRoundInfo = GetUserRoundList();
		// The key joins mission id and round number with a dot, e.g. mission "A" round 3 -> "A.3".
		string roundKey = missionId + "." + roundNo;
		MstRound mstRound = mstRoundList[roundKey];
		if(mstRound == null){ return null; }
		UserRound userRound = userRoundInfo[roundKey];

		int cost = (int)mstRound.cost;
		// When there is no user record yet, no slot counts as dropped.
		uint dropFlg = (userRound == null) ? 0 : userRound.dropFlag;
		cMisteryBoxList boxList = MakeMisteryBoxList(mstRound, dropFlg);
		List<cMisteryBoxInfo> misteryBoxList = boxList.GetBoxList();

		cRoundData roundData = cDataContainerUtl.LoadData<cRoundData>(missionId, roundNo);
		if(roundData == null){
			Debug.LogError("cRoundData[key:{0}] is not found!", missionId+"_"+roundNo);
			return null;
		}

		cCourseData courseData = cDataContainerUtl.LoadData<cCourseData>(roundData.CourseId);
		if(courseData == null){
			Debug.LogError("cCourseData[key:{0}] is not found!", roundData.CourseId);
			return null;
		}
		string courseName = (courseData == null) ? string.Empty : courseData.Name;
		float courseLength = (courseData == null) ? 0.0f : courseData.Length;
		cRoundPanelInfo roundInfo = new cRoundPanelInfo(roundNo, cost, courseName, misteryBoxList.ToArray());
		roundInfo.CourseLength = courseLength;
		roundInfo.Difficulty = roundData.Difficulty;
		roundInfo.CourseData = courseData;

		roundInfo.NPCCombatPower = CalcNPCCombatPower(roundData);

		return roundInfo;
	}

	/// <summary>
	/// ラウンド情報のマスタ取得
	/// </summary>
	protected virtual MstRoundList GetMstRoundList()
	{
		return SingletonBehaviour<IDBManager>.Instance[eIDBD.m_round] as MstRoundList;
    }

	/// <summary>
	/// ラウンドステータス情報のユーザデータ取得
	/// </summary>
	protected virtual UserRoundList GetUserRoundList()
	{
		return SingletonBehaviour<IDBManager>.Instance[eIDBD.round_stats] as UserRoundList;
    }

	public int GetTotalCost()
	{
		if(mRoundList == null){ return 0; }
		int totalCost = 0;
		foreach(cRoundPanelInfo roundInfo in mRoundList){
			totalCost += roundInfo.Cost;
		}
		return totalCost;
	}

	public int GetARoundCost()
	{
		if(mRoundList == null){ return 0; }
		if(mRoundList.Count <= 0){ return 0; }
		// The first round's cost stands in as the cost of one round.
		return mRoundList[0].Cost;
    }

	public int GetRoundNum()
	{
		return (mRoundList == null) ? 0 : mRoundList.Count;
	}

	public bool IsCompleteRoundListDrop()
	{
		if(mRoundList == null){ return false; }
		if(mRoundList.Count <= 0){ return false; }

		foreach(cRoundPanelInfo round in mRoundList){
			if(round.BoxList == null){ return false; }
			// The list is complete only when every round has a box list and every box is flagged
			// as obtained. An empty list is not complete.
			if(System.Array.Exists<cMisteryBoxInfo>(round.BoxList, box => { return !box.GetFlg; })){ return false; }
        }
		return true;
    }

	private cMisteryBoxList MakeMisteryBoxList(MstRound mstRound, uint dropFlg)
	{
		if(mstRound == null){ return null; }
		// Slots 1 to 5 each yield a box only when defined. Skipped slots leave gaps, and the
		// remaining boxes keep their own slot numbers.
		cMisteryBoxList boxList = new cMisteryBoxList();
		// ドロップ1
		cMisteryBoxInfo drop1 = MakeMisteryBoxInfo(1, mstRound.drop_1Rare, mstRound.drop_1Type, dropFlg);
		if(drop1 != null){ boxList.Add(drop1); }
		// ドロップ2
		cMisteryBoxInfo drop2 = MakeMisteryBoxInfo(2, mstRound.drop_2Rare, mstRound.drop_2Type, dropFlg);
		if(drop2 != null){ boxList.Add(drop2); }
		// ドロップ3
		cMisteryBoxInfo drop3 = MakeMisteryBoxInfo(3, mstRound.drop_3Rare, mstRound.drop_3Type, dropFlg);
		if(drop3 != null){ boxList.Add(drop3); }
		// ドロップ4
		cMisteryBoxInfo drop4 = MakeMisteryBoxInfo(4, mstRound.drop_4Rare, mstRound.drop_4Type, dropFlg);
		if(drop4 != null){ boxList.Add(drop4); }
		// ドロップ5
		cMisteryBoxInfo drop5 = MakeMisteryBoxInfo(5, mstRound.drop_5Rare, mstRound.drop_5Type, dropFlg);
		if(drop5 != null){ boxList.Add(drop5); }

		return boxList;
	}

	private cMisteryBoxInfo MakeMisteryBoxInfo(int slotNo, eRoundDropRank rank, eItemType itemType, uint dropFlg)
	{
		// Slots with no item type, an invalid item type or the x rank produce no box.
		if(itemType.Equals(eItemType.non) == true || itemType.Equals(eItemType.invalid) == true){
			return null;
		}
		if(rank.Equals(eRoundDropRank.x) == true){
			return null;
		}

		// Bit slotNo-1 of dropFlg marks the slot as dropped, e.g. dropFlg 5 (binary 101) marks
		// slots 1 and 3.
		bool dropFlag = (((long)dropFlg & (long)(1 << (slotNo-1))) > 0);
		cMisteryBoxInfo box = new cMisteryBoxInfo(slotNo, rank.ToString(), dropFlag, null);
		return box;
	}

	public eRoundDropRank GetDropItemRarity(string missionId, int roundNo, int slotNo)
	{
		MstRoundList mstRoundList = GetMstRoundList();
		// x is returned for a missing table, a missing round or a slot number outside 1 to 5.
		if(mstRoundList == null){ return eRoundDropRank.x; }

		MstRound mstRound = mstRoundList[missionId + "." + roundNo];
		if(mstRound == null){ return eRoundDropRank.x; }

		switch(slotNo){
		case 1: return mstRound.drop_1Rare;
		case 2: return mstRound.drop_2Rare;
		case 3: return mstRound.drop_3Rare;
		case 4: return mstRound.drop_4Rare;
		case 5: return mstRound.drop_5Rare;
		}
		return eRoundDropRank.x;
	}

	public uint CalcNPCCombatPower(cRoundData round)
	{
		EnemyDollData enemy = cDataContainerUtl.LoadData<EnemyDollData>(round.EnemyId);
		// Combat power comes from the enemy's character, the round's enemy level, its grown
		// status, the enemy's parts and the round's equip level.
		return (uint)(cDollUtl.GetEnemyCombatPower(enemy.CharacterId, (uint)round.EnemyLv, round.GetGrownStatus(), enemy.GetPartsInfoList().ToArray(), (uint)round.EquipLv));
	}

	public cRaceDollStatusInfo CalcNPCStatus(cRoundData round)
	{
		// ドール状態実数計算
		EnemyDollData enemy = cDataContainerUtl.LoadData<EnemyDollData>(round.EnemyId);

		// パーツ用意
		List<string> userPartsList = enemy.GetPartsIds();
		cMenuDollEquipInfo playerPartsInfo = new cMenuDollEquipInfo(userPartsList.ToArray());
		cMenuDollParameterInfo enemyDollParam = new cMenuDollParameterInfo(2000000000, enemy.CharacterId, string.Empty, null, null, playerPartsInfo, playerPartsInfo, null, null);

		// ドール状態実数計算
		enemyDollParam.CalcEnemyParams(enemy.CharacterId, (uint)round.EnemyLv, null);

		// パーツ強化を敵ドールのステータスへ
		cPartsParam enemyParts = enemyDollParam.TotalParam;

		cRaceDollStatusInfo enemyInfo = new cRaceDollStatusInfo((int)enemyParts.power, (int)enemyParts.speed, (int)enemyParts.technique, (int)enemyParts.stamina, (int)enemyParts.mental, (int)enemyParts.heat, (int)enemyParts.gaugespeed);
		// The round's grown status is added on top of the parts-based totals.
		enemyInfo.AddStatus(round.GetGrownStatus());

		return enemyInfo;
	}
}
