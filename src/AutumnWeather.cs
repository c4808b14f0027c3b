/// <summary>
/// Supplies autumn's four transition thresholds, which SeasonalWeather compares against the weather
/// roll.
/// </summary>
public class AutumnWeather : SeasonalWeather
{
    public override void SetThresholds()
    {
        clearToCloudThreshold = 80;
        cloudToClearThreshold = 25;
        cloudToRainThreshold = 62;
        rainToCloudThreshold = 62;
    }
}
