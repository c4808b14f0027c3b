using System;

/// <summary>
/// The saved calendar, copied to and from TimeController by TimeSaver.
/// </summary>
[Serializable]
public class TimeData
{
    public int currentYear;
    public Seasons currentSeason;
    public Months currentMonth;
    public int currentWeek;
    public int currentDay;
}
