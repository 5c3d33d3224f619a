/*
 * Combines a fixed begin-to-end range on the real-time calendar with a cPeriodDecisionList of date
 * filters, and IsInside(cCalendarList) requires both. The range is tested first, so the filters
 * run only for moments inside it.
 */
#region Eventパターン処理変更
using GameSys.Data.IDB.Impl;
using System;
using PeriodDecision;
#endregion

public class PeriodDecisionConjunction : IPeriodDecision
{
    //範囲指定期間判定
    private IPeriodDecision mainPD;

    private cPeriodDecisionList PDList;



    public PeriodDecisionConjunction(System.DateTime begin, System.DateTime end, cPeriodDecisionList pdList)
    {
        mainPD = new RangePeriodDecision(begin, end);
        PDList = pdList;
    }



    public bool IsInside(cCalendarList list)
    {
        //期間内でなければ全体が期間外
        if (!mainPD.IsInside(list[ePeriodDecisionType.DateTime]))
        {
            return false;
        }
        // The range compares the DateTime calendar as given, while the filters compare it after
        // conversion to local time.
        if (!PDList.IsInside(list))
        {
            return false;
        }
        return true;
    }

    public bool IsInside(cCalendarBase calendar)
    {
        return true;
    }

    public cCalendarBase GetEndDateTime(cCalendarBase calendar)
    {
        cCalendarBase begin = mainPD.GetEndDateTime(calendar).ToLocalTime();
        cCalendarBase now = calendar.ToLocalTime();

        return calendar;
    }
}
