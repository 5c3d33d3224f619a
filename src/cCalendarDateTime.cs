/*
 * Wraps a System.DateTime as a cCalendarBase. Field getters read the DateTime, Value is its tick
 * count, and Week is a seven-day block of the month. Create and the time-zone conversions return
 * new instances. The Add methods change this instance in place and return it, so a chain like
 * Create(...).AddDays(1).AddSeconds(-1) modifies one object.
 */
using System;

public class cCalendarDateTime : cCalendarBase
{
    private DateTime Datetime;

    public cCalendarDateTime(System.DateTime dt)
    {
        Datetime = dt;
    }
    public override cCalendarBase Create(int year, int month, int day, int hour, int minute, int second)
    {
        // The DateTime constructor throws ArgumentOutOfRangeException for impossible fields such
        // as day 31 in a 30-day month.
        return new cCalendarDateTime(new DateTime(year, month, day, hour, minute, second));
    }


    public override int Year { get { return Datetime.Year; } }
    public override int Month { get { return Datetime.Month; } }
    public override int Day { get { return Datetime.Day; } }
    /// <summary>
    /// Example: days 1 to 7 give 1, days 8 to 14 give 2, and days 29 to 31 give 5.
    /// </summary>
    public override int Week { get { return (this.Day - 1) / 7 + 1; } }
    public override int Hour { get { return Datetime.Hour; } }
    public override int Minute { get { return Datetime.Minute; } }
    public override int Second { get { return Datetime.Second; } }
    public override DayOfWeek DayOfWeek { get { return Datetime.DayOfWeek; } }

    public override cCalendarBase ToLocalTime()
    {
        // DateTime.ToLocalTime converts Utc and Unspecified kinds from UTC and leaves Local values
        // as they are.
        return new cCalendarDateTime(Datetime.ToLocalTime());
    }

    public override cCalendarBase ToUniversalTime()
    {
        return new cCalendarDateTime(Datetime.ToUniversalTime());
    }
    public override cCalendarBase AddYears(int year)
    {
        // DateTime.AddYears moves February 29 to February 28 when the target year has no leap day.
        Datetime = Datetime.AddYears(year);
        return this;
    }
    public override cCalendarBase AddMonths(int month)
    {
        Datetime = Datetime.AddMonths(month);
        return this;
    }
    public override cCalendarBase AddDays(int days)
    {
        Datetime = Datetime.AddDays(days);
        return this;
    }
    public override cCalendarBase AddHours(int hours)
    {
        Datetime = Datetime.AddHours(hours);
        return this;
    }
    public override cCalendarBase AddMinutes(int minutes)
    {
        Datetime = Datetime.AddMinutes(minutes);
        return this;
    }
    public override cCalendarBase AddSeconds(int secs)
    {
        Datetime = Datetime.AddSeconds(secs);
        return this;
    }
    /// <summary>
    /// Ticks are 100-nanosecond units, which gives Compare a total order.
    /// </summary>
    public override Int64 Value { get { return Datetime.Ticks; } }
    public override cCalendarBase MaxValue
    {
        get
        {
            // A new instance is returned on each call, so callers that mutate it through Add don't
            // affect other results.
            return new cCalendarDateTime(DateTime.MaxValue);
        }
    }

    /// <summary>
    /// for Log
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        return Datetime.ToString();
    }
}
