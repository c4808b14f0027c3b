using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Terroir.Example
{
    /// <summary>The game view's HUD, the popups, the main menu with its settings, the save and load screens.</summary>
    public sealed partial class Scene
    {
        private SwapView swapView;
        private GameObject harvestUI;
        private readonly Dictionary<string, GameObject> progressUIs = new Dictionary<string, GameObject>();
        private EndGamePopup endGame;

        /// <summary>
        /// This must run before BuildMainMenu, BuildMenus and BuildSaveLoad. The main menu wires
        /// Resume to swapView and passes hud to it. The step menus read harvestUI and progressUIs,
        /// both made here.
        /// </summary>
        private void BuildHud()
        {
            hud = UiObj("HUD", ui);
            hud.AddComponent<Canvas>();

            // SwapView switches between this HUD and the main menu.
            swapView = Obj("SwapView", systems).AddComponent<SwapView>();

            // Money wakes before the cards and menus that read its culture in their Awake.
            GameObject top = UiObj("TopBar", hud);
            Label(top, "Balance", null).gameObject.AddComponent<Money>();
            Label(top, "RenownLabel", "HudRenown");
            Label(top, "Renown", null, "0").gameObject.AddComponent<SetChateauRenown>();
            Label(top, "YieldLabel", "HudYield");
            Label(top, "Yield", null, "0").gameObject.AddComponent<SetTotalYieldUI>();
            Text vineyardName = Label(top, "VineyardName", null);
            // Fields are named by string in these Set calls, so the compiler does not check them
            // against the component. A renamed field must be renamed in every call that names it.
            Set(vineyardName.gameObject.AddComponent<SetVineyardName>(), "text", vineyardName);

            GameObject date = UiObj("DatePanel", top);
            date.AddComponent<Image>();
            SetTranslatedText season = Translated(date, "Season", null);
            SetTranslatedText month = Translated(date, "Month", null);
            Text year = Label(date, "Year", null);
            SetTranslatedText weather = Translated(date, "Weather", null);
            TimePropertySwitcher switcher = date.AddComponent<TimePropertySwitcher>();
            // One sprite per season, spring first.
            Set(switcher, "seasonSprites", new[] { Sprite("SpringIcon"), Sprite("SummerIcon"), Sprite("AutumnIcon"), Sprite("WinterIcon") });
            Set(switcher, "seasonText", season);
            Set(switcher, "monthText", month);
            Set(switcher, "yearText", year);
            Set(switcher, "weatherText", weather);

            GameObject timeControls = UiObj("TimeControls", hud);
            JustPauseTime justPause = timeControls.AddComponent<JustPauseTime>();
            // Both buttons call the one JustPauseTime on TimeControls, which also receives the two
            // underlines below.
            Btn(timeControls, "PauseButton", "HudPause", justPause, "PressPause");
            Btn(timeControls, "PlayButton", "HudPlay", justPause, "PressPlay");
            Set(justPause, "pauseUnderline", Img(timeControls, "PauseUnderline", "Underline").gameObject);
            Set(justPause, "playUnderline", Img(timeControls, "PlayUnderline", "Underline").gameObject);

            // This is the method the main menu's Resume button calls, with false where Resume
            // passes true.
            Btn(hud, "MenuButton", "HudMenu", swapView, "SwapToGameView", false);
            GameObject cellarButton = Btn(hud, "CellarButton", "HudCellar").gameObject;
            Wire(cellarButton.GetComponent<Button>(), cellarButton.AddComponent<CellarButton>(), "OpenCellar");
            GameObject chateauButton = Btn(hud, "ChateauButton", "HudChateau").gameObject;
            Wire(chateauButton.GetComponent<Button>(), chateauButton.AddComponent<ChateauUpgradeButton>(), "OpenChateauUpgradeMenu");
            // The panel is built before its button, because the button is wired to the panel's
            // SetActive(true).
            GameObject itemsPanel = BuildItemsPanel();
            Button itemsButton = Btn(hud, "ItemsButton", "HudItems", itemsPanel, "SetActive", true);
            Button officeButton = BuildOfficeButtons();

            BuildRipenessIndicator();

            // The harvest bar is kept apart for RootGO. The other bars are keyed by step name.
            // StepMenu and LockedStepMenu look them up by exactly "Crush", "Ferment", "Press" and
            // "Age".
            harvestUI = ProgressBar("HarvestProgress", "HarvestTitle");
            foreach (string step in new[] { "Crush", "Ferment", "Press", "Age" })
            {
                progressUIs[step] = ProgressBar(step + "Progress", step + "Title");
            }

            // The main menu button is not among these.
            Set(hud.AddComponent<ScreenButtonEnabler>(), "buttons", new[]
            {
                cellarButton.GetComponent<Button>(), chateauButton.GetComponent<Button>(), officeButton, itemsButton,
            });
        }

        /// <summary>A titled bar on the HUD; its owner finds the Slider below it while it is active.</summary>
        private GameObject ProgressBar(string name, string titleId)
        {
            GameObject go = UiObj(name, hud);
            Label(go, "Title", titleId);
            Sld(go, "Bar", 0f, 1f, false, 0f);
            return go;
        }

        /// <summary>
        /// The workers button and the bar of action buttons it opens. Only the shears need no
        /// research; the other buttons stay hidden until their research is done.
        /// </summary>
        private Button BuildOfficeButtons()
        {
            GameObject toggle = Btn(hud, "OfficeButton", "HudOffice").gameObject;
            WorkersOfficeButton workers = toggle.AddComponent<WorkersOfficeButton>();
            Wire(toggle.GetComponent<Button>(), workers, "ShowAllResearchedButtons");

            GameObject bar = UiObj("ActionButtons", hud);
            Set(workers, "buttonParent", bar);
            // This array runs parallel to officeActions: fields[i] takes the button of
            // officeActions[i]. officeActions must be in this order, shears first, with at most
            // ten entries, or the lookup throws IndexOutOfRangeException.
            string[] fields = { "shearsButton", "fruitflyButton", "phylloxeraButton", "fastHarvestButton", "prepareFieldButton",
                "trimFoliageButton", "optimiseFoliageButton", "clearForestButton", "plantForestButton", "fertiliseVinesButton" };
            for (int i = 0; i < officeActions.Count; i++)
            {
                OfficeAction action = officeActions[i];
                Button button = Btn(bar, action.name + "Button", null, officeButtons, action.click);
                GameObject go = button.gameObject;
                go.AddComponent<DynamicTooltip>();
                Set(go.AddComponent<SetOfficeTooltip>(), "tooltipId", action.name);
                Set(go.AddComponent<OnEnableOfficeButton>(), "officeManager", action.manager);
                // The manager's button is set directly on it, not through Set.
                action.manager.button = button;
                // ColorBlock is a struct. The copy must be changed and assigned back, or the
                // button keeps its old colours.
                ColorBlock colours = button.colors;
                colours.normalColor = new Color(0.3f, 0.55f, 0.95f);
                colours.disabledColor = new Color(0.6f, 0.6f, 0.6f);
                button.colors = colours;
                Set(workers, fields[i], go);
                // Only the first button, the shears, starts shown.
                if (i > 0)
                {
                    go.SetActive(false);
                }
            }
            return toggle.GetComponent<Button>();
        }

        /// <summary>The decorations for sale (AmbientItemInfo); nothing in the game opens the panel but its HUD button.</summary>
        private GameObject BuildItemsPanel()
        {
            // The panel starts hidden. Only its HUD button shows it, and its close button hides it
            // again.
            GameObject panel = UiObj("ItemsPanel", hud, false);
            Label(panel, "Title", "HudItems");
            var items = new[]
            {
                new { type = AmbientItems.Lighthouse, price = 50000f, renown = 10, position = new Vector3(-60f, 0f, 20f) },
                new { type = AmbientItems.Boat, price = 20000f, renown = 5, position = new Vector3(-55f, 0f, -10f) },
                new { type = AmbientItems.Parasol, price = 5000f, renown = 2, position = new Vector3(-50f, 0f, 0f) },
            };
            foreach (var item in items)
            {
                string name = item.type.ToString();
                // The template sits under PrefabRoot, so scene path lookups and tile searches skip
                // it.
                GameObject prefab = Obj(name, PrefabRoot);
                prefab.transform.localPosition = item.position;
                Mesh(prefab, new Vector3(4f, 8f, 4f), Mat(name, new Color(0.9f, 0.9f, 0.9f)));

                GameObject entry = UiObj(name + "Item", panel);
                Label(entry, "Name", name + "Name");
                Text price = Label(entry, "ItemPrice", null);
                Label(entry, "RenownLabel", "HudRenown");
                Text renown = Label(entry, "RenownBonus", null);
                Button buy = Btn(entry, "BuyButton", "BuyButton");
                AmbientItemInfo info = entry.AddComponent<AmbientItemInfo>();
                info.itemType = item.type;
                // itemType and itemPrice are public and set directly. The rest go through Set.
                info.itemPrice = item.price;
                Set(info, "itemPrefab", prefab);
                Set(info, "renownBonus", item.renown);
                Set(info, "itemPriceText", price);
                Set(info, "renownBonusText", renown);
                Wire(buy, info, "BuyItem");
            }
            Btn(panel, "CloseButton", "CloseButton", panel, "SetActive", false);
            return panel;
        }

        private void BuildRipenessIndicator()
        {
            GameObject go = UiObj("RipenessIndicator", hud);
            List<NewIndicator> indicators = new List<NewIndicator>();
            foreach (string side in new[] { "LeftIndicator", "CentreIndicator", "RightIndicator" })
            {
                GameObject indicatorGo = UiObj(side, go);
                Text initials = Label(indicatorGo, "Initials", null);
                GameObject dotsParent = UiObj("Dots", indicatorGo);
                // Ten dots for each of the three indicators.
                List<GameObject> dots = Row(dotsParent, "Dot", 10, "RipenessDot");
                GameObject warning = Img(indicatorGo, "FruitFlyWarning", "FruitFlyIcon").gameObject;
                Text loss = Label(warning, "YieldLoss", null);
                NewIndicator indicator = indicatorGo.AddComponent<NewIndicator>();
                Set(indicator, "initials", initials);
                Set(indicator, "dots", dots);
                Set(indicator, "fruitFlyWarning", warning);
                Set(indicator, "yieldLossText", loss);
                indicators.Add(indicator);
            }
            Set(go.AddComponent<NewRipenessIndicator>(), "indicators", indicators);
        }

        private void BuildPopups()
        {
            GameObject popups = UiObj("Popups", ui);
            popups.AddComponent<Canvas>();

            GameObject cantAfford = UiObj("YouCantAfford", popups);
            Label(cantAfford, "Text", "CantAffordText");
            YouCantAfford youCantAfford = cantAfford.AddComponent<YouCantAfford>();
            Btn(cantAfford, "OkayButton", "OkayButton", youCantAfford, "ClickOkay");

            GameObject sure = UiObj("AreYouSure", popups, false);
            Label(sure, "Text", "AreYouSureText");
            AreYouSurePopup areYouSure = sure.AddComponent<AreYouSurePopup>();
            Set(areYouSure, "yesButton", Btn(sure, "YesButton", "YesButton"));
            Set(areYouSure, "noButton", Btn(sure, "NoButton", "NoButton"));

            GameObject dontAsk = UiObj("AreYouSureDontAskAgain", popups);
            Label(dontAsk, "Text", "AreYouSureText");
            AreYouSureDontAskAgain dontAskAgain = dontAsk.AddComponent<AreYouSureDontAskAgain>();
            Set(dontAskAgain, "yesButton", Btn(dontAsk, "YesButton", "YesButton"));
            Set(dontAskAgain, "noButton", Btn(dontAsk, "NoButton", "NoButton"));
            Set(dontAskAgain, "dontAskAgainToggle", Tgl(dontAsk, "DontAskAgainToggle", "DontAskAgain", false));

            // Built before the ageing menu, which resets this popup's rows when it wakes.
            GameObject storeGo = UiObj("StoreToLimitPopup", popups);
            Label(storeGo, "Text", "StoreToLimitText");
            Label(storeGo, "AvailableStorageLabel", "AvailableStorage");
            Text available = Label(storeGo, "AvailableStorage", null);
            Button store = Btn(storeGo, "StoreButton", "StoreButton");
            StoreToLimitPopup storeToLimit = storeGo.AddComponent<StoreToLimitPopup>();
            for (int i = 0; i < 3; i++)
            {
                GameObject row = UiObj("WineStore" + (i + 1), storeGo);
                Text wineType = Label(row, "WineType", null);
                InputField input = Field(row, "Quantity", "0");
                Text outOf = Label(row, "OutOf", null);
                Button close = Btn(row, "CloseButton", "RemoveButton");
                WineStore wineStore = row.AddComponent<WineStore>();
                Set(wineStore, "wineType", wineType);
                Set(wineStore, "inputField", input);
                Set(wineStore, "outOf", outOf);
                // The row clamps its quantity first; then the popup adds up the free space again.
                input.onEndEdit.AddPersistentListener(wineStore, "EndedQuantityInput");
                input.onEndEdit.AddPersistentListener(storeToLimit, "EndedQuantityInput");
                Wire(close, wineStore, "CloseWine");
                // This is added after CloseWine, and persistent listeners run in the order they
                // were added. The popup therefore recounts free space after the row is cleared,
                // passing an empty string as an ended edit would.
                Wire(close, storeToLimit, "EndedQuantityInput", string.Empty);
            }
            Set(storeToLimit, "availableStorage", available);
            Set(storeToLimit, "storeButton", store);
            Wire(store, storeToLimit, "StoreItem");
            Btn(storeGo, "CancelButton", "CancelButton", storeToLimit, "ClosePopup");

            GameObject spaceGo = UiObj("NotEnoughSpacePopup", popups);
            Label(spaceGo, "Text", "NotEnoughSpaceText");
            NotEnoughSpacePopup notEnoughSpace = spaceGo.AddComponent<NotEnoughSpacePopup>();
            Btn(spaceGo, "OpenCellarButton", "OpenCellarButton", notEnoughSpace, "OpenCellar");
            Btn(spaceGo, "StoreToLimitButton", "StoreToLimitButton", notEnoughSpace, "StoreToLimit");
            Btn(spaceGo, "OpenChateauButton", "UpgradeChateauButton", notEnoughSpace, "OpenChateau");
            Btn(spaceGo, "CloseButton", "CloseButton", notEnoughSpace, "ClosePopup");

            GameObject endGo = UiObj("EndGamePopup", popups);
            Label(endGo, "Text", "BankruptText");
            // endGame is kept in a field because BuildSaveLoad hands it to the save manager and
            // gives it the load screen. BuildPopups must run first.
            endGame = endGo.AddComponent<EndGamePopup>();
            Btn(endGo, "LoadGameButton", "MenuLoad", endGame, "PressLoadGame");

            GameObject scoreGo = UiObj("ScoreEndGame", popups);
            Label(scoreGo, "Title", "ScoreTitle");
            ScoreEndGame score = Fill(scoreGo.AddComponent<ScoreEndGame>());
            Btn(scoreGo, "CloseButton", "CloseButton", score, "ClosePopup");

            GameObject box = UiObj("TooltipBox", popups, false);
            box.AddComponent<Image>();
            DynamicTooltipBox tooltipBox = Fill(box.AddComponent<DynamicTooltipBox>());
            // The box gets the canvas of the Popups object it sits under.
            tooltipBox.canvas = popups.GetComponent<Canvas>();
        }

        private void BuildMainMenu()
        {
            GameObject menuCanvas = UiObj("MenuCanvas", ui);
            menuCanvas.AddComponent<Canvas>();

            // mainMenu is assigned before BuildSettings, which places the settings under it.
            mainMenu = UiObj("MainMenu", menuCanvas);
            Label(mainMenu, "Title", null, "TERROIR");
            GameObject newGamePanel = UiObj("NewGamePanel", mainMenu);

            Button newGame = Btn(mainMenu, "NewGameButton", "MenuNewGame");
            InteractableButton newGameInteractable = newGame.gameObject.AddComponent<InteractableButton>();
            // The naming panel is open at the start, so the button that starts a game afresh is off.
            newGame.interactable = false;
            // swapView comes from BuildHud.
            Button resume = Btn(mainMenu, "ResumeButton", "MenuResume", swapView, "SwapToGameView", true);
            Button save = Btn(mainMenu, "SaveButton", "MenuSave");
            Button load = Btn(mainMenu, "LoadButton", "MenuLoad");
            Button settingsButton = Btn(mainMenu, "SettingsButton", "MenuSettings");
            GameObject tutorial = Btn(mainMenu, "TutorialButton", "MenuTutorial").gameObject;
            Wire(tutorial.GetComponent<Button>(), tutorial.AddComponent<TutorialButton>(), "ClickedTutorial");
            Label(mainMenu, "Version", null, "1.0").gameObject.AddComponent<VersionTracker>();

            MainMenuManager mainMenuManager = mainMenu.AddComponent<MainMenuManager>();
            Set(mainMenuManager, "resumeButton", resume.gameObject);
            Set(mainMenuManager, "saveButton", save.gameObject);
            Set(mainMenuManager, "newGamePanel", newGamePanel);
            Set(mainMenuManager, "newGameButton", newGameInteractable);
            Wire(newGame, mainMenuManager, "NewGame");

            // Naming the vineyard starts a new game: each change is validated, Enter (the end of
            // the edit) or the start button confirms.
            Label(newGamePanel, "Title", "NameVineyardTitle");
            Text instructions = Label(newGamePanel, "Instructions", "NameVineyardInstructions");
            InputField nameInput = Field(newGamePanel, "VineyardNameInput", string.Empty);
            Button start = Btn(newGamePanel, "StartButton", "StartButton");
            VineyardNameVaildation validation = newGamePanel.AddComponent<VineyardNameVaildation>();
            Set(validation, "instructions", instructions);
            Set(validation, "newGameButton", newGameInteractable);
            Set(validation, "resumeButton", resume.gameObject);
            Set(validation, "inputField", nameInput);
            nameInput.onValueChanged.AddPersistentListener(validation, "ValidateName");
            nameInput.onEndEdit.AddPersistentListener(validation, "PressedEnter");
            Wire(start, validation, "PressedEnter");

            GameObject settings = BuildSettings();
            Wire(settingsButton, settings, "SetActive", true);

            // Both screens are empty here. BuildSaveLoad adds their content, slots and back
            // buttons, so it must run after this method.
            saveScreen = UiObj("SaveScreen", menuCanvas);
            loadScreen = UiObj("LoadScreen", menuCanvas);
            Wire(save, saveScreen, "SetActive", true);
            Wire(load, loadScreen, "SetActive", true);

            Set(swapView, "mainMenu", mainMenu);
            Set(swapView, "HUDMenu", hud);
            Set(swapView, "loadScreen", loadScreen);
        }

        private GameObject BuildSettings()
        {
            GameObject settings = UiObj("Settings", mainMenu);
            Label(settings, "Title", "MenuSettings");
            SettingsManager manager = settings.AddComponent<SettingsManager>();
            Btn(settings, "LanguagesButton", "LanguagesButton", manager, "OpenLanguages");
            Btn(settings, "AudioButton", "AudioButton", manager, "OpenAudio");
            Btn(settings, "HotkeysButton", "HotkeysButton", manager, "OpenHotkeys");

            // Toggle's default is on, so waking it fires nothing unless the stored choice is off.
            Toggle sky = Tgl(settings, "RotatingSkyToggle", "RotatingSky", true);
            ToggleRotatingSky rotatingSky = sky.gameObject.AddComponent<ToggleRotatingSky>();
            sky.onValueChanged.AddPersistentListener(rotatingSky, "ClickedToggle");

            Btn(settings, "BackButton", "BackButton", manager, "ReturnToMainMenu");

            // GetComponentInChildren returns only components on active objects. The Localisation
            // must already sit on an active object under systems, or the three language buttons
            // get a null target.
            Localisation localisation = systems.GetComponentInChildren<Localisation>();
            GameObject languages = UiObj("LanguagesPanel", settings, false);
            // The language is passed as the int value of SupportedLanguages.
            SignBtn(languages, "EnglishButton", "English", localisation, "SetLanguage", (int)SupportedLanguages.EN);
            SignBtn(languages, "FrenchButton", "Français", localisation, "SetLanguage", (int)SupportedLanguages.FR);
            SignBtn(languages, "ChineseButton", "简体中文", localisation, "SetLanguage", (int)SupportedLanguages.SCH);

            GameObject audio = UiObj("AudioPanel", settings, false);
            Label(audio, "MusicLabel", "MusicLabel");
            // Volume sliders run from 0 to 1 and start at full.
            Sld(audio, "MusicVolume", 0f, 1f, false, 1f);
            Label(audio, "EffectsLabel", "EffectsLabel");
            Sld(audio, "EffectsVolume", 0f, 1f, false, 1f);

            GameObject hotkeys = UiObj("HotkeysPanel", settings, false);
            foreach (string key in new[] { "HotkeyPan", "HotkeyZoom", "HotkeyRotate", "HotkeyRecentre", "HotkeyCancel" })
            {
                Label(hotkeys, key, key);
            }

            Set(manager, "languagesMenu", languages);
            Set(manager, "audioMenu", audio);
            Set(manager, "hotkeysMenu", hotkeys);
            return settings;
        }

        private void BuildSaveLoad()
        {
            GameObject saveContent = UiObj("SaveContent", saveScreen);
            Label(saveScreen, "Title", "MenuSave");
            GameObject loadContent = UiObj("LoadContent", loadScreen);
            Label(loadScreen, "Title", "MenuLoad");

            // Slot templates live under PrefabRoot, out of reach of scene path lookups. The
            // manager receives them below as saveSlot and loadSlot.
            GameObject saveSlotGo = UiObj("SaveSlot", PrefabRoot);
            saveSlotGo.AddComponent<Image>();
            saveSlotGo.AddComponent<Button>();
            Label(saveSlotGo, "Label", string.Empty);
            saveSlotGo.AddComponent<SaveSlot>();

            GameObject loadSlotGo = UiObj("LoadSlot", PrefabRoot);
            loadSlotGo.AddComponent<Image>();
            loadSlotGo.AddComponent<Button>();
            loadSlotGo.AddComponent<LoadSlot>();
            Label(loadSlotGo, "Label", null);

            GameObject saveLoad = Obj("SaveLoad", systems);
            // The BinarySaver sits on the same object as the manager and is added first.
            saveLoad.AddComponent<BrariMex.BinarySaver>();
            SaveLoadManagerNew manager = saveLoad.AddComponent<SaveLoadManagerNew>();
            Set(manager, "loadParent", loadScreen);
            Set(manager, "saveParent", saveScreen);
            Set(manager, "loadScrollContent", loadContent.transform);
            Set(manager, "saveScrollContent", saveContent.transform);
            Set(manager, "saveSlot", saveSlotGo.GetComponent<SaveSlot>());
            Set(manager, "loadSlot", loadSlotGo.GetComponent<LoadSlot>());
            // endGame comes from BuildPopups.
            Set(manager, "bankruptPopup", endGame.gameObject);
            Btn(saveScreen, "BackButton", "BackButton", manager, "ReturnToMainMenu");
            Btn(loadScreen, "BackButton", "BackButton", manager, "ReturnToMainMenu");

            Set(endGame, "loadScreen", loadScreen);
        }
    }
}
