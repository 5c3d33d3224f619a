/// <summary>
/// Matches a calendar by its DayOfWeek cast to an integer against the configured list. A matched
/// period spans the whole day, from midnight to 23:59:59.
/// </summary>
public class DayOfWeekPeriodDecision : DatePeriodDecisionBase
{
    public DayOfWeekPeriodDecision(int[] dayOfWeeks)
        :
        base(dayOfWeeks)
    {
    }

    protected override int Extract(cCalendarBase date)
    {
        // System.DayOfWeek casts Sunday to 0 through Saturday to 6, so configured values must use
        // that numbering.
        return (int)date.DayOfWeek;
    }
    #region IPeriodDecision更新
    public override cCalendarBase _GetEndDateTime(cCalendarBase date)
    {
        return date.Create(date.Year, date.Month, date.Day, 0, 0, 0).AddDays(1).AddSeconds(-1);
    }
    #endregion
    private int ConvertDayOfWeekFromServerToLocal(int dayOfWeek)
    {
        return dayOfWeek;
    }
}
