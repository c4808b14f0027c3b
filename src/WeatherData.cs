using System;

/// <summary>
/// The saved weather state, copied to and from WeatherMaker by WeatherSaver. firstWeather is a
/// flag, as on WeatherMaker: true until the first weather roll has been made.
/// </summary>
[Serializable]
public class WeatherData
{
    public WeatherTypes previousWeather;
    public WeatherTypes currentWeather;
    public bool firstWeather;
    public int clearCounter;
    public int rainCounter;
}
