using System.Collections;
using BrariMex;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The main menu in its two states: before play, with no game to resume or save, and in play,
/// once a new game has started or a save has been loaded. It sits on the main menu object, so the
/// state is set again each time the menu is shown.
/// </summary>
public class MainMenuManager : MonoBehaviour
{
    /// <summary>
    /// True once a game is running; loading a save then asks for confirmation first. A load sets
    /// it before the file is read, so the value it had is kept for a load that fails.
    /// </summary>
    public bool isPlaying
    {
        get { return playing; }
        set
        {
            wasPlaying = playing;
            playing = value;
        }
    }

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
    [SerializeField]
    private InteractableButton newGameButton;

    private bool started;
    private bool playing;
    private bool wasPlaying;
    private bool couldStartBeforeLoad;

    /// <summary>
    /// The buttons are hidden in Start rather than Awake because VineyardNameVaildation reads the
    /// resume button's label in its Awake.
    /// </summary>
    private void Start()
    {
        started = true;
        SetMenuState();
        StartCoroutine(WaitForLoad());
        BinarySaver.OnFinishedDeserialise += LoadFinished;
    }

    private void OnDestroy()
    {
        BinarySaver.OnFinishedDeserialise -= LoadFinished;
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
    /// The new game button, shown once a game has been started or loaded: the scene is loaded
    /// again, so the world starts fresh with the naming panel open.
    /// </summary>
    public void NewGame()
    {
        SFXManager.instance.PlayMenuButton();
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Called when a save is loaded, after isPlaying is set: the menu switches to its in-play
    /// state, and a new game then starts from the new game button.
    /// </summary>
    public void InGame()
    {
        couldStartBeforeLoad = FinishedLoading;
        FinishedLoading = false;
        newGamePanel.SetActive(false);
        newGameButton.SetButtonInteractable(true);
        SetMenuState();
    }

    /// <summary>
    /// A load that fails has read nothing, so the menu goes back to the state it had before.
    /// </summary>
    private void LoadFinished(bool success)
    {
        if (!success)
        {
            isPlaying = wasPlaying;
            FinishedLoading = couldStartBeforeLoad;
            newGamePanel.SetActive(couldStartBeforeLoad);
            newGameButton.SetButtonInteractable(!couldStartBeforeLoad);
            SetMenuState();
        }
    }

    private void SetMenuState()
    {
        resumeButton.SetActive(isPlaying);
        saveButton.SetActive(isPlaying);
    }
}
