/*
 * Runs an in-game calendar from a coroutine that waits one scaled-time day per step, increments
 * the day counter and derives week, month, season and year ticks from it by modulo, broadcasting
 * each change through a static event. Awake fixes the derived lengths and starts the cycle.
 * Pausing zeroes Time.timeScale, which freezes the WaitForSeconds between days.
 */
using System.Collections;
using System;
using UnityEngine;

public class CalendarController : MonoBehaviour
{
    public delegate void YearChanged(int currentYear);
    public static event YearChanged OnYearChanged;

    public delegate void SeasonChanged(Seasons currentSeason);
    public static event SeasonChanged OnSeasonChanged;

    public delegate void MonthChanged(Months currentMonth);
    public static event MonthChanged OnMonthChanged;

    public delegate void WeekChanged(int currentWeek);
    public static event WeekChanged OnWeekChanged;

    public delegate void DayChanged(int currentDay);
    public static event DayChanged OnDayChanged;
    
    public delegate void PauseToggled(bool paused);
    public static event PauseToggled OnPauseToggled;
    
    [HideInInspector] public int currentYear;
    [HideInInspector] public Seasons currentSeason;
    [HideInInspector] public Months currentMonth;
    [HideInInspector] public int currentWeek;
    [HideInInspector] public int currentDay;

    private float dayLength;
    private int numDaysInYear;
    private int numDaysInSeason;
    private int numDaysInWeek;
    [SerializeField] private int weeksInAMonth = 4;
    [SerializeField] private int daysInAMonth = 28;
    /// <summary>
    /// Seconds in one in-game month; Awake divides it by daysInAMonth, so with 28 days a day lasts
    /// about 0.71 seconds.
    /// </summary>
    public const float MONTH = 20;

    private void Awake()
    {
        dayLength = MONTH / daysInAMonth;
        
        numDaysInYear = daysInAMonth * 12;
        numDaysInSeason = daysInAMonth * 3;
        // Integer division: 28 days over 4 weeks gives 7, and weeksInAMonth above daysInAMonth
        // would make this 0 and the modulo in UpdateWeek divide by zero.
        numDaysInWeek = daysInAMonth / weeksInAMonth;

        currentYear = DateTime.Now.Year;
        
        // Started by name so that EndTime can stop it through the string overload.
        StartCoroutine("StartTimeCycle");
    }

    public void StartTime()
    {
        PauseTime(false);
        StartCoroutine("StartTimeCycle");
    }

    private IEnumerator StartTimeCycle()
    {
        while (true)
        {
            // Starts from currentDay so a year resumes from a loaded day; UpdateDay increments
            // first, so the checks see the new count, e.g. day 6 to 7 gives 7 % 7 == 0 and a week
            // tick.
            for (int i = currentDay; i < numDaysInYear; i++)
            {
                UpdateDay();
                UpdateWeek();
                UpdateMonth();
                UpdateSeason();
                UpdateYear();
                yield return new WaitForSeconds(dayLength);
            }

            currentDay = 0;
            currentWeek = 0;
            currentMonth = Months.MAR;
            currentSeason = Seasons.Spring;
        }
    }
    
    public void EndTime()
    {
        StopCoroutine("StartTimeCycle");
    }

    private void UpdateDay()
    {
        currentDay++;
        OnDayChanged?.Invoke(currentDay);
    }

    private void UpdateWeek()
    {
        if (currentDay % numDaysInWeek == 0)
        {
            currentWeek++;
            OnWeekChanged?.Invoke(currentWeek);
        }
    }

    private void UpdateMonth()
    {
        if (currentDay % daysInAMonth == 0)
        {
            currentMonth++;
            OnMonthChanged?.Invoke(currentMonth);
        }
    }
    
    private void UpdateSeason()
    {
        if (currentDay % numDaysInSeason == 0)
        {
            currentSeason++;
            OnSeasonChanged?.Invoke(currentSeason);
        }
    }

    private void UpdateYear()
    {
        if (currentDay % numDaysInYear == 0)
        {
            currentYear++;
            OnYearChanged?.Invoke(currentYear);
        }
    }

    public void PauseTime(bool pause)
    {
        // The timescale is global, so 0 halts this calendar and anything else running on scaled
        // time.
        Time.timeScale = pause ? 0 : 1;
        OnPauseToggled?.Invoke(pause);
    }
}
