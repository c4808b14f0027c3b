/*
 * Drives the chateau upgrade panel, which slides up to show the vineyard's stats and the cost and
 * benefits of the next chateau level. OpenChateauUpgrade fills the stats and level info, makes the
 * shared menu canvas visible, pauses time and slides the panel in. UpgradeChateau checks money and
 * renown, pays, passes the renown cost to GameManager, refreshes the level info and closes the
 * panel. The flag passed when opening decides which slide-down the close uses.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using static GameManager;

public class ChateauUpgrade : AbstractMenu
{
    /// <summary>
    /// Set in Awake to the instance that woke last, so other code can reach the panel.
    /// </summary>
    public static ChateauUpgrade instance;

    /// <summary>
    /// Money and renown needed to go from level 1 to 2 and from 2 to 3; UpgradeChateau picks a pair
    /// by the current level.
    /// </summary>
    private const float COST_UPGRADE_TO_LEVEL_2 = 100000;
    private const float COST_UPGRADE_TO_LEVEL_3 = 250000;

    private const int RENOWN_UPGRADE_TO_LEVEL_2 = 50;
    private const int RENOWN_UPGRADE_TO_LEVEL_3 = 100;

    public const int TILE_LIMIT_LEVEL_1 = 11;
    public const int TILE_LIMIT_LEVEL_2 = 22;
    public const int TILE_LIMIT_LEVEL_3 = 37;

    /// <summary>
    /// Placeholder in the localised strings that gets replaced with a space and the value, e.g.
    /// "Age:%" with age 12 becomes "Age: 12".
    /// </summary>
    private const string PERCENT = "%";

    //bottom right
    [SerializeField] private FinancialReport financialReport;

    //top left
    [SerializeField] private Text chateauTitle;
    [SerializeField] private Text age;
    [SerializeField] private Text ownedTiles;
    [SerializeField] private Text lifetimeRev;
    [SerializeField] private Text lifetimeWines;

    //left
    [SerializeField] private Sprite level2Image;
    [SerializeField] private Sprite level3Image;

    [SerializeField] private Image chateauImage;
    [SerializeField] private Text chateauLevel;
    [SerializeField] private Text cost;
    [SerializeField] private Text renownCost;
    [SerializeField] private Text barrelStorage;
    [SerializeField] private Text bottleStorage;
    [SerializeField] private Text tileLimit;
    [SerializeField] private Text monthlyCost;
    [SerializeField] private GameObject fullyUpgraded;
    [SerializeField] private Text warningText;
    [SerializeField] private Button upgradeButton;

    /// <summary>
    /// Canvas group of the object named MenuSystem; opening the panel makes it fully visible and
    /// interactable.
    /// </summary>
    private CanvasGroup menuCanvasGroup;
    /// <summary>
    /// Stored by OpenChateauUpgrade so that CloseChateauUpgrade knows which slide-down to use.
    /// </summary>
    private bool closeWithPause;

    private void Awake()
    {
        instance = this;

        vertSlider = GetComponent<UpDownSlider>();
        // GameObject.Find only returns active objects, so MenuSystem must be active when this
        // Awake runs.
        menuCanvasGroup = GameObject.Find("MenuSystem").GetComponent<CanvasGroup>();
    }

    /// <summary>
    /// Reads the stats from GameManager, TileManager and Money each time the panel opens, so they
    /// reflect the current game.
    /// </summary>
    private void Init()
    {
        // The title is upper-cased after the vineyard name is inserted, so the name is upper-cased
        // too.
        chateauTitle.text = Localisation.instance.GetText("ChateauTitle").Replace(PERCENT, " " + GameManager.instance.vineyardName).ToUpper();
        age.text = Localisation.instance.GetText("ChateauAgeId").Replace(PERCENT, " " + GameManager.instance.vineyardAge);
        ownedTiles.text = Localisation.instance.GetText("OwnedTilesId").Replace(PERCENT, " " + TileManager.instance.GetNumOwnedTiles());

        lifetimeRev.text = Localisation.instance.GetText("LifetimeRev").Replace(PERCENT, " " + Money.instance.GetLifetimeRevStr());
        lifetimeWines.text = Localisation.instance.GetText("LifetimeWines").Replace(PERCENT, " " + GameManager.instance.GetLifetimeFiveStarWines());
    }

    /// <summary>
    /// Shows what the next level brings. At level 1 it shows level 2's sprite, costs, storage and
    /// maintenance, and at level 2 it shows level 3's. At any other level it disables upgrading and
    /// shows the fully-upgraded marker.
    /// </summary>
    private void SetChateauUpgradeInfo()
    {
        int chateauLevel = GameManager.instance.currentChateauLevel;

        if (chateauLevel == 1)
        {
            chateauImage.sprite = level2Image;
            this.chateauLevel.text = Localisation.instance.GetText("ChateauLevel2");
            cost.text = Localisation.instance.GetText("CUpgradeCostId")
                .Replace(PERCENT, " " + COST_UPGRADE_TO_LEVEL_2.ToString("C0", Money.instance.culture));
            renownCost.text = Localisation.instance.GetText("CUpgradeRenownId")
                .Replace(PERCENT, " " + RENOWN_UPGRADE_TO_LEVEL_2.ToString());
            barrelStorage.text = Localisation.instance.GetText("BarrelStorageId")
                .Replace(PERCENT, " " + CellarManager.BARREL_STORAGE_LEVEL_2);
            bottleStorage.text = Localisation.instance.GetText("BottleStorageId")
                .Replace(PERCENT, " " + CellarManager.BOTTLE_STORAGE_LEVEL_2);
            monthlyCost.text = Localisation.instance.GetText("CUpgradeMaintenanceId")
                .Replace(PERCENT, " " + Money.LEVEL_2_CHATEAU_MAINTENANCE.ToString("C0", Money.instance.culture));
        }
        else if (chateauLevel == 2)
        {
            chateauImage.sprite = level3Image;
            this.chateauLevel.text = Localisation.instance.GetText("ChateauLevel3");
            cost.text = Localisation.instance.GetText("CUpgradeCostId")
                .Replace(PERCENT, " " + COST_UPGRADE_TO_LEVEL_3.ToString("C0", Money.instance.culture));
            renownCost.text = Localisation.instance.GetText("CUpgradeRenownId")
                .Replace(PERCENT, " " + RENOWN_UPGRADE_TO_LEVEL_3.ToString());
            barrelStorage.text = Localisation.instance.GetText("BarrelStorageId")
                .Replace(PERCENT, " " + CellarManager.BARREL_STORAGE_LEVEL_3);
            bottleStorage.text = Localisation.instance.GetText("BottleStorageId")
                .Replace(PERCENT, " " + CellarManager.BOTTLE_STORAGE_LEVEL_3);
            monthlyCost.text = Localisation.instance.GetText("CUpgradeMaintenanceId")
                .Replace(PERCENT, " " + Money.LEVEL_3_CHATEAU_MAINTENANCE.ToString("C0", Money.instance.culture));
        }
        else
        {
            // Neither of the other branches re-activates these objects or the button, so once
            // hidden they stay hidden on later opens.
            upgradeButton.interactable = false;
            chateauImage.sprite = level3Image;
            this.chateauLevel.gameObject.SetActive(false);
            cost.gameObject.SetActive(false);
            renownCost.gameObject.SetActive(false);
            barrelStorage.gameObject.SetActive(false);
            bottleStorage.gameObject.SetActive(false);
            tileLimit.gameObject.SetActive(false);
            monthlyCost.gameObject.SetActive(false);
            fullyUpgraded.SetActive(true);
        }
    }

    public void UpgradeChateau()
    {
        SFXManager.instance.PlayGameButton();

        // Any level other than 1 uses the level 3 pair, e.g. level 2 needs 250000 money and 100
        // renown.
        float cost = GameManager.instance.currentChateauLevel == 1 ? COST_UPGRADE_TO_LEVEL_2 : COST_UPGRADE_TO_LEVEL_3;
        int renownCost = GameManager.instance.currentChateauLevel == 1 ? RENOWN_UPGRADE_TO_LEVEL_2 : RENOWN_UPGRADE_TO_LEVEL_3;

        if (CanUpgrade(cost, renownCost))
        {
            // Money is taken through PayForResearch, and GameManager receives the renown cost. The
            // info is then refreshed from the new level before the panel closes.
            Money.instance.PayForResearch(cost);
            GameManager.instance.UpgradeChateau(renownCost);
            SetChateauUpgradeInfo();
            CloseChateauUpgrade();
        }
    }

    /// <summary>
    /// Checks money before renown, so only one warning shows. With too little of both, the player
    /// sees the money warning.
    /// </summary>
    private bool CanUpgrade(float cost, int renownCost)
    {
        bool canUpgrade = true;

        // A balance exactly equal to the cost passes.
        if (Money.instance.currentBalance < cost)
        {
            canUpgrade = false;
            warningText.gameObject.SetActive(true);
            warningText.text = Localisation.instance.GetText("MoneyWarning");
        }
        else if (GameManager.instance.GetChateauRenown() < renownCost)
        {
            canUpgrade = false;
            warningText.gameObject.SetActive(true);
            warningText.text = Localisation.instance.GetText("RenownWarning");
        }

        return canUpgrade;
    }

    public void OpenFinancialReport()
    {
        SFXManager.instance.PlayGameButton();
        financialReport.OpenReport();
    }

    public void OpenChateauUpgrade(bool closeWithPauseBool)
    {
        // Hides any warning left over from an earlier failed attempt.
        warningText.gameObject.SetActive(false);
        Init();
        SetChateauUpgradeInfo();
        menuCanvasGroup.alpha = 1;
        menuCanvasGroup.interactable = true;
        // Time is paused on every open, whatever the flag; the flag only chooses how closing
        // slides down.
        TimeController.instance.PauseTime(true);
        vertSlider.SlideUp();
        isOpen = true;
        closeWithPause = closeWithPauseBool;
    }

    public void CloseChateauUpgrade()
    {
        // Uses SlideDownKeepPause when the opener passed true, and SlideDown otherwise.
        if (closeWithPause)
        {
            vertSlider.SlideDownKeepPause();

        }
        else
        {
            vertSlider.SlideDown();
        }
        isOpen = false;
    }
}
