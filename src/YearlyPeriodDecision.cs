/// <summary>
/// Matches a calendar by year against the configured years. A matched period ends one second before
/// January 1 of the following year.
/// </summary>
public class YearlyPeriodDecision : DatePeriodDecisionBase
{
    public YearlyPeriodDecision(int[] years)
        :
        base(years)
    {
    }

    protected override int Extract(cCalendarBase date)
    {
        return date.Year;
    }
    #region IPeriodDecision更新
    public override cCalendarBase _GetEndDateTime(cCalendarBase date)
    {
        return date.Create(date.Year, 1, 1, 0, 0, 0).AddYears(1).AddSeconds(-1);
    }
    #endregion
}
