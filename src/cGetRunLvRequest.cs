/*
 * Fetches run levels for a set of missions and caches them in the static sRunLevelInfoDict, which
 * CheckMissionLevel reads. AttachComponent removes duplicate mission ids. It marks each id as
 * Compe when it appears in the compe mission master and as Normal otherwise, then passes both
 * index-aligned lists to the module. A null or empty id list skips the request and reports success
 * with a null dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;

public class cGetRunLvRequest : cAPIModuleRequest<GetRunLv>, GetRunLv.IMessageHandler
{
	#region Static Public Properties
	public static Dictionary<string, cRunLevelInfo> sRunLevelInfoDict;
	#endregion

	#region Static Methods
	/// <summary>
	/// 指定されたMissionのRunLvを判定
	/// </summary>
	/// <param name="missionId">ミッションID</param>
	/// <param name="lv">判定するLV</param>
	/// <returns></returns>
	public static bool CheckMissionLevel( string missionId, uint lv ) {
		// データの利用可能な状態かを確認
		if( sRunLevelInfoDict == null ) {
			return false;
		}
		// 指定されたミッションにデータがあるか
		if( !sRunLevelInfoDict.ContainsKey( missionId ) ) {
			return false;
		}
		// Passes when the cached level is at least lv: a cached level of 3 passes for lv 3 and
		// fails for lv 4. A missing cache or an unknown mission returns false earlier.
		if( sRunLevelInfoDict[missionId].Level < lv ) {
			return false;
		}
		return true;
	}
	#endregion

	public cGetRunLvRequest() : base()
	{}
	
	public void AttachComponent( List<string> missionIdList )
	{
		if( missionIdList == null || missionIdList.Count <= 0 ) {
			// Calling the success handler directly sets the cache to null, so CheckMissionLevel
			// returns false for every mission until a later fetch.
			IGetRunLvSucceeded(null);
			return;
		}
		base.AttachComponent();
		if( mLoadModule != null ) {
			List<string> missionIdNoneDoppleList = new List<string>();
			for( int i=0;i<missionIdList.Count;++i ) {
				// Keeps first occurrences in their original order: [a, b, a] becomes [a, b].
				if( !missionIdNoneDoppleList.Contains(missionIdList[i]) ) {
					missionIdNoneDoppleList.Add( missionIdList[i] );
				}
			}
			// 各ミッションの種類取得
			List<EvviNix.Game.Const.eMissionKind> missionKindList = new List<EvviNix.Game.Const.eMissionKind>();
			string missionId = null;
			MstMission mstMission = null;
			for( int i=0;i<missionIdNoneDoppleList.Count;++i ) {
				missionId = missionIdNoneDoppleList[i];
				// Comp704_保護条件追加
				MstCompeMissionList mstCompeMissonList = SingletonBehaviour<IDBManager>.Instance[eIDBD.m_compe_mission] as MstCompeMissionList;
				// The kind depends only on presence in the compe master, and each kind is added at
				// the same index as its id.
				mstMission = mstCompeMissonList.Find( x=>x.missionId==missionId );
				if( mstMission != null ) {
					missionKindList.Add( EvviNix.Game.Const.eMissionKind.Compe );
				}
				else {
					missionKindList.Add( EvviNix.Game.Const.eMissionKind.Normal );
				}
			}
			mLoadModule.Req_MissionIdList = missionIdNoneDoppleList;
			mLoadModule.Req_MissionKindList = missionKindList;
		}
	}
	
	#region Responce　GetRunLv.IMessageHandler
	public void IGetRunLvSucceeded( Dictionary<string, cRunLevelInfo> infoDict )
	{
		Debug.Log("********************** GET RUNLV SUCCEEDED ************************");
		// The cache is replaced as a whole, not merged, so missions left out of this fetch lose
		// their entries.
		sRunLevelInfoDict = infoDict;
		Succeeded();
	}
    public void IHasNeedContinueCode(GetRunLv.eMode mode)
    {
        Debug.Log("********************** NEED CONTINUE ************************");
        Retry((int)mode);
    }
    #endregion

    protected override EvviNix.Game.Const.eApiInfo GetAPIInfo()
    {
        return EvviNix.Game.Const.eApiInfo.GetRunLv;
    }
}
