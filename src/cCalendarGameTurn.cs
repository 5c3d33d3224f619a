/*
 * Adapts a cGameTurnInfo turn counter to cCalendarBase so date filters can test game time. Year,
 * month, day, week and day of week come from the turn info, with day of week read from its
 * WeekType. Hour, minute and second are always 0, so an hourly filter sees only hour 0. Value is
 * the raw turn count.
 */
using GameSys.Data.IDB.Impl;
using System;

public class cCalendarGameTurn : cCalendarBase
{
    private cGameTurnInfo Turn;
    public cCalendarGameTurn(cGameTurnInfo turn)
    {
        Turn = turn;
    }
    public override cCalendarBase Create(int year, int month, int day, int hour, int minute, int second)
    {
        // The turn is the sum of year, month and day multiplied by cTurnInfo's per-unit turn
        // counts; hour, minute and second are dropped.
        return new cCalendarGameTurn(new cGameTurnInfo(
            cTurnInfo.mYearTurn * year +
            cTurnInfo.mMonthTurn * month +
            cTurnInfo.mDayTurn * day));
    }


    public override int Year { get { return Turn.Year; } }
    public override int Month { get { return Turn.Month; } }
    public override int Day { get { return Turn.Day; } }
    public override int Week { get { return Turn.Week; } }
    public override int Hour { get { return 0; } }
    public override int Minute { get { return 0; } }
    public override int Second { get { return 0; } }
    public override DayOfWeek DayOfWeek { get { return Turn.WeekType; } }

    public override cCalendarBase ToLocalTime()
    {
        // Turns have no time zone, so both conversions return this same instance.
        return this;
    }

    public override cCalendarBase ToUniversalTime()
    {
        return this;
    }
    public override cCalendarBase AddYears(int year)
    {
        // Adding changes the wrapped turn info and returns this instance rather than a copy.
        Turn.AddTurn(cTurnInfo.mYearTurn * year);
        return this;
    }
    public override cCalendarBase AddMonths(int month)
    {
        Turn.AddTurn(cTurnInfo.mMonthTurn * month);
        return this;
    }
    public override cCalendarBase AddDays(int days)
    {
        Turn.AddTurn(cTurnInfo.mDayTurn * days);
        return this;
    }
    /// <summary>
    /// A turn has no unit below a day, so hour, minute and second additions leave the turn
    /// unchanged.
    /// </summary>
    public override cCalendarBase AddHours(int hours)
    {
        return this;
    }
    public override cCalendarBase AddMinutes(int minutes)
    {
        return this;
    }
    public override cCalendarBase AddSeconds(int secs)
    {
        return this;
    }
    public override Int64 Value { get { return this.Turn.Turn; } }
    public override cCalendarBase MaxValue
    {
        get
        {
            // The Int32.MaxValue turn is the "no end" result that GetEndDateTime returns for an
            // unlisted value.
            return new cCalendarGameTurn(new cGameTurnInfo(Int32.MaxValue));
        }
    }
}
