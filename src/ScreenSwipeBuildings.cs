using UnityEngine;

/// <summary>
/// Pages through the buildings that can go on a plains tile, one BuildingInfo card a screen.
/// </summary>
public class ScreenSwipeBuildings : ScreenSwipe
{
    /// <summary>
    /// The card on the screen now showing; it may sit on the screen object or below it.
    /// </summary>
    public BuildingInfo GetCurrentBuildingInfo()
    {
        return screens[currentScreen].transform.GetComponentInChildren<BuildingInfo>(true);
    }
}
