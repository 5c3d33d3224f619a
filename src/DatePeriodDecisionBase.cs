/// <summary>
/// Tests whether one component that a subclass extracts from a calendar, such as hour or month, is
/// among a stored list of integers. IsInside answers that membership question. GetEndDateTime uses
/// the subclass's _GetEndDateTime to jump to the last second of each period. It walks forward
/// through consecutive listed periods and stops at the first period whose value is unlisted or that
/// returns to the starting value.
/// </summary>
public abstract class DatePeriodDecisionBase : IPeriodDecision
{
    protected int[] dates;
    protected abstract int Extract(cCalendarBase calendar);

    public abstract cCalendarBase _GetEndDateTime(cCalendarBase date);

    public DatePeriodDecisionBase(int[] dates)
    {
        this.dates = dates;
    }

    public bool IsInside(cCalendarBase calendar)
    {
        // A null calendar and a null value list both count as outside; an empty list never matches
        // either.
        if (calendar == null)
        {
            return false;
        }
        if (dates == null)
        {
            return false;
        }

        int extract = Extract(calendar);
        foreach (int day in dates)
        {
            if (day == extract)
            {
                return true;
            }
        }
        return false;
    }
    public bool IsInside()
    {
        return IsInside(null);
    }

    /// <summary>
    /// Returns the index of the first entry equal to the extracted value, or -1 when the list is
    /// null or empty or nothing matches.
    /// </summary>
    protected int InsideElement(cCalendarBase calendar)
    {
        if (dates == null || dates.Length <= 0)
        {
            return -1;
        }
        int extract = Extract(calendar);
        for (int i = 0; i < dates.Length; ++i)
        {
            if (extract == dates[i])
            {
                return i;
            }
        }
        return -1;
    }
    #region IPeriodDecisionの実装
    public cCalendarBase GetEndDateTime(cCalendarBase calendar)
    {
        int inElemCurrentIndex = this.InsideElement(calendar);
        if (inElemCurrentIndex < 0)
        {
            // When the current value isn't listed, no end exists, so the calendar's own MaxValue
            // sentinel is returned.
            return calendar.MaxValue;
        }

        cCalendarBase inElemEndCalendar = this._GetEndDateTime(calendar);
        do
        {
            // One second past a period's last second is the first moment of the next period.
            // Example: days {5,6} at 10:00 on day 5 gives day 5 23:59:59, then day 6 00:00, which
            // is listed. That jumps to day 6 23:59:59, and day 7 is unlisted, so the loop breaks.
            inElemEndCalendar = inElemEndCalendar.AddSeconds(1);
            int inElemEndIndex = this.InsideElement(inElemEndCalendar);
            if (inElemEndIndex < 0)
            {
                break;
            }

            // 一巡して同じ要素に戻った場合、以降計算しない
            if (inElemEndIndex == inElemCurrentIndex)
            {
                break;
            }

            inElemEndCalendar = this._GetEndDateTime(inElemEndCalendar);
        } while (true);
        // Stepping back one second turns the first unlisted moment into the last second of the
        // final consecutive listed period, day 6 23:59:59 in that example.
        inElemEndCalendar = inElemEndCalendar.AddSeconds(-1);
        return inElemEndCalendar;
    }
    #endregion
}
