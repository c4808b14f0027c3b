using System.Collections;
using UnityEngine;

/// <summary>
/// The main menu in its two states: before play, with no game to resume or save, and in play,
/// once a new game has started or a save has been loaded. It sits on the main menu object, so the
/// state is set again each time the menu is shown.
/// </summary>
public class MainMenuManager : MonoBehaviour
{
    /// <summary>
    /// True once a game is running; loading a save then asks for confirmation first.
    /// </summary>
    [HideInInspector]
    public bool isPlaying;

    /// <summary>
    /// Set once the scene has finished starting up; a new game can only begin while it is set,
    /// and beginning one (or loading a save) clears it.
    /// </summary>
    public bool FinishedLoading { get; set; }

    /// <summary>
    /// Shown only in play: the resume and save buttons.
    /// </summary>
    [SerializeField]
    private GameObject resumeButton;
    [SerializeField]
    private GameObject saveButton;
    /// <summary>
    /// The vineyard naming panel that starts a new game.
    /// </summary>
    [SerializeField]
    private GameObject newGamePanel;

    private bool started;

    /// <summary>
    /// The buttons are hidden in Start rather than Awake because VineyardNameVaildation reads the
    /// resume button's label in its Awake.
    /// </summary>
    private void Start()
    {
        started = true;
        SetMenuState();
        StartCoroutine(WaitForLoad());
    }

    private void OnEnable()
    {
        if (started)
        {
            SetMenuState();
        }
    }

    /// <summary>
    /// Waits one frame, so every object's Start (the map among them) has run before a new game can
    /// begin.
    /// </summary>
    private IEnumerator WaitForLoad()
    {
        yield return null;
        FinishedLoading = true;
    }

    /// <summary>
    /// Called when a save is loaded, after isPlaying is set: the menu switches to its in-play
    /// state, and a new game can no longer be started over the loaded one.
    /// </summary>
    public void InGame()
    {
        FinishedLoading = false;
        newGamePanel.SetActive(false);
        SetMenuState();
    }

    private void SetMenuState()
    {
        resumeButton.SetActive(isPlaying);
        saveButton.SetActive(isPlaying);
    }
}
