using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Terroir.Example
{
    /// <summary>
    /// The menus under "MenuSystem": planting, the chateau's winemaking steps, the cellar with
    /// bottling, tasting, reviews and the market, the workers office, construction, the chateau
    /// upgrade and the financial report. Each menu object carries its Animator and UpDownSlider
    /// before its manager, so the slider has woken when a manager hides its menu in Awake.
    /// </summary>
    public sealed partial class Scene
    {
        private sealed class MenuSet
        {
            public VarietalManager varietal;
            public HarvestManager harvest;
            public CrushingManager crushing;
            public FermentationManager fermentation;
            public PressingManager pressing;
            public AgeingManager ageing;
            public CellarManager cellar;
            public BottlingManager bottling;
            public WineTastingManager wineTasting;
            public WineReviewManager wineReview;
            public WineMarketManager wineMarket;
            public WorkersOfficeManager workersOffice;
            public ConstructionManager construction;
            public ChateauUpgrade chateauUpgrade;
            public FinancialReport financialReport;
        }

        private readonly MenuSet menus = new MenuSet();

        /// <summary>The most wines in one harvest: three varietals can be planted at once.</summary>
        private const int NUM_WINE_TABS = 3;

        private void BuildMenus(RootGO rootGO)
        {
            menuSystem = UiObj("MenuSystem", ui);
            menuSystem.AddComponent<Canvas>();
            menuSystem.AddComponent<CanvasGroup>();
            menuSystem.AddComponent<GameMenuManager>();

            GameObject background = UiObj("Background", menuSystem);
            background.AddComponent<Image>();
            background.AddComponent<Background>();

            BuildVarietalMenu();
            BuildHarvestMenu();
            BuildCrushMenu();
            BuildFermentMenu();
            BuildPressMenu();
            BuildAgeMenu();
            BuildCellarMenu();
            BuildBottlingMenu();
            BuildWineReviewMenu();
            BuildWineTastingMenu();
            BuildWineMarketMenu();
            BuildWorkersOfficeMenu();
            BuildConstructionMenu();
            BuildFinancialReport();
            BuildChateauMenu();

            rootGO.harvestUI = harvestUI;
            rootGO.harvestManager = menus.harvest;
            rootGO.crushingManager = menus.crushing;
            rootGO.fermentationManager = menus.fermentation;
            rootGO.pressingManager = menus.pressing;
            rootGO.ageingManager = menus.ageing;
            rootGO.cellar = menus.cellar;
        }

        /// <summary>A menu object: its slide Animator and UpDownSlider, and a title.</summary>
        private GameObject MenuGo(string name, string titleId)
        {
            GameObject go = UiObj(name, menuSystem);
            Anim(go, MenuSlideController(), true);
            go.AddComponent<UpDownSlider>();
            if (titleId != null)
            {
                Label(go, "Title", titleId);
            }
            return go;
        }

        // ---- planting ----

        private void BuildVarietalMenu()
        {
            GameObject go = MenuGo("VarietalMenu", "VarietalTitle");
            Dictionary<GrapeTypes, Button> plantButtons = new Dictionary<GrapeTypes, Button>();
            GameObject loam = Selector(go, "LoamSelector", plantButtons, GrapeTypes.Cabernet, GrapeTypes.Chardonnay);
            GameObject clay = Selector(go, "ClaySelector", plantButtons, GrapeTypes.Merlot, GrapeTypes.Pinot);
            GameObject stony = Selector(go, "StonySelector", plantButtons, GrapeTypes.Sauvignon, GrapeTypes.Syrah);
            Button cancel = Btn(go, "CancelButton", "CancelButton");

            VarietalManager manager = go.AddComponent<VarietalManager>();
            Set(manager, "loamSelector", loam);
            Set(manager, "claySelector", clay);
            Set(manager, "stonySelector", stony);
            foreach (KeyValuePair<GrapeTypes, Button> pair in plantButtons)
            {
                string field = char.ToLowerInvariant(pair.Key.ToString()[0]) + pair.Key.ToString().Substring(1) + "PlantButton";
                Set(manager, field, pair.Value);
                // The int is the GrapeTypes value, as VarietalManager.Plant casts it back.
                Wire(pair.Value, manager, "Plant", (int)pair.Key);
            }
            Wire(cancel, manager, "Cancel");
            menus.varietal = manager;
        }

        private GameObject Selector(GameObject menu, string name, Dictionary<GrapeTypes, Button> plantButtons, params GrapeTypes[] grapes)
        {
            GameObject selector = UiObj(name, menu);
            foreach (GrapeTypes grape in grapes)
            {
                GameObject card = UiObj(grape + "Card", selector);
                Label(card, "Name", grape + "Name");
                Label(card, "PlantingPriceLabel", "PlantingPrice");
                Text price = Label(card, "PlantingPrice", null);
                Label(card, "UpkeepLabel", "MonthlyUpkeep");
                Text upkeep = Label(card, "MaintenanceCost", null);
                SetVarietalCosts costs = card.AddComponent<SetVarietalCosts>();
                Set(costs, "grapeType", grape);
                Set(costs, "plantingPrice", price);
                Set(costs, "maintenanceCost", upkeep);

                Button plant = Btn(card, grape + "PlantButton", "PlantButton");
                plant.gameObject.AddComponent<DynamicTooltip>();
                Set(plant.gameObject.AddComponent<SetVarietalTooltip>(), "grapeType", grape);
                plantButtons[grape] = plant;
            }
            return selector;
        }

        // ---- the chateau's steps ----

        /// <summary>
        /// A step menu's "Tabs" object and its wine tab objects, made before the menu itself: Awake
        /// runs object by object in the order they were made, and the menu's manager hides every
        /// tab when it wakes, so a tab made after the menu would not wake until a wine shows on it
        /// (and the TabSelector would meet the unused third tab not awake).
        /// </summary>
        private static GameObject TabObjects()
        {
            GameObject tabs = UiObj("Tabs", null);
            for (int i = 0; i < NUM_WINE_TABS; i++)
            {
                UiObj("WineTab" + (i + 1), tabs);
            }
            return tabs;
        }

        /// <summary>
        /// The wine tabs of a step menu under a TabSelector: each tab is a button, its wine's box
        /// (characteristics, and what `content` adds) below it. `tabs` comes from TabObjects.
        /// </summary>
        private WineTab[] WineTabs(GameObject menu, GameObject tabs, Func<GameObject, int, ScreenSwipe> content)
        {
            tabs.transform.SetParent(menu.transform, false);
            TabSelector selector = tabs.AddComponent<TabSelector>();
            WineTab[] wineTabs = new WineTab[NUM_WINE_TABS];
            for (int i = 0; i < NUM_WINE_TABS; i++)
            {
                GameObject tab = tabs.transform.GetChild(i).gameObject;
                tab.AddComponent<Image>();
                Button button = tab.AddComponent<Button>();
                button.targetGraphic = tab.GetComponent<Image>();
                button.onClick.AddPersistentListener(selector, "SelectTab", i);
                SetTranslatedText wineName = Translated(tab, "WineName", null);
                GameObject box = UiObj("WineBox", tab);
                Dictionary<string, object> values = new Dictionary<string, object>();
                foreach (string trait in new[] { "Acidity", "Sweetness", "Tannins", "Body" })
                {
                    Label(box, trait + "Label", trait);
                    values[trait] = Sld(box, trait, 0f, 10f, true, 0f);
                    values[trait + "Val"] = Label(box, trait + "Val", null);
                }
                ScreenSwipe swipe = content(box, i);

                WineTab wineTab = tab.AddComponent<WineTab>();
                foreach (KeyValuePair<string, object> pair in values)
                {
                    Set(wineTab, char.ToLowerInvariant(pair.Key[0]) + pair.Key.Substring(1), pair.Value);
                }
                Set(wineTab, "wineName", wineName);
                Set(wineTab, "wineBox", box);
                Set(wineTab, "tabOn", Sprite("TabOn"));
                Set(wineTab, "tabOff", Sprite("TabOff"));
                Set(wineTab, "sSwipe", swipe);
                wineTabs[i] = wineTab;
            }
            return wineTabs;
        }

        /// <summary>
        /// A carousel (ScreenSwipe) of cards, one a screen, the first showing: the up button goes to
        /// the next card, the down button to the previous one.
        /// </summary>
        private T Swipe<T>(GameObject parent, string name, int count, Action<GameObject, int> card) where T : ScreenSwipe
        {
            GameObject go = UiObj(name, parent);
            GameObject[] screens = new GameObject[count];
            for (int i = 0; i < count; i++)
            {
                screens[i] = UiObj("Screen" + (i + 1), go, i == 0);
                card(screens[i], i);
            }
            Button up = SignBtn(go, "NextButton", ">");
            Button down = SignBtn(go, "PreviousButton", "<");
            T swipe = go.AddComponent<T>();
            swipe.upButton = up;
            swipe.downButton = down;
            Set(swipe, "screens", screens);
            Wire(up, swipe, "GoToNextLevelScreen");
            Wire(down, swipe, "GoToPreviousLevelScreen");
            return swipe;
        }

        private static GameObject Note(GameObject parent, string name, string id, bool active)
        {
            GameObject go = UiObj(name, parent, active);
            Label(go, "Text", id);
            return go;
        }

        private void BuildHarvestMenu()
        {
            GameObject tabs = TabObjects();
            GameObject go = MenuGo("HarvestMenu", "HarvestTitle");
            WineTabs(go, tabs, (box, i) =>
            {
                GameObject infoGo = UiObj("HarvestInfo", box);
                Label(infoGo, "BarrelsLabel", "BarrelsTitle");
                Text barrels = Label(infoGo, "NumBarrels", null);
                HarvestInfo info = infoGo.AddComponent<HarvestInfo>();
                Set(info, "numBarrels", barrels);
                Set(info, "overexposed", Note(infoGo, "Overexposed", "OverexposedName", false));
                Set(info, "fungalRot", Note(infoGo, "FungalRot", "FungalRotName", false));
                Set(info, "pesticideTaste", Note(infoGo, "PesticideTaste", "PesticideName", false));
                return null;
            });
            Button close = Btn(go, "CloseButton", "CloseButton");
            HarvestManager manager = go.AddComponent<HarvestManager>();
            Wire(close, manager, "Close");
            menus.harvest = manager;
        }

        private void BuildCrushMenu()
        {
            GameObject tabs = TabObjects();
            GameObject go = MenuGo("CrushMenu", "CrushTitle");
            GameObject warning = Note(go, "ChooseMethodWarning", "ChooseMethodWarning", false);
            Button crush = Btn(go, "CrushButton", "CrushButton");
            Button level2 = Btn(go, "UnlockLevel2Button", "UnlockLevel2");
            Button level3 = Btn(go, "UnlockLevel3Button", "UnlockLevel3");

            // Cards in CrushingMethods order; "Choose" means no method chosen yet.
            CrushingMethods[] methods = { CrushingMethods.Choose, CrushingMethods.Pipeage, CrushingMethods.Traditional, CrushingMethods.Motorised };
            int[] tannins = { 0, 1, 2, 3 };
            float[] durations = { 0f, 3f, 2f, 1f };
            WineTabs(go, tabs, (box, tab) => Swipe<ScreenSwipeCrush>(box, "MethodSwipe", methods.Length, (screen, i) =>
            {
                Label(screen, "Name", methods[i] + "Method");
                Img(screen, "Illustration", methods[i] + "Illustration");
                CrushingInfo info = screen.AddComponent<CrushingInfo>();
                info.method = methods[i];
                info.tanninInc = tannins[i];
                info.durationPerVarietal = durations[i];
                info.illustration = Sprite(methods[i] + "Illustration");
                info.lockedText = Note(screen, "LockedText", i == 3 ? "NeedsLevel3" : "NeedsLevel2", false);
                info.canUnlockMethod = false;
                info.methodIsLocked = methods[i] == CrushingMethods.Traditional || methods[i] == CrushingMethods.Motorised;
                info.crushButton = crush;
                info.level2Button = level2;
                info.level3Button = level3;
            }));

            CrushingManager manager = go.AddComponent<CrushingManager>();
            Set(manager, "progressUI", progressUIs["Crush"]);
            Set(manager, "chooseMethodwarningText", warning);
            Set(manager, "crushButton", crush);
            Set(manager, "level2UnlockButton", level2);
            Set(manager, "level3UnlockButton", level3);
            Wire(crush, manager, "CrushGrapes");
            Wire(level2, manager, "UnlockTraditionals");
            Wire(level3, manager, "UnlockMotorised");
            menus.crushing = manager;
        }

        private void BuildFermentMenu()
        {
            GameObject tabs = TabObjects();
            GameObject go = MenuGo("FermentMenu", "FermentTitle");
            string[] names = { "OneMonth", "TwoMonths", "ThreeMonths" };
            WineTabs(go, tabs, (box, tab) => Swipe<ScreenSwipeFerment>(box, "DurationSwipe", names.Length, (screen, i) =>
            {
                Label(screen, "Name", names[i]);
                FermentDuration duration = screen.AddComponent<FermentDuration>();
                duration.duration = i + 1;
                Set(duration, "sweetness", i + 1);
            }));
            Button ferment = Btn(go, "FermentButton", "FermentButton");
            FermentationManager manager = go.AddComponent<FermentationManager>();
            Set(manager, "progressUI", progressUIs["Ferment"]);
            Wire(ferment, manager, "LeaveToFerment");
            menus.fermentation = manager;
        }

        private void BuildPressMenu()
        {
            GameObject tabs = TabObjects();
            GameObject go = MenuGo("PressMenu", "PressTitle");
            WineTabs(go, tabs, (box, i) =>
            {
                GameObject pressGo = UiObj("PressController", box);
                Text freeRun = Label(pressGo, "FreeRunText", "FreeRunId");
                Text pressed = Label(pressGo, "PressedText", "PressedJuiceId");
                Image top = Img(pressGo, "TopJuice", "Juice");
                Image bottom = Img(pressGo, "BottomJuice", "Juice");
                Slider ratio = Sld(pressGo, "PressRatio", 0f, 10f, true, 9f);
                PressController controller = pressGo.AddComponent<PressController>();
                Set(controller, "pressRatio", ratio);
                Set(controller, "freeRunText", freeRun);
                Set(controller, "pressedText", pressed);
                Set(controller, "topJuice", top);
                Set(controller, "bottomJuice", bottom);
                ratio.onValueChanged.AddPersistentListener(controller, "SetPressingTexts");
                return null;
            });
            Button press = Btn(go, "PressButton", "PressButton");
            PressingManager manager = go.AddComponent<PressingManager>();
            Set(manager, "progressUI", progressUIs["Press"]);
            Wire(press, manager, "BeginPressing");
            menus.pressing = manager;
        }

        private void BuildAgeMenu()
        {
            GameObject tabs = TabObjects();
            GameObject go = MenuGo("AgeMenu", "AgeTitle");
            GameObject warning = Note(go, "WarningText", "ChooseBarrelWarning", false);
            Button age = Btn(go, "AgeButton", "AgeButton");
            Button level2 = Btn(go, "UnlockLevel2Button", "UnlockLevel2");
            Button level3 = Btn(go, "UnlockLevel3Button", "UnlockLevel3");

            // Cards in BarrelTypes order.
            BarrelTypes[] barrels = { BarrelTypes.Choose, BarrelTypes.Steel, BarrelTypes.French, BarrelTypes.White };
            WineTabs(go, tabs, (box, tab) => Swipe<ScreenSwipeAgeing>(box, "BarrelSwipe", barrels.Length, (screen, i) =>
            {
                Label(screen, "Name", barrels[i] + "Barrel");
                BarrelInfo info = screen.AddComponent<BarrelInfo>();
                info.barrelType = barrels[i];
                info.lockedText = Note(screen, "LockedText", barrels[i] == BarrelTypes.White ? "NeedsLevel3" : "NeedsLevel2", false);
                info.canUnlockMethod = false;
                info.methodIsLocked = barrels[i] == BarrelTypes.Steel || barrels[i] == BarrelTypes.White;
                info.barrelButton = age;
                info.level2Button = level2;
                info.level3Button = level3;
            }));

            AgeingManager manager = go.AddComponent<AgeingManager>();
            Set(manager, "progressUI", progressUIs["Age"]);
            Set(manager, "warningText", warning);
            Set(manager, "ageButton", age);
            Set(manager, "level2UnlockButton", level2);
            Set(manager, "level3UnlockButton", level3);
            Wire(age, manager, "Done");
            Wire(level2, manager, "UnlockSteelVats");
            Wire(level3, manager, "UnlockWhiteOak");
            menus.ageing = manager;
        }

        // ---- cellar ----

        private void BuildCellarMenu()
        {
            GameObject go = MenuGo("CellarMenu", "CellarTitle");
            Text vineyardName = Label(go, "VineyardName", null);
            // The menu stays active from the load, so its OnEnable names it only then; the label
            // takes the name given to a new game as the HUD's does.
            Set(vineyardName.gameObject.AddComponent<SetVineyardName>(), "text", vineyardName);

            GameObject barrelList = UiObj("BarrelList", go);
            GameObject barrelContent = UiObj("Content", barrelList);
            GameObject barrelScrollbar = UiObj("BarrelScrollbar", go);
            GameObject bottleList = UiObj("BottleList", go);
            GameObject bottleContent = UiObj("Content", bottleList);
            GameObject bottleScrollbar = UiObj("BottleScrollbar", go);

            GameObject tabs = UiObj("Tabs", go);
            CellarTabSelector selector = tabs.AddComponent<CellarTabSelector>();
            SetTranslatedText numBarrels = CellarTab(tabs, "BarrelTab", 0, selector, barrelList, barrelScrollbar, "NumBarrels");
            SetTranslatedText numBottles = CellarTab(tabs, "BottleTab", 1, selector, bottleList, bottleScrollbar, "NumBottles");
            Button close = Btn(go, "CloseButton", "CloseButton");

            CellarManager manager = go.AddComponent<CellarManager>();
            Set(manager, "barrelPrefab", CellarEntryPrefab<BarrelEntry>("BarrelEntry"));
            Set(manager, "bottlePrefab", CellarEntryPrefab<BottleEntry>("BottleEntry"));
            Set(manager, "barrelParent", (RectTransform)barrelContent.transform);
            Set(manager, "bottleParent", (RectTransform)bottleContent.transform);
            Set(manager, "numBarrels", numBarrels);
            Set(manager, "numBottles", numBottles);
            Set(manager, "vineyardName", vineyardName);
            Set(manager, "bottleTab", tabs.transform.GetChild(1).GetComponent<Button>());
            Wire(close, manager, "CloseCellar");
            menus.cellar = manager;
        }

        /// <summary>A cellar tab button; its label counts the stored items against the capacity.</summary>
        private SetTranslatedText CellarTab(GameObject tabs, string name, int index, CellarTabSelector selector,
            GameObject list, GameObject scrollbar, string countName)
        {
            GameObject tab = UiObj(name, tabs);
            tab.AddComponent<Image>();
            Button button = tab.AddComponent<Button>();
            button.targetGraphic = tab.GetComponent<Image>();
            button.onClick.AddPersistentListener(selector, "SelectTab", index);
            SetTranslatedText count = Translated(tab, countName, null);
            CellarTab cellarTab = tab.AddComponent<CellarTab>();
            Set(cellarTab, "scrollableArea", list);
            Set(cellarTab, "scrollbar", scrollbar);
            Set(cellarTab, "tabOn", Sprite("TabOn"));
            Set(cellarTab, "tabOff", Sprite("TabOff"));
            return count;
        }

        /// <summary>A cellar row template (BarrelEntry or BottleEntry).</summary>
        private T CellarEntryPrefab<T>(string name) where T : CellarEntry
        {
            GameObject go = UiObj(name, PrefabRoot);
            Text dateMade = Label(go, "DateMade", string.Empty);
            Text ageInMonths = Label(go, "AgeInMonths", string.Empty);
            Text numItems = Label(go, "NumItems", null);

            GameObject traits = UiObj("Characteristics", go);
            Dictionary<string, object> values = new Dictionary<string, object>();
            foreach (string trait in new[] { "Acidity", "Sweetness", "Tannins", "Body" })
            {
                Label(traits, trait + "Label", trait);
                values[trait] = Sld(traits, trait, 0f, 10f, true, 0f);
                values[trait + "Val"] = Label(traits, trait + "Val", null);
            }

            // The flavour slots start hidden; a row shows one per flavour of its wine.
            GameObject flavours = UiObj("Flavours", go);
            Image[] flavourImages = new Image[5];
            for (int i = 0; i < flavourImages.Length; i++)
            {
                flavourImages[i] = Img(flavours, "Flavour" + (i + 1));
                flavourImages[i].gameObject.AddComponent<DynamicTooltip>();
                flavourImages[i].gameObject.SetActive(false);
            }
            Dictionary<string, Image> flaws = new Dictionary<string, Image>();
            foreach (string flaw in new[] { "fungalImage", "overexposedImage", "pesticideImage", "vintageImage" })
            {
                flaws[flaw] = Img(go, ObjectName(flaw), ObjectName(flaw).Replace("Image", "Icon"), false);
                flaws[flaw].gameObject.AddComponent<DynamicTooltip>();
            }

            Button discard = Btn(go, "DiscardButton", "DiscardButton");
            Button bottle = null, tasting = null, sell = null;
            if (typeof(T) == typeof(BarrelEntry))
            {
                bottle = Btn(go, "BottleButton", "BottleButton");
            }
            else
            {
                tasting = Btn(go, "TastingButton", "TastingButton");
                sell = Btn(go, "SellButton", "SellButton");
                sell.gameObject.SetActive(false);
            }

            T entry = go.AddComponent<T>();
            Set(entry, "dateMade", dateMade.GetComponent<SetTranslatedText>());
            Set(entry, "dateMadeText", dateMade);
            Set(entry, "ageInMonthsText", ageInMonths);
            Set(entry, "numItems", numItems);
            foreach (KeyValuePair<string, object> pair in values)
            {
                Set(entry, char.ToLowerInvariant(pair.Key[0]) + pair.Key.Substring(1), pair.Value);
            }
            Set(entry, "flavourImages", flavourImages);
            foreach (KeyValuePair<string, Image> pair in flaws)
            {
                Set(entry, pair.Key, pair.Value);
            }
            Wire(discard, entry, "DiscardWine");

            if (entry is BarrelEntry)
            {
                Set(entry, "wineTypeText", Translated(go, "WineType", null));
                Set(entry, "barrelTypeText", Translated(go, "BarrelType", null));
                Set(entry, "bottleButton", bottle);
                Wire(bottle, entry, "BottleWine");
            }
            else
            {
                GameObject stars = UiObj("Stars", go);
                Row(stars, "Star", 5, "EmptyStar");
                Set(entry, "starsParent", stars);
                Set(entry, "organiseButton", tasting.gameObject);
                Set(entry, "sellButton", sell.gameObject);
                Wire(tasting, entry, "OrganiseWineTasting");
                Wire(sell, entry, "SellWine");
            }
            // Sprites, the bottle's name and image.
            return Fill(entry);
        }

        private void BuildBottlingMenu()
        {
            GameObject go = MenuGo("BottlingMenu", "BottlingTitle");
            Label(go, "WineNameLabel", "WineNameLabel");
            InputField nameInput = Field(go, "WineNameInput", string.Empty);
            BottleTypes[] shapes = { BottleTypes.PurpleBottle, BottleTypes.GreenBottle };
            Swipe<ScreenSwipeBottleShape>(go, "BottleShapeSwipe", shapes.Length, (screen, i) =>
            {
                Label(screen, "Name", shapes[i].ToString());
                Img(screen, "Bottle", shapes[i].ToString());
                screen.AddComponent<BottleInfo>().bottleType = shapes[i];
            });
            LidTypes[] lids = { LidTypes.Screwcap, LidTypes.Cork };
            Swipe<ScreenSwipeLid>(go, "LidSwipe", lids.Length, (screen, i) =>
            {
                Label(screen, "Name", lids[i].ToString());
                screen.AddComponent<LidInfo>().lidType = lids[i];
            });
            Text costPerBottle = Label(go, "CostPerBottle", "CostPerBottleId");
            Text totalCost = Label(go, "TotalCost", "TotalCostId");
            GameObject notEnoughRoom = Note(go, "NotEnoughRoomText", "NotEnoughRoom", true);
            Button bottle = Btn(go, "BottleButton", "BottleButton");
            Button cancel = Btn(go, "CancelButton", "CancelButton");

            BottlingManager manager = go.AddComponent<BottlingManager>();
            Set(manager, "nameInput", nameInput);
            Set(manager, "costPerBottle", costPerBottle);
            Set(manager, "totalCost", totalCost);
            Set(manager, "notEnoughRoomText", notEnoughRoom);
            Set(manager, "bottleButton", bottle);
            Wire(bottle, manager, "PressBottleButton");
            Wire(cancel, manager, "Cancel");
            menus.bottling = manager;
        }

        private void BuildWineTastingMenu()
        {
            GameObject go = MenuGo("WineTastingMenu", "TastingTitle");
            Text numChosen = Label(go, "NumChosen", null);
            GameObject critics = UiObj("Critics", go);
            var criticData = new[]
            {
                new { name = "Jean Dupont", stars = 1 },
                new { name = "Amelia Hart", stars = 2 },
                new { name = "Marco Rossi", stars = 3 },
                new { name = "Li Wei", stars = 4 },
                new { name = "Sophie Laurent", stars = 5 },
                new { name = "Tom Baker", stars = 2 },
            };
            for (int i = 0; i < criticData.Length; i++)
            {
                GameObject row = UiObj("Critic" + (i + 1), critics);
                Image image = Img(row, "CriticImage", "Critic" + (i + 1));
                Text criticName = Label(row, "CriticName", null);
                GameObject credibility = UiObj("CredibilityStars", row);
                Row(credibility, "Star", 5, "Star");
                GameObject marker = Img(row, "SelectedMarker", "Tick").gameObject;
                Button pick = Btn(row, "PickButton", "PickButton");
                CriticEntry entry = row.AddComponent<CriticEntry>();
                entry.criticData = new CriticData
                {
                    criticName = criticData[i].name,
                    numCredibilityStars = criticData[i].stars,
                    criticSprite = Sprite("Critic" + (i + 1)),
                };
                Set(entry, "criticImage", image);
                Set(entry, "criticName", criticName);
                Set(entry, "credibilityStarsParent", credibility);
                Set(entry, "selectedMarker", marker);
                Set(entry, "selectButton", pick);
                Wire(pick, entry, "ClickCritic");
            }
            Button hold = Btn(go, "HoldTastingButton", "HoldTastingButton");
            Button cancel = Btn(go, "CancelButton", "CancelButton");
            WineTastingManager manager = go.AddComponent<WineTastingManager>();
            Set(manager, "tastingButton", hold);
            Set(manager, "numChosenText", numChosen);
            Wire(hold, manager, "HoldTasting");
            Wire(cancel, manager, "Cancel");
            menus.wineTasting = manager;
        }

        private void BuildWineReviewMenu()
        {
            GameObject go = MenuGo("WineReviewMenu", "ReviewTitle");
            GameObject finalStars = UiObj("FinalStars", go);
            Row(finalStars, "Star", 5, "EmptyStar");
            GameObject reviews = UiObj("Reviews", go);
            for (int i = 0; i < 3; i++)
            {
                GameObject card = UiObj("Review" + (i + 1), reviews);
                Text criticName = Label(card, "CriticName", null);
                GameObject stars = UiObj("Stars", card);
                Row(stars, "Star", 5, "EmptyStar");
                Text written = Label(card, "WrittenReview", null);
                CriticReview review = card.AddComponent<CriticReview>();
                Set(review, "criticName", criticName);
                Set(review, "starsParent", stars);
                Set(review, "writtenReview", written);
                Fill(review);
            }
            Button close = Btn(go, "CloseButton", "CloseButton");
            WineReviewManager manager = go.AddComponent<WineReviewManager>();
            Set(manager, "finalReviewStarsParent", finalStars);
            Fill(manager);
            Wire(close, manager, "CloseMenus");
            menus.wineReview = manager;
        }

        private void BuildWineMarketMenu()
        {
            GameObject go = MenuGo("WineMarketMenu", "MarketTitle");
            Label(go, "QuantityAvailableLabel", "QuantityAvailable");
            Text available = Label(go, "QuantityAvailable", null);
            GameObject distributors = UiObj("Distributors", go);
            List<DistributorEntry> entries = new List<DistributorEntry>();
            foreach (Distributors distributor in new[] { Distributors.Ferre, Distributors.Hougang, Distributors.Manhattan })
            {
                GameObject row = UiObj(distributor.ToString(), distributors);
                Label(row, "Name", null, distributor.ToString());
                InputField quantity = Field(row, "Quantity", "0");
                Text selling = Label(row, "SellingText", null);
                GameObject rating = UiObj("Rating", row);
                Row(rating, "Point", 5, "RatingPoint");
                DistributorEntry entry = row.AddComponent<DistributorEntry>();
                DistributorData data = new DistributorData();
                data.distributor = distributor;
                data.RelationshipRating = 1;
                entry.distributorData = data;
                entry.quantityInput = quantity;
                Set(entry, "sellingText", selling);
                Set(entry, "ratingParent", rating);
                entries.Add(entry);
            }
            Button sell = Btn(go, "SellButton", "SellButton");
            Button done = Btn(go, "DoneButton", "DoneButton");
            Button cancel = Btn(go, "CancelButton", "CancelButton");

            WineMarketManager manager = go.AddComponent<WineMarketManager>();
            Set(manager, "quantityAvailable", available);
            Set(manager, "sellButton", sell);
            Set(manager, "doneButton", done);
            foreach (DistributorEntry entry in entries)
            {
                // The row clamps its quantity first; then the market counts the bottles left.
                entry.quantityInput.onEndEdit.AddPersistentListener(entry, "EndedQuantityInput");
                entry.quantityInput.onEndEdit.AddPersistentListener(manager, "EndedQuantityInput");
            }
            Wire(sell, manager, "SellWine");
            Wire(done, manager, "Cancel");
            Wire(cancel, manager, "Cancel");
            menus.wineMarket = manager;
        }

        // ---- office, construction, chateau ----

        private void BuildWorkersOfficeMenu()
        {
            GameObject go = MenuGo("WorkersOfficeMenu", "OfficeTitle");
            ActionTypes[] actions =
            {
                ActionTypes.PesticideTreatment, ActionTypes.FastHarvest, ActionTypes.PreparePlanting, ActionTypes.TrimFoliage,
                ActionTypes.OptimiseFoliage, ActionTypes.ClearForest, ActionTypes.PlantForest, ActionTypes.FertiliseVines,
            };
            foreach (ActionTypes action in actions)
            {
                GameObject card = UiObj(action + "Card", go);
                // The research button is the card's first button.
                Button research = Btn(card, "ResearchButton", "ResearchButton");
                Label(card, "Name", action + "Name");
                Label(card, "CostLabel", "CostLabel");
                Text cost = Label(card, "ActionCost", null);
                Label(card, "MonthsLabel", "MonthsLabel");
                Text months = Label(card, "ResearchTime", null);
                Label(card, "RenownLabel", "HudRenown");
                Text renown = Label(card, "RenownCost", null);
                SetTranslatedText status = Translated(card, "Status", null);
                SetActionInfo info = card.AddComponent<SetActionInfo>();
                Set(info, "action", action);
                Set(info, "actionCostText", cost);
                Set(info, "researchTimeText", months);
                Set(info, "renownCostText", renown);
                Set(info, "statusText", status);
                Set(info, "insufficientFundsText", Note(card, "InsufficientFunds", "InsufficientFunds", false));
                Set(info, "insufficientRenownText", Note(card, "InsufficientRenown", "InsufficientRenown", false));
                Set(info, "lockedText", Note(card, "Locked", "Locked", false));
                Wire(research, info, "ResearchAction");
            }
            Button close = Btn(go, "CloseButton", "CloseButton");
            WorkersOfficeManager manager = go.AddComponent<WorkersOfficeManager>();
            Wire(close, manager, "CloseMenu");
            menus.workersOffice = manager;
        }

        private void BuildConstructionMenu()
        {
            GameObject go = MenuGo("ConstructionMenu", "ConstructionTitle");
            Swipe<ScreenSwipeBuildings>(go, "BuildingSwipe", 1, (screen, i) =>
            {
                Label(screen, "Name", "WorkersOfficeName");
                Label(screen, "PriceLabel", "CostLabel");
                Text price = Label(screen, "BuildingPrice", null);
                Label(screen, "UpkeepLabel", "MonthlyUpkeep");
                Text upkeep = Label(screen, "MaintenanceCost", null);
                BuildingInfo info = screen.AddComponent<BuildingInfo>();
                info.buildingType = PlainsBuildingTypes.WorkersOffice;
                Set(info, "buildingPrice", price);
                Set(info, "maintenanceCost", upkeep);
            });
            // The build button is the menu's first InteractableButton.
            Button build = Btn(go, "BuildButton", "BuildButton");
            build.gameObject.AddComponent<InteractableButton>();
            Button close = Btn(go, "CloseButton", "CloseButton");
            ConstructionManager manager = go.AddComponent<ConstructionManager>();
            Wire(build, manager, "Build");
            Wire(close, manager, "CloseMenu");
            menus.construction = manager;
        }

        private void BuildChateauMenu()
        {
            GameObject go = MenuGo("ChateauMenu", null);
            Button upgrade = Btn(go, "UpgradeButton", "UpgradeButton");
            Button report = Btn(go, "FinancialReportButton", "FinancialReportButton");
            Button close = Btn(go, "CloseButton", "CloseButton");
            GameObject fullyUpgraded = Note(go, "FullyUpgraded", "FullyUpgraded", false);
            Text warning = Label(go, "WarningText", null);
            warning.gameObject.SetActive(false);

            ChateauUpgrade manager = go.AddComponent<ChateauUpgrade>();
            Set(manager, "upgradeButton", upgrade);
            Set(manager, "fullyUpgraded", fullyUpgraded);
            Set(manager, "warningText", warning);
            Set(manager, "financialReport", menus.financialReport);
            Fill(manager);
            Wire(upgrade, manager, "UpgradeChateau");
            Wire(report, manager, "OpenFinancialReport");
            Wire(close, manager, "CloseChateauUpgrade");
            menus.chateauUpgrade = manager;
        }

        /// <summary>The report sits on the same object as its saver (FinancialSaver).</summary>
        private void BuildFinancialReport()
        {
            GameObject go = MenuGo("FinancialReport", null);
            Text year = Label(go, "ReportYear", null);
            string[] rows =
            {
                "distSales", "tavernSales", "propertySales", "otherIncome", "totalRev",
                "chateauMaint", "vineMaint", "lakeMaint", "forestMaint", "officeUpkeep", "winemakersWorkshop",
                "researchExpenses", "workerActions", "landPurchases", "harvestExpenses", "constructionExpenses",
                "vinePurchases", "storageExpenses", "otherExpenses", "totalExpenses", "netIncome",
            };
            Dictionary<string, Text> values = new Dictionary<string, Text>();
            foreach (string row in rows)
            {
                GameObject line = UiObj(ObjectName(row), go);
                Label(line, "Label", ObjectName(row) + "Label");
                values[row] = Label(line, "Value", null);
            }
            Button close = Btn(go, "CloseButton", "CloseButton");

            FinancialReport report = go.AddComponent<FinancialReport>();
            go.AddComponent<FinancialSaver>();
            Set(report, "reportYear", year);
            foreach (KeyValuePair<string, Text> pair in values)
            {
                Set(report, pair.Key, pair.Value);
            }
            Wire(close, report, "CloseReport");
            menus.financialReport = report;
        }
    }
}
