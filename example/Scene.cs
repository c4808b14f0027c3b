using UnityEngine;
using UnityEngine.EventSystems;

namespace Terroir.Example
{
    /// <summary>
    /// Builds in code what the game's scene and prefab files hold, as Unity loads a scene: every
    /// object is made between Engine.BeginSceneLoad and Engine.EndSceneLoad, so Awake and OnEnable
    /// run once the whole scene is there, object by object in the order the objects were made.
    ///
    /// The scene's root is RootGO, so every serialiser is under it, in the order saving and
    /// loading run them: the weather's saver (beside WeatherMaker), the map (TileManager), the
    /// GameManager with its MoneySaver, the financial report (FinancialSaver), then the office,
    /// menu and time savers. Prefab templates sit, active, under the inactive root "Prefabs", so
    /// they never wake but their copies do.
    /// </summary>
    public sealed partial class Scene
    {
        // Top level objects under RootGO, in hierarchy order.
        private GameObject world;
        private GameObject cameraRig;
        private GameObject gameManagerObject;
        private GameObject systems;
        private GameObject ui;
        private GameObject savers;

        // Objects that one part of the scene hands to another.
        private Camera uiCamera;
        private GameObject worldCanvas;
        private DayNightController dayNight;
        private OfficeButtons officeButtons;
        private GameObject hud;
        private GameObject menuSystem;
        private GameObject mainMenu;
        private GameObject loadScreen;
        private GameObject saveScreen;

        private Scene()
        {
        }

        /// <summary>
        /// While the main menu shows, it covers the world, the HUD and the in-game menus, so the
        /// pointer cannot reach them.
        /// </summary>
        public bool IsBehindMainMenu(GameObject go)
        {
            return mainMenu.activeInHierarchy
                && (IsUnder(go, world) || IsUnder(go, cameraRig) || IsUnder(go, hud) || IsUnder(go, menuSystem));
        }

        private static bool IsUnder(GameObject go, GameObject root)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                if (t.gameObject == root)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Builds the whole scene and wakes it as a scene load does.</summary>
        public static Scene Build()
        {
            Scene scene = new Scene();
            Engine.BeginSceneLoad();
            scene.BuildAll();
            Engine.EndSceneLoad();
            return scene;
        }

        private void BuildAll()
        {
            Root = Obj("RootGO", null);
            RootGO rootGO = Root.AddComponent<RootGO>();

            PrefabRoot = Obj("Prefabs", null, false);

            // The containers come first so the hierarchy order (which sets the serialisers' order)
            // does not depend on the order the parts below are built in.
            world = Obj("World", Root);
            cameraRig = Obj("CameraRig", Root);
            gameManagerObject = Obj("GameManager", Root);
            systems = Obj("Systems", Root);
            ui = Obj("UI", Root);
            savers = Obj("Savers", Root);

            // Awake runs object by object in the order the objects were made, so the parts are
            // built in the order their Awakes must run: the sky before the weather, the office
            // icons before the HUD buttons that show them, Money (on the HUD) before the menus
            // that read it when they wake (the GameManager's object is made above, before all),
            // the popups before the ageing menu that resets one when it wakes.
            BuildSystems();
            BuildCamera();
            BuildSky();
            BuildWeather();
            BuildWorldObjects();
            BuildTilePrefabs();
            BuildMap();
            BuildOfficeIcons();
            gameManagerObject.AddComponent<GameManager>();
            gameManagerObject.AddComponent<MoneySaver>();
            BuildHud();
            BuildPopups();
            BuildMenus(rootGO);
            BuildMainMenu();
            BuildSaveLoad();
            BuildSavers();

            LinkManagers();
        }

        private void BuildSystems()
        {
            Obj("EventSystem", systems).AddComponent<EventSystem>();
            Obj("Localisation", systems).AddComponent<Localisation>();

            GameObject sfx = Obj("SFXManager", systems);
            sfx.AddComponent<DontDestroyOnLoad>();
            SFXManager sounds = sfx.AddComponent<SFXManager>();
            foreach (string sound in new[] { "gameButton", "menuButton", "bottlingPopup", "harvest", "marketingPopup", "plantGrow", "wineReviewPopup" })
            {
                Set(sounds, sound, Obj(ObjectName(sound) + "Sound", sfx).AddComponent<AudioSource>());
            }

            Obj("TimeController", systems).AddComponent<TimeController>();
            Obj("ObjectPoolManager", systems).AddComponent<ObjectPoolManager>();
        }

        private void BuildSavers()
        {
            savers.AddComponent<OfficeButtonSaver>();
            MenuTracker tracker = savers.AddComponent<MenuTracker>();
            Set(tracker, "varietalMenu", menus.varietal);
            Set(tracker, "harvestManager", menus.harvest);
            Set(tracker, "crushingManager", menus.crushing);
            Set(tracker, "fermentationManager", menus.fermentation);
            Set(tracker, "pressingManager", menus.pressing);
            Set(tracker, "ageingManager", menus.ageing);
            Set(tracker, "cellarManager", menus.cellar);
            Set(tracker, "bottlingMenu", menus.bottling);
            Set(tracker, "wineTastingManager", menus.wineTasting);
            Set(tracker, "wineReviewManager", menus.wineReview);
            Set(tracker, "wineMarketManager", menus.wineMarket);
            Set(tracker, "workersOfficeManager", menus.workersOffice);
            Set(tracker, "constructionManager", menus.construction);
            Set(tracker, "chateauUpgrade", menus.chateauUpgrade);
            Set(tracker, "financialReport", menus.financialReport);
            savers.AddComponent<TimeSaver>();
        }
    }
}
