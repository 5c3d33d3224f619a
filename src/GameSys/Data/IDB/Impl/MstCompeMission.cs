/*
 * Holds one competition mission row, turns its raw text columns into lookups, and answers whether
 * the mission is running and open now. acquireLevelPoint, dropLevelPoint, courceCondition and
 * levelCondition arrive as bracketed comma lists. The three Deserialize…Container methods parse
 * them into acquireLevelPointList, dropLevelPointList and conditionList, then null the source
 * text, so a repeat call leaves its list empty. GetAcquireLevelPoint and GetDropLevelPoint read
 * the lists by 1-based level. IsOpen runs IsStart's date and time check before it tests
 * conditionList.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace GameSys.Data.IDB.Impl
{
	[Serializable()]
	public partial class MstCompeMission : MstMission
    { 
		public int rivalType;
		public int npcGroupId;
		public int npcRatio;
		public int rankingControl;
		/// <summary>
		/// Condition keys, paired by position with the values in levelCondition;
		/// DeserializeConditionContainer nulls both once it has parsed them.
		/// </summary>
		public string courceCondition;
		public string levelCondition;
		public int judgeCondition;
		public int acquirePoint;
		public int baseDrop;
		public int dropLotGroupid;
		public int baseTimeFrom;
		public int baseTimeTo;
		public int timeClearGroupId;
		public int acquireLevelType;
		public string acquireLevelPoint;
		public int dropLevelType;
		public string dropLevelPoint;
		public int courceId;
        /// <summary>
        /// A null begin or end date leaves that side of the IsStart window open.
        /// </summary>
        public nLibAccess.DateTime scheduledBeginDate;
		public nLibAccess.DateTime scheduledEndDate;
		/// <summary>
		/// Optional extra bounds, parsed again on each IsStart call; null, empty or the text "null"
		/// means no bound.
		/// </summary>
		public string scheduledBeginTime;
		public string scheduledEndTime;
        public List<int> acquireLevelPointList;
        public List<int> dropLevelPointList;
        public Dictionary<string, uint> conditionList;

        public static readonly int defaultMissionNo = 1;
        /// <summary>
        /// When missionNo equals this value, IsStart extends the end date by addDays.
        /// </summary>
        public static readonly int endMissionNo;

        public MstCompeMission() { }

        public void DeserializeAcquireLevelPointContainer()
        {
            //レベル補正なし用
            const int k_COMPE_LEVEL_NUM_MAX = 9;
            // The list is replaced before the null checks, so missing text or a repeat call yields
            // an empty list rather than a stale one.
            acquireLevelPointList = new List<int>();
            if (acquireLevelPoint == null)
            {
                return;
            }
            //null文字列対策用
            if (acquireLevelPoint == "null")
            {
                return;
            }

            acquireLevelPoint = acquireLevelPoint.Replace("{", string.Empty);
            acquireLevelPoint = acquireLevelPoint.Replace("}", string.Empty);
            acquireLevelPoint = acquireLevelPoint.Replace("[", string.Empty);
            acquireLevelPoint = acquireLevelPoint.Replace("]", string.Empty);

            var x = acquireLevelPoint.Split(',');
            var num = x.Length;
            var val = "0";

            // Unless a parse fails, the list ends with exactly nine entries: missing levels repeat
            // the last given value and extra elements are dropped, so "[10,20,30]" gives 10,20,30
            // and then 30 six more times.
            for (int i = 0; i < k_COMPE_LEVEL_NUM_MAX; ++i)
            {
                val = i < num ? x[i] : val;
                // int.Parse throws on an empty or non-numeric element; "[]" strips to one empty
                // element. The exception reaches the caller, and the stripped text is not nulled.
                acquireLevelPointList.Add(int.Parse(val));
            }

            acquireLevelPoint = null;
        }

        public void DeserializeDropLevelPointContainer()
        {
            //レベル補正なし用
            dropLevelPointList = new List<int>();
            if (dropLevelPoint == null)
            {
                return;
            }
            //null文字列対策用
            if (dropLevelPoint == "null")
            {
                return;
            }

            dropLevelPoint = dropLevelPoint.Replace("{", string.Empty);
            dropLevelPoint = dropLevelPoint.Replace("}", string.Empty);
            dropLevelPoint = dropLevelPoint.Replace("[", string.Empty);
            dropLevelPoint = dropLevelPoint.Replace("]", string.Empty);

            var x = dropLevelPoint.Split(',');
            var num = x.Length;
            var val = "0";
            // Unlike the acquire list, this one gets exactly one entry per element, neither padded
            // nor capped: "[5,6]" gives 5,6, and GetDropLevelPoint(3) then returns 0.
            for (int i = 0; i < x.Length; ++i)
            {
                val = i < num ? x[i] : val;
                dropLevelPointList.Add(int.Parse(val));
            }

            dropLevelPoint = null;
        }

        public void DeserializeConditionContainer()
        {
            // Both texts are required; if either is null or "null", the dictionary stays empty and
            // neither text is cleared.
            conditionList = new Dictionary<string, uint>();
            if (courceCondition == null)
            {
                return;
            }
            if (courceCondition == "null")
            {
                return;
            }
            if (levelCondition == null)
            {
                return;
            }
            if (levelCondition == "null")
            {
                return;
            }

            courceCondition = courceCondition.Replace("{", string.Empty);
            courceCondition = courceCondition.Replace("}", string.Empty);
            courceCondition = courceCondition.Replace("[", string.Empty);
            courceCondition = courceCondition.Replace("]", string.Empty);
            levelCondition = levelCondition.Replace("{", string.Empty);
            levelCondition = levelCondition.Replace("}", string.Empty);
            levelCondition = levelCondition.Replace("[", string.Empty);
            levelCondition = levelCondition.Replace("]", string.Empty);

            var keyList = courceCondition.Split(',');
            var valList = levelCondition.Split(',');
            //keyList と valList のどちらか小さい方に
            int loopMax = keyList.Length < valList.Length ? keyList.Length : valList.Length;
            // Pairs stop at the shorter list: keys "1,2,3" with values "5,6" give {"1":5,"2":6}.
            for (int i = 0; i < loopMax; ++i)
            {
                // Keys are the untrimmed text pieces, so " 2" and "2" differ; a repeated key keeps
                // its first value.
                if (!conditionList.ContainsKey(keyList[i]))
                {
                    conditionList.Add(keyList[i], uint.Parse(valList[i]));
                }
            }

            courceCondition = null;
            levelCondition = null;
        }

        public int GetAcquireLevelPoint(int lv)
        {
            if (acquireLevelPointList == null)
                return 0;

            // Levels are 1-based: with nine entries, lv 9 reads index 8, while lv 10 or lv 0
            // returns 0.
            if (acquireLevelPointList.Count < lv)
                return 0;

            //0以下はとりあえず0で
            if (lv <= 0)
                return 0;
            //レベルは1起算なので
            return acquireLevelPointList[lv - 1];
        }

        public int GetDropLevelPoint(int lv)
        {
            if (dropLevelPointList == null)
                return 0;

            if (dropLevelPointList.Count < lv)
                return 0;

            //0以下はとりあえず0で
            if (lv <= 0)
                return 0;
            //レベルは1起算なので
            return dropLevelPointList[lv - 1];
        }
        
        /// <summary>
        /// Reads scheduledBeginTime and scheduledEndTime as UTC date texts, as nLibAccess.DateTime
        /// reads dates; an unset time, null or the text "null", gives DateTime.MinValue.
        /// </summary>
        public void DeserializeTimeContainer(out System.DateTime timeFrom, out System.DateTime timeTo)
        {
            timeFrom = DeserializeTime(scheduledBeginTime);
            timeTo = DeserializeTime(scheduledEndTime);
        }

        private static System.DateTime DeserializeTime(string time)
        {
            //null文字列対策用
            if (string.IsNullOrEmpty(time) || time == "null")
            {
                // An empty string lands here too, so a blank time means no bound instead of a
                // parse attempt.
                return System.DateTime.MinValue;
            }
            var date = new nLibAccess.DateTime();
            date.date = time;
            return date.Parse();
        }

        /// <summary>
        /// 現在日時に対して、開催中か
        /// </summary>
        /// <param name="addDays">amazonの期間延長用</param>
        /// <returns></returns>
        public bool IsStart(double addDays = 0)
        {
            var nt = nLibAccess.DateTime.AdjustUtcNow;

            if (scheduledBeginDate != null)
            {
                // The begin bound is inclusive: at exactly the begin instant this test is false
                // and the check passes.
                if (nt < scheduledBeginDate.Parse()) return false;
            }

            // A null end date means no upper bound; edate is then not read by the check below.
            var edate = scheduledEndDate == null ? System.DateTime.MinValue : scheduledEndDate.Parse();
            // Only the date end moves: with addDays 1.5, an end at midnight closes at noon a day
            // and a half later; scheduledEndTime is not extended.
            if (missionNo == endMissionNo)
            {
                edate = edate.AddDays(addDays);
            }

            if (scheduledEndDate != null)
            {
                // The end bound is exclusive, so the mission is closed from the end instant on.
                if (nt >= edate) return false;
            }

            var timeFrom = System.DateTime.MinValue;
            var timeTo = System.DateTime.MinValue;
            // Date and time bounds must both pass, so the open window is their overlap.
            DeserializeTimeContainer(out timeFrom, out timeTo);

            if (timeFrom != System.DateTime.MinValue)
            {
                if (nt < timeFrom) return false;
            }
            if (timeTo != System.DateTime.MinValue)
            {
                if (nt >= timeTo) return false;
            }

            return true;
        }

        public bool IsOpen(double addDays = 0)
        {
            if (!IsStart(addDays)) return false;

            // A null or empty conditionList skips this block, so a mission without conditions is
            // open whenever IsStart is true.
            if (conditionList != null && conditionList.Count > 0)
            {
                var bHit = false;
                // judgeCondition 0 means every condition must pass; any other value means one
                // passing condition is enough.
                var bAnd = judgeCondition == 0;
                foreach (var v in conditionList)
                {
                    bHit = cGetRunLvRequest.CheckMissionLevel(v.Key, v.Value);
                    // The loop stops at the first result that settles the outcome, so bHit holds
                    // that result, or the last one if none settled it.
                    if (bAnd && !bHit) break;
                    if (!bAnd && bHit) break;
                }
                if (!bHit) return false;
            }

            return true;
        }

    }
}
