using UnityEngine;

/// <summary>
/// Pages through the lid types in the bottling menu, one LidInfo card a screen, and tells
/// listeners whenever the player turns to another lid, since the lid sets the bottling price.
/// </summary>
public class ScreenSwipeLid : ScreenSwipe
{
    public delegate void LidTypeChanged();
    /// <summary>
    /// Static, so listeners must remove their handler when they no longer want it.
    /// </summary>
    public static event LidTypeChanged OnLidTypeChanged;

    /// <summary>
    /// The up and down buttons already page the screens; the event is added after that listener,
    /// so it fires once the new screen is current.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        upButton.onClick.AddListener(NotifyLidTypeChanged);
        downButton.onClick.AddListener(NotifyLidTypeChanged);
    }

    /// <summary>
    /// The card on the screen now showing; it may sit on the screen object or below it.
    /// </summary>
    public LidInfo GetCurrentLidInfo()
    {
        return screens[currentScreen].transform.GetComponentInChildren<LidInfo>(true);
    }

    private void NotifyLidTypeChanged()
    {
        if (OnLidTypeChanged != null)
        {
            OnLidTypeChanged();
        }
    }
}
