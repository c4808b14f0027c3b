/*
 * Turns a weather roll and the current weather into the next weather, using four thresholds that
 * each seasonal subclass sets. The base constructor calls the abstract SetThresholds, so the
 * thresholds are ready as soon as an instance exists. The chosen weather is stored in nextWeather
 * and then returned.
 */
using UnityEngine;

public abstract class SeasonalWeather
{
    public int clearToCloudThreshold;
    public int cloudToClearThreshold;
    public int cloudToRainThreshold;
    public int rainToCloudThreshold;
    WeatherTypes nextWeather;

    public abstract void SetThresholds();

    public SeasonalWeather()
    {
        // A virtual call from the base constructor runs the override before any derived
        // constructor body, so overrides should only assign these fields.
        SetThresholds();
    }

    public WeatherTypes WeatherChanger(int changeWeatherVal, WeatherTypes currentWeather)
    {
        switch (currentWeather)
        {
            case WeatherTypes.Clear:
                ClearChanger(changeWeatherVal);
                break;

            case WeatherTypes.Cloud:
                CloudChanger(changeWeatherVal);
                break;

            case WeatherTypes.Rain:
                RainChanger(changeWeatherVal);
                break;

            // An unknown weather returns whatever nextWeather held from the previous call.
            default:
                Debug.Log("Unrecognised weather! " + currentWeather);
                break;
        }
        return nextWeather;
    }

    /// <summary>
    /// A roll below clearToCloudThreshold clouds over; for example, with autumn's 80 a roll of 79
    /// gives cloud and a roll of 80 stays clear.
    /// </summary>
    void ClearChanger(int changeWeatherVal)
    {
        if (changeWeatherVal < clearToCloudThreshold)
        {
            Cloudy();
        }
        else
        {
            Clear();
        }
    }
    /// <summary>
    /// Three bands: below cloudToClear gives clear, from there up to cloudToRain gives rain, and
    /// anything higher stays cloudy; with summer's 50 and 75, rolls of 30, 60 and 80 give clear,
    /// rain and cloud.
    /// </summary>
    void CloudChanger(int changeWeatherVal)
    {
        if (changeWeatherVal < cloudToClearThreshold)
        {
            Clear();
        }
        else if (changeWeatherVal >= cloudToClearThreshold && changeWeatherVal < cloudToRainThreshold)
        {
            Rain();
        }
        else
        {
            Cloudy();
        }
    }
    void RainChanger(int changeWeatherVal)
    {
        if (changeWeatherVal < rainToCloudThreshold)
        {
            Cloudy();
        }
        else
        {
            Rain();
        }
    }

    void Rain()
    {
        nextWeather = WeatherTypes.Rain;
    }

    void Clear()
    {
        nextWeather = WeatherTypes.Clear;
    }

    void Cloudy()
    {
        nextWeather = WeatherTypes.Cloud;
    }

}
