/*
 * Singleton that drives the weather every second week. On even week numbers from
 * TimeController.OnWeekChanged it rolls 0–99, asks the current season's SeasonalWeather for the
 * next weather, starts the matching WeatherEvent, updates previousWeather, currentWeather and the
 * consecutive clear and rain counters, then raises OnWeatherChanged. While firstWeather is set,
 * the first MakeWeather replays the current weather instead of rolling. LoadWeather restores the
 * visuals after a load without touching the counters.
 */
using UnityEngine;

public class WeatherMaker : MonoBehaviour
{
    public delegate void WeatherChanged(WeatherTypes previousWeather, WeatherTypes currentWeather, int clearCounter, int rainCounter);
    public static event WeatherChanged OnWeatherChanged;

    public static WeatherMaker instance;

    [SerializeField]
    Rain rain;

    [SerializeField]
    Clear clear;

    [SerializeField]
    Cloud cloud;

    [HideInInspector]
    public WeatherTypes previousWeather;

    [HideInInspector]
    public WeatherTypes currentWeather;

    [HideInInspector]
    public int clearCounter;

    [HideInInspector]
    public int rainCounter;

    SpringWeather springWeather;
    SummerWeather summerWeather;
    AutumnWeather autumnWeather;
    WinterWeather winterWeather;

    /// <summary>
    /// WeatherSaver saves this flag, so a loaded game can still be waiting for its first weather.
    /// </summary>
    [HideInInspector]
    public bool firstWeather = true;

    private void Awake()
    {
        instance = this;
        // InitWeather runs before the seasonal objects exist; it only calls ChangeWeather, which
        // does not use them.
        InitWeather();

        springWeather = new SpringWeather();
        summerWeather = new SummerWeather();
        autumnWeather = new AutumnWeather();
        winterWeather = new WinterWeather();
    }

    public void InitWeather()
    {
        rain.StopRain();
        previousWeather = WeatherTypes.Clear;
        currentWeather = WeatherTypes.Clear;
        // StopAllCoroutines only stops coroutines running on this component, not those on the
        // weather events.
        StopAllCoroutines();
        ChangeWeather(currentWeather);
    }

    void OnEnable()
    {
        TimeController.OnWeekChanged += MakeTwoWeeksWeather;
    }
    void OnDisable()
    {
        TimeController.OnWeekChanged -= MakeTwoWeeksWeather;
    }

    void MakeTwoWeeksWeather(int week)
    {
        // Weeks 2, 4, 6 and so on bring new weather; odd weeks do nothing.
        if (week % 2 == 0)
        {
            MakeWeather();
        }
    }

    public void MakeWeather()
    {
        if (!firstWeather)
        {
            WeatherTypes nextWeather = GetNextWeather();

            // previousWeather takes the old currentWeather before it is overwritten; for example,
            // from Cloud a roll giving Rain leaves previousWeather Cloud and currentWeather Rain.
            ChangeWeather(nextWeather);
            previousWeather = currentWeather;
            currentWeather = nextWeather;
        }
        else
        {
            // ChangeWeather counts again here, so after InitWeather and this first call
            // clearCounter is 2.
            ChangeWeather(currentWeather);
            firstWeather = false;
        }

        if (OnWeatherChanged != null)
        {
            OnWeatherChanged(previousWeather, currentWeather, clearCounter, rainCounter);
        }
    }

    public void LoadWeather()
    {
        switch (currentWeather)
        {
            case WeatherTypes.Clear:
                clear.SwitchWeatherEvent();
                break;
            case WeatherTypes.Cloud:
                cloud.SwitchWeatherEvent();
                // Loaded cloud or rain snaps the cloud layer to opaque instead of fading it in.
                cloud.SetCloudSolid();
                break;
            case WeatherTypes.Rain:
                cloud.SetCloudSolid();
                rain.SwitchWeatherEvent();
                break;

            default:
                Debug.Log("Loading unrecognised weather! " + currentWeather);
                break;
        }

        if (OnWeatherChanged != null)
        {
            OnWeatherChanged(previousWeather, currentWeather, clearCounter, rainCounter);
        }
    }

    WeatherTypes GetNextWeather()
    {
        // Random.Range with int arguments excludes the maximum, so the roll is 0 to 99.
        int diceRoll = Random.Range(0, 100);
        Seasons season = TimeController.instance.currentSeason;

        switch (season)
        {
            case Seasons.Spring:
                return springWeather.WeatherChanger(diceRoll, currentWeather);

            case Seasons.Summer:
                return summerWeather.WeatherChanger(diceRoll, currentWeather);

            case Seasons.Autumn:
                return autumnWeather.WeatherChanger(diceRoll, currentWeather);

            case Seasons.Winter:
                return winterWeather.WeatherChanger(diceRoll, currentWeather);

            default:
                print("Unrecognised season! " + season + " Returning clear weather");
                return WeatherTypes.Clear;
        }
    }


    void ChangeWeather(WeatherTypes nextWeather)
    {
        switch (nextWeather)
        {
            case WeatherTypes.Clear:
                clear.SwitchWeatherEvent();
                // A clear extends the clear run and ends the rain run; for example, Clear, Clear,
                // Rain gives clearCounter 1, 2, 0 and rainCounter 0, 0, 1.
                clearCounter++;
                rainCounter = 0;
                break;

            case WeatherTypes.Cloud:
                cloud.SwitchWeatherEvent();
                // Cloud ends both runs.
                clearCounter = 0;
                rainCounter = 0;
                break;

            case WeatherTypes.Rain:
                clearCounter = 0;
                rainCounter++;
                rain.SwitchWeatherEvent();
                break;

            default:
                Debug.Log("Unrecognised nextWeather! " + nextWeather);
                break;
        }
    }
}
