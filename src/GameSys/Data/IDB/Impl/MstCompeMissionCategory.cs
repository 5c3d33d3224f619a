/*
 * Holds one competition mission category row, extending the regular mission category. It adds a
 * daily race window, course-level conditions, doll attribute limits and period filters. The list
 * loader calls DeserializeScheduleData, DeserializeAtrributeData and DeserializeConditionContainer
 * on each row. Each one builds a derived structure from raw fields. IsOpen then combines IsStart
 * (begin and end dates plus the race window), the course-level conditions, the Hide attribute
 * check on the current doll, and IsPeriodInside.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace GameSys.Data.IDB.Impl {
	/// <summary>
	/// master.m_compe_mission_categoryデータ
	/// </summary>
	[Serializable]
	public class MstCompeMissionCategory : MstMissionCategory {
		/// <summary>
		/// 大会実施／集計時間間隔（分）
		/// </summary>
		public uint raceTerm;
		
		/// <summary>
		/// 大会実施／集計間隔単位
		/// </summary>
		public uint raceTermUnit;
		
		/// <summary>
		/// 大会実施／集計間隔時間（分）
		/// </summary>
		public uint raceTermTime;
		
		/// <summary>
		/// 大会参加条件コード
		/// </summary>
		public string raceCondition;
		
		/// <summary>
		/// コース条件
		/// </summary>
		public string courceCondition;
		
		/// <summary>
		/// レベル条件
		/// </summary>
		public string levelCondition;
		
		/// <summary>
		/// コースレベル判定条件
		/// </summary>
		/// <description>
		/// '0' : AND判定（すべて一致した場合のみTrue）
		/// '1' : OR判定（一つ以上一致した場合にTrue）
		/// </description>
		public uint judgeCondition;

		/// <summary>
		/// 大会グループID
		/// </summary>
		public uint groupId;

		/// <summary>
		/// 条件人形レアリティ制限
		/// </summary>
		public string attrDollRankLim;

		/// <summary>
		/// 条件人形表示制限
		/// </summary>
		public string attrViewParams;

		/// <summary>
		/// Maps a course code to its required level. DeserializeConditionContainer fills it, and it
		/// stays empty when either condition string is absent.
		/// </summary>
		public Dictionary<string, uint> conditionList;
		/// <summary>
		/// Created inline, so IsPeriodHaveCheck and IsPeriodInside have a list to use before
		/// deserialization.
		/// </summary>
		public PeriodDecision.cPeriodDecisionListList pdDataList = new PeriodDecision.cPeriodDecisionListList();
		public AttributeDecision.AttributeDecisionDataList attrDataList = new AttributeDecision.AttributeDecisionDataList();
		
		public MstCompeMissionCategory() { }

		/// <summary>
		/// scheduleDecs is a field of the base category.
		/// </summary>
		internal void DeserializeScheduleData() {
			pdDataList.DeserializeFiltersFromJson(this.scheduleDecs);
		}
		
		internal void DeserializeAtrributeData() {
			attrDataList.Deserialize(attrDollRankLim, attrViewParams);
		}

		/// <summary>
		/// addDays moves only the end date, so a positive value keeps a category counted as started
		/// for that many extra days.
		/// </summary>
		public bool IsStart(double addDays = 0.0) {
			DateTime now = nLibAccess.DateTime.AdjustUtcNow;
			// A category is started from its begin instant onward.
			if (scheduledBeginDate != null && now < scheduledBeginDate.Parse()) {
				return false;
			}
			
			// Parse runs only after the null check, so a category with no end date stays open.
			if (scheduledEndDate != null) {
				DateTime endDate = scheduledEndDate.Parse();
				endDate = endDate.AddDays(addDays);
				// The end instant itself already counts as closed.
				if (now >= endDate) {
					return false;
				}
			}
			
			//大会間隔チェック
			if (raceTerm != 0) {
				// raceTermUnit is the cycle length in minutes from midnight of the adjusted UTC
				// time, and raceTermTime is the open span at the start of each cycle. With unit 60
				// and time 15, at 10:10 620%60 gives 10, which is below 15, so the race is open.
				// At 10:20 the value is 20, so it is closed. A unit of 0 gives 0, which stays open
				// unless the span is 0.
				int beginMinute = (int)raceTermUnit;
				int raceSpan = (int)raceTermTime;
				DateTime now2 = nLibAccess.DateTime.AdjustUtcNow;
				int totalMinutes = now2.Hour * 60 + now2.Minute;
				
				int raceCheckMinute = (beginMinute == 0) ? 0 : totalMinutes % beginMinute;
				if (raceSpan <= raceCheckMinute) {
					return false;
				}
			}

			return true;
		}

		public bool IsOpen(double addDays = 0.0) {
			if (!this.IsStart(addDays)) { return false; }

			//Extend
			if (conditionList != null && conditionList.Count > 0) {
				bool ret = false;
				// A judgeCondition of 0 means AND, and any other value means OR. AND stops at the
				// first failing course and OR at the first passing one. Either way ret keeps the
				// last result, so under OR a failing A followed by a passing B opens the category.
				bool and = (judgeCondition == 0);
				foreach (var it in conditionList) {
					ret = cGetRunLvRequest.CheckMissionLevel(it.Key, it.Value);
					if (and && !ret) {
						break;
					} else if (!and && ret != false) {
						break;
					}
				}
				
				if (!ret) {
					return false;
				}
			}

			// Only the Hide view type takes part in the open check.
			if (!IsAttrDataOKHide(cCompeUtl.GetDoll())) {
				return false;
			}

			if (!IsPeriodInside()) {
				return false;
			}

			return true;
		}
		
		public bool IsPeriodHaveCheck() {
			return pdDataList.DataListCount > 0;
		}

		public bool IsPeriodInside() {
			// The calendar combines the current adjusted UTC time, the current game turn and the
			// main doll's turn info.
			cDollTurnInfo mainDollTurnInfo						= cDollUtl.GetMainDoll().ParamInfo.TurnInfo;
			cGameTurnInfo gameTurnInfo							= new cGameTurnInfo(cUserDataManager.GetManager().GetGameDateTimeInfoNowTurn());

			DateTime utcNow                 = nLibAccess.DateTime.AdjustUtcNow;
			
			return pdDataList.IsInside(
				new PeriodDecision.cCalendarList(utcNow, gameTurnInfo, mainDollTurnInfo)
			);
		}
		
		public bool IsAttrDataOK(cMenuDoll doll, AttributeDecision.AttrViewParams.eViewType viewType) {
			// With no attribute data, every doll passes.
			if (attrDataList == null) { return true; }
			return attrDataList.IsConditionOK(doll, viewType);
		}
		
		public bool IsAttrDataOKAll (cMenuDoll doll) {
			return IsAttrDataOK(doll, AttributeDecision.AttrViewParams.eViewType.All);
		}
		
		public bool IsAttrDataOKDisp(cMenuDoll doll) {
			return IsAttrDataOK(doll, AttributeDecision.AttrViewParams.eViewType.Disp);
		}
		
		public bool IsAttrDataOKHide(cMenuDoll doll) {
			return IsAttrDataOK(doll, AttributeDecision.AttrViewParams.eViewType.Hide);
		}
		
		
		public AttributeDecision.AttributeDecisionData.eErrorType CheckAttrData(cMenuDoll doll, AttributeDecision.AttrViewParams.eViewType viewType) {
			// With no attribute data, the result is eErrorType.None for every view type.
			if (attrDataList == null) { return AttributeDecision.AttributeDecisionData.eErrorType.None; }
			return attrDataList.GetErrorType(doll, viewType);
		}
		
		public AttributeDecision.AttributeDecisionData.eErrorType CheckAttrDataAll (cMenuDoll doll) {
			return CheckAttrData(doll, AttributeDecision.AttrViewParams.eViewType.All);
		}
		
		public AttributeDecision.AttributeDecisionData.eErrorType CheckAttrDataDisp(cMenuDoll doll) {
			return CheckAttrData(doll, AttributeDecision.AttrViewParams.eViewType.Disp);
		}
		
		public AttributeDecision.AttributeDecisionData.eErrorType CheckAttrDataHide(cMenuDoll doll) {
			return CheckAttrData(doll, AttributeDecision.AttrViewParams.eViewType.Hide);
		}
		
		
		/// <summary>
		/// Both strings lose their brackets and braces, are split on commas, and are paired by
		/// index. For example, "[c1,c2]" and "[3,5]" give {c1:3, c2:5}. Items beyond the shorter
		/// list are ignored, a repeated course code keeps its first level, and spaces are not
		/// trimmed. A non-numeric level makes uint.Parse throw, and the list loader's catch handles
		/// it.
		/// </summary>
		internal void DeserializeConditionContainer() {
			conditionList = new Dictionary<string, uint>();
			if (courceCondition == null) { return; }
			// The literal text "null" counts as absent, the same as a null reference.
			if (courceCondition == "null") { return; }
			if (levelCondition == null) { return; }
			if (levelCondition == "null") { return; }
			courceCondition = courceCondition.Replace("{", string.Empty);
			courceCondition = courceCondition.Replace("}", string.Empty);
			courceCondition = courceCondition.Replace("[", string.Empty);
			courceCondition = courceCondition.Replace("]", string.Empty);
			levelCondition  = levelCondition.Replace("{", string.Empty);
			levelCondition  = levelCondition.Replace("}", string.Empty);
			levelCondition  = levelCondition.Replace("[", string.Empty);
			levelCondition  = levelCondition.Replace("]", string.Empty);
			// ｺｰｽ条件を分割
			string[] splitCoceds = courceCondition.Split(',');
			string[] splitLevels = levelCondition.Split(',');
			int loopmax = ((splitCoceds.Length >= splitLevels.Length) ? splitLevels.Length : splitCoceds.Length);
			for (int i = 0; i < loopmax; ++i) {
				if (!conditionList.ContainsKey(splitCoceds[i])) {
					conditionList.Add(splitCoceds[i], uint.Parse(splitLevels[i]));
				}
			}
			// Both sources are nulled, so a second call returns early at the null check and leaves
			// conditionList empty.
			courceCondition = null;
			levelCondition = null;
		}
	}
}
