/// <summary>
/// Matches a calendar by its hour, 0 to 23, against the configured hours; a matched period lasts
/// from minute 0 to 59:59 of that hour.
/// </summary>
public class HourlyPeriodDecision : DatePeriodDecisionBase
{
    public HourlyPeriodDecision(int[] hours)
        :
        base(hours)
    {
    }

    protected override int Extract(cCalendarBase date)
    {
        return date.Hour;
    }
    #region IPeriodDecision更新
    public override cCalendarBase _GetEndDateTime(cCalendarBase date)
    {
        return date.Create(date.Year, date.Month, date.Day, date.Hour, 0, 0).AddHours(1).AddSeconds(-1);
    }
    #endregion
}
