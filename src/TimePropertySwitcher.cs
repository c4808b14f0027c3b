/*
 * Mirrors the calendar and weather onto a panel: a season sprite on this object's Image,
 * translated season, month and weather texts, and a plain year number. Everything is refreshed in
 * Start and after each successful load from BinarySaver. While the panel is enabled it follows
 * TimeController's month, season and year events and WeatherMaker's weather event. Translated
 * texts are updated by setting an id and calling DynamicSetText.
 */
using UnityEngine;
using UnityEngine.UI;
using static GameData;

//this class synchs the settlement panel properties with TimeController. these are basically displayed as number for
//a player to see. Local data, not really saved.
public class TimePropertySwitcher : MonoBehaviour
{
    [SerializeField] private Sprite[] seasonSprites;
    [SerializeField] private SetTranslatedText seasonText;
    [SerializeField] private SetTranslatedText monthText;
    [SerializeField] private Text yearText;
    [SerializeField] private SetTranslatedText weatherText;

    private Image seasonImage;

    private void Start()
    {
        SetTimeProperties();
        // Subscribed in Start and removed in OnDestroy, so successful loads refresh the panel even
        // while it is disabled.
        BrariMex.BinarySaver.OnFinishedDeserialise += SetSwitcher;
    }

    private void OnDestroy()
    {
        BrariMex.BinarySaver.OnFinishedDeserialise -= SetSwitcher;
    }

    private void SetSwitcher(bool success)
    {
        if (success)
        {
            SetTimeProperties();
        }
    }

    private void Init()
    {
        seasonImage = GetComponent<Image>();
        // seasonSprites is indexed by the Seasons enum value, so its order must match the enum.
        seasonImage.sprite = seasonSprites[(int)Seasons.Winter];

        SetSeason(Seasons.Winter);
        SetMonth(Months.JAN);
        yearText.text = TimeController.instance.currentYear.ToString();
        SetWeather(WeatherMaker.instance.previousWeather, WeatherMaker.instance.currentWeather, 0, 0);
    }

    public void SetTimeProperties()
    {
        // Init writes winter and January defaults first, and also fetches seasonImage, which the
        // lines below need.
        Init();
        TimeController t = TimeController.instance;
        Seasons season = t.currentSeason;
        seasonImage.sprite = seasonSprites[(int)season];
        SetSeason(season);
        SetMonth(t.currentMonth);
        yearText.text = t.currentYear.ToString();
        SetWeather(WeatherMaker.instance.previousWeather, WeatherMaker.instance.currentWeather, 0, 0);
    }

    private void OnEnable()
    {
        // These subscriptions only exist while the panel is enabled; changes made while it is
        // disabled show only after SetTimeProperties runs again.
        TimeController.OnMonthChanged += SetMonth;
        TimeController.OnSeasonChanged += SetSeason;
        TimeController.OnYearChanged += SetYear;
        WeatherMaker.OnWeatherChanged += SetWeather;
    }

    private void OnDisable()
    {
        TimeController.OnMonthChanged -= SetMonth;
        TimeController.OnSeasonChanged -= SetSeason;
        TimeController.OnYearChanged -= SetYear;
        WeatherMaker.OnWeatherChanged -= SetWeather;
    }

    private void SetMonth(Months month)
    {
        // The enum name is used as the translation id, e.g. JAN.
        monthText.id = month.ToString();
        monthText.DynamicSetText(true);
    }

    private void SetSeason(Seasons season)
    {
        seasonImage.sprite = seasonSprites[(int)season];
        seasonText.id = season.ToString();
        seasonText.DynamicSetText(true);
    }

    private void SetYear(int year)
    {
        yearText.text = year.ToString();
    }

    /// <summary>
    /// Only the current weather is shown; the previous weather and both counters are ignored, which
    /// is why the callers here pass zeros.
    /// </summary>
    private void SetWeather(WeatherTypes previousWeather, WeatherTypes currentWeather, int clearCounter, int rainCounter)
    {
        weatherText.id = currentWeather.ToString();
        weatherText.DynamicSetText(true);
    }
}
