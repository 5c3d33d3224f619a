/// <summary>
/// Matches a calendar by month number against the configured months. A matched period ends one
/// second before the first day of the following month.
/// </summary>
public class MonthlyPeriodDecision : DatePeriodDecisionBase
{
    public MonthlyPeriodDecision(int[] months)
        :
        base(months)
    {
    }

    protected override int Extract(cCalendarBase date)
    {
        return date.Month;
    }
    #region IPeriodDecision更新
    public override cCalendarBase _GetEndDateTime(cCalendarBase date)
    {
        return date.Create(date.Year, date.Month, 1, 0, 0, 0).AddMonths(1).AddSeconds(-1);
    }
    #endregion
}
