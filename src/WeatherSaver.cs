/// <summary>
/// Copies WeatherMaker's five weather fields into allData.weatherData on save and back again on
/// load. After loading it calls LoadWeather, so the restored weather is shown and OnWeatherChanged
/// fires. Both methods read WeatherMaker.instance, so that singleton's Awake must already have run.
/// </summary>
public class WeatherSaver : BrariMex.AbstractSerialiser
{
    public override void OnSerialise(ref AllDataContainer allData)
    {
        WeatherMaker wm = WeatherMaker.instance;
        allData.weatherData.previousWeather = wm.previousWeather;
        allData.weatherData.currentWeather = wm.currentWeather;
        allData.weatherData.firstWeather = wm.firstWeather;
        allData.weatherData.clearCounter = wm.clearCounter;
        allData.weatherData.rainCounter = wm.rainCounter;
    }

    public override void OnDeserialise(ref AllDataContainer allData)
    {
        WeatherMaker.instance.previousWeather = allData.weatherData.previousWeather;
        WeatherMaker.instance.currentWeather = allData.weatherData.currentWeather;
        WeatherMaker.instance.firstWeather = allData.weatherData.firstWeather;
        WeatherMaker.instance.clearCounter = allData.weatherData.clearCounter;
        WeatherMaker.instance.rainCounter = allData.weatherData.rainCounter;
        WeatherMaker.instance.LoadWeather();
    }
}
