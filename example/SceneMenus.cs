/*
 * Builds the game's menu objects under the "MenuSystem" canvas. BuildMenus creates that canvas
 * with its GameMenuManager and background, then calls one builder per menu. Each builder makes its
 * menu object through MenuGo, adds the controls and helper components below it, attaches the
 * menu's manager last, hands controls to the manager's fields through Set, connects clicks through
 * Wire and keeps the manager in the shared MenuSet. The winemaking steps share StepMenu,
 * LockedStepMenu, WineTabs and Swipe, which build per-wine tabs and card carousels from callbacks
 * that fill each box or card. Every menu builder parents through MenuGo to menuSystem, so
 * BuildMenus must set menuSystem before calling any of them.
 */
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
        /// <summary>
        /// Holds one reference to each menu's manager. Each Build*Menu method fills exactly one
        /// field, so a field stays null until its builder has run.
        /// </summary>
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

        /// <summary>
        /// Created with the Scene and filled in place by the builders; it is readonly, so the same
        /// MenuSet is kept for the Scene's lifetime.
        /// </summary>
        private readonly MenuSet menus = new MenuSet();

        /// <summary>The most wines in one harvest: three varietals can be planted at once.</summary>
        private const int NUM_WINE_TABS = 3;

        /// <summary>
        /// Makes the canvas root and then every menu beneath it. The builders run in the order
        /// listed, so this order is also the order in which the menu objects are created under
        /// MenuSystem.
        /// </summary>
        private void BuildMenus(RootGO rootGO)
        {
            // Stored in a field because MenuGo parents every menu here. Without this assignment
            // the menus would have no parent.
            menuSystem = UiObj("MenuSystem", ui);
            menuSystem.AddComponent<Canvas>();
            menuSystem.AddComponent<CanvasGroup>();
            menuSystem.AddComponent<GameMenuManager>();

            // Made before any menu, so the background is the first child of MenuSystem.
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

            // Its managers, one of each type, are linked by LinkManagers.
            rootGO.harvestUI = harvestUI;
        }

        /// <summary>A menu object: its slide Animator and UpDownSlider, and a title.</summary>
        private GameObject MenuGo(string name, string titleId)
        {
            // Every menu hangs directly under menuSystem. The Animator and UpDownSlider are added
            // before the caller adds the manager, which keeps the order the class summary depends
            // on.
            GameObject go = UiObj(name, menuSystem);
            Anim(go, MenuSlideController(), true);
            go.AddComponent<UpDownSlider>();
            // A null titleId, as the chateau menu and the financial report pass, gives a menu with
            // no Title label.
            if (titleId != null)
            {
                Label(go, "Title", titleId);
            }
            return go;
        }

        // ---- planting ----

        private void BuildVarietalMenu()
        {
            // Planting menu: three soil selectors with two grape cards each, six plant buttons in
            // all, plus a cancel button.
            GameObject go = MenuGo("VarietalMenu", "VarietalTitle");
            // Collects each card's plant button keyed by its grape while the selectors are built,
            // so the manager can be given every button afterwards. A grape passed twice would keep
            // only its last button.
            Dictionary<GrapeTypes, Button> plantButtons = new Dictionary<GrapeTypes, Button>();
            // Each soil gets its own pair of grapes. For example, the loam selector holds the
            // Cabernet and Chardonnay cards.
            GameObject loam = Selector(go, "LoamSelector", plantButtons, GrapeTypes.Cabernet, GrapeTypes.Chardonnay);
            GameObject clay = Selector(go, "ClaySelector", plantButtons, GrapeTypes.Merlot, GrapeTypes.Pinot);
            GameObject stony = Selector(go, "StonySelector", plantButtons, GrapeTypes.Sauvignon, GrapeTypes.Syrah);
            Button cancel = Btn(go, "CancelButton", "CancelButton");

            VarietalManager manager = go.AddComponent<VarietalManager>();
            Set(manager, "loamSelector", loam);
            Set(manager, "claySelector", clay);
            Set(manager, "stonySelector", stony);
            // For each of the six grapes, the button is given to the manager under the name built
            // from the grape, so Cabernet's button goes under FieldName("CabernetPlantButton"),
            // and the click is wired to Plant.
            foreach (KeyValuePair<GrapeTypes, Button> pair in plantButtons)
            {
                Set(manager, FieldName(pair.Key + "PlantButton"), pair.Value);
                // The int is the GrapeTypes value, as VarietalManager.Plant casts it back.
                Wire(pair.Value, manager, "Plant", (int)pair.Key);
            }
            // Cancel takes no argument, unlike Plant.
            Wire(cancel, manager, "Cancel");
            menus.varietal = manager;
        }

        /// <summary>
        /// Builds one soil selector holding a card for each grape in `grapes`, in the order given,
        /// and records every card's plant button in `plantButtons`.
        /// </summary>
        private GameObject Selector(GameObject menu, string name, Dictionary<GrapeTypes, Button> plantButtons, params GrapeTypes[] grapes)
        {
            GameObject selector = UiObj(name, menu);
            foreach (GrapeTypes grape in grapes)
            {
                // The grape's name is part of each object and text id, so the Merlot card is
                // "MerlotCard", with name id "MerlotName" and a "MerlotPlantButton".
                GameObject card = UiObj(grape + "Card", selector);
                Label(card, "Name", grape + "Name");
                Label(card, "PlantingPriceLabel", "PlantingPrice");
                // The price and upkeep labels get no id, unlike the captions beside them. Their
                // Text components are handed to SetVarietalCosts together with the card's
                // grapeType.
                Text price = Label(card, "PlantingPrice", null);
                Label(card, "UpkeepLabel", "MonthlyUpkeep");
                Text upkeep = Label(card, "MaintenanceCost", null);
                SetVarietalCosts costs = card.AddComponent<SetVarietalCosts>();
                Set(costs, "grapeType", grape);
                Set(costs, "plantingPrice", price);
                Set(costs, "maintenanceCost", upkeep);

                // The plant button carries a DynamicTooltip and a SetVarietalTooltip set to the
                // same grape as the card's costs.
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
            // Created with no parent and moved under the menu later by WineTabs. The tabs are
            // named WineTab1 to WineTab3 in creation order, which is the order WineTabs reads them
            // back with GetChild.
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
            // The false argument keeps the Tabs object's local layout values when it moves under
            // the menu, instead of keeping its world position.
            tabs.transform.SetParent(menu.transform, false);
            // One TabSelector per menu. Each tab button calls SelectTab on it with that tab's
            // index.
            TabSelector selector = tabs.AddComponent<TabSelector>();
            WineTab[] wineTabs = new WineTab[NUM_WINE_TABS];
            // Relies on `tabs` having at least NUM_WINE_TABS children in order, which TabObjects
            // guarantees.
            for (int i = 0; i < NUM_WINE_TABS; i++)
            {
                GameObject tab = tabs.transform.GetChild(i).gameObject;
                TabButton(tab, selector, i);
                // The wine name label is given no id.
                SetTranslatedText wineName = Translated(tab, "WineName", null);
                GameObject box = UiObj("WineBox", tab);
                // The box is made first, then filled with the four trait rows and whatever
                // `content` adds, so the traits come first among the box's children.
                Dictionary<string, object> traits = Traits(box);
                // `content` receives the box and the tab index. It may return null, as the harvest
                // and press menus do, in which case the tab's sSwipe is left null.
                ScreenSwipe swipe = content(box, i);

                WineTab wineTab = tab.AddComponent<WineTab>();
                // Copies the eight trait controls (a slider and a value label for each of the four
                // traits) onto the WineTab by their field names.
                SetAll(wineTab, traits);
                Set(wineTab, "wineName", wineName);
                Set(wineTab, "wineBox", box);
                Set(wineTab, "tabOn", Sprite("TabOn"));
                Set(wineTab, "tabOff", Sprite("TabOff"));
                Set(wineTab, "sSwipe", swipe);
                wineTabs[i] = wineTab;
            }
            return wineTabs;
        }

        /// <summary>A tab's image and button: a click selects tab `index` of the selector.</summary>
        private static void TabButton(GameObject tab, UnityEngine.Object selector, int index)
        {
            Image image = tab.AddComponent<Image>();
            Button button = tab.AddComponent<Button>();
            button.targetGraphic = image;
            // Adds a persistent listener with the index as its argument, so the tab-to-index link
            // is stored with the button rather than captured in a closure.
            button.onClick.AddPersistentListener(selector, "SelectTab", index);
        }

        /// <summary>A wine's four characteristics, each a label, a slider and its value, by the fields that show them.</summary>
        private static Dictionary<string, object> Traits(GameObject parent)
        {
            // Maps field names to controls. FieldName(trait) maps to the slider and
            // FieldName(trait) + "Val" maps to the value label, so the four traits give eight
            // entries.
            Dictionary<string, object> fields = new Dictionary<string, object>();
            foreach (string trait in new[] { "Acidity", "Sweetness", "Tannins", "Body" })
            {
                Label(parent, trait + "Label", trait);
                // Each trait's slider runs from 0 to 10 and starts at 0.
                fields[FieldName(trait)] = Sld(parent, trait, 0f, 10f, true, 0f);
                fields[FieldName(trait) + "Val"] = Label(parent, trait + "Val", null);
            }
            return fields;
        }

        /// <summary>
        /// Calls Set once per dictionary entry, so the keys must match the target's field names.
        /// This is how Traits' output reaches WineTab and CellarEntry.
        /// </summary>
        private static void SetAll(object target, Dictionary<string, object> fields)
        {
            foreach (KeyValuePair<string, object> pair in fields)
            {
                Set(target, pair.Key, pair.Value);
            }
        }

        /// <summary>
        /// A carousel (ScreenSwipe) of cards, one a screen, the first showing: the up button goes to
        /// the next card, the down button to the previous one.
        /// </summary>
        private T Swipe<T>(GameObject parent, string name, int count, Action<GameObject, int> card) where T : ScreenSwipe
        {
            // `count` screens are created, and only the first (i == 0) starts active. For example,
            // the fermentation carousel starts on its one-month card.
            GameObject go = UiObj(name, parent);
            GameObject[] screens = new GameObject[count];
            for (int i = 0; i < count; i++)
            {
                screens[i] = UiObj("Screen" + (i + 1), go, i == 0);
                // The callback fills each screen right after it is made, before the next screen
                // exists.
                card(screens[i], i);
            }
            // Both buttons are made even when `count` is 1, as in the construction menu.
            Button up = SignBtn(go, "NextButton", ">");
            Button down = SignBtn(go, "PreviousButton", "<");
            // The carousel component is added after its screens and buttons exist. Its up and down
            // buttons are assigned directly, while the screens go through Set.
            T swipe = go.AddComponent<T>();
            swipe.upButton = up;
            swipe.downButton = down;
            Set(swipe, "screens", screens);
            // The up button advances to the next screen and the down button goes back to the
            // previous one.
            Wire(up, swipe, "GoToNextLevelScreen");
            Wire(down, swipe, "GoToPreviousLevelScreen");
            return swipe;
        }

        /// <summary>
        /// Wraps a translated label in its own object and returns that holder, so the holder's
        /// active state is what callers and managers toggle. Most callers pass false, so the note
        /// starts hidden.
        /// </summary>
        private static GameObject Note(GameObject parent, string name, string id, bool active)
        {
            GameObject go = UiObj(name, parent, active);
            Label(go, "Text", id);
            return go;
        }

        /// <summary>
        /// A winemaking step's menu: its wine tabs, whose boxes `content` fills, then the step's
        /// button, which `method` of the step's manager answers; the manager runs the step's HUD
        /// progress bar, if it has one.
        /// </summary>
        private M StepMenu<M>(string step, string button, string method, Func<GameObject, int, ScreenSwipe> content) where M : AbstractMenu
        {
            // The tabs are made before MenuGo creates the menu, which is the order the TabObjects
            // summary depends on.
            GameObject tabs = TabObjects();
            GameObject go = MenuGo(step + "Menu", step + "Title");
            WineTabs(go, tabs, content);
            // The button's object name and its text id are the same string, for example
            // "FermentButton".
            Button stepButton = Btn(go, button, button);
            M manager = go.AddComponent<M>();
            // Only managers derived from AbstractProgressMenuManager take a progress bar. It is
            // looked up by the step name, so "Press" reads progressUIs["Press"].
            if (manager is AbstractProgressMenuManager)
            {
                Set(manager, "progressUI", progressUIs[step]);
            }
            // The button is wired only after the manager exists, since Wire targets the manager.
            Wire(stepButton, manager, method);
            return manager;
        }

        /// <summary>
        /// The menu of a step whose cards unlock with the chateau's level (crushing methods,
        /// barrels): a warning, the step's button and the two unlock buttons, then the wine tabs,
        /// each a carousel of `cards` cards (`card` fills one and gives it those three buttons).
        /// The manager holds the buttons; `method` answers the step's button, `unlock2` and
        /// `unlock3` the unlock buttons.
        /// </summary>
        private M LockedStepMenu<M, S>(string step, string warningName, string warningId, string warningField, string swipe,
            int cards, Action<GameObject, int, Button, Button, Button> card, string method, string unlock2, string unlock3)
            where M : AbstractProgressMenuManager where S : ScreenSwipe
        {
            // As in StepMenu, the tabs are created ahead of the menu object.
            GameObject tabs = TabObjects();
            GameObject go = MenuGo(step + "Menu", step + "Title");
            // The warning note starts hidden.
            GameObject warning = Note(go, warningName, warningId, false);
            // The step button and both unlock buttons are made before the tabs so every card
            // callback can receive them. All cards on all tabs share these same three buttons.
            Button stepButton = Btn(go, step + "Button", step + "Button");
            Button level2 = Btn(go, "UnlockLevel2Button", "UnlockLevel2");
            Button level3 = Btn(go, "UnlockLevel3Button", "UnlockLevel3");
            // Each tab's box holds its own carousel of `cards` screens, and `card` fills each
            // screen with the screen index plus the shared buttons.
            WineTabs(go, tabs, (box, tab) => Swipe<S>(box, swipe, cards, (screen, i) => card(screen, i, stepButton, level2, level3)));

            M manager = go.AddComponent<M>();
            // Unlike StepMenu there is no type test here: M is constrained to
            // AbstractProgressMenuManager, so every locked step has a progress bar.
            Set(manager, "progressUI", progressUIs[step]);
            Set(manager, warningField, warning);
            // The field name is built from the step, so "Crush" gives FieldName("Crush") +
            // "Button".
            Set(manager, FieldName(step) + "Button", stepButton);
            Set(manager, "level2UnlockButton", level2);
            Set(manager, "level3UnlockButton", level3);
            Wire(stepButton, manager, method);
            // `unlock2` answers the level-2 button and `unlock3` the level-3 button.
            Wire(level2, manager, unlock2);
            Wire(level3, manager, unlock3);
            return manager;
        }

        private void BuildHarvestMenu()
        {
            // The harvest step's only button is CloseButton, wired to Close. Its content callback
            // adds an info panel and returns null, so the tabs have no carousel.
            menus.harvest = StepMenu<HarvestManager>("Harvest", "CloseButton", "Close", (box, i) =>
            {
                // Each wine tab gets its own HarvestInfo with a barrel count label and three
                // notes.
                GameObject infoGo = UiObj("HarvestInfo", box);
                Label(infoGo, "BarrelsLabel", "BarrelsTitle");
                Text barrels = Label(infoGo, "NumBarrels", null);
                HarvestInfo info = infoGo.AddComponent<HarvestInfo>();
                Set(info, "numBarrels", barrels);
                // The three notes start hidden.
                Set(info, "overexposed", Note(infoGo, "Overexposed", "OverexposedName", false));
                Set(info, "fungalRot", Note(infoGo, "FungalRot", "FungalRotName", false));
                Set(info, "pesticideTaste", Note(infoGo, "PesticideTaste", "PesticideName", false));
                return null;
            });
        }

        private void BuildCrushMenu()
        {
            // Cards in CrushingMethods order; "Choose" means no method chosen yet.
            CrushingMethods[] methods = { CrushingMethods.Choose, CrushingMethods.Pipeage, CrushingMethods.Traditional, CrushingMethods.Motorised };
            // Parallel to `methods`: card i uses tannins[i] and durations[i]. For example, card 1
            // (Pipeage) adds 1 tannin with a duration of 3, and card 3 (Motorised) adds 3 with a
            // duration of 1.
            int[] tannins = { 0, 1, 2, 3 };
            float[] durations = { 0f, 3f, 2f, 1f };
            // Crush uses the "ChooseMethodWarning" note under the field name as spelled,
            // "chooseMethodwarningText", and a carousel named "MethodSwipe".
            menus.crushing = LockedStepMenu<CrushingManager, ScreenSwipeCrush>("Crush", "ChooseMethodWarning", "ChooseMethodWarning",
                "chooseMethodwarningText", "MethodSwipe", methods.Length, (screen, i, crush, level2, level3) =>
                {
                    Label(screen, "Name", methods[i] + "Method");
                    Img(screen, "Illustration", methods[i] + "Illustration");
                    CrushingInfo info = screen.AddComponent<CrushingInfo>();
                    info.method = methods[i];
                    info.tanninInc = tannins[i];
                    info.durationPerVarietal = durations[i];
                    info.illustration = Sprite(methods[i] + "Illustration");
                    // Only index 3, the Motorised card, shows "NeedsLevel3"; every other card gets
                    // "NeedsLevel2". The note starts hidden either way.
                    info.lockedText = Note(screen, "LockedText", i == 3 ? "NeedsLevel3" : "NeedsLevel2", false);
                    // No card starts unlockable.
                    info.canUnlockMethod = false;
                    // The Traditional and Motorised cards start locked, while the Choose and
                    // Pipeage cards do not.
                    info.methodIsLocked = methods[i] == CrushingMethods.Traditional || methods[i] == CrushingMethods.Motorised;
                    info.crushButton = crush;
                    info.level2Button = level2;
                    info.level3Button = level3;
                }, "CrushGrapes", "UnlockTraditionals", "UnlockMotorised");
        }

        private void BuildFermentMenu()
        {
            // Three cards whose position sets their value: index i means i + 1 months.
            string[] names = { "OneMonth", "TwoMonths", "ThreeMonths" };
            // The carousel built in the callback is returned, so here each WineTab's sSwipe is
            // set, unlike in the harvest and press menus.
            menus.fermentation = StepMenu<FermentationManager>("Ferment", "FermentButton", "LeaveToFerment",
                (box, tab) => Swipe<ScreenSwipeFerment>(box, "DurationSwipe", names.Length, (screen, i) =>
                {
                    Label(screen, "Name", names[i]);
                    FermentDuration duration = screen.AddComponent<FermentDuration>();
                    // Duration and sweetness get the same value. For example, the "TwoMonths" card
                    // at i = 1 sets both to 2.
                    duration.duration = i + 1;
                    Set(duration, "sweetness", i + 1);
                }));
        }

        private void BuildPressMenu()
        {
            // The callback returns null, so the press tabs have no carousel. Each tab gets its own
            // PressController instead.
            menus.pressing = StepMenu<PressingManager>("Press", "PressButton", "BeginPressing", (box, i) =>
            {
                GameObject pressGo = UiObj("PressController", box);
                Text freeRun = Label(pressGo, "FreeRunText", "FreeRunId");
                Text pressed = Label(pressGo, "PressedText", "PressedJuiceId");
                Image top = Img(pressGo, "TopJuice", "Juice");
                Image bottom = Img(pressGo, "BottomJuice", "Juice");
                // The ratio slider runs from 0 to 10 and starts at 9.
                Slider ratio = Sld(pressGo, "PressRatio", 0f, 10f, true, 9f);
                PressController controller = pressGo.AddComponent<PressController>();
                Set(controller, "pressRatio", ratio);
                Set(controller, "freeRunText", freeRun);
                Set(controller, "pressedText", pressed);
                Set(controller, "topJuice", top);
                Set(controller, "bottomJuice", bottom);
                // Any change to the slider calls SetPressingTexts on this tab's own controller.
                ratio.onValueChanged.AddPersistentListener(controller, "SetPressingTexts");
                return null;
            });
        }

        private void BuildAgeMenu()
        {
            // Cards in BarrelTypes order.
            BarrelTypes[] barrels = { BarrelTypes.Choose, BarrelTypes.Steel, BarrelTypes.French, BarrelTypes.White };
            // The ageing step's button is "AgeButton", answered by Done. The warning note is named
            // "WarningText" and is set under the field warningText.
            menus.ageing = LockedStepMenu<AgeingManager, ScreenSwipeAgeing>("Age", "WarningText", "ChooseBarrelWarning",
                "warningText", "BarrelSwipe", barrels.Length, (screen, i, age, level2, level3) =>
                {
                    Label(screen, "Name", barrels[i] + "Barrel");
                    BarrelInfo info = screen.AddComponent<BarrelInfo>();
                    info.barrelType = barrels[i];
                    // Only the White barrel card shows "NeedsLevel3"; every other card shows
                    // "NeedsLevel2".
                    info.lockedText = Note(screen, "LockedText", barrels[i] == BarrelTypes.White ? "NeedsLevel3" : "NeedsLevel2", false);
                    info.canUnlockMethod = false;
                    // The Steel and White cards start locked, while the Choose and French cards do
                    // not. The level-2 button unlocks steel (UnlockSteelVats) and the level-3
                    // button unlocks white oak (UnlockWhiteOak).
                    info.methodIsLocked = barrels[i] == BarrelTypes.Steel || barrels[i] == BarrelTypes.White;
                    info.barrelButton = age;
                    info.level2Button = level2;
                    info.level3Button = level3;
                }, "Done", "UnlockSteelVats", "UnlockWhiteOak");
        }

        // ---- cellar ----

        private void BuildCellarMenu()
        {
            // The cellar shows two scrollable lists, barrels and bottles, switched by two tabs.
            GameObject go = MenuGo("CellarMenu", "CellarTitle");
            Text vineyardName = Label(go, "VineyardName", null);
            // The menu stays active from the load, so its OnEnable names it only then; the label
            // takes the name given to a new game as the HUD's does.
            Set(vineyardName.gameObject.AddComponent<SetVineyardName>(), "text", vineyardName);

            // Each list and its scrollbar are siblings directly under the menu. Each CellarTab is
            // given both of them.
            GameObject barrelList = UiObj("BarrelList", go);
            GameObject barrelContent = UiObj("Content", barrelList);
            GameObject barrelScrollbar = UiObj("BarrelScrollbar", go);
            GameObject bottleList = UiObj("BottleList", go);
            GameObject bottleContent = UiObj("Content", bottleList);
            GameObject bottleScrollbar = UiObj("BottleScrollbar", go);

            // Tab order sets each tab's index: the barrel tab is 0 and the bottle tab is 1.
            GameObject tabs = UiObj("Tabs", go);
            CellarTabSelector selector = tabs.AddComponent<CellarTabSelector>();
            SetTranslatedText numBarrels = CellarTab(tabs, "BarrelTab", 0, selector, barrelList, barrelScrollbar, "NumBarrels");
            SetTranslatedText numBottles = CellarTab(tabs, "BottleTab", 1, selector, bottleList, bottleScrollbar, "NumBottles");
            Button close = Btn(go, "CloseButton", "CloseButton");

            CellarManager manager = go.AddComponent<CellarManager>();
            // The row templates are built now, under PrefabRoot, and kept by the manager.
            Set(manager, "barrelPrefab", CellarEntryPrefab<BarrelEntry>("BarrelEntry"));
            Set(manager, "bottlePrefab", CellarEntryPrefab<BottleEntry>("BottleEntry"));
            // Rows are meant to go under each list's "Content" child, not the list object itself.
            Set(manager, "barrelParent", (RectTransform)barrelContent.transform);
            Set(manager, "bottleParent", (RectTransform)bottleContent.transform);
            Set(manager, "numBarrels", numBarrels);
            Set(manager, "numBottles", numBottles);
            Set(manager, "vineyardName", vineyardName);
            // Child 1 is the BottleTab made by the second CellarTab call. Its Button was added
            // there by TabButton.
            Set(manager, "bottleTab", tabs.transform.GetChild(1).GetComponent<Button>());
            Wire(close, manager, "CloseCellar");
            menus.cellar = manager;
        }

        /// <summary>A cellar tab button; its label counts the stored items against the capacity.</summary>
        private SetTranslatedText CellarTab(GameObject tabs, string name, int index, CellarTabSelector selector,
            GameObject list, GameObject scrollbar, string countName)
        {
            // The tab button's index is what makes CellarTabSelector.SelectTab switch to it. The
            // returned count label is wired to the manager by the caller, not to the tab.
            GameObject tab = UiObj(name, tabs);
            TabButton(tab, selector, index);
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
            // Made under PrefabRoot, not under a menu, because this is a template and not a live
            // row.
            GameObject go = UiObj(name, PrefabRoot);
            // The date label gets an empty id while the count label gets none. The date is later
            // handed over twice, as its SetTranslatedText and as its Text.
            Text dateMade = Label(go, "DateMade", string.Empty);
            Text ageInMonths = Label(go, "AgeInMonths", string.Empty);
            Text numItems = Label(go, "NumItems", null);

            // The four traits go in their own "Characteristics" child, keyed by the same field
            // names as on WineTab.
            Dictionary<string, object> traits = Traits(UiObj("Characteristics", go));

            // The flavour slots start hidden; a row shows one per flavour of its wine.
            GameObject flavours = UiObj("Flavours", go);
            // Five flavour slots, each with a tooltip.
            Image[] flavourImages = new Image[5];
            for (int i = 0; i < flavourImages.Length; i++)
            {
                flavourImages[i] = Img(flavours, "Flavour" + (i + 1));
                flavourImages[i].gameObject.AddComponent<DynamicTooltip>();
                flavourImages[i].gameObject.SetActive(false);
            }
            Dictionary<string, Image> flaws = new Dictionary<string, Image>();
            // The keys are the entry's field names. The object name comes from ObjectName(key),
            // and the sprite is that same name with "Image" replaced by "Icon".
            foreach (string flaw in new[] { "fungalImage", "overexposedImage", "pesticideImage", "vintageImage" })
            {
                flaws[flaw] = Img(go, ObjectName(flaw), ObjectName(flaw).Replace("Image", "Icon"), false);
                flaws[flaw].gameObject.AddComponent<DynamicTooltip>();
            }

            // Every row can discard its wine. The remaining buttons depend on the row type.
            Button discard = Btn(go, "DiscardButton", "DiscardButton");
            // Only the branch matching T assigns its buttons, so a barrel row leaves tasting and
            // sell null and a bottle row leaves bottle null. Each is used only in the matching
            // branch below.
            Button bottle = null, tasting = null, sell = null;
            if (typeof(T) == typeof(BarrelEntry))
            {
                bottle = Btn(go, "BottleButton", "BottleButton");
            }
            else
            {
                tasting = Btn(go, "TastingButton", "TastingButton");
                sell = Btn(go, "SellButton", "SellButton");
                // The sell button starts hidden.
                sell.gameObject.SetActive(false);
            }

            // The component is added only after all its children exist, so every Set below has its
            // target ready.
            T entry = go.AddComponent<T>();
            Set(entry, "dateMade", dateMade.GetComponent<SetTranslatedText>());
            Set(entry, "dateMadeText", dateMade);
            Set(entry, "ageInMonthsText", ageInMonths);
            Set(entry, "numItems", numItems);
            SetAll(entry, traits);
            Set(entry, "flavourImages", flavourImages);
            foreach (KeyValuePair<string, Image> pair in flaws)
            {
                Set(entry, pair.Key, pair.Value);
            }
            Wire(discard, entry, "DiscardWine");

            // Repeats the type split made above, now on the instance, so that each branch uses
            // only the buttons it created.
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
                // The bottle's rating row is five empty stars.
                Row(stars, "Star", 5, "EmptyStar");
                Set(entry, "starsParent", stars);
                // Tasting and sell are passed as their GameObjects, not as Buttons.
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
            // Bottling holds a wine name input, two carousels (bottle shape and lid), the costs, a
            // note and two buttons.
            GameObject go = MenuGo("BottlingMenu", "BottlingTitle");
            Label(go, "WineNameLabel", "WineNameLabel");
            InputField nameInput = Field(go, "WineNameInput", string.Empty);
            BottleTypes[] shapes = { BottleTypes.PurpleBottle, BottleTypes.GreenBottle };
            // The shape and lid carousels are not handed to BottlingManager here. Each card
            // carries an info component giving its bottle or lid type.
            Swipe<ScreenSwipeBottleShape>(go, "BottleShapeSwipe", shapes.Length, (screen, i) =>
            {
                // The enum's name serves as both the label id and, for the shape, the sprite name.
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
            // Unlike the other notes, this one is created active.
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
            // One row per critic, each with a portrait, name, credibility stars, a selection
            // marker and a pick button.
            GameObject go = MenuGo("WineTastingMenu", "TastingTitle");
            Text numChosen = Label(go, "NumChosen", null);
            GameObject critics = UiObj("Critics", go);
            // Name and credibility star count for each critic, in row order. Row i uses index i
            // here and the sprite "Critic" + (i + 1).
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
                // Every critic's row is given five full star objects, whatever its credibility
                // count.
                Row(credibility, "Star", 5, "Star");
                GameObject marker = Img(row, "SelectedMarker", "Tick").gameObject;
                Button pick = Btn(row, "PickButton", "PickButton");
                CriticEntry entry = row.AddComponent<CriticEntry>();
                // Each entry gets its critic's data directly, not through Set.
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
                // Picking calls ClickCritic on that row's own entry; the manager is given only the
                // number-chosen label and the hold button.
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
            // The review menu shows the final star rating and three critic review cards.
            GameObject go = MenuGo("WineReviewMenu", "ReviewTitle");
            GameObject finalStars = UiObj("FinalStars", go);
            // Both the final rating and each card's rating start as five empty stars.
            Row(finalStars, "Star", 5, "EmptyStar");
            GameObject reviews = UiObj("Reviews", go);
            // Three review cards, made whatever the number of critics picked in the tasting menu.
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
            // Fill is called on the manager after its stars parent is set.
            Fill(manager);
            Wire(close, manager, "CloseMenus");
            menus.wineReview = manager;
        }

        private void BuildWineMarketMenu()
        {
            GameObject go = MenuGo("WineMarketMenu", "MarketTitle");
            Label(go, "QuantityAvailableLabel", "QuantityAvailable");
            Text available = Label(go, "QuantityAvailable", null);
            // One row per distributor: Ferre, Hougang, Manhattan.
            GameObject distributors = UiObj("Distributors", go);
            List<DistributorEntry> entries = new List<DistributorEntry>();
            foreach (Distributors distributor in new[] { Distributors.Ferre, Distributors.Hougang, Distributors.Manhattan })
            {
                GameObject row = UiObj(distributor.ToString(), distributors);
                // The distributor's name is passed as the last argument with a null id.
                Label(row, "Name", null, distributor.ToString());
                // Each quantity field starts at "0".
                InputField quantity = Field(row, "Quantity", "0");
                Text selling = Label(row, "SellingText", null);
                GameObject rating = UiObj("Rating", row);
                Row(rating, "Point", 5, "RatingPoint");
                DistributorEntry entry = row.AddComponent<DistributorEntry>();
                DistributorData data = new DistributorData();
                data.distributor = distributor;
                // Every distributor starts with a relationship rating of 1 and a five-point rating
                // row.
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
            // Both listeners are added for each row's field in this order, so the row's handler
            // runs before the market's.
            foreach (DistributorEntry entry in entries)
            {
                // The row clamps its quantity first; then the market counts the bottles left.
                entry.quantityInput.onEndEdit.AddPersistentListener(entry, "EndedQuantityInput");
                entry.quantityInput.onEndEdit.AddPersistentListener(manager, "EndedQuantityInput");
            }
            Wire(sell, manager, "SellWine");
            // Done and Cancel call the same method.
            Wire(done, manager, "Cancel");
            Wire(cancel, manager, "Cancel");
            menus.wineMarket = manager;
        }

        // ---- office, construction, chateau ----

        private void BuildWorkersOfficeMenu()
        {
            // One research card for each of the eight actions.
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
                // The status label's translated text is handed to SetActionInfo along with the
                // cost, time and renown labels.
                SetTranslatedText status = Translated(card, "Status", null);
                SetActionInfo info = card.AddComponent<SetActionInfo>();
                Set(info, "action", action);
                Set(info, "actionCostText", cost);
                Set(info, "researchTimeText", months);
                Set(info, "renownCostText", renown);
                Set(info, "statusText", status);
                // The insufficient funds, insufficient renown and locked notes all start hidden.
                Set(info, "insufficientFundsText", Note(card, "InsufficientFunds", "InsufficientFunds", false));
                Set(info, "insufficientRenownText", Note(card, "InsufficientRenown", "InsufficientRenown", false));
                Set(info, "lockedText", Note(card, "Locked", "Locked", false));
                // Research calls the card's own SetActionInfo, not the office manager; the manager
                // answers only the close button.
                Wire(research, info, "ResearchAction");
            }
            Button close = Btn(go, "CloseButton", "CloseButton");
            WorkersOfficeManager manager = go.AddComponent<WorkersOfficeManager>();
            Wire(close, manager, "CloseMenu");
            menus.workersOffice = manager;
        }

        private void BuildConstructionMenu()
        {
            // Construction offers a single building, so its carousel has one card.
            GameObject go = MenuGo("ConstructionMenu", "ConstructionTitle");
            Swipe<ScreenSwipeBuildings>(go, "BuildingSwipe", 1, (screen, i) =>
            {
                Label(screen, "Name", "WorkersOfficeName");
                Label(screen, "PriceLabel", "CostLabel");
                Text price = Label(screen, "BuildingPrice", null);
                Label(screen, "UpkeepLabel", "MonthlyUpkeep");
                Text upkeep = Label(screen, "MaintenanceCost", null);
                BuildingInfo info = screen.AddComponent<BuildingInfo>();
                // The card is fixed to the workers office building; the price and upkeep labels
                // have no id.
                info.buildingType = PlainsBuildingTypes.WorkersOffice;
                Set(info, "buildingPrice", price);
                Set(info, "maintenanceCost", upkeep);
            });
            // The build button is the menu's first InteractableButton.
            Button build = Btn(go, "BuildButton", "BuildButton");
            build.gameObject.AddComponent<InteractableButton>();
            Button close = Btn(go, "CloseButton", "CloseButton");
            ConstructionManager manager = go.AddComponent<ConstructionManager>();
            // Build and Close both go to the ConstructionManager.
            Wire(build, manager, "Build");
            Wire(close, manager, "CloseMenu");
            menus.construction = manager;
        }

        private void BuildChateauMenu()
        {
            // A null title, so the chateau menu has no Title label.
            GameObject go = MenuGo("ChateauMenu", null);
            Button upgrade = Btn(go, "UpgradeButton", "UpgradeButton");
            Button report = Btn(go, "FinancialReportButton", "FinancialReportButton");
            Button close = Btn(go, "CloseButton", "CloseButton");
            GameObject fullyUpgraded = Note(go, "FullyUpgraded", "FullyUpgraded", false);
            Text warning = Label(go, "WarningText", null);
            // The warning label is hidden straight after it is made.
            warning.gameObject.SetActive(false);

            // The upgrade, fully-upgraded note and warning are set by name, then Fill runs last.
            ChateauUpgrade manager = go.AddComponent<ChateauUpgrade>();
            Set(manager, "upgradeButton", upgrade);
            Set(manager, "fullyUpgraded", fullyUpgraded);
            Set(manager, "warningText", warning);
            Fill(manager);
            Wire(upgrade, manager, "UpgradeChateau");
            Wire(report, manager, "OpenFinancialReport");
            Wire(close, manager, "CloseChateauUpgrade");
            menus.chateauUpgrade = manager;
        }

        /// <summary>The report sits on the same object as its saver (FinancialSaver).</summary>
        private void BuildFinancialReport()
        {
            // No title here either, since MenuGo is given null.
            GameObject go = MenuGo("FinancialReport", null);
            Text year = Label(go, "ReportYear", null);
            // Each string is the report's field name for that row. For example, "netIncome" makes
            // an object named ObjectName("netIncome") whose caption id is that name + "Label".
            string[] rows =
            {
                "distSales", "tavernSales", "propertySales", "otherIncome", "totalRev",
                "chateauMaint", "vineMaint", "lakeMaint", "forestMaint", "officeUpkeep", "winemakersWorkshop",
                "researchExpenses", "workerActions", "landPurchases", "harvestExpenses", "constructionExpenses",
                "vinePurchases", "storageExpenses", "otherExpenses", "totalExpenses", "netIncome",
            };
            // Collects the value labels by field name, then hands them all to the report once it
            // exists.
            Dictionary<string, Text> values = new Dictionary<string, Text>();
            foreach (string row in rows)
            {
                GameObject line = UiObj(ObjectName(row), go);
                Label(line, "Label", ObjectName(row) + "Label");
                values[row] = Label(line, "Value", null);
            }
            Button close = Btn(go, "CloseButton", "CloseButton");

            FinancialReport report = go.AddComponent<FinancialReport>();
            // The saver is added right after the report, on the same object.
            go.AddComponent<FinancialSaver>();
            Set(report, "reportYear", year);
            foreach (KeyValuePair<string, Text> pair in values)
            {
                // Sets the 21 row values by their raw field names, not by the object names.
                Set(report, pair.Key, pair.Value);
            }
            Wire(close, report, "CloseReport");
            menus.financialReport = report;
        }
    }
}
