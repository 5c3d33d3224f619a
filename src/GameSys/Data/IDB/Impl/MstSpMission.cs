/*
 * Special-mission variants reuse the normal category, mission and round list classes unchanged and
 * only return their own data tags. They therefore inherit the same parsing: full replacement for
 * categories, and the per-category patch handling for rounds.
 */
using System;
using UnityEngine;
using LitJson;
using EvviNix.Game.Const;

using PeriodDecision;

namespace GameSys.Data.IDB.Impl
{
	/// <summary>
	/// SPミッションカテゴリーデータ。
	/// </summary>
	[Serializable]
	public class MstSpMissionCategoryList : MstMissionCategoryList
	{
		public override eIDBD getADBDataTag() {
			return eIDBD.m_sp_mission_category;
		}	
	}

	/// <summary>
	/// SPミッションデータ。
	/// </summary>
	[Serializable]
	public class MstSpMissionList : MstMissionList
	{
		public override eIDBD getADBDataTag() {
			return eIDBD.m_sp_mission;
		}	
	}
	
	/// <summary>
	/// SPラウンドデータ。
	/// </summary>
	[Serializable]
	public class MstSpRoundList : MstRoundList
	{
		public override eIDBD getADBDataTag() {
			return eIDBD.m_sp_round;
		}
	}

}
