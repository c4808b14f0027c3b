/*
 * Ageing menu where each visible wine tab picks a barrel; Done checks the choices and cellar
 * space, then writes barrel types to the wines, adds cellar entries, stores the wines and runs the
 * base close sequence. Steel and white oak pass two gates: UnlockLevelTwo and UnlockLevelThree set
 * canUnlockMethod so their research buttons become usable, and UnlockSteelVats and UnlockWhiteOak
 * charge money and clear methodIsLocked. GetUIDuration returns 0, so the progress bar ends at once
 * and the next stage follows the slide.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AgeingManager : AbstractProgressMenuManager
{
    const float FRENCH_COST = 0f;
    const float STEEL_COST = 50f;
    const float WHITE_COST = 100f;
    const float UNLOCK_STEEL_COST = 50000f;
    const float UNLOCK_WHITE_OAK_COST = 100000f;

    [SerializeField] GameObject warningText;
    [SerializeField] Button ageButton;
    [SerializeField] Button level2UnlockButton;
    [SerializeField] Button level3UnlockButton;
    [SerializeField] CellarManager cellar;
    [SerializeField] NotEnoughSpacePopup notEnoughSpacePopup;
    [SerializeField] StoreToLimitPopup storeToLimitPopup;

    ScreenSwipeAgeing[] sSwipes;
    List<BarrelInfo> steelVats;
    List<BarrelInfo> whiteOaks;

    /// <summary>
    /// Set only on the paying path; DoUnlockSteel and DoUnlockWhite change neither flag and charge
    /// nothing.
    /// </summary>
    [HideInInspector] public bool steelVatUnlocked;
    [HideInInspector] public bool whiteOakUnlocked;

    protected override void Awake()
    {
        base.Awake();
        // Only its length is used, as the loop bound in CanFinish.
        sSwipes = GetComponentsInChildren<ScreenSwipeAgeing>(true);

        BarrelInfo[] barrels = GetComponentsInChildren<BarrelInfo>(true);
        List<BarrelInfo> barrelList = new List<BarrelInfo>();
        barrelList.AddRange(barrels);
        // Barrels are split by type; barrels of any other type are in neither list and are never
        // unlocked here.
        steelVats = barrelList.FindAll(x => x.barrelType == BarrelTypes.Steel);
        whiteOaks = barrelList.FindAll(x => x.barrelType == BarrelTypes.White); 
    }

    /// <summary>
    /// Runs from OnEnable before Init: every tab is reset and hidden, then Init sets up one tab per
    /// processing wine. The cast expects each tab's swipe to be a ScreenSwipeAgeing.
    /// </summary>
    protected override void Reset()
    {
        warningText.SetActive(false);
        notEnoughSpacePopup.ClosePopup();
        storeToLimitPopup.ResetPopup();
        foreach (WineTab wt in wineTabs)
        {
            ScreenSwipeAgeing ss = (ScreenSwipeAgeing)wt.GetSSwipe();
            ss.Reset();
            wt.gameObject.SetActive(false);
        }
    }

    public void UnlockLevelTwo()
    {
        foreach (BarrelInfo bi in steelVats)
        {
            bi.canUnlockMethod = true;
        }
    }

    public void UnlockLevelThree()
    {
        // Level three also grants everything level two does.
        UnlockLevelTwo();
        foreach (BarrelInfo bi in whiteOaks)
        {
            bi.canUnlockMethod = true;
        }
    }

    public void UnlockSteelVats()
    {
        // Affordability is checked before paying; on failure only the popup opens and no state
        // changes.
        if (Money.instance.CanAfford(UNLOCK_STEEL_COST))
        {
            Money.instance.PayForResearch(UNLOCK_STEEL_COST);
            steelVatUnlocked = true;
            DoUnlockSteel();
        }
        else
        {
            YouCantAfford.instance.OpenPopup();
        }
    }

    public void DoUnlockSteel()
    {
        ageButton.gameObject.SetActive(true);
        level2UnlockButton.gameObject.SetActive(false);
        foreach (BarrelInfo bi in steelVats)
        {
            bi.methodIsLocked = false;
        }
    }

    public void UnlockWhiteOak()
    {
        if (Money.instance.CanAfford(UNLOCK_WHITE_OAK_COST))
        {
            Money.instance.PayForResearch(UNLOCK_WHITE_OAK_COST);
            whiteOakUnlocked = true;
            DoUnlockWhite();
        }
        else
        {
            YouCantAfford.instance.OpenPopup();
        }
    }

    public void DoUnlockWhite()
    {
        ageButton.gameObject.SetActive(true);
        level3UnlockButton.gameObject.SetActive(false);
        foreach (BarrelInfo bi in whiteOaks)
        {
            bi.methodIsLocked = false;
        }
    }

    /// <summary>
    /// Order of checks: barrel choices first, then cellar space. Only a bad choice shows the
    /// warning text; too little space opens a popup.
    /// </summary>
    public void Done()
    {
        if (CanFinish())
        {
            if (EnoughSpaceInCellar())
            {
                SFXManager.instance.PlayGameButton();
                CloseMenuAfterStorage();
            }
            else
            {
                notEnoughSpacePopup.OpenPopup();
            }
        }
        else
        {
            warningText.SetActive(true);
        }
    }

    private void CloseMenuAfterStorage()
    {
        warningText.SetActive(false);
        // Steps follow the data: chosen barrel types go to the wines through the tabs, each
        // processing wine gets a cellar entry, the wines are stored, and only then does the menu
        // close.
        ApplyToWines();
        CreateCellarEntries();
        GameManager.instance.StoreWines();
        SuccessfulCloseMenu();
    }

    private bool EnoughSpaceInCellar()
    {
        bool canClose = false;
        List<Wine> processingWines = GameManager.instance.processingWines;
        int numBarrelsToStore = 0;
        // Example: wines of 3 and 2 barrels need 5 slots; the check passes when the cellar reports
        // 5 or more, so an exact fit is allowed.
        foreach(Wine wine in processingWines)
        {
            numBarrelsToStore += wine.numBarrels;
        }
        if (numBarrelsToStore <= cellar.GetBarrelSpace())
        {
            canClose = true;
        }
        return canClose;
    }

    private bool CanFinish()
    {
        bool canFinish = true;
        // Bounded by the number of ScreenSwipeAgeing children while indexing wineTabs, so both
        // arrays are expected to line up one to one.
        for (int i = 0; i < sSwipes.Length; i++)
        {
            WineTab wt = wineTabs[i];
            ScreenSwipeAgeing ss = (ScreenSwipeAgeing)wt.GetSSwipe();
            BarrelInfo barrelInfo = ss.GetCurrentBarrelInfo();

            // A visible tab with no barrel chosen blocks finishing. So does a visible tab on a steel
            // or white barrel that is not yet bought. Hidden tabs are ignored.
            if (barrelInfo.barrelType == BarrelTypes.Choose 
                && wt.gameObject.activeInHierarchy)
            {
                canFinish = false;
                break;
            }
            else if (barrelInfo.barrelType == BarrelTypes.Steel 
                && barrelInfo.methodIsLocked || barrelInfo.barrelType ==
                BarrelTypes.White && barrelInfo.methodIsLocked)
            {
                if (wt.gameObject.activeInHierarchy)
                {
                    canFinish = false;
                    break;
                }               
            }
           
        }
        return canFinish;
    }

    void ApplyToWines()
    {
        // Hidden tabs are skipped, matching CanFinish, which ignores them.
        foreach (WineTab wt in wineTabs)
        {
            if (wt.gameObject.activeInHierarchy)
            {
                ScreenSwipeAgeing ss = (ScreenSwipeAgeing)wt.GetSSwipe();
                BarrelInfo barrelInfo = ss.GetCurrentBarrelInfo();
                wt.SetBarrelType(barrelInfo.barrelType);
            }
        }
    }

    private void CreateCellarEntries()
    {
        List<Wine> processingWines = GameManager.instance.processingWines;
        foreach(Wine wine in processingWines)
        {
            cellar.AddBarrel(wine);
        }
    }

    /// <summary>
    /// Ageing changes no wine characteristics, so this hook is empty.
    /// </summary>
    protected override void UpdateCharacteristics()
    {
    }

    public override float GetUIDuration()
    {
        return FRENCH_COST;
    }


    protected override void SetNextStage()
    {
        ChateauNotification.instance.SetEndAgeingStage();
    }

    protected override void SetSuccessStage()
    {
        ChateauNotification.instance.ClosedAgeMenu();
    }

}
