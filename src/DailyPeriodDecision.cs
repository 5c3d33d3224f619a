/// <summary>
/// Matches a calendar by its day of month against the configured day numbers; a matched period runs
/// from midnight to that day's last second.
/// </summary>
public class DailyPeriodDecision : DatePeriodDecisionBase
{
    public DailyPeriodDecision(int[] days)
        :
        base(days)
    {
    }

    protected override int Extract(cCalendarBase date)
    {
        return date.Day;
    }
    #region IPeriodDecision更新
    public override cCalendarBase _GetEndDateTime(cCalendarBase date)
    {
        return date.Create(date.Year, date.Month, date.Day, 0, 0, 0).AddDays(1).AddSeconds(-1);
    }
    #endregion
}
