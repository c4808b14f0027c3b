/*
 * Fills the save and load scroll lists from save files in binarySaver.pathStart and drives saving,
 * overwriting, loading and yearly autosaves through BinarySaver. The save list always starts with
 * NUM_SAVE_SLOTS entries: manual saves first, then empty slots. The load list gets one slot per
 * save file, autosaves included. BinarySaver reports back through events: OnFinishedSaveFile
 * reaches UpdateSaveSlotName, and OnFinishedDeserialise reaches RestartGame. currentSaveSlotIndex
 * carries the pending slot from PressSave to that callback. On each year change, StartAutosave
 * deletes the oldest autosave once three exist, then writes a new one.
 */
using BrariMex;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Linq;
using System;

public class SaveLoadManagerNew : MonoBehaviour {

    /// <summary>
    /// Example: with 5 manual saves, slots 0–4 are full and 5–13 are empty. With more than 14
    /// manual saves, all become full slots and no empty ones are added.
    /// </summary>
    private const int NUM_SAVE_SLOTS = 14;
    /// <summary>
    /// Any file whose name contains this text counts as an autosave, both in the file search and in
    /// PopulateSaveSlots.
    /// </summary>
    private const string AUTOSAVE = "AUTOSAVE";

    [SerializeField]
    private GameObject loadParent;
    [SerializeField]
    private GameObject saveParent;

    [SerializeField]
    private BinarySaver binarySaver;

    [SerializeField]
    private Transform loadScrollContent;
    [SerializeField]
    private Transform saveScrollContent;
    [SerializeField]
    private SaveSlot saveSlot;
    [SerializeField]
    private LoadSlot loadSlot;

    [SerializeField]
    private SwapView swapView;
    [SerializeField]
    private MainMenuManager mainMenuManager;
    [SerializeField]
    private AreYouSurePopup areYouSure;
    [SerializeField]
    private GameObject bankruptPopup;
    [SerializeField]
    private DayNightController dayNightController;

    /// <summary>
    /// A slot's position in this list equals the index passed to InitFull or InitEmpty, which
    /// PressSave and UpdateSaveSlotName use to find it.
    /// </summary>
    private List<SaveSlot> saveSlots = new List<SaveSlot>();
    private List<LoadSlot> loadSlots = new List<LoadSlot>();

    /// <summary>
    /// Set by PressSave and read by SaveInSlot and UpdateSaveSlotName.
    /// </summary>
    private int currentSaveSlotIndex;

    private CameraPanner cameraPan;

    // Use this for initialization
    void Start () {

        // GetComponentInParent also checks the camera's own object before its parents.
        cameraPan = Camera.main.GetComponentInParent<CameraPanner>();

        PopulateLoadSlots();
        PopulateSaveSlots();

        //listeners
        BinarySaver.OnFinishedSaveFile += UpdateSaveSlotName;
        BinarySaver.OnFinishedDeserialise += RestartGame;
        TimeController.OnYearChanged += StartAutosave;
        
        // Both screens are hidden only after their slots are built.
        loadParent.SetActive(false);
        saveParent.SetActive(false);
    }
    private void OnDestroy()
    {
        BinarySaver.OnFinishedSaveFile -= UpdateSaveSlotName;
        BinarySaver.OnFinishedDeserialise -= RestartGame;
        TimeController.OnYearChanged -= StartAutosave;
    }

    /// <summary>
    /// Called with the result of a load. On success, time restarts, the game view is shown and the
    /// load screen closes.
    /// </summary>
    private void RestartGame(bool success)
    {
            if(success)
            {
                TimeController.instance.RestartTime();
                swapView.SwapToGameView(true);
                loadParent.SetActive(false);
        }
            else
            {
                print("didn't manage to load!");
            }
    }

    private void StartAutosave(int year)
    {

        //get count of all files that have 'AUTOSAVE'
        List<string> autosaveFileNames = GetAutosaveFileNames();

        int numAutosaves = autosaveFileNames.Count;

        //if number is equal to 3 (num of slots)
        if(numAutosaves == 3)
        {

            DirectoryInfo dir = new DirectoryInfo(binarySaver.pathStart);

            //delete oldest autosave
            FileSystemInfo[] autosaves = dir.GetFileSystemInfos("*" + AUTOSAVE + "*");
            //get the oldest one
            FileSystemInfo fi = autosaves.OrderByDescending(x => x.CreationTime).Last();

            try
            {
                // The file is deleted before its slot is touched, so if deletion throws, the load
                // slot stays.
                fi.Delete();
                // If no load slot has that name, the Destroy call throws and also ends in the
                // catch block.
                LoadSlot slotToDelete = loadSlots.Find(x => x.GetFileName() == Path.GetFileNameWithoutExtension(fi.Name));
                loadSlots.Remove(slotToDelete);
                Destroy(slotToDelete.gameObject);
            }
            catch (Exception e)
            {
                print("ex: " + e.Message);
            }
        }

        //autosave - add slot on top
        TimeController timeController = TimeController.instance;

        // Autosave name: the AUTOSAVE marker, vineyard name and "month year" joined by " - ". It
        // serves as both the file name and the load slot label.
        string slotName = AUTOSAVE + " - " + GameManager.instance.vineyardName + " - " + timeController.currentMonth + " " + timeController.currentYear;

        binarySaver.AutoSave(slotName);

        // The new autosave gets a load slot; the deleted one's went with its file.
        AddLoadSlot(slotName);

    }

    /// <summary>
    /// Destroys every load slot's GameObject from the end of the list backwards, then empties the
    /// list.
    /// </summary>
    private void ClearLoadSlots()
    {
        for (int i = loadSlots.Count - 1; i >= 0; i--)
        {
            Destroy(loadSlots[i].gameObject);
        }
        loadSlots.Clear();
    }

    private List<string> GetAutosaveFileNames()
    {
        List<string> fileNames = new List<string>();

        //get all save names
        try
        {
            // The pattern matches any file whose name contains AUTOSAVE, whatever its extension.
            string[] fileNamePaths = Directory.GetFiles(binarySaver.pathStart, "*"+AUTOSAVE+"*");

            //trim file names
            int numSaveFiles = fileNamePaths.Length;


            for (int i = 0; i < numSaveFiles; i++)
            {
                fileNames.Add(Path.GetFileNameWithoutExtension(fileNamePaths[i]));
            }

        }
        catch (Exception e)
        {
            // On failure, whatever was collected is returned, which is empty if GetFiles itself
            // threw.
            print("problem getting file names: " + e.Message);
        }

        return fileNames;

    }

    private void PopulateLoadSlots()
    {
        string[] fileNames = GetFileNames();

        for (int i = 0; i < fileNames.Length; i++)
        {
            AddLoadSlot(fileNames[i]);
        }
    }

    private string[] GetFileNames()
    {
        // Stays empty if the directory cannot be read, so both callers build no full slots.
        string[] fileNames = new string[0];

        print("Save files location: "+binarySaver.pathStart);


        //get all save names
        try
        {
            // Only files ending in binarySaver.fileExt are counted as saves.
            string[] fileNamePaths = Directory.GetFiles(binarySaver.pathStart , "*" +binarySaver.fileExt);

            //trim file names
            int numSaveFiles = fileNamePaths.Length;

            fileNames = new string[numSaveFiles];

            for (int i = 0; i < numSaveFiles; i++)
            {
                // Names without their extension serve as slot labels and as the key for matching
                // load slots.
                fileNames[i] = Path.GetFileNameWithoutExtension(fileNamePaths[i]);
            }

        }
        catch (Exception e)
        {
            print("problem getting file names: " + e.Message);
        }

        return fileNames;

    }

    private void PopulateSaveSlots()
    {
        int slotIndex = 0;

        string[] fileNames = GetFileNames();

        foreach (string fileName in fileNames)
        {
            //find if one has 'AUTOSAVE' in it
            if(!fileName.Contains(AUTOSAVE))
            {
                SaveSlot slot = Instantiate(saveSlot);
                // Passing false keeps the prefab's local layout values, and the scale is then
                // forced to one.
                slot.transform.SetParent(saveScrollContent, false);
                slot.transform.localScale = Vector3.one;
                slot.InitFull(fileName, slotIndex);
                saveSlots.Add(slot);
                slotIndex++;
            }
        }
        //populate the rest of the slots with empty
        int rest = NUM_SAVE_SLOTS - slotIndex;
        for (int i = 0; i < rest; i++)
        {
            SaveSlot slot = Instantiate(saveSlot);
            slot.transform.SetParent(saveScrollContent, false);
            slot.transform.localScale = Vector3.one;
            //empty
            slot.InitEmpty(slotIndex);
            saveSlots.Add(slot);
            slotIndex++;
        }
    }

    public void PressSave(int slotIndex)
    {
        currentSaveSlotIndex = slotIndex;
        // slotIndex must be a valid position in saveSlots.
        SaveSlot selectedSlot = saveSlots[currentSaveSlotIndex];
        //erm if the slot is empty just save in it - no need to override
        if (selectedSlot.isEmpty)
        {
            SaveInSlot(selectedSlot);
        }
        else
        {

            areYouSure.gameObject.SetActive(true);
            Button yesButton = areYouSure.GetYesButton();
            yesButton.onClick.RemoveAllListeners();
            // The lambda captures this slot, so yes overwrites the slot that was clicked.
            yesButton.onClick.AddListener(() => OverrideSave(selectedSlot));

            Button noButton = areYouSure.GetNoButton();
            noButton.onClick.RemoveAllListeners();
            noButton.onClick.AddListener(() => CancelAreYouSure());

        }
    }

    /// <summary>
    /// Closes the popup, deletes the slot's current file, removes its load slot, then saves into
    /// the slot afresh.
    /// </summary>
    private void OverrideSave(SaveSlot selectedSlot)
    {
        CancelAreYouSure();
        //destory file
        string fileNameToDelete = selectedSlot.GetFileName();


        try
        {
            DirectoryInfo dir = new DirectoryInfo(binarySaver.pathStart);

            // Only the save file of this very name: another whose name contains it is kept.
            FileSystemInfo[] info = dir.GetFileSystemInfos("*" + binarySaver.fileExt).Where(x => Path.GetFileNameWithoutExtension(x.Name) == fileNameToDelete).ToArray();

            if (info.Length > 0)
            {
                // A directory cannot hold two files with the same name and extension, so at most
                // one entry matches.
                info[0].Delete();
            }

        }
        catch (Exception e)
        {
            print("ex: "+e.Message);
        }

        //destroy load slot
        LoadSlot slotToDelete = loadSlots.Find(x => x.GetFileName() == fileNameToDelete);
        loadSlots.Remove(slotToDelete);
        Destroy(slotToDelete.gameObject);

        SaveInSlot(selectedSlot);

    }

    private void SaveInSlot(SaveSlot selectedSlot)
    {

        // The slot is marked full with this name before the save finishes; UpdateSaveSlotName
        // later confirms it or empties it again.
        string fileName = GameManager.instance.GetSaveName();

        selectedSlot.InitFull(fileName, currentSaveSlotIndex);

        // The save result comes back through BinarySaver.OnFinishedSaveFile.
        binarySaver.PressSave();
    }

    private void CancelAreYouSure()
    {
        areYouSure.ClosePopup();
    }

    /// <summary>
    /// Relies on currentSaveSlotIndex still pointing at the slot that started the save. A save
    /// that failed leaves the slot empty and adds no load slot.
    /// </summary>
    private void UpdateSaveSlotName(bool success, string fileName)
    {
        SaveSlot selectedSlot = saveSlots[currentSaveSlotIndex];
        if (!success)
        {
            selectedSlot.InitEmpty(currentSaveSlotIndex);
            return;
        }
        // The slot takes the name reported by BinarySaver, which may differ from the one set in
        // SaveInSlot.
        selectedSlot.UpdateName(fileName);

        // New load slots go to the end of the list.
        AddLoadSlot(fileName);
    }

    private void AddLoadSlot(string fileName)
    {
        LoadSlot newLoadSlot = Instantiate(loadSlot);
        newLoadSlot.transform.SetParent(loadScrollContent, false);
        newLoadSlot.transform.localScale = Vector3.one;

        newLoadSlot.Init(fileName);

        loadSlots.Add(newLoadSlot);

    }

    /// <summary>
    /// During play, loading waits for a yes in the popup. From the main menu, the bankrupt popup is
    /// hidden and loading starts at once.
    /// </summary>
    public void PressLoad(string slotName)
    {
        if (mainMenuManager.isPlaying)
        {
            areYouSure.gameObject.SetActive(true);
            Button yesButton = areYouSure.GetYesButton();
            yesButton.onClick.RemoveAllListeners();
            yesButton.onClick.AddListener(() => LoadInSlot(slotName));

            Button noButton = areYouSure.GetNoButton();
            noButton.onClick.RemoveAllListeners();
            noButton.onClick.AddListener(() => CancelAreYouSure());
        }
        else
        {
            //need to close the popup
            bankruptPopup.SetActive(false);

            LoadInSlot(slotName);
        }
    }
    private void LoadInSlot(string slotName)
    {
        CancelAreYouSure();

        // The day-night cycle and camera are reset and isPlaying is set before the load starts.
        // RestartGame finishes the switch once OnFinishedDeserialise fires.
        dayNightController.StartNewDayNightCycle();

        cameraPan.RecentreCamera();

        mainMenuManager.isPlaying = true;
        mainMenuManager.InGame();
        binarySaver.PressLoad(slotName);
    }

    /// <summary>
    /// Plays the menu sound and hides both screens.
    /// </summary>
    public void ReturnToMainMenu()
    {
        SFXManager.instance.PlayMenuButton();
        loadParent.SetActive(false);
        saveParent.SetActive(false);
    }
}
