/*
 * Runs the in-game calendar as a coroutine that advances one day every MONTH/28 seconds of scaled
 * time. It raises static events when the day, week, month, season or year changes. Pausing sets
 * Time.timeScale to 0, which freezes the cycle's waits, and updates the pause/play underline on
 * JustPauseTime. StartTime resets the calendar to January of the real current year before it
 * starts.
 */
using System;
using UnityEngine;
using System.Collections;
using static GameData;
using UnityEngine.UI;

//don't want to attach this script to a global object anymore as it creates dependency issues - instead, access it using   < TimeController.instance.PausePlay(); >
public class TimeController : MonoBehaviour
{
    public static TimeController instance;

    /// <summary>
    /// Seconds of scaled time per 28-day month, so each day lasts 20/28 ≈ 0.714 s.
    /// </summary>
    public const float MONTH = 20;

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

    [HideInInspector]
    public int currentYear;
    [HideInInspector]
    public Seasons currentSeason;
    [HideInInspector]
    public Months currentMonth;
    [HideInInspector]
    public int currentWeek;
    [HideInInspector]
    public int currentDay;

    float dayLength;

    int numDaysInYear;
    int numDaysInSeason;
    int numDaysInWeek;

    /// <summary>
    /// A month is 4 weeks of 7 days, so a year has 336 days and a season has 84.
    /// </summary>
    int weeksInAMonth = 4;
    int daysInAMonth = 28;

    private JustPauseTime justPauseTime;

    //updates season, month, year, etc
    private void Awake()
    {
        // Only the first instance becomes the singleton, but later instances still run the rest of
        // Awake, including pausing time.
        if (instance == null)
        {
            instance = this;
        }

        dayLength = MONTH / daysInAMonth;

        numDaysInYear = daysInAMonth * 12;
        numDaysInSeason = daysInAMonth * 3;
        numDaysInWeek = daysInAMonth / weeksInAMonth;

        currentYear = DateTime.Now.Year;
        currentSeason = Seasons.Winter;
        currentMonth = Months.JAN;
        currentWeek = 0;
        currentDay = 0;

        // Must be found before PauseTime, which calls it to set the underline and throws if no
        // JustPauseTime exists.
        justPauseTime = FindObjectOfType<JustPauseTime>();
        PauseTime(true);
    }

    public void ResetTimeForNewGame()
    {
        currentYear = DateTime.Now.Year;
        currentSeason = Seasons.Winter;
        currentMonth = Months.JAN;
        currentWeek = 0;
        currentDay = 0;
    }

    public void StartTime()
    {
        ResetTimeForNewGame();
        PauseTime(false);

        // Stopping first means a second call does not leave two cycles running.
        EndTime();

        StartCoroutine("StartTimeCycle");
    }

    //this basically doesn't restart the whole time system, just restars the time cycle e.g making the time go again
    //hence it doesn't reset any of the time variables. This is used after loading a game so the time keeps ticking
    public void RestartTime()
    {
        PauseTime(false);

        EndTime();

        StartCoroutine("StartTimeCycle");
    }

    IEnumerator StartTimeCycle()
    {
        while (true)
        {
            // The loop counter only counts the iterations, while UpdateDay moves currentDay. For
            // example, after loading day 100 the first pass runs 236 days, with currentDay going
            // from 101 to 336.
            for (int i = currentDay; i < numDaysInYear; i++)
            {
                UpdateDay();
                UpdateWeek();
                UpdateMonth();
                UpdateSeason();
                UpdateYear();

                yield return new WaitForSeconds(dayLength);
            }

            // Wraps the year without raising any events; currentYear was already raised by
            // UpdateYear on day 336.
            currentDay = 0;
            currentWeek = 0;
            currentMonth = Months.JAN;

            currentSeason = Seasons.Winter;
        }
    }

    public void EndTime()
    {
        StopCoroutine("StartTimeCycle");
    }

    private void UpdateDay()
    {
        // Incremented before any check, so within a year the day runs from 1 to 336 and never
        // reaches a check as 0.
        currentDay++;

        if (OnDayChanged != null)
            OnDayChanged(currentDay);
    }

    private void UpdateWeek()
    {
        // Every 7th day raises the week, e.g. day 7 starts week 1; currentWeek keeps counting
        // through the year up to 48.
        if (currentDay % numDaysInWeek == 0)
        {
            currentWeek++;

            if (OnWeekChanged != null)
                OnWeekChanged(currentWeek);

        }
    }

    private void UpdateMonth()
    {
        // Days 28, 56 and so on up to 336 advance the month; modulo 12 wraps the last month back
        // to the first.
        if (currentDay % daysInAMonth == 0)
        {
            int nextMonth = (int)currentMonth;
            nextMonth++;
            nextMonth %= 12;
            currentMonth = (Months)nextMonth;

            if (OnMonthChanged != null)
                OnMonthChanged(currentMonth);

        }
    }

    private void UpdateSeason()
    {
        // Matches days 56, 140, 224 and 308, so there are four season changes a year, stepping
        // through the enum modulo 4.
        if (currentDay % numDaysInSeason == 56)
        {
            currentSeason = (Seasons)(((int)currentSeason + 1) % 4);

            if (OnSeasonChanged != null)
                OnSeasonChanged(currentSeason);
        }
    }

    private void UpdateYear()
    {
        // Only day 336 matches, so the year goes up once per pass of the cycle.
        if (currentDay % numDaysInYear == 0)
        {
            currentYear++;

            print($"********updated year to {currentYear}");

            if (OnYearChanged != null)
                OnYearChanged(currentYear);
        }
    }

    public void PauseTime(bool pause)
    {
        // A time scale of 0 also halts the WaitForSeconds in StartTimeCycle, which freezes the
        // calendar without stopping the coroutine.
        Time.timeScale = (pause) ? 0 : 1;

        if (pause)
        {
            justPauseTime.SetPauseUnderline();
        }
        else
        {
            justPauseTime.SetPlayUnderline();
        }

        // Raised on every call, even when the pause state does not change.
        if (OnPauseToggled != null)
            OnPauseToggled(pause);
    }
}
