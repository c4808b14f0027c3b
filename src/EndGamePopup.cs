using UnityEngine;

/// <summary>
/// Shown when the balance falls to the bankrupt limit. The game is over: the calendar stops, the
/// HUD buttons are switched off and nothing counts as in play, so loading a save from the load
/// screen starts it at once and closes this popup.
/// </summary>
public class EndGamePopup : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the popup must be active when the scene loads; it hides itself there.
    /// </summary>
    public static EndGamePopup instance;

    [SerializeField]
    private MainMenuManager mainMenuManager;
    [SerializeField]
    private GameObject loadScreen;

    private void Awake()
    {
        instance = this;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Every balance change at or below the limit calls this again; it only shows the same popup.
    /// </summary>
    public void OpenPopup()
    {
        gameObject.SetActive(true);
        TimeController.instance.PauseTime(true);
        TimeController.instance.EndTime();
        ScreenButtonEnabler.instance.EnableButtons(false);
        mainMenuManager.isPlaying = false;
    }

    /// <summary>
    /// The popup's only way on: the load screen opens above it.
    /// </summary>
    public void PressLoadGame()
    {
        SFXManager.instance.PlayMenuButton();
        loadScreen.SetActive(true);
    }
}
