using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using BrariMex;
using Terroir.Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Terroir.Tests.Play;

namespace Terroir.Tests
{
    /// <summary>
    /// The saving jobs, typed as a player would: saving into a slot, overwriting a slot after the
    /// yes/no popup, loading from the main menu and from the game, the yearly autosave and the
    /// load slots found on disk at the start. Each test has its own data folder.
    /// </summary>
    public class SaveLoadJobsTests
    {
        // ---- helpers ----

        /// <summary>Main menu, save screen, then the slot; the save runs over a few frames.</summary>
        private static string SaveInSlot(Game game, int slot)
        {
            return Do(game, "click HUD/MenuButton", "click SaveButton", "click SaveContent/SaveSlot[" + slot + "]", "wait 0.5");
        }

        private static string DataFile(string name)
        {
            return Path.Combine(Application.persistentDataPath, name);
        }

        private static string[] SaveFiles()
        {
            return Directory.GetFiles(Application.persistentDataPath, "*.dat").Select(Path.GetFileNameWithoutExtension).OrderBy(n => n).ToArray();
        }

        private static string Label(Game game, string path)
        {
            return game.Find(path).GetComponentInChildren<Text>(true).text;
        }

        private static string[] LoadSlotNames(Game game)
        {
            Transform content = game.Find("LoadScreen/LoadContent").transform;
            List<string> names = new List<string>();
            for (int i = 0; i < content.childCount; i++)
            {
                names.Add(content.GetChild(i).GetComponent<LoadSlot>().GetFileName());
            }
            return names.ToArray();
        }

        private static string SaveName(Game game)
        {
            TimeController time = game.Get<TimeController>();
            return VINEYARD + " - " + time.currentDay + " " + time.currentMonth + " " + time.currentYear;
        }

        // ---- the state compared across a save and a load ----

        /// <summary>
        /// Not part of a save: whether an empty hexagon came from a file, the forest animals'
        /// play state, the market's typed quantities (reset when it opens), and the day, which
        /// the restarted calendar moves on by one at once (checked apart).
        /// </summary>
        private static readonly HashSet<string> Transient = new HashSet<string>
        {
            "isLoaded", "wolfIsPlaying", "deerIsPlaying", "currentQuantity", "soldOverTenPercent", "currentDay",
        };

        /// <summary>
        /// Left out of the comparison: the transient fields above, and timers (remaining seconds,
        /// Time.time stamps, bar values), which keep running after a load and are compared apart.
        /// </summary>
        private static bool IsLeftOut(string name)
        {
            if (Transient.Contains(name))
            {
                return true;
            }
            string n = name.ToLowerInvariant();
            return n.Contains("time") || n.Contains("startval") || n.Contains("duration");
        }

        private static bool IsSimple(Type t)
        {
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(AxialCoord);
        }

        private static string Value(object v)
        {
            if (v == null)
            {
                return "null";
            }
            if (v is float f)
            {
                return f.ToString("R", System.Globalization.CultureInfo.InvariantCulture);
            }
            if (v is IEnumerable list && !(v is string))
            {
                return "[" + string.Join(",", list.Cast<object>().Select(Value)) + "]";
            }
            Type t = v.GetType();
            if (!IsSimple(t) && !(v is UnityEngine.Object) && t.IsSerializable)
            {
                return "{" + Fields(v, true) + "}";
            }
            return v.ToString();
        }

        /// <summary>
        /// The object's simple fields and properties, timers left out: public ones of game objects,
        /// every one of plain data (wines, characteristics).
        /// </summary>
        private static string Fields(object o, bool allFields)
        {
            List<string> parts = new List<string>();
            BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly | (allFields ? BindingFlags.NonPublic : 0);
            for (Type t = o.GetType(); t != null && t != typeof(object) && t.Assembly != typeof(MonoBehaviour).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(flags))
                {
                    if (IsLeftOut(f.Name) || f.Name.Contains("k__BackingField"))
                    {
                        continue;
                    }
                    Type ft = f.FieldType;
                    bool data = IsSimple(ft) || (ft.IsGenericType && IsSimple(ft.GetGenericArguments()[0]) && typeof(IList).IsAssignableFrom(ft))
                        || (!typeof(UnityEngine.Object).IsAssignableFrom(ft) && ft.IsSerializable && ft.IsClass && ft != typeof(string) && !ft.IsArray && !typeof(IEnumerable).IsAssignableFrom(ft));
                    if (data)
                    {
                        parts.Add(f.Name + "=" + Value(f.GetValue(o)));
                    }
                }
                foreach (PropertyInfo p in t.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    if (p.CanRead && p.CanWrite && IsSimple(p.PropertyType) && !IsLeftOut(p.Name))
                    {
                        parts.Add(p.Name + "=" + Value(p.GetValue(o)));
                    }
                }
            }
            return string.Join(" ", parts);
        }

        private static IEnumerable<T> All<T>(Game game) where T : Component
        {
            return Resources.FindObjectsOfTypeAll<T>().Where(c => !game.Scene.IsTemplate(c.gameObject) && c != null);
        }

        /// <summary>
        /// What a saved game holds, as the game keeps it: map, varietals, wines and cellar rows,
        /// money, report, date, weather, research, open menus, distributors, the HUD.
        /// </summary>
        private static List<string> State(Game game)
        {
            List<string> state = new List<string>();
            TileManager tiles = game.Get<TileManager>();
            foreach (Tile t in tiles.ownedTiles.OrderBy(x => x.Coordinate.ToString()))
            {
                state.Add("owned " + t.GetType().Name + " " + Fields(t, false));
            }
            foreach (Tile t in tiles.whiteTiles.OrderBy(x => x.Coordinate.ToString()))
            {
                state.Add("offered " + t.GetType().Name + " " + Fields(t, false));
            }
            foreach (EmptyHexagon e in ((List<EmptyHexagon>)Private(tiles, "empties")).OrderBy(x => x.Coordinate.ToString()))
            {
                state.Add("empty " + Fields(e, false));
            }

            GameManager gm = game.Get<GameManager>();
            state.Add("estate " + Fields(gm, false) + " renown=" + gm.GetChateauRenown() + " yearCount=" + Private(gm, "yearCount"));
            foreach (PlantedVarietal v in gm.plantedVarietals)
            {
                state.Add("varietal " + Fields(v, false) + " tiles=" + string.Join(",", v.tilesPlanted.Select(x => x.Coordinate)));
            }
            foreach (Wine w in gm.wines)
            {
                state.Add("wine " + Fields(w, true));
            }
            foreach (Wine w in gm.processingWines)
            {
                state.Add("processing " + Fields(w, true));
            }
            foreach (Wine w in gm.lifetimeWines)
            {
                state.Add("lifetime " + Fields(w, true) + " inCellarList=" + gm.wines.Contains(w));
            }
            CellarManager cellar = game.Get<RootGO>().cellar;
            foreach (BarrelEntry b in (List<BarrelEntry>)Private(cellar, "barrels"))
            {
                state.Add("barrel row " + b.wine.wineName + " sameWine=" + gm.wines.Contains(b.wine));
            }
            foreach (BottleEntry b in (List<BottleEntry>)Private(cellar, "bottles"))
            {
                state.Add("bottle row " + b.wine.wineName + " sameWine=" + gm.wines.Contains(b.wine) + " sell=" + b.transform.Find("SellButton").gameObject.activeSelf);
            }

            Money money = game.Get<Money>();
            state.Add("money " + Fields(money, false) + " history=" + string.Join(",", money.graphInfo.Select(g => g.month + " " + g.year + " " + g.income + " " + g.expenses)));
            state.Add("report " + Fields(game.Get<FinancialReport>(), false));
            state.Add("time " + Fields(game.Get<TimeController>(), false));
            state.Add("weather " + Fields(game.Get<WeatherMaker>(), false));

            state.Add("researched " + Value(game.Get<WorkersOfficeButton>().activatedTypes));
            OfficeButtons office = game.Get<OfficeButtons>();
            foreach (FieldInfo f in typeof(OfficeButtons).GetFields().Where(x => x.FieldType == typeof(AbstractOfficeManager)))
            {
                AbstractOfficeManager m = (AbstractOfficeManager)f.GetValue(office);
                state.Add("office " + f.Name + " cooldownFinished=" + m.CooldownFinished + " beingResearched=" + m.beingResearched + " finishedResearch=" + m.finishedResearch);
            }
            Transform actionButtons = game.Find("HUD/ActionButtons").transform;
            state.Add("action buttons " + string.Join(",", Enumerable.Range(0, actionButtons.childCount)
                .Select(i => actionButtons.GetChild(i)).Where(b => b.gameObject.activeSelf).Select(b => b.name)));
            state.Add("office askAgain " + office.askAgainFastHarvest + " " + office.askAgainPrepareField);
            foreach (SetActionInfo card in All<SetActionInfo>(game).OrderBy(c => c.name))
            {
                state.Add("card " + card.name + " researched=" + Private(card, "haveResearched"));
            }
            state.Add("chateau " + Fields(game.Get<ChateauNotification>(), false));
            foreach (AbstractMenu menu in All<AbstractMenu>(game).OrderBy(m => m.name))
            {
                state.Add("menu " + menu.name + " isOpen=" + menu.isOpen + (menu.isOpen ? " shown=" + menu.gameObject.activeInHierarchy : string.Empty));
            }
            foreach (DistributorEntry d in All<DistributorEntry>(game).OrderBy(d => d.name))
            {
                state.Add("distributor " + Fields(d, false) + " rating=" + d.distributorData.RelationshipRating
                    + " wine=" + (d.wineSelling == null ? "none" : d.wineSelling.wineName + " sameWine=" + gm.wines.Contains(d.wineSelling)));
            }
            // The yield label is checked apart: it is refreshed monthly, so before a save it can be stale.
            state.Add(string.Join("\n", game.Do("show HUD/TopBar").Split('\n').Where(l => !l.StartsWith("TopBar/Yield:"))));
            return state;
        }

        private static void AssertSameState(List<string> before, List<string> after)
        {
            List<string> lost = before.Except(after).ToList();
            List<string> gained = after.Except(before).ToList();
            Assert.Equal(before.Count, after.Count);
            Assert.True(lost.Count == 0, "before, not after:\n" + string.Join("\n", lost));
            Assert.True(gained.Count == 0, "after, not before:\n" + string.Join("\n", gained));
        }

        // ---- the played game that the round trip saves ----

        /// <summary>
        /// Seed 6 starts with plains at (0,1) and clay offered at (1,-1). The estate builds a
        /// workers' office, buys the clay, researches fast harvest and trimming (finished) and
        /// pesticide (still running), plants Cabernet and Merlot in February, grows into May, has
        /// wines in the cellar and in progress and last year's report, sells bottles to a
        /// distributor, is trimming the Cabernet, and leaves the office menu open. Money, renown,
        /// the wines and the report figures are set directly (playing to them is slow).
        /// </summary>
        private static Game PlayForAWhile()
        {
            Game game = NewGame(6);
            GiveMoney(game, 500000f);
            game.Get<GameManager>().UpdateRenown(80);

            Do(game, "click (0,1)", "click EmptyLotInfo/ConstructButton", "click ConstructionMenu/BuildButton", "wait 2");
            Buy(game, "(1,-1)");
            Research(game, "(0,1)", ActionTypes.FastHarvest, ActionTypes.TrimFoliage);

            WaitUntilDay(game, 29);
            Plant(game, "(1,0)", GrapeTypes.Cabernet);
            Plant(game, "(1,-1)", GrapeTypes.Merlot);
            Research(game, "(0,1)", ActionTypes.PesticideTreatment);
            WaitUntilDay(game, 4 * 28 + 10);

            GameManager gm = game.Get<GameManager>();
            CellarManager cellar = game.Get<RootGO>().cellar;
            Wine bottled = new Wine(GrapeTypes.Cabernet, 8, 1, Months.SEP, 2025);
            bottled.wineName = "Old Red";
            bottled.numStars = 3.5f;
            bottled.price = 20f;
            bottled.haveSold = true;
            bottled.flavours.Add(FlavourTypes.Smoky);
            Wine barreled = StoreBarrels(game, GrapeTypes.Chardonnay, 6, 2);
            barreled.wineName = "Young White";
            barreled.flavours.Add(FlavourTypes.Vanilla);
            gm.wines.Add(bottled);
            gm.lifetimeWines.Add(bottled);
            gm.processingWines.Add(new Wine(GrapeTypes.Merlot, 5, 1, Months.SEP, 2025));
            // The bottle row is added while its list shows, as bottling does.
            OpenCellar(game);
            Do(game, "click CellarMenu/Tabs/BottleTab");
            cellar.AddBottle(bottled, true);
            Do(game, "click BottleEntry/SellButton", "wait 1",
                "type WineMarketMenu/Distributors/Ferre/Quantity 100", "click WineMarketMenu/SellButton", "click WineMarketMenu/DoneButton",
                "wait 1", "click CellarMenu/CloseButton", "wait 3");
            // Last year's report, as the year change would have stored it.
            FinancialReport report = game.Get<FinancialReport>();
            report.storedDistSales = 1200f;
            report.storedVineMaint = 3000f;
            report.storedTotalRev = 1200f;
            report.storedTotalExpenses = 3000f;
            report.storedNetIncome = -1800f;
            report.SetValues(game.Get<TimeController>().currentYear);

            // Trimming the Cabernet (3 s a tile) is still running when the game is saved.
            Do(game, "click HUD/OfficeButton", "click ActionButtons/TrimFoliageButton", "click (1,0)", "click HUD/OfficeButton", "wait 1");
            // The next day on is not a new week, so the day the load adds changes nothing else.
            TimeController time = game.Get<TimeController>();
            while (time.currentDay % 7 == 6)
            {
                Do(game, "wait 0.2");
            }
            Do(game, "click (0,1)/WorkersOffice", "wait 1");
            return game;
        }

        [Fact]
        public void PlayedGame_SavedThenLoadedInAFreshStart_GoesOnFromTheSameState()
        {
            Game game = PlayForAWhile();
            Do(game, "click HUD/MenuButton");
            List<string> saved = State(game);
            int savedDay = game.Get<TimeController>().currentDay;
            string name = SaveName(game);
            float researchLeft = game.Get<OfficeButtons>().fruitFlyTreatmentManager.researchEntryTime;
            float saleLeft = All<DistributorEntry>(game).Single(d => d.isRunning).initialWaitTime;
            float trimLeft = game.Find("(1,0)").GetComponent<PlantingTiles>().trimEntryTime;
            FoliageStages foliage = game.Find("(1,0)").GetComponent<PlantingTiles>().foliageStage;
            Do(game, "click SaveButton", "click SaveContent/SaveSlot[0]", "wait 0.5");
            Assert.Equal(new[] { name }, SaveFiles());
            NoErrors(game);

            // A new start on the same folder, with another seed (another start map).
            Game fresh = Restart(1);
            Assert.Equal(new[] { name }, LoadSlotNames(fresh));
            Do(fresh, "click LoadButton", "click LoadContent/LoadSlot[0]", "wait 0.5");
            NoErrors(fresh);

            List<string> loaded = State(fresh);
            AssertSameState(saved, loaded);
            // The restarted calendar goes on to the next day at once.
            Assert.Equal(savedDay + 1, fresh.Get<TimeController>().currentDay);
            // Running timers go on from what was left (less the frames since the load).
            PlantingTiles loam = fresh.Find("(1,0)").GetComponent<PlantingTiles>();
            DistributorEntry sale = All<DistributorEntry>(fresh).Single(d => d.isRunning);
            Assert.InRange(fresh.Get<OfficeButtons>().fruitFlyTreatmentManager.researchEntryTime, researchLeft - 1f, researchLeft);
            Assert.InRange(sale.initialWaitTime, saleLeft - 1f, saleLeft);
            Assert.InRange(loam.trimEntryTime, trimLeft - 1f, trimLeft);
            Assert.True(fresh.Find("LoadScreen").activeSelf == false && fresh.Find("HUD").activeInHierarchy);
            // The HUD shows the loaded yield (0.6 + 0.6) and the report last year's loaded figures.
            Assert.Equal("1.20", Label(fresh, "HUD/TopBar/Yield"));
            Assert.Equal("$1,200.00", Label(fresh, "FinancialReport/DistSales/Value"));
            Assert.Equal("-$1,800.00", Label(fresh, "FinancialReport/NetIncome/Value"));

            // The office menu came back open (and keeps time paused); closing it lets time go on:
            // the trim ends (the foliage one stage down), the next month charges the loaded
            // estate's upkeep (chateau 200 x 4 tiles, Cabernet 100 + Merlot 400) and the
            // distributor sells the first of 5 months' bottles (100 bottles at 3.5 stars).
            Money money = fresh.Get<Money>();
            float chateauMaint = money.chateauMaint;
            float vineMaint = money.vineMaint;
            Do(fresh, "click WorkersOfficeMenu/CloseButton", "wait 4");
            Assert.False(loam.trimIsRunning);
            Assert.Equal(foliage - 1, loam.foliageStage);
            WaitForNextMonth(fresh);
            Assert.Equal(chateauMaint + 800f, money.chateauMaint);
            Assert.Equal(vineMaint + 500f, money.vineMaint);
            Do(fresh, "step 0.5", "wait " + (saleLeft + 1f).ToString(System.Globalization.CultureInfo.InvariantCulture));
            Assert.Equal(20, sale.numSold);
            NoErrors(fresh);
        }

        [Fact]
        public void SaveIntoEmptySlot_WritesTheFileNamedByTheDate_AndShowsItInTheSlotAndANewLoadSlot()
        {
            Game game = NewGame();
            Do(game, "wait 3", "click HUD/MenuButton");
            string name = SaveName(game);
            Assert.StartsWith(VINEYARD + " - ", name);
            Do(game, "click SaveButton");
            Assert.Equal("Empty slot", Label(game, "SaveContent/SaveSlot[0]"));
            Assert.Empty(LoadSlotNames(game));

            // An empty slot saves at once, with no question.
            Do(game, "click SaveContent/SaveSlot[0]", "wait 0.5");

            Assert.False(game.Find("AreYouSure").activeSelf);
            Assert.Equal(new[] { name }, SaveFiles());
            Assert.Equal(name, Label(game, "SaveContent/SaveSlot[0]"));
            Assert.False(game.Find("SaveContent/SaveSlot[0]").GetComponent<SaveSlot>().isEmpty);
            Assert.Equal("Empty slot", Label(game, "SaveContent/SaveSlot[1]"));
            Assert.Equal(new[] { name }, LoadSlotNames(game));
            Assert.Equal(name, Label(game, "LoadContent/LoadSlot[0]"));

            // The back button closes the save screen (and the load screen).
            Do(game, "click SaveScreen/BackButton");
            Assert.False(game.Find("SaveScreen").activeSelf);
            Assert.False(game.Find("LoadScreen").activeSelf);
            Assert.True(game.Find("MainMenu").activeSelf);
            NoErrors(game);
        }

        [Fact]
        public void SaveOverAFullSlot_AsksFirst_NoKeepsTheOldSave_YesReplacesItsFileAndLoadSlot()
        {
            Game game = NewGame();
            Do(game, "wait 2");
            SaveInSlot(game, 0);
            string first = SaveFiles().Single();
            // Another vineyard's save, whose name contains this one's, stays when this one is replaced.
            string other = "Le " + first;
            File.Copy(DataFile(first + ".dat"), DataFile(other + ".dat"));
            Do(game, "click ResumeButton", "wait 5", "click HUD/MenuButton", "click SaveButton");
            string second = SaveName(game);
            Assert.NotEqual(first, second);

            Do(game, "click SaveContent/SaveSlot[0]", "wait 0.5");
            Assert.True(game.Find("AreYouSure").activeInHierarchy);
            Assert.Equal(new[] { first, other }, SaveFiles());
            Do(game, "click AreYouSure/NoButton", "wait 0.5");
            Assert.False(game.Find("AreYouSure").activeSelf);
            Assert.Equal(new[] { first, other }, SaveFiles());
            Assert.Equal(first, Label(game, "SaveContent/SaveSlot[0]"));

            Do(game, "click SaveContent/SaveSlot[0]", "click AreYouSure/YesButton", "wait 0.5");
            Assert.False(game.Find("AreYouSure").activeSelf);
            Assert.Equal(new[] { other, second }.OrderBy(n => n), SaveFiles());
            Assert.Equal(second, Label(game, "SaveContent/SaveSlot[0]"));
            Assert.Equal(new[] { second }, LoadSlotNames(game));
            NoErrors(game);
        }

        [Fact]
        public void GameStart_ListsTheSaveFilesOnDisk_AutosavesOnlyAsLoadSlots()
        {
            Game game = NewGame();
            Do(game, "wait 2");
            SaveInSlot(game, 0);
            string named = SaveFiles().Single();
            string autosave = "AUTOSAVE - " + VINEYARD + " - JAN 2027";
            File.Copy(DataFile(named + ".dat"), DataFile(autosave + ".dat"));
            File.WriteAllText(DataFile("notes.txt"), "not a save");

            Game fresh = Restart(2);

            Assert.Equal(new[] { autosave, named }, LoadSlotNames(fresh).OrderBy(n => n));
            Transform saveContent = fresh.Find("SaveScreen/SaveContent").transform;
            Assert.Equal(14, saveContent.childCount);
            Assert.Equal(named, Label(fresh, "SaveContent/SaveSlot[0]"));
            Assert.False(saveContent.GetChild(0).GetComponent<SaveSlot>().isEmpty);
            for (int i = 1; i < 14; i++)
            {
                Assert.True(saveContent.GetChild(i).GetComponent<SaveSlot>().isEmpty);
                Assert.Equal("Empty slot", saveContent.GetChild(i).GetComponentInChildren<Text>(true).text);
            }
            NoErrors(fresh);
        }

        [Fact]
        public void EachNewYear_Autosaves_KeepingTheThreeNewest()
        {
            Game game = NewGame();
            GiveMoney(game, 10000000f);
            TimeController time = game.Get<TimeController>();
            int startYear = time.currentYear;
            // One day a frame: a year is 336 frames.
            Do(game, "step 0.75");
            for (int year = 1; year <= 4; year++)
            {
                while (time.currentYear < startYear + year)
                {
                    Do(game, "wait 7.5");
                }
                // The autosave writes after its serialisers, one a frame.
                Do(game, "wait 9");
                Assert.Contains("AUTOSAVE - " + VINEYARD + " - JAN " + (startYear + year), SaveFiles());
            }

            // The year change moves the calendar on to January, so each autosave is named by it;
            // the fourth one deletes the oldest.
            Assert.Equal(new[] { 2, 3, 4 }.Select(y => "AUTOSAVE - " + VINEYARD + " - JAN " + (startYear + y)), SaveFiles());
            Assert.Equal(SaveFiles(), LoadSlotNames(game).OrderBy(n => n));
            Assert.All(game.Find("SaveScreen/SaveContent").GetComponentsInChildren<SaveSlot>(true), slot => Assert.True(slot.isEmpty));
            NoErrors(game);
        }

        [Fact]
        public void LoadingAFileThatDoesNotDecryptOrDeserialise_LoadsNothing_LeavesTheMenuAsItWas_AndTheGoodSaveStillLoads()
        {
            Game game = NewGame();
            Do(game, "wait 2");
            SaveInSlot(game, 0);
            string good = SaveFiles().Single();
            // One Base64 letter of the cypher text changed: still a string in the file, but the
            // cypher's authentication fails.
            byte[] bytes = File.ReadAllBytes(DataFile(good + ".dat"));
            int middle = bytes.Length / 2;
            while (!char.IsLetterOrDigit((char)bytes[middle]))
            {
                middle++;
            }
            bytes[middle] = bytes[middle] == (byte)'A' ? (byte)'B' : (byte)'A';
            File.WriteAllBytes(DataFile("Broken.dat"), bytes);
            // A file that decrypts under the game's phrase to data that is no saved game.
            using (FileStream file = File.Create(DataFile("NotASave.dat")))
            {
                string data = Convert.ToBase64String(Encoding.UTF8.GetBytes("not a save"));
                new BinaryFormatter().Serialize(file, StringCypher.Encrypt(data, (string)Private(game.Get<BinarySaver>(), "phrase")));
            }

            Game fresh = Restart(2);
            int brokenSlot = Array.IndexOf(LoadSlotNames(fresh), "Broken");
            int goodSlot = Array.IndexOf(LoadSlotNames(fresh), good);
            string printed = Do(fresh, "click LoadButton", "click LoadContent/LoadSlot[" + brokenSlot + "]", "wait 0.5");

            Assert.Contains("Failed loading from disk: ", printed);
            Assert.Contains("didn't manage to load!", printed);
            NoErrors(fresh);
            // Nothing was loaded and time does not run; the load screen stays open, and the menu
            // is as it was: the naming panel open, nothing to resume.
            Assert.True(fresh.Find("LoadScreen").activeSelf);
            Assert.True(Active(fresh, "NewGamePanel"));
            Assert.False(fresh.Find("MainMenu/ResumeButton").activeSelf);
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal(string.Empty, fresh.Get<GameManager>().vineyardName ?? string.Empty);
            printed = Do(fresh, "click LoadContent/LoadSlot[" + Array.IndexOf(LoadSlotNames(fresh), "NotASave") + "]", "wait 0.5");
            Assert.Contains("Failed converting byte array to object: ", printed);
            Assert.Contains("didn't manage to load!", printed);
            NoErrors(fresh);
            Assert.True(Active(fresh, "NewGamePanel"));
            Assert.Equal(0f, Time.timeScale);

            // The good save loads at once; the broken one, tried in play, leaves that game to resume.
            Do(fresh, "click LoadContent/LoadSlot[" + goodSlot + "]", "wait 0.5");
            Assert.Equal(VINEYARD, fresh.Get<GameManager>().vineyardName);
            Assert.False(fresh.Find("MainMenu").activeSelf);
            Assert.Equal(1f, Time.timeScale);
            Do(fresh, "click MenuButton", "click LoadButton", "click LoadContent/LoadSlot[" + brokenSlot + "]", "click AreYouSure/YesButton", "wait 0.5");
            Assert.False(Active(fresh, "NewGamePanel"));
            Assert.True(Interactable(fresh, "NewGameButton"));
            int day = TimeController.instance.currentDay;
            Do(fresh, "click LoadScreen/BackButton", "click ResumeButton", "wait 2");
            Assert.True(TimeController.instance.currentDay > day);
            NoErrors(fresh);
        }

        [Fact]
        public void LoadInGame_AsksFirst_NoKeepsTheGame_YesBringsBackTheSaveWithItsCrushRunning()
        {
            Game game = Harvested();
            Do(game, "step 0.02", "click HarvestMenu/CloseButton", "wait 1", "click ChateauNotification", "wait 1",
                "click CrushMenu/Tabs/WineTab1/WineBox/MethodSwipe/NextButton", "click CrushMenu/CrushButton", "wait 1");
            CrushingManager crushing = game.Get<RootGO>().crushingManager;
            ChateauNotification chateau = game.Get<ChateauNotification>();
            Assert.True(crushing.isRunning);
            // The next day on is not a new week, so the day the load adds changes nothing else.
            while (game.Get<TimeController>().currentDay % 7 == 6)
            {
                Do(game, "wait 0.2");
            }

            Do(game, "click HUD/MenuButton");
            List<string> saved = State(game);
            float savedBar = crushing.progressBarStartVal;
            float savedLeft = crushing.entryTime;
            int savedDay = game.Get<TimeController>().currentDay;
            Do(game, "click SaveButton", "click SaveContent/SaveSlot[0]", "wait 0.5", "click SaveScreen/BackButton", "click ResumeButton", "wait 6");
            // The game went on: the crush ended and the ferment step is due.
            Assert.False(crushing.isRunning);
            Assert.True(chateau.canFerment);

            Do(game, "click HUD/MenuButton", "click LoadButton", "click LoadContent/LoadSlot[0]");
            Assert.True(game.Find("AreYouSure").activeInHierarchy);
            Do(game, "click AreYouSure/NoButton");
            Assert.False(game.Find("AreYouSure").activeSelf);
            Assert.True(chateau.canFerment);
            Assert.True(game.Get<TimeController>().currentDay > savedDay + 1);

            Do(game, "click LoadContent/LoadSlot[0]", "click AreYouSure/YesButton", "wait 0.25");
            NoErrors(game);
            List<string> loaded = State(game);
            AssertSameState(saved, loaded);
            Assert.Equal(savedDay + 1, game.Get<TimeController>().currentDay);
            Assert.False(game.Find("MainMenu").activeSelf);
            // The crush bar runs again from where it was and ends the step as before.
            Assert.True(crushing.isRunning);
            Assert.True(game.Find("HUD/CrushProgress").activeSelf);
            Assert.InRange(crushing.progressBarStartVal, savedBar, savedBar + 0.15f);
            Assert.InRange(crushing.entryTime, savedLeft - 0.5f, savedLeft);
            Do(game, "wait 6");
            Assert.False(crushing.isRunning);
            Assert.True(chateau.canFerment);
            NoErrors(game);
        }
    }
}
