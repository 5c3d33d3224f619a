/*
 * Groups date filters by time base and decides whether a set of calendars passes all of them.
 * DeserializeFiltersFromJson builds the lists from one JSON object: DateTime from y, m, w, dow, d
 * and h; GameTime from gy, gm, gw, gdow and gd; DollTime from dy, dm, dw and dd. IsInside then
 * requires every filter of every registered type to accept that type's calendar after conversion
 * to local time. A type with no registered list or a null calendar passes.
 */
using GameSys.Data.IDB.Impl;
using LitJson;
using System.Collections.Generic;
using System;

namespace PeriodDecision
{
    public class cPeriodDecisionList
    {
        /// <summary>
        /// The filters in one type's list combine with AND.
        /// </summary>
        Dictionary<ePeriodDecisionType, List<IPeriodDecision>> PDDict = new Dictionary<ePeriodDecisionType, List<IPeriodDecision>>();

        public cPeriodDecisionList()
        {

        }
        public void Add(ePeriodDecisionType type, IPeriodDecision pd)
        {
            // The list is created on first use, so repeated Add calls for one type append to it.
            if (!PDDict.ContainsKey(type))
            {
                PDDict[type] = new List<IPeriodDecision>();
            }
            PDDict[type].Add(pd);

        }
        public Boolean ContainsKey(ePeriodDecisionType type)
        {
            return PDDict.ContainsKey(type);
        }
        public List<IPeriodDecision> this[ePeriodDecisionType type]
        {
            get
            {
                return PDDict[type];
            }
            set
            {
                PDDict[type] = value;
            }
        }

        /// <summary>
        /// JSONからフィルタをデシリアライズして格納します。
        /// </summary>
        /// <param name="filterJson">JSON文字列</param>
        public void DeserializeFiltersFromJson(string filterJson)
        {

            // A null string leaves the current filters unchanged.
            if (filterJson == null)
            {
                return;
            }

            var data = JsonMapper.ToObject<DecodePeriodDecisionData>(filterJson);

            if (data == null)
            {
                return;
            }

            // Parsed JSON replaces rather than merges, so filters added earlier through Add are
            // discarded here.
            PDDict = new Dictionary<ePeriodDecisionType, List<IPeriodDecision>>();

            var list = new List<IPeriodDecision>();
            #region 1:クラウド規定
            // A field absent from the JSON stays null and adds no filter. A present but empty
            // array adds a filter that matches nothing, so that type always fails.
            if (data.y != null)
            {
                list.Add(new YearlyPeriodDecision(data.y));
            }
            if (data.m != null)
            {
                list.Add(new MonthlyPeriodDecision(data.m));
            }
            if (data.w != null)
            {
                list.Add(new WeekNumberPeriodDecision(data.w));
            }
            if (data.dow != null)
            {
                list.Add(new DayOfWeekPeriodDecision(data.dow));
            }
            if (data.d != null)
            {
                list.Add(new DailyPeriodDecision(data.d));
            }
            if (data.h != null)
            {
                list.Add(new HourlyPeriodDecision(data.h));
            }
            // Each of the three types is stored even when its list is empty, and an empty list
            // accepts every calendar.
            PDDict[ePeriodDecisionType.DateTime] = list;
            #endregion

            #region 2:ゲーム規定
            // A fresh list for each type keeps the three types from sharing filters.
            list = new List<IPeriodDecision>();
            if (data.gy != null)
            {
                list.Add(new YearlyPeriodDecision(data.gy));
            }
            if (data.gm != null)
            {
                list.Add(new MonthlyPeriodDecision(data.gm));
            }
            if (data.gw != null)
            {
                list.Add(new WeekNumberPeriodDecision(data.gw));
            }
            if (data.gdow != null)
            {
                list.Add(new DayOfWeekPeriodDecision(data.gdow));
            }
            if (data.gd != null)
            {
                list.Add(new DailyPeriodDecision(data.gd));
            }
            PDDict[ePeriodDecisionType.GameTime] = list;
            #endregion

            #region 3:ドール規定
            list = new List<IPeriodDecision>();
            if (data.dy != null)
            {
                list.Add(new YearlyPeriodDecision(data.dy));
            }
            if (data.dm != null)
            {
                list.Add(new MonthlyPeriodDecision(data.dm));
            }
            if (data.dw != null)
            {
                list.Add(new WeekNumberPeriodDecision(data.dw));
            }
            if (data.dd != null)
            {
                list.Add(new DailyPeriodDecision(data.dd));
            }
            PDDict[ePeriodDecisionType.DollTime] = list;
            #endregion
        }

        /// <summary>
        /// 判定データマップが判定項目内か否かを判定し、
        /// 期間判定オブジェクトに当てはまらない要素が無い場合の以下を返します。
        /// 期間内である場合 : true
        /// 期間内でない場合 : false
        /// </summary>
        /// <param name="list">判定データマップ</param>
        /// <returns>期間内である場合 : true, 期間内でない場合 : false</returns>
        public bool IsInside(cCalendarList list)
        {
            // Types are checked in the order DateTime, GameTime, DollTime, and the first failure
            // ends the check.
            if (!this.IsInside(ePeriodDecisionType.DateTime, list[ePeriodDecisionType.DateTime]))
            {
                return false;
            }
            if (!this.IsInside(ePeriodDecisionType.GameTime, list[ePeriodDecisionType.GameTime]))
            {
                return false;
            }
            if (!this.IsInside(ePeriodDecisionType.DollTime, list[ePeriodDecisionType.DollTime]))
            {
                return false;
            }
            return true;
        }
        private bool IsInside(ePeriodDecisionType type, cCalendarBase calendar)
        {

            // A type with no list registered imposes no restriction.
            if (!ContainsKey(type))
            {
                return true;
            }

            // 判定用の時間がnullの場合はtrue
            if (calendar == null)
            {
                return true;
            }

            var ipdList = this[type];
            foreach (var elem in ipdList)
            {
                // DateTime.ToLocalTime reads an unspecified-kind value as UTC, so real-time filter
                // values are in device-local time. Example: hours {9} with 00:30 UTC on a UTC+9
                // device gives 09:30 and passes. Turn calendars return themselves unchanged.
                if (!elem.IsInside(calendar.ToLocalTime()))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
