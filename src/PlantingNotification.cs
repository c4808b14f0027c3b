/// <summary>
/// Marker above an owned, unplanted planting tile, shown in the planting months.
/// </summary>
public class PlantingNotification : AbstractNotification
{
    protected override void OnEnable()
    {
        TimeController.OnMonthChanged += CheckNotification;
    }

    protected override void OnDisable()
    {
        TimeController.OnMonthChanged -= CheckNotification;
    }

    public void CheckNotification(Months month)
    {
        ActivatePlantingNotification(tile.CanActivatePlantingNotification(month));
    }
}
