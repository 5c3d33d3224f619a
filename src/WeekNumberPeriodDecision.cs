/// <summary>
/// Matches a calendar by its Week number against the configured list. For real dates that number
/// splits the month into seven-day blocks from day 1. A matched block ends at the end of day 7, 14,
/// 21 or 28. Days 29 onward form one block ending at the month's last second.
/// </summary>
public class WeekNumberPeriodDecision : DatePeriodDecisionBase
{
    public WeekNumberPeriodDecision(int[] weekNumbers)
        :
        base(weekNumbers)
    {
    }

    protected override int Extract(cCalendarBase date)
    {
        return date.Week;
    }
    #region IPeriodDecision更新
    public override cCalendarBase _GetEndDateTime(cCalendarBase date)
    {
        int sevenDayBegin = ((date.Day - 1) / 7) * 7 + 1;
        if (sevenDayBegin > 28)
        {
            // The last block of the month ends at the month's last second.
            cCalendarBase nextMonth = date.Create(date.Year, date.Month, 28, 0, 0, 0).AddDays(7);
            return date.Create(nextMonth.Year, nextMonth.Month, 1, 0, 0, 0).AddSeconds(-1);
        }
        return date.Create(date.Year, date.Month, sevenDayBegin, 0, 0, 0).AddDays(7).AddSeconds(-1);
    }
    #endregion
}
