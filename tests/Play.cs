using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Terroir.Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Terroir.Tests
{
    /// <summary>
    /// What the job tests share: a game started in a data folder of its own, commands typed as a
    /// player types them, what the scene shows, time let run, and the player's usual ways to a
    /// state (land, the office and its research, vines, the harvest, the winemaking steps).
    /// </summary>
    public static class Play
    {
        public const string VINEYARD = "Clos du Lac";

        /// <summary>TimeController: a month of 28 days lasts 20 s, so a day is 20/28 s.</summary>
        public const int DAYS_IN_MONTH = 28;
        public const int DAYS_IN_YEAR = DAYS_IN_MONTH * 12;

        /// <summary>A frame a bit longer than a day: the calendar moves one day a frame.</summary>
        public const float DAY = 0.75f;

        private static readonly string DataFolders = Path.Combine(Path.GetTempPath(), "terroir-tests-" + Environment.ProcessId);

        private static int starts;

        static Play()
        {
            TimeController.OnDayChanged += day => Days++;
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => ClearData();
        }

        /// <summary>Days the calendar has counted since the new game began (it counts each year's days from 1 again).</summary>
        public static int Days { get; private set; }

        // ---- the start and typed input ----

        /// <summary>
        /// A fresh scene on a new, empty data folder (persistentDataPath; a new path, as the
        /// player prefs are read again only when it changes), so saves and prefs stay apart.
        /// </summary>
        public static Game Start(int seed = 1, float step = Game.DEFAULT_STEP)
        {
            Engine.Reset();
            ClearData();
            return Game.Start(Path.Combine(DataFolders, (++starts).ToString()), seed, step);
        }

        /// <summary>A fresh scene on the same data folder, as the program started again.</summary>
        public static Game Restart(int seed = 1, float step = Game.DEFAULT_STEP)
        {
            return Game.Start(null, seed, step);
        }

        /// <summary>A new game named by typing the name and pressing Enter. Seed 1: the start map has the loam at (1,0) beside a lake.</summary>
        public static Game NewGame(int seed = 1, float step = Game.DEFAULT_STEP, string name = VINEYARD)
        {
            Game game = Start(seed, step);
            Do(game, "type VineyardNameInput " + name);
            Days = TimeController.instance.currentDay;
            return game;
        }

        private static void ClearData()
        {
            try
            {
                Directory.Delete(DataFolders, true);
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }

        /// <summary>Runs the commands; each must be carried out (no "error:" or "exception:").</summary>
        public static string Do(Game game, params string[] commands)
        {
            StringBuilder printed = new StringBuilder();
            foreach (string command in commands)
            {
                string answer = game.Do(command);
                Assert.False(("\n" + answer).Contains("\nerror: ") || ("\n" + answer).Contains("\nexception: "), "> " + command + "\n" + answer);
                printed.Append(answer);
            }
            return printed.ToString();
        }

        // ---- what the scene shows ----

        public static bool Active(Game game, string path)
        {
            GameObject go = game.Find(path);
            Assert.True(go != null, "no object " + path);
            return go.activeInHierarchy;
        }

        public static string Text(Game game, string path)
        {
            return game.Find(path).GetComponent<Text>().text;
        }

        public static bool Interactable(Game game, string path)
        {
            return game.Find(path).GetComponent<Selectable>().IsInteractable();
        }

        /// <summary>The text `show` printed for the label at that path (a line "Parent/Label: text").</summary>
        public static string Line(string shown, string labelPath)
        {
            string prefix = labelPath + ": ";
            string line = shown.Split('\n').FirstOrDefault(l => l.StartsWith(prefix, StringComparison.Ordinal));
            return line == null ? null : line.Substring(prefix.Length);
        }

        /// <summary>The tooltip the pointer shows over the object.</summary>
        public static string Tooltip(Game game, string path)
        {
            string shown = Do(game, "hover " + path, "show TooltipBox");
            Do(game, "hover");
            string line = Line(shown, "TooltipBox/TooltipText");
            Assert.True(line != null, "no tooltip over " + path + ":\n" + shown);
            return line;
        }

        public static string Loc(string id)
        {
            return Localisation.instance.GetText(id);
        }

        public static float Balance(Game game)
        {
            return game.Get<Money>().currentBalance;
        }

        /// <summary>Sets the balance directly: what a player earns over years of wine sales, given at once.</summary>
        public static void GiveMoney(Game game, float balance)
        {
            Money money = game.Get<Money>();
            money.currentBalance = balance;
            money.SetUIBalance();
        }

        /// <summary>Nothing the game threw went to standard error (printed if it did).</summary>
        public static void NoErrors(Game game)
        {
            Assert.True(game.Errors.Count == 0, string.Join("\n", game.Errors));
        }

        public static object Private(object target, string field)
        {
            return Field(target, field).GetValue(target);
        }

        public static void SetPrivate(object target, string field, object value)
        {
            Field(target, field).SetValue(target, value);
        }

        private static FieldInfo Field(object target, string field)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (f != null)
                {
                    return f;
                }
            }
            throw new ArgumentException(field);
        }

        // ---- time ----

        /// <summary>Lets time run a day a frame until the condition holds (at most maxDays frames), then goes back to the frame length before.</summary>
        public static void WaitUntil(Game game, Func<bool> condition, string what, int maxDays = 13 * DAYS_IN_MONTH)
        {
            float step = game.Step;
            game.Step = DAY;
            for (int day = 0; day < maxDays && !condition(); day++)
            {
                Do(game, "wait " + DAY.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            game.Step = step;
            Assert.True(condition(), "waited " + maxDays + " days for " + what);
        }

        /// <summary>Until the calendar has counted that many days since the new game began.</summary>
        public static void WaitUntilDay(Game game, int day)
        {
            WaitUntil(game, () => Days >= day, "day " + day, day - Days + 10);
        }

        public static void WaitUntilMonth(Game game, Months month)
        {
            WaitUntil(game, () => game.Get<TimeController>().currentMonth == month, month.ToString());
        }

        /// <summary>Until the month changes (the monthly upkeep is paid then).</summary>
        public static void WaitForNextMonth(Game game)
        {
            Months month = game.Get<TimeController>().currentMonth;
            WaitUntil(game, () => game.Get<TimeController>().currentMonth != month, "the next month", DAYS_IN_MONTH + 2);
        }

        /// <summary>Until the next weather change (every other week), so a timed action has the 10 s until the one after.</summary>
        public static void WaitForWeatherChange(Game game)
        {
            int changes = 0;
            WeatherMaker.WeatherChanged count = (p, c, clear, rain) => changes++;
            WeatherMaker.OnWeatherChanged += count;
            try
            {
                WaitUntil(game, () => changes > 0, "a weather change", 15);
            }
            finally
            {
                WeatherMaker.OnWeatherChanged -= count;
            }
        }

        // ---- the map ----

        public static string Coord(Tile tile)
        {
            return "(" + tile.Coordinate.q + "," + tile.Coordinate.r + ")";
        }

        public static T TileAt<T>(Game game, string coord) where T : Tile
        {
            GameObject go = game.Find(coord);
            Assert.True(go != null, "no tile at " + coord);
            return go.GetComponent<T>();
        }

        public static bool IsNeighbour(AxialCoord a, AxialCoord b)
        {
            int dq = a.q - b.q, dr = a.r - b.r;
            return Math.Max(Math.Abs(dq), Math.Max(Math.Abs(dr), Math.Abs(dq + dr))) == 1;
        }

        /// <summary>An offered tile of the type (the first in the offer list, or one beside the given tile).</summary>
        public static string Offered(Game game, TileTypes type, string beside = null, int skip = 0)
        {
            List<Tile> offers = game.Get<TileManager>().whiteTiles.Where(t => t != null && !t.IsFilled && t.tileType == type).ToList();
            if (beside != null)
            {
                Tile near = TileAt<Tile>(game, beside);
                offers = offers.Where(t => IsNeighbour(t.Coordinate, near.Coordinate)).ToList();
            }
            Assert.True(offers.Count > skip, "no offered " + type + (beside != null ? " beside " + beside : string.Empty));
            return Coord(offers[skip]);
        }

        public static void Buy(Game game, string coord)
        {
            Do(game, "click " + coord, "click PrePlantInfo/SolidifyButton");
            Assert.True(TileAt<Tile>(game, coord).IsFilled, coord + " was not bought");
        }

        /// <summary>Renown the way a player earns it on the map: decorations (lighthouse 10, boat 5).</summary>
        public static void BuyRenown(Game game, int renown)
        {
            Do(game, "click ItemsButton");
            for (; renown >= 10; renown -= 10)
            {
                Do(game, "click LighthouseItem/BuyButton");
            }
            for (; renown > 0; renown -= 5)
            {
                Do(game, "click BoatItem/BuyButton");
            }
            Do(game, "click ItemsPanel/CloseButton");
        }

        /// <summary>
        /// Raises the chateau through its menu: level 2 takes 100 000 and 50 renown, level 3
        /// 250 000 and 100 renown (the renown from decorations, the money given before).
        /// </summary>
        public static void UpgradeChateau(Game game, int level)
        {
            for (int next = game.Get<GameManager>().currentChateauLevel + 1; next <= level; next++)
            {
                BuyRenown(game, next == 2 ? 50 : 100);
                Do(game, "click ChateauButton", "wait 1", "click ChateauMenu/UpgradeButton", "wait 1");
                Assert.Equal(next, game.Get<GameManager>().currentChateauLevel);
            }
        }

        /// <summary>Buys an offered plains and builds the workers' office on it; returns its coordinate.</summary>
        public static string BuildOffice(Game game)
        {
            string plains = Offered(game, TileTypes.Plains);
            Buy(game, plains);
            Do(game, "click " + plains, "click EmptyLotInfo/ConstructButton", "wait 1", "click ConstructionMenu/BuildButton", "wait 1");
            Assert.True(Active(game, plains + "/WorkersOffice"));
            return plains;
        }

        /// <summary>Opens the office, clicks the research cards of the actions, closes the office.</summary>
        public static void Research(Game game, string office, params ActionTypes[] actions)
        {
            Do(game, "click " + office + "/WorkersOffice", "wait 1");
            foreach (ActionTypes action in actions)
            {
                Do(game, "click " + action + "Card/ResearchButton");
            }
            Do(game, "click WorkersOfficeMenu/CloseButton", "wait 1");
        }

        /// <summary>
        /// Money given, the chateau raised to the level the actions need, the office built, the
        /// renown they take bought and their research started; returns the office's coordinate.
        /// </summary>
        public static string ResearchWithOffice(Game game, int level, int renown, params ActionTypes[] actions)
        {
            GiveMoney(game, 2000000f);
            UpgradeChateau(game, level);
            string office = BuildOffice(game);
            BuyRenown(game, renown);
            Research(game, office, actions);
            return office;
        }

        /// <summary>Plants the grape through the tile's planting marker and the varietal menu.</summary>
        public static void Plant(Game game, string coord, GrapeTypes grape)
        {
            Do(game, "click " + coord + "/PlantingNotification", "click PrePlantInfo/SelectButton", "click " + grape + "PlantButton", "wait 1");
            PlantingTiles tile = TileAt<PlantingTiles>(game, coord);
            Assert.True(tile.isPlanted && tile.plantedType == grape, grape + " was not planted on " + coord);
        }

        /// <summary>The action buttons bar closes whenever a menu slides; the workers button opens it again.</summary>
        public static void OpenActionBar(Game game)
        {
            if (!Active(game, "HUD/ActionButtons"))
            {
                Do(game, "click OfficeButton");
            }
        }

        // ---- the chateau ----

        /// <summary>
        /// A new game: Cabernet planted in February on the loam at (1,0), and with a second wine
        /// Chardonnay on the loam offered at (0,-1), bought in January. Then time runs, a day a
        /// frame, into September. `lateSummer` runs in August, before autumn comes.
        /// </summary>
        public static Game PlantedInAutumn(bool secondWine = false, Action<Game> beforePlanting = null, Action<Game> lateSummer = null)
        {
            Game game = NewGame();
            beforePlanting?.Invoke(game);
            if (secondWine)
            {
                GiveMoney(game, 100000f);
                Buy(game, "(0,-1)");
            }
            Do(game, "step 0.1", "wait 25");
            Assert.Equal(Months.FEB, game.Get<TimeController>().currentMonth);
            Plant(game, "(1,0)", GrapeTypes.Cabernet);
            if (secondWine)
            {
                Plant(game, "(0,-1)", GrapeTypes.Chardonnay);
            }
            Do(game, "step 0.75", "wait 130");
            Assert.Equal(Months.AUG, game.Get<TimeController>().currentMonth);
            lateSummer?.Invoke(game);
            Do(game, "wait 20", "step 0.02", "wait 0.1");
            Assert.Equal(Seasons.Autumn, game.Get<TimeController>().currentSeason);
            return game;
        }

        /// <summary>PlantedInAutumn, then the chateau marker is clicked and the harvest (a second a tile) runs: the harvest menu is open.</summary>
        public static Game Harvested(bool secondWine = false, Action<Game> beforePlanting = null)
        {
            Game game = PlantedInAutumn(secondWine, beforePlanting);
            Do(game, "step 0.1", "click World/ChateauNotification", "wait " + (secondWine ? 2.5 : 1.5));
            Assert.True(game.Get<HarvestManager>().isOpen);
            return game;
        }

        /// <summary>Closes the harvest menu and waits until the crush menu opens by itself.</summary>
        public static void ToCrushMenu(Game game)
        {
            Do(game, "click HarvestMenu/CloseButton", "wait 11");
            Assert.True(game.Get<CrushingManager>().isOpen);
        }

        /// <summary>From the open crush menu, one wine: Pipeage; waits until the ferment menu opens.</summary>
        public static void CrushWithPipeage(Game game)
        {
            Do(game, "click CrushMenu/Tabs/WineTab1/WineBox/MethodSwipe/NextButton", "click CrushMenu/CrushButton", "wait 14");
            Assert.True(game.Get<FermentationManager>().isOpen);
        }

        /// <summary>From the open ferment menu, one wine: a month of fermenting, the press left at 9; waits until the ageing menu opens.</summary>
        public static void FermentAndPress(Game game)
        {
            Do(game, "click FermentMenu/FermentButton", "wait 31");
            Assert.True(game.Get<PressingManager>().isOpen);
            Do(game, "click PressMenu/PressButton", "wait 12");
            Assert.True(game.Get<AgeingManager>().isOpen);
        }

        /// <summary>Harvested, then Pipeage, a month of fermenting, the press at 9 and French oak: the wine is in the cellar.</summary>
        public static Game Stored()
        {
            Game game = Harvested();
            ToCrushMenu(game);
            CrushWithPipeage(game);
            FermentAndPress(game);
            Do(game, "click AgeMenu/Tabs/WineTab1/WineBox/BarrelSwipe/NextButton", "click AgeMenu/Tabs/WineTab1/WineBox/BarrelSwipe/NextButton",
                "click AgeMenu/AgeButton", "wait 1");
            Assert.Single(game.Get<GameManager>().wines);
            return game;
        }

        /// <summary>A wine's acidity, sweetness, tannins and body.</summary>
        public static (int, int, int, int) Traits(Wine wine)
        {
            Characteristics c = wine.characteristics;
            return (c.acidity, c.sweetness, c.tannins, c.body);
        }

        /// <summary>
        /// Stores a wine in barrels as AgeingManager does once the player has aged a harvest: the
        /// barrel type on the wine, a barrel row in the cellar, then GameManager.StoreWines. The wine
        /// is made as PlantedVarietal.CreateWine makes it (last September's harvest).
        /// </summary>
        public static Wine StoreBarrels(Game game, GrapeTypes grape, int ripeness, int barrels)
        {
            GameManager gameManager = game.Get<GameManager>();
            Wine wine = new Wine(grape, ripeness, barrels, Months.SEP, game.Get<TimeController>().currentYear - 1);
            wine.SetBarrelType(BarrelTypes.French);
            gameManager.processingWines.Add(wine);
            game.Get<CellarManager>().AddBarrel(wine);
            gameManager.StoreWines();
            return wine;
        }

        /// <summary>The house opens, then the cellar menu.</summary>
        public static void OpenCellar(Game game)
        {
            Do(game, "click HUD/CellarButton", "wait 2");
        }
    }
}
