/// <summary>
/// Accepts a calendar whose Value lies between the begin and end DateTimes, both ends included, by
/// comparing ticks through Compare; a null calendar is outside. The parameterless IsInside tests
/// nLibAccess.DateTime.AdjustUtcNow. GetEndDateTime returns the fixed end whatever its argument.
/// </summary>
public class RangePeriodDecision : IPeriodDecision
{
    private System.DateTime beginDateTime;
    private System.DateTime endDateTime;

    public RangePeriodDecision(System.DateTime begin, System.DateTime end)
    {
        beginDateTime = begin;
        endDateTime = end;
    }

    public bool IsInside(cCalendarBase calendar)
    {
        var begin = new cCalendarDateTime(this.beginDateTime);
        var end = new cCalendarDateTime(this.endDateTime);

        if (calendar == null)
        {
            return false;
        }

        // 考え方としては、
        // 自身はcalendarをbegin_end間に持っているという考え。
        int beginCompare = begin.Compare(calendar);
        int endCompare = end.Compare(calendar);
        if (beginCompare > 0)
        {
            return false;
        }
        if (endCompare < 0)
        {
            return false;
        }
        return true;
    }
    public bool IsInside()
    {
        return IsInside(new cCalendarDateTime(nLibAccess.DateTime.AdjustUtcNow));
    }

    public cCalendarBase GetEndDateTime(cCalendarBase date)
    {
        return new cCalendarDateTime(this.endDateTime);
    }
}
