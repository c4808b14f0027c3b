using UnityEngine;

/// <summary>
/// Pages through the fermentation lengths of one wine tab, one FermentDuration card a screen.
/// </summary>
public class ScreenSwipeFerment : ScreenSwipe
{
    /// <summary>
    /// The card on the screen now showing; it may sit on the screen object or below it.
    /// </summary>
    public FermentDuration GetCurrentFermentDuration()
    {
        return screens[currentScreen].transform.GetComponentInChildren<FermentDuration>(true);
    }
}
