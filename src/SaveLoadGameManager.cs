/*
 * Builds button slots for the save and load screens from one prefab and hooks autosaving to the
 * year-change event. Awake subscribes AutosaveGame to TimeController.OnYearChanged and hides both
 * screens; OnDestroy removes the subscription. Clicking a load slot runs OpenLoadSlotQuestion.
 * During play it asks for confirmation through the shared AreYouSurePopup; from the main menu it
 * goes straight to loading. Confirmed saves and loads close the popup first and continue one frame
 * later in a coroutine.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.EventSystems;


public class SaveLoadGameManager : MonoBehaviour
{

    private const string GAME_NAME = "Terroir";
    /// <summary>
    /// Translation id given to the SetTranslatedText of a save slot that has no save name.
    /// </summary>
    private const string EMPTY_SLOT_ID = "EmptySlot";
    private const int NUM_AUTOSAVE_SLOTS = 3;
    private const int NUM_VOLUNTARY_SAVE_SLOTS = 14;


    [SerializeField]
    private GameObject saveGameScreen;
    [SerializeField]
    private GameObject saveGameSlotParent;
    [SerializeField]
    private RectTransform saveGameRect;
    [SerializeField]
    private GameObject loadGameScreen;
    [SerializeField]
    private RectTransform loadGameRect;
    [SerializeField]
    private GameObject loadGameSlotParent;
    [SerializeField]
    private Button slotPrefab;

    [SerializeField]
    private SwapView swapView;
    [SerializeField]
    private DayNightController dayNightController;
    [SerializeField]
    private AreYouSurePopup areYouSure;
    [SerializeField]
    private MainMenuManager mainMenuManager;



    /// <summary>
    /// Holds every load slot button made by AddLoadSlot; RemoveLoadSlot finds entries here by their
    /// label text.
    /// </summary>
    private List<Button> loadSlots = new List<Button>();



    private void Awake()
    {
        // Paired with the unsubscription in OnDestroy, so a destroyed manager is no longer called
        // on a year change.
        TimeController.OnYearChanged += AutosaveGame;

        ReturnToMainMenu();
        PopulateScreens();
    }

    private void OnDestroy()
    {
        TimeController.OnYearChanged -= AutosaveGame;
    }

    public void ReturnToMainMenu()
    {
        saveGameScreen.SetActive(false);
        loadGameScreen.SetActive(false);
    }

    private void PopulateScreens()
    {
    }

    #region SAVE SCREEN

    /// <summary>
    /// With setAsFirstSibling true, the new button moves to the top of its parent's layout instead
    /// of the end.
    /// </summary>
    private void AddLoadSlot(string label, bool setAsFirstSibling = false)
    {


        Button newSlot = Instantiate(slotPrefab);

        Text buttonLabel = newSlot.GetComponentInChildren<Text>();
        buttonLabel.text = label;
        newSlot.transform.SetParent(loadGameSlotParent.transform);

        // The handler reads EventSystem.current.currentSelectedGameObject, so the clicked slot has
        // to be the selected object when it runs.
        newSlot.onClick.AddListener(OpenLoadSlotQuestion);

        if (setAsFirstSibling)
        {
            newSlot.transform.SetAsFirstSibling();
        }

        loadSlots.Add(newSlot);
    }

    private void AddSaveSlot(string id = "")
    {
        Button newSlot = Instantiate(slotPrefab);

        // A null or empty id gives a translated empty-slot label; any other id is shown as it is.
        if (string.IsNullOrEmpty(id))
        {
            SetTranslatedText translator = newSlot.GetComponentInChildren<SetTranslatedText>();
            translator.id = EMPTY_SLOT_ID;
            translator.DynamicSetText();
        }
        else
        {
            Text buttonLabel = newSlot.GetComponentInChildren<Text>();
            buttonLabel.text = id;
        }

        newSlot.transform.SetParent(saveGameSlotParent.transform);
        newSlot.onClick.AddListener(OpenOverrideSaveSlotQuestion);
    }

    public void OpenOverrideSaveSlotQuestion()
    {
        Button selectedSlot = EventSystem.current.currentSelectedGameObject.GetComponent<Button>();
        Text buttonLabel = selectedSlot.GetComponentInChildren<Text>();

    }

    public void PressedSaveSlot(Button selectedButton)
    {
        areYouSure.ClosePopup();
        // The popup closes first, and WaitToSaveGame then waits one frame before SaveGame runs.
        StartCoroutine(WaitToSaveGame(selectedButton));

    }

    private IEnumerator WaitToSaveGame(Button selectedButton)
    {
        // yield return null resumes on the next frame.
        yield return null;
        SaveGame(selectedButton);
    }


    #endregion


    #region LOAD SCREEN
    public void OpenLoadSlotQuestion()
    {
        // The button is captured now because the lambda below runs later, after the selection has
        // moved to the popup's own buttons.
        Button selectedButton = EventSystem.current.currentSelectedGameObject.GetComponent<Button>();

        // isPlaying true means a game is in progress, so loading needs a yes from the popup.
        if (mainMenuManager.isPlaying)
        {
            areYouSure.gameObject.SetActive(true);
            Button yesButton = areYouSure.GetYesButton();
            // Clearing first stops a previously clicked slot's handler from also firing on this
            // yes.
            yesButton.onClick.RemoveAllListeners();
            yesButton.onClick.AddListener(() => PressedLoadSlot(selectedButton));

            Button noButton = areYouSure.GetNoButton();
            noButton.onClick.RemoveAllListeners();
            noButton.onClick.AddListener(() => CancelAreYouSure());
        }
        else
        {
            //we've come from main menu - no need to pop up just start playing
            mainMenuManager.isPlaying = true;
            // isPlaying is set before loading, so later load clicks go through the confirmation
            // branch.
            mainMenuManager.InGame();
            PressedLoadSlot(selectedButton);
        }
    }

    private void CancelAreYouSure()
    {
        areYouSure.ClosePopup();
    }
    public void PressedLoadSlot(Button selectedButton)
    {
        areYouSure.ClosePopup();
        StartCoroutine(WaitToLoadGame(selectedButton));



    }

    private IEnumerator WaitToLoadGame(Button selectedButton)
    {
        yield return null;
        Text buttonLabel = selectedButton.GetComponentInChildren<Text>();
    }
    #endregion

    /// <summary>
    /// Receives the new year from TimeController.OnYearChanged and only logs a line.
    /// </summary>
    public void AutosaveGame(int year)
    {
        print("***********ADD BACK IN Autosaving!");
    }


    private void SaveGame(Button selectedButton)
    {

        print("SAVING PROGRESS...");
        Text buttonLabel = selectedButton.GetComponentInChildren<Text>();
    }


    /// <summary>
    /// Only the first button whose label text equals label is removed. No match does nothing.
    /// </summary>
    private void RemoveLoadSlot(string label)
    {
        //get the slot thats the same as the new one
        Button oldLoadSlot = loadSlots.Find(x => x.GetComponentInChildren<Text>().text == label);
        if (oldLoadSlot != null)
        {
            print("Deleting old LOAD SLOT");
            // The button leaves the list before Destroy, so the list never keeps a destroyed
            // button.
            loadSlots.Remove(oldLoadSlot);

            Destroy(oldLoadSlot.gameObject);
        }
    }
}
