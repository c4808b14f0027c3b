/*
 * Singleton that keeps a fixed, ordered list of fifteen menus and saves which one is open. On save
 * it stores the index of the first menu that is open and marked reopenAfterSave; on load it closes
 * the tracked menus, rebuilds the list and marks the saved menu open again. TempCloseAllOpenMenus
 * snapshots open menus into openMenus and closes them; ReopenAllTempClosedMenus and
 * GetNumTempClosedMenus work from that snapshot, so that call should come first.
 */
using System.Collections.Generic;
using UnityEngine;
using BrariMex;

public class MenuTracker : AbstractSerialiser
{
    public static MenuTracker instance;
    [SerializeField] AbstractMenu varietalMenu;
    [SerializeField] AbstractMenu harvestManager;
    [SerializeField] AbstractMenu crushingManager;
    [SerializeField] AbstractMenu fermentationManager;
    [SerializeField] AbstractMenu pressingManager;
    [SerializeField] AbstractMenu ageingManager;
    [SerializeField] AbstractMenu cellarManager;
    [SerializeField] AbstractMenu bottlingMenu;
    [SerializeField] AbstractMenu wineTastingManager;
    [SerializeField] AbstractMenu wineReviewManager;
    [SerializeField] AbstractMenu wineMarketManager;
    [SerializeField] AbstractMenu workersOfficeManager;
    [SerializeField] AbstractMenu constructionManager;
    [SerializeField] AbstractMenu chateauUpgrade;
    [SerializeField] AbstractMenu financialReport;
    [SerializeField] Background background;
    List<AbstractMenu> allMenus = new List<AbstractMenu>();
    List<AbstractMenu> openMenus = new List<AbstractMenu>();
    bool isAwake;

    void Awake()
    {
        // instance is assigned on every Awake, even when the guard skips building the list.
        instance = this;

        if (!isAwake)
        {
            isAwake = true;
            InitAllMenus();
        }
    }

    /// <summary>
    /// The order here defines the saved index, e.g. ageingManager is index 5, so reordering changes
    /// which menu a saved index restores.
    /// </summary>
    void InitAllMenus()
    {
        allMenus.Add(varietalMenu);
        allMenus.Add(harvestManager);
        allMenus.Add(crushingManager);
        allMenus.Add(fermentationManager);
        allMenus.Add(pressingManager);
        allMenus.Add(ageingManager);
        allMenus.Add(cellarManager);
        allMenus.Add(bottlingMenu);
        allMenus.Add(wineTastingManager);
        allMenus.Add(wineReviewManager);
        allMenus.Add(wineMarketManager);
        allMenus.Add(workersOfficeManager);
        allMenus.Add(constructionManager);
        allMenus.Add(chateauUpgrade);
        allMenus.Add(financialReport);
    }

    public override void OnSerialise(ref AllDataContainer allData)
    {
        // Get the menu that is defined as open and as requiring a reopen after a save and load
        int index = allMenus.FindIndex(x => x.isOpen && x.reopenAfterSave);
        // FindIndex gives -1 when no menu qualifies.
        allData.menuData.trackedMenu = index;
    }

    public override void OnDeserialise(ref AllDataContainer allData)
    {
        // Close all menus that are currently tracked as open
        foreach (AbstractMenu m in openMenus)
        {
            m.isOpen = false;
        }
        openMenus.Clear();
        background.gameObject.SetActive(false);

        // Clear the list of all menus in the game
        allMenus.Clear();

        // Initialise all the menus 
        isAwake = true;
        // Because the list is cleared first it stays at fifteen entries; otherwise a second copy
        // would be appended.
        InitAllMenus();

        // Get the menu that was defined as open and tracked by the tracker (if any)
        int trackedIndex = allData.menuData.trackedMenu;
        // -1 means no menu was open at save time.
        if (trackedIndex > -1)
        {
            // The saved index must fall within the rebuilt list of fifteen.
            AbstractMenu trackedMenu = allMenus[trackedIndex];

            // Track the menu and set menu as open
            trackedMenu.isOpen = true;
            // Adding it to openMenus lets ReopenAllTempClosedMenus and GetNumTempClosedMenus
            // include it.
            openMenus.Add(trackedMenu);
        }
    }

    public void SetOpenMenus()
    {
        // Replaces the snapshot with a new list of menus whose isOpen is set.
        openMenus = allMenus.FindAll(x => x.isOpen == true);
    }

    public void TempCloseAllOpenMenus()
    {
        SetOpenMenus();
        foreach (AbstractMenu m in openMenus)
        {
            m.TempClose();
        }
    }

    public void ReopenAllTempClosedMenus()
    {
        foreach (AbstractMenu m in openMenus)
        {
            m.ReopenTempClose();
        }
    }

    public int GetNumTempClosedMenus()
    {
        // Counts the last snapshot, not the menus open right now.
        return openMenus.Count;
    }
}
