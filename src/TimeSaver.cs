/*
 * Copies TimeController's five calendar fields into the save container's time data when saving,
 * and back when loading. Loading sets the fields directly without raising the controller's change
 * events. Because of that, it then refreshes the first TimePropertySwitcher found, inactive ones
 * included.
 */
using BrariMex;

public class TimeSaver : BrariMex.AbstractSerialiser
{
    public override void OnSerialise(ref AllDataContainer allData)
    {
        TimeController t = TimeController.instance;

        allData.timeData.currentYear = t.currentYear;
        allData.timeData.currentSeason = t.currentSeason;
        allData.timeData.currentMonth = t.currentMonth;
        allData.timeData.currentWeek = t.currentWeek;
        allData.timeData.currentDay = t.currentDay;
    }

    public override void OnDeserialise(ref AllDataContainer allData)
    {
        TimeController.instance.currentYear = allData.timeData.currentYear;
        TimeController.instance.currentSeason = allData.timeData.currentSeason;
        TimeController.instance.currentMonth = allData.timeData.currentMonth;
        TimeController.instance.currentWeek = allData.timeData.currentWeek;
        TimeController.instance.currentDay = allData.timeData.currentDay;

        //force this to update after loading

        TimePropertySwitcher t = UnityEngine.Resources.FindObjectsOfTypeAll<TimePropertySwitcher>()[0];
        // FindObjectsOfTypeAll also returns inactive objects; indexing [0] throws if no
        // TimePropertySwitcher exists.
        t.SetTimeProperties();
    }
}
