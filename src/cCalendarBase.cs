/*
 * Abstract calendar that lets the same filters run on real dates and on turn counters. Subclasses
 * expose year, month, day, week, hour and day-of-week fields, a Value for ordering, and a MaxValue
 * sentinel. Create builds an instance from given fields on the subclass's own time base. The base
 * Add methods return the instance unchanged, so any step a subclass doesn't override has no
 * effect.
 */
using System;

public abstract class cCalendarBase
{
    public abstract int Year { get;}
    public abstract int Month { get;}
    public abstract int Day { get;}
    public abstract int Week { get;}
    public abstract int Hour { get;}
    public abstract int Minute { get;}
    public abstract int Second { get;}
    public abstract DayOfWeek DayOfWeek { get;}

    public abstract cCalendarBase ToLocalTime();
    public abstract cCalendarBase ToUniversalTime();

    public abstract long Value { get;}
    public abstract cCalendarBase MaxValue { get; }


    /// <summary>
    /// Period end calculations call Create on the passed calendar so the result stays on the same
    /// time base.
    /// </summary>
    public abstract cCalendarBase Create(int year, int month, int day, int hour, int minute, int second);

    public virtual cCalendarBase AddYears(int year)
    {
        return this;
    }
    public virtual cCalendarBase AddMonths(int month)
    {
        return this;
    }
    public virtual cCalendarBase AddDays(int days)
    {
        return this;
    }
    public virtual cCalendarBase AddHours(int hours)
    {
        return this;
    }
    public virtual cCalendarBase AddMinutes(int minutes)
    {
        return this;
    }
    public virtual cCalendarBase AddSeconds(int secs)
    {
        return this;
    }

    /// <summary>
    /// Orders by Value alone, returning 1 when this is later, 0 when equal and -1 when earlier; cal
    /// must not be null.
    /// </summary>
    public int Compare(cCalendarBase cal)
    {
        if (this.Value > cal.Value)
        {
            return 1;
        }
        if (this.Value == cal.Value)
        {
            return 0;
        }
        return -1;
    }

    /// <summary>
    /// for Log
    /// </summary>
    /// <returns></returns>
    public virtual string ToString()
    {
        return string.Format("Y:{0} M:{1} D:{2} W:{3} h:{4} m:{5} s:{6} DOW:{7} dow:{8}",
            this.Year, this.Month, this.Day, this.Week, this.Hour, this.Minute, this.Second,
            this.DayOfWeek.ToString(),
            (int)this.DayOfWeek);
    }
}
