/// <summary>
/// Supplies spring's four transition thresholds, which SeasonalWeather compares against the roll.
/// </summary>
public class SpringWeather : SeasonalWeather
{
    public override void SetThresholds()
    {
        clearToCloudThreshold = 80;
        cloudToClearThreshold = 25;
        cloudToRainThreshold = 80;
        rainToCloudThreshold = 65;
    }
}
