using System;
using System.Collections.Generic;
using System.Linq;
using Terroir.Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Terroir.Tests.Play;

namespace Terroir.Tests
{
    /// <summary>
    /// The first jobs, run from the start as the example builds the scene: naming the vineyard,
    /// the main menu and the game view, pausing, time passing (calendar, weather, day and night,
    /// upkeep and its graph), the settings, the language, the rotating sky, the tutorial link, the
    /// camera, and the two ends of the game.
    /// </summary>
    public class StartJobsTests
    {
        // ---- new game ----

        /// <summary>
        /// Naming the vineyard starts the game: the name shows on the HUD in capitals, the main
        /// menu gives way to the game view with its buttons on, the calendar starts in January of
        /// this year with the starting balance, and the menu now offers resume and save.
        /// </summary>
        [Fact]
        public void NewGame_NamingTheVineyardStartsTheCalendarInTheGameView()
        {
            Game game = Start();
            Assert.Equal(0f, Time.timeScale);
            Assert.False(Interactable(game, "NewGameButton"));

            Do(game, "type VineyardNameInput Clos du Lac");

            Assert.Equal("Clos du Lac", GameManager.instance.vineyardName);
            Assert.Equal("CLOS DU LAC", Text(game, "TopBar/VineyardName"));
            Assert.False(Active(game, "MainMenu"));
            Assert.Equal(1f, Time.timeScale);
            Assert.True(Interactable(game, "CellarButton"));
            string date = Do(game, "show DatePanel");
            Assert.Equal(Loc("Winter").ToUpper(), Line(date, "DatePanel/Season"));
            Assert.Equal(Loc("JAN").ToUpper(), Line(date, "DatePanel/Month"));
            Assert.Equal(DateTime.Now.Year.ToString(), Line(date, "DatePanel/Year"));
            Assert.Equal("$30,000.00", Text(game, "TopBar/Balance"));

            Do(game, "wait 2");
            Assert.True(TimeController.instance.currentDay >= 2);

            Do(game, "click MenuButton");
            Assert.True(Active(game, "MainMenu/ResumeButton"));
            Assert.True(Active(game, "MainMenu/SaveButton"));
            Assert.True(Interactable(game, "NewGameButton"));
            NoErrors(game);
        }

        /// <summary>
        /// A name of more than 16 characters, or none, is refused: the instructions turn red and
        /// neither Enter nor the start button starts the game. Exactly 16 is taken.
        /// </summary>
        [Fact]
        public void NewGame_NameLongerThanSixteenOrEmptyIsRefused()
        {
            Game game = Start();

            Do(game, "type VineyardNameInput Les Vignes Bleues");
            Do(game, "click StartButton");

            Assert.EndsWith("(red)", Line(Do(game, "show NewGamePanel"), "NewGamePanel/Instructions"));
            Assert.True(Active(game, "MainMenu"));
            Assert.Equal(0f, Time.timeScale);
            Do(game, "wait 2");
            Assert.Equal(0, TimeController.instance.currentDay);
            Assert.Null(GameManager.instance.vineyardName);

            // A cleared name is refused too.
            Do(game, "type VineyardNameInput");
            Assert.EndsWith("(red)", Line(Do(game, "show NewGamePanel"), "NewGamePanel/Instructions"));
            Assert.True(Active(game, "MainMenu"));
            Assert.Null(GameManager.instance.vineyardName);

            Do(game, "type VineyardNameInput Les Vignes Bleue");

            Assert.DoesNotContain("(red)", Line(Do(game, "show NewGamePanel"), "NewGamePanel/Instructions"));
            Assert.Equal("Les Vignes Bleue", GameManager.instance.vineyardName);
            NoErrors(game);
        }

        /// <summary>
        /// New game in a game in play loads the scene again: after a tile bought, the language
        /// set to French and a month gone by, naming a second vineyard gives a fresh game (the
        /// starting balance and land, no wines, January) under the new name, still in French.
        /// </summary>
        [Fact]
        public void NewGame_InAGameInPlay_StartsAfreshAndKeepsTheLanguage()
        {
            Game game = NewGame();
            int startLand = game.Get<TileManager>().ownedTiles.Count;
            Buy(game, "(0,-1)");
            Do(game, "click MenuButton", "click SettingsButton", "click LanguagesButton", "click FrenchButton",
                "click Settings/BackButton", "click ResumeButton");
            WaitForNextMonth(game);
            Assert.Equal(startLand + 1, game.Get<TileManager>().ownedTiles.Count);
            Assert.NotEqual(30000f, Balance(game));

            Do(game, "click MenuButton", "click NewGameButton");
            Assert.True(Active(game, "NewGamePanel"));
            Assert.False(Active(game, "MainMenu/ResumeButton"));
            Do(game, "type VineyardNameInput Second");

            Assert.Equal("SECOND", Text(game, "TopBar/VineyardName"));
            Assert.Equal("$30,000.00", Text(game, "TopBar/Balance"));
            Assert.Equal(startLand, game.Get<TileManager>().ownedTiles.Count);
            Assert.Empty(game.Get<GameManager>().wines);
            Assert.Equal((Months.JAN, 1), (TimeController.instance.currentMonth, TimeController.instance.currentDay));
            Assert.Equal(SupportedLanguages.FR, Localisation.instance.currentLanguage);
            Assert.Equal(Loc("JAN").ToUpper(), Text(game, "DatePanel/Month"));
            Do(game, "wait 2");
            Assert.True(TimeController.instance.currentDay >= 2);
            NoErrors(game);
        }

        // ---- main menu, game view, pause ----

        /// <summary>
        /// The pause and play buttons stop and restart the calendar and move the underline; the
        /// menu button pauses, shows the main menu and switches the HUD buttons off; resume brings
        /// the game view back with time running.
        /// </summary>
        [Fact]
        public void PauseAndMainMenu_StopTimeAndResumeRestartsIt()
        {
            Game game = NewGame(step: DAY);
            Do(game, "wait 7.5");

            Do(game, "click TimeControls/PauseButton");
            int day = TimeController.instance.currentDay;
            Do(game, "wait 15");
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal(day, TimeController.instance.currentDay);
            Assert.True(Active(game, "PauseUnderline"));
            Assert.False(Active(game, "PlayUnderline"));

            Do(game, "click TimeControls/PlayButton");
            Do(game, "wait 7.5");
            Assert.Equal(1f, Time.timeScale);
            Assert.True(TimeController.instance.currentDay > day);
            Assert.True(Active(game, "PlayUnderline"));
            Assert.False(Active(game, "PauseUnderline"));

            Do(game, "click MenuButton");
            day = TimeController.instance.currentDay;
            Do(game, "wait 15");
            Assert.True(Active(game, "MainMenu"));
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal(day, TimeController.instance.currentDay);
            Assert.False(Interactable(game, "CellarButton"));
            Assert.False(Interactable(game, "OfficeButton"));

            Do(game, "click ResumeButton");
            Do(game, "wait 7.5");
            Assert.False(Active(game, "MainMenu"));
            Assert.Equal(1f, Time.timeScale);
            Assert.True(TimeController.instance.currentDay > day);
            Assert.True(Interactable(game, "CellarButton"));
            NoErrors(game);
        }

        /// <summary>
        /// Going to the main menu with a menu open slides the menu away and closes the
        /// can't-afford popup; resuming slides the menu back and time stays paused behind it.
        /// </summary>
        [Fact]
        public void MainMenu_WithAMenuOpen_ReopensItOnResumeAndTimeStaysPaused()
        {
            Game game = NewGame();
            Do(game, "click CellarButton");
            Do(game, "wait 3");
            Animator cellar = game.Find("CellarMenu").GetComponent<Animator>();
            Assert.True(cellar.GetCurrentAnimatorStateInfo(0).IsName("MenuShown"));
            YouCantAfford.instance.OpenPopup();

            Do(game, "click MenuButton");
            Do(game, "wait 1");
            Assert.True(cellar.GetCurrentAnimatorStateInfo(0).IsName("MenuHidden"));
            Assert.False(Active(game, "YouCantAfford"));
            Assert.True(Active(game, "MainMenu"));

            Do(game, "click ResumeButton");
            int day = TimeController.instance.currentDay;
            Do(game, "wait 2");
            Assert.True(cellar.GetCurrentAnimatorStateInfo(0).IsName("MenuShown"));
            Assert.False(Active(game, "MainMenu"));
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal(day, TimeController.instance.currentDay);
            NoErrors(game);
        }

        // ---- time passing ----

        /// <summary>
        /// Months of 28 days: a month goes by every 28th day, seasons turn in March, June,
        /// September and December, and on day 336 the year goes up and January comes back, the
        /// count of days starting again from 1. The HUD's date follows.
        /// </summary>
        [Fact]
        public void Calendar_MonthsSeasonsAndYearFollowTheDays()
        {
            Game game = NewGame(step: DAY);
            int startYear = TimeController.instance.currentYear;
            var months = new List<(int, Months)>();
            var seasons = new List<(int, Seasons)>();
            var years = new List<(int, int)>();
            TimeController.MonthChanged onMonth = m => months.Add((TimeController.instance.currentDay, m));
            TimeController.SeasonChanged onSeason = s => seasons.Add((TimeController.instance.currentDay, s));
            TimeController.YearChanged onYear = y => years.Add((TimeController.instance.currentDay, y));
            TimeController.OnMonthChanged += onMonth;
            TimeController.OnSeasonChanged += onSeason;
            TimeController.OnYearChanged += onYear;
            try
            {
                WaitUntilDay(game, 160);
                string date = Do(game, "show DatePanel");
                Assert.Equal(Loc("JUN").ToUpper(), Line(date, "DatePanel/Month"));
                Assert.Equal(Loc("Summer").ToUpper(), Line(date, "DatePanel/Season"));

                WaitUntilDay(game, DAYS_IN_YEAR + 2);
            }
            finally
            {
                TimeController.OnMonthChanged -= onMonth;
                TimeController.OnSeasonChanged -= onSeason;
                TimeController.OnYearChanged -= onYear;
            }

            // The Months enum begins with MAR; the month after DEC is JAN.
            var expectedMonths = Enumerable.Range(1, 12).Select(i => (i * DAYS_IN_MONTH, (Months)(((int)Months.JAN + i) % 12))).ToList();
            Assert.Equal(expectedMonths, months);
            Assert.Equal(new List<(int, Seasons)> { (56, Seasons.Spring), (140, Seasons.Summer), (224, Seasons.Autumn), (308, Seasons.Winter) }, seasons);
            Assert.Equal(new List<(int, int)> { (DAYS_IN_YEAR, startYear + 1) }, years);
            Assert.Equal(2, TimeController.instance.currentDay);
            Assert.Equal(Months.JAN, TimeController.instance.currentMonth);
            Assert.Equal(Seasons.Winter, TimeController.instance.currentSeason);
            string newYear = Do(game, "show DatePanel");
            Assert.Equal(Loc("JAN").ToUpper(), Line(newYear, "DatePanel/Month"));
            Assert.Equal(Loc("Winter").ToUpper(), Line(newYear, "DatePanel/Season"));
            Assert.Equal((startYear + 1).ToString(), Line(newYear, "DatePanel/Year"));
            NoErrors(game);
        }

        /// <summary>
        /// Every month the chateau's upkeep (200 a tile at level 1) and each tile's own upkeep
        /// (the lake 200) leave the balance; in January, April, July and October the graph gets a
        /// point with the quarter's running totals, taken before that month's upkeep.
        /// </summary>
        [Fact]
        public void MonthlyUpkeep_LeavesTheBalanceAndTheGraphGetsAPointEachQuarter()
        {
            Game game = NewGame(step: DAY);
            Money money = game.Get<Money>();
            int year = TimeController.instance.currentYear;
            // Seed 1 gives the start map chateau, loam and a lake: 3 tiles x 200 + the lake's 200.
            List<Tile> owned = TileManager.instance.ownedTiles;
            Assert.Equal(new[] { TileTypes.Chateau, TileTypes.Loam, TileTypes.Lake }, owned.Select(t => t.tileType).ToArray());
            const float upkeep = 3 * 200f + 200f;

            WaitUntilDay(game, 2 * DAYS_IN_MONTH + 14);
            Assert.Equal(30000f - 2 * upkeep, money.currentBalance);
            Assert.Equal("$28,400.00", Text(game, "TopBar/Balance"));
            Assert.Empty(money.graphInfo);

            WaitUntilDay(game, 6 * DAYS_IN_MONTH + 14);
            Assert.Equal(30000f - 6 * upkeep, money.currentBalance);
            Assert.Equal(6 * 600f, money.chateauMaint);
            Assert.Equal(6 * 200f, money.lakeMaint);
            Assert.Equal(new List<GraphInfo>
            {
                new GraphInfo(Months.APR, year, 0f, 2 * upkeep),
                new GraphInfo(Months.JUL, year, 0f, 5 * upkeep),
            }, money.graphInfo);
            NoErrors(game);
        }

        /// <summary>
        /// The weather is drawn every second week, moving only as the season's table allows
        /// (clear never turns straight to rain, nor rain to clear), keeps its streak counters,
        /// shows on the HUD, and plays its effect: rain under the cloud, the cloud layer faded in
        /// for cloud and rain and out for clear.
        /// </summary>
        [Fact]
        public void Weather_ChangesEverySecondWeekAndPlaysItsEffect()
        {
            Game game = NewGame(step: DAY);
            ParticleSystem[] rain = { game.Find("RainDrops1").GetComponent<ParticleSystem>(), game.Find("RainDrops2").GetComponent<ParticleSystem>() };
            Material cloud = game.Find("CloudLayer").GetComponent<Renderer>().sharedMaterial;
            WeatherMaker weather = WeatherMaker.instance;
            var changes = new List<(int week, WeatherTypes previous, WeatherTypes current, int clear, int rain)>();
            var problems = new List<string>();
            var seen = new HashSet<WeatherTypes>();
            WeatherMaker.WeatherChanged onWeather = (previous, current, clear, rainCount) =>
                changes.Add((TimeController.instance.currentWeek, previous, current, clear, rainCount));
            TimeController.WeekChanged onWeek = week =>
            {
                if (week % 2 == 0)
                {
                    return;
                }
                // A week after the change its effect has settled.
                WeatherTypes current = weather.currentWeather;
                seen.Add(current);
                bool raining = rain.All(r => r.isPlaying);
                float alpha = cloud.color.a;
                string label = Text(game, "DatePanel/Weather");
                if (raining != (current == WeatherTypes.Rain) || alpha != (current == WeatherTypes.Clear ? 0f : 1f) || label != Loc(current.ToString()).ToUpper())
                {
                    problems.Add($"week {week}: {current}, rain playing {raining}, cloud alpha {alpha}, label {label}");
                }
            };
            WeatherMaker.OnWeatherChanged += onWeather;
            TimeController.OnWeekChanged += onWeek;
            try
            {
                WaitUntilDay(game, DAYS_IN_YEAR);
            }
            finally
            {
                WeatherMaker.OnWeatherChanged -= onWeather;
                TimeController.OnWeekChanged -= onWeek;
            }

            Assert.Empty(problems);
            Assert.Equal(DAYS_IN_YEAR / 14, changes.Count);
            Assert.All(changes, c => Assert.Equal(0, c.week % 2));
            // The first draw keeps the clear weather the game woke with (its second clear in a row).
            Assert.Equal((2, WeatherTypes.Clear, WeatherTypes.Clear, 2, 0), changes[0]);
            for (int i = 1; i < changes.Count; i++)
            {
                var before = changes[i - 1];
                var c = changes[i];
                Assert.Equal(before.current, c.previous);
                Assert.False(c.previous == WeatherTypes.Clear && c.current == WeatherTypes.Rain, "clear turned to rain in week " + c.week);
                Assert.False(c.previous == WeatherTypes.Rain && c.current == WeatherTypes.Clear, "rain turned to clear in week " + c.week);
                int clear = c.current == WeatherTypes.Clear ? before.clear + 1 : 0;
                int rainCount = c.current == WeatherTypes.Rain ? before.rain + 1 : 0;
                Assert.Equal((clear, rainCount), (c.clear, c.rain));
            }
            // With seed 1 the year sees all three, so every effect was checked.
            Assert.Equal(3, seen.Count);
            NoErrors(game);
        }

        /// <summary>
        /// The sun sets about 16 s into the game: the sky fades to night, the stars come out and
        /// turn, the chateau's windows light up. The second sun rises at about 63 s and takes them
        /// away again. Paused time holds the sky still. After the next sunset the stars turn at
        /// the same speed as on the first night.
        /// </summary>
        [Fact]
        public void DayAndNight_SunsetBringsStarsAndLightsAndSunriseTakesThemAway()
        {
            Game game = NewGame(step: 0.1f);
            GameObject stars = game.Find("World/Stars");
            Transform sun = game.Find("Sky/Sun").transform;
            LightsOn windows = game.Find("ChateauTile").GetComponentsInChildren<LightsOn>().Single();
            Gradient sky = (Gradient)Private(game.Get<DayNightController>(), "skyColours");

            Do(game, "wait 10");
            Assert.True(DayNightController.isDay);
            Vector3 sunAt = sun.localPosition;
            Do(game, "click TimeControls/PauseButton");
            Do(game, "wait 5");
            Assert.Equal(sunAt, sun.localPosition);
            Do(game, "click TimeControls/PlayButton");

            // Sunset starts when the sun passes x = -85 (about 16 s), then fades over 200 frames.
            Do(game, "wait 30");
            Assert.False(DayNightController.isDay);
            Assert.True(stars.activeSelf);
            Assert.True(stars.GetComponent<ParticleSystem>().isPlaying);
            Assert.True(windows.lightsAreOn);
            AssertColour(sky.Evaluate(1f), Camera.main.backgroundColor);
            float turned = stars.transform.eulerAngles.z;
            Do(game, "wait 5");
            Assert.InRange(stars.transform.eulerAngles.z - turned, 4.8f, 5.2f);

            // The second sun rises (about 63 s) and fades the day back in.
            Do(game, "wait 40");
            Assert.True(DayNightController.isDay);
            Assert.False(stars.activeSelf);
            Assert.False(windows.lightsAreOn);
            AssertColour(sky.Evaluate(0f), Camera.main.backgroundColor);

            // The second sunset (about 95 s).
            Do(game, "wait 35");
            Assert.False(DayNightController.isDay);
            turned = stars.transform.eulerAngles.z;
            Do(game, "wait 5");
            Assert.InRange(stars.transform.eulerAngles.z - turned, 4.8f, 5.2f);
            NoErrors(game);
        }

        private static void AssertColour(Color expected, Color actual)
        {
            Assert.InRange(actual.r, expected.r - 0.01f, expected.r + 0.01f);
            Assert.InRange(actual.g, expected.g - 0.01f, expected.g + 0.01f);
            Assert.InRange(actual.b, expected.b - 0.01f, expected.b + 0.01f);
        }

        // ---- settings ----

        /// <summary>
        /// Settings opens its panel; languages, audio and hotkeys each show theirs; back closes
        /// settings with every sub-panel, so opening it again shows none.
        /// </summary>
        [Fact]
        public void Settings_PanelsOpenAndBackClosesThemAll()
        {
            Game game = Start();
            Assert.False(Active(game, "Settings"));

            Do(game, "click SettingsButton");
            Assert.True(Active(game, "Settings"));
            Assert.False(Active(game, "LanguagesPanel"));
            Do(game, "click LanguagesButton");
            Do(game, "click AudioButton");
            Do(game, "click HotkeysButton");
            Assert.True(Active(game, "LanguagesPanel"));
            Assert.True(Active(game, "AudioPanel"));
            Assert.True(Active(game, "HotkeysPanel"));

            Do(game, "click Settings/BackButton");
            Assert.False(Active(game, "Settings"));
            Do(game, "click SettingsButton");
            Assert.False(Active(game, "LanguagesPanel"));
            Assert.False(Active(game, "AudioPanel"));
            Assert.False(Active(game, "HotkeysPanel"));
            NoErrors(game);
        }

        /// <summary>
        /// Each language changes every shown text of the main menu, its settings and the HUD;
        /// only names, numbers and the language buttons stay. Back to English gives the first
        /// texts again, the date's capitals included.
        /// </summary>
        [Fact]
        public void LanguageSwitch_ChangesEveryShownText()
        {
            Game game = NewGame();
            Do(game, "click MenuButton");
            foreach (string button in new[] { "SettingsButton", "LanguagesButton", "AudioButton", "HotkeysButton" })
            {
                Do(game, "click " + button);
            }
            Func<Dictionary<string, string>> texts = () => (Do(game, "show HUD") + Do(game, "show MenuCanvas"))
                .Split('\n', StringSplitOptions.RemoveEmptyEntries)
                .ToDictionary(l => l.Substring(0, l.IndexOf(": ", StringComparison.Ordinal)), l => l.Substring(l.IndexOf(": ", StringComparison.Ordinal) + 2));
            Dictionary<string, string> english = texts();
            Do(game, "click FrenchButton");
            Dictionary<string, string> french = texts();
            Do(game, "click ChineseButton");
            Dictionary<string, string> chinese = texts();
            Do(game, "click EnglishButton");
            Dictionary<string, string> englishAgain = texts();

            var neutral = new[]
            {
                "HUD/TopBar/Balance", "HUD/TopBar/Renown", "HUD/TopBar/Yield", "HUD/TopBar/VineyardName", "HUD/TopBar/DatePanel/Year",
                "MenuCanvas/MainMenu/Title", "MenuCanvas/MainMenu/Version",
                "MenuCanvas/MainMenu/Settings/LanguagesPanel/EnglishButton/Label",
                "MenuCanvas/MainMenu/Settings/LanguagesPanel/FrenchButton/Label",
                "MenuCanvas/MainMenu/Settings/LanguagesPanel/ChineseButton/Label",
            };
            Assert.True(english.Count > 30, "too few texts shown:\n" + string.Join("\n", english));
            Assert.Equal(english.Keys.OrderBy(k => k), french.Keys.OrderBy(k => k));
            Assert.Equal(english.Keys.OrderBy(k => k), chinese.Keys.OrderBy(k => k));
            var unchanged = english.Keys.Where(k => english[k] == french[k] && english[k] == chinese[k]).OrderBy(k => k).ToList();
            Assert.Equal(neutral.Where(english.ContainsKey).OrderBy(k => k), unchanged);
            Assert.Equal("简体中文", chinese["MenuCanvas/MainMenu/Settings/LanguagesPanel/ChineseButton/Label"]);
            Assert.Equal(Loc("JAN").ToUpper(), english["HUD/TopBar/DatePanel/Month"]);
            Assert.Equal(english, englishAgain);
            NoErrors(game);
        }

        /// <summary>
        /// A language change while the cellar is open swaps only the translated words of its
        /// labels: the barrel count, the harvest year and the age stay.
        /// </summary>
        [Fact]
        public void LanguageSwitch_WithTheCellarOpen_KeepsCountsAndDates()
        {
            Game game = NewGame();
            int year = game.Get<TimeController>().currentYear - 1;
            StoreBarrels(game, GrapeTypes.Merlot, 7, 2);
            OpenCellar(game);
            Do(game, "click MenuButton", "click SettingsButton", "click LanguagesButton", "click FrenchButton",
                "click Settings/BackButton", "click ResumeButton", "wait 1");

            string shown = Do(game, "show CellarMenu");
            string row = "CellarMenu/BarrelList/Content/BarrelEntry(Clone)/";
            Assert.Equal(Loc("BarrelsTitle").ToUpper() + "  2/" + CellarManager.BARREL_STORAGE_LEVEL_1, Line(shown, "CellarMenu/Tabs/BarrelTab/NumBarrels"));
            Assert.Equal(Loc("SEPFull") + " " + year, Line(shown, row + "DateMade"));
            Assert.Equal("(0 " + Loc("MonthsAge") + ")", Line(shown, row + "AgeInMonths"));
            NoErrors(game);
        }

        /// <summary>
        /// The rotating-sky toggle stops the stars turning at night and starts them again, keeps
        /// the choice in the player prefs (SkyVal 1 = still), and a new start reads it back.
        /// </summary>
        [Fact]
        public void RotatingSkyToggle_StopsTheStarsAndIsKeptInPlayerPrefs()
        {
            Game game = NewGame(step: 0.1f);
            Assert.True(game.Find("RotatingSkyToggle").GetComponent<Toggle>().isOn);
            Transform stars = game.Find("World/Stars").transform;
            Do(game, "wait 40");
            Assert.False(DayNightController.isDay);

            Action<string> setSky = state =>
            {
                Do(game, "click MenuButton");
                Do(game, "click SettingsButton");
                Do(game, "toggle RotatingSkyToggle " + state);
                Do(game, "click Settings/BackButton");
                Do(game, "click ResumeButton");
            };
            setSky("off");
            float turned = stars.eulerAngles.z;
            Do(game, "wait 3");
            Assert.Equal(turned, stars.eulerAngles.z);

            setSky("on");
            Do(game, "wait 3");
            Assert.InRange(stars.eulerAngles.z - turned, 2.8f, 3.2f);
            setSky("off");
            NoErrors(game);

            Game again = Restart();
            Assert.False(again.Find("RotatingSkyToggle").GetComponent<Toggle>().isOn);
            Assert.False(again.Get<DayNightController>().ShouldRotate);
            NoErrors(again);
        }

        /// <summary>The tutorial button opens the tutorial playlist.</summary>
        [Fact]
        public void Tutorial_OpensThePlaylist()
        {
            Game game = Start();

            string printed = Do(game, "click TutorialButton");

            Assert.Contains("OpenURL: https://www.youtube.com/playlist?list=PLicexq744BMo48u8NAwb8xBk5EMtL7BW3", printed);
            NoErrors(game);
        }

        // ---- B: camera ----

        /// <summary>
        /// W and D pan the rig 50 units a second (D along x and z together), kept within ±35
        /// up and ±50 across; the pointer at a screen edge pans too; the wheel zooms both cameras
        /// by 2 and + and - by 0.5 a frame, kept within 15..60; the right button turns the view
        /// around the centre (5° per unit of Mouse X, the other way) and pans nothing meanwhile;
        /// panning closes the tile popup; R puts all back.
        /// </summary>
        [Fact]
        public void Camera_PanZoomRotateAndRecentre()
        {
            Game game = NewGame();
            Transform rig = game.Find("CameraRig").transform;
            Camera main = Camera.main;
            Camera ui = game.Find("UICamera").GetComponent<Camera>();
            Quaternion cameraRotation = main.transform.rotation;

            Do(game, "key W 0.5");
            Assert.InRange(rig.position.y, 24f, 26f);
            Do(game, "key W 1");
            Assert.Equal(35f, rig.position.y);
            Do(game, "key D 2");
            Assert.Equal(new Vector3(50f, 35f, 50f), rig.position);
            Do(game, "mouse 5 540");
            Do(game, "wait 0.2");
            Do(game, "mouse 960 540");
            Assert.InRange(rig.position.x, 38f, 41f);
            Assert.Equal(rig.position.x, rig.position.z);

            Do(game, "wheel 1");
            Assert.Equal(28f, main.orthographicSize);
            Assert.Equal(28f, ui.orthographicSize);
            Do(game, "wheel -1");
            Assert.Equal(30f, main.orthographicSize);
            Do(game, "key Minus 2");
            Assert.Equal(60f, main.orthographicSize);
            Do(game, "key Plus 2");
            Assert.Equal(15f, main.orthographicSize);
            Assert.Equal(15f, ui.orthographicSize);

            Do(game, "key R 0.02");
            Assert.Equal(Vector3.zero, rig.position);
            Assert.Equal(30f, main.orthographicSize);
            Assert.Equal(30f, ui.orthographicSize);

            // Ten frames of 10 pixels: Mouse X 1 a frame, -5° each. The button held down is one
            // right click.
            int rightClicks = 0;
            Interaction.SingleRightClick count = () => rightClicks++;
            Interaction.OnSingleRightClick += count;
            Do(game, "drag 1 100 0 0.2");
            Interaction.OnSingleRightClick -= count;
            Assert.Equal(1, rightClicks);
            Assert.InRange(rig.eulerAngles.y, 309.9f, 310.1f);
            Do(game, "mouse 1915 540");
            Vector3 at = rig.position;
            Do(game, "drag 1 0 0 0.2");
            // Ten frames held at the edge: at most the first frame pans (1 unit), before the
            // rotator has marked the rotation.
            Assert.InRange(rig.position.x - at.x, 0f, 1.01f);
            Do(game, "mouse 960 540");

            Do(game, "click (1,-1)");
            Assert.True(Active(game, "WorldCanvas"));
            Do(game, "key S 0.1");
            Assert.False(Active(game, "WorldCanvas"));

            Do(game, "key R 0.02");
            Assert.Equal(Vector3.zero, rig.position);
            Assert.Equal(Quaternion.identity, rig.rotation);
            Assert.Equal(cameraRotation, main.transform.rotation);
            NoErrors(game);
        }

        /// <summary>While time is paused (before a game, or by the pause button) keys, wheel and drag move nothing.</summary>
        [Fact]
        public void Camera_IgnoresInputWhilePaused()
        {
            Game game = Start();
            Transform rig = game.Find("CameraRig").transform;

            Do(game, "key W 0.5");
            Do(game, "wheel 1");
            Assert.Equal(Vector3.zero, rig.position);
            Assert.Equal(30f, Camera.main.orthographicSize);

            Do(game, "type VineyardNameInput Clos du Lac");
            Do(game, "click TimeControls/PauseButton");
            Do(game, "key D 0.5");
            Do(game, "key Plus 0.5");
            Do(game, "drag 1 100 0 0.2");
            Assert.Equal(Vector3.zero, rig.position);
            Assert.Equal(Quaternion.identity, rig.rotation);
            Assert.Equal(30f, Camera.main.orthographicSize);
            NoErrors(game);
        }

        // ---- the ends ----

        /// <summary>
        /// With no income the 800 a month of upkeep takes the 30 000 to -9 200 after 49 months
        /// and to -10 000 after the 50th (March, four years on): the bankrupt popup opens, the
        /// calendar stops for good, the HUD buttons go off, and the main menu no longer offers to
        /// resume. Its button opens the load screen.
        /// </summary>
        [Fact]
        public void Bankrupt_AtMinusTenThousandEndsTheGame()
        {
            Game game = NewGame(step: DAY);
            Money money = game.Get<Money>();
            int year = TimeController.instance.currentYear;

            WaitUntilDay(game, 49 * DAYS_IN_MONTH + 14);
            Assert.Equal(-9200f, money.currentBalance);
            Assert.False(Active(game, "EndGamePopup"));

            WaitUntilDay(game, 50 * DAYS_IN_MONTH);
            Assert.Equal(-10000f, money.currentBalance);
            Assert.True(Active(game, "EndGamePopup"));
            Assert.Equal((Months.MAR, year + 4), (TimeController.instance.currentMonth, TimeController.instance.currentYear));
            Assert.Equal("-$10,000.00 (red)", Line(Do(game, "show TopBar"), "TopBar/Balance"));
            Assert.Equal(0f, Time.timeScale);
            Assert.False(Interactable(game, "CellarButton"));

            int day = TimeController.instance.currentDay;
            Do(game, "click TimeControls/PlayButton");
            Do(game, "wait 60");
            Assert.Equal(day, TimeController.instance.currentDay);
            Assert.Equal(-10000f, money.currentBalance);

            Do(game, "click EndGamePopup/LoadGameButton");
            Assert.True(Active(game, "LoadScreen"));
            Do(game, "click MenuButton");
            Assert.False(Active(game, "MainMenu/ResumeButton"));
            NoErrors(game);
        }

        /// <summary>
        /// The hundredth year change opens the score: the vineyard's name and age 100. Time stops
        /// while it shows; closing it lets the game go on, and it does not open again the year
        /// after. (98 years are taken as passed: a full run is some 33 600 frames.)
        /// </summary>
        [Fact]
        public void HundredthYear_ShowsTheScoreOnceAndClosingItGoesOn()
        {
            Game game = NewGame(step: DAY);
            GameManager manager = GameManager.instance;
            GiveMoney(game, 1e9f);
            SetPrivate(manager, "yearCount", 98);
            manager.vineyardAge = 98;

            WaitUntilDay(game, DAYS_IN_YEAR + 1);
            Assert.False(Active(game, "ScoreEndGame"));

            WaitUntilDay(game, 2 * DAYS_IN_YEAR);
            Assert.True(Active(game, "ScoreEndGame"));
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal(Loc("ChateauTitle").Replace("%", " Clos du Lac").ToUpper(), Text(game, "ScoreEndGame/ChateauTitle"));
            Assert.Equal(Loc("ChateauAgeId").Replace("%", " 100"), Text(game, "ScoreEndGame/Age"));
            int day = TimeController.instance.currentDay;
            Do(game, "wait 10");
            Assert.Equal(day, TimeController.instance.currentDay);

            Do(game, "click ScoreEndGame/CloseButton");
            Assert.False(Active(game, "ScoreEndGame"));
            Assert.Equal(1f, Time.timeScale);
            WaitUntilDay(game, 3 * DAYS_IN_YEAR + 1);
            Assert.Equal(101, manager.vineyardAge);
            Assert.False(Active(game, "ScoreEndGame"));
            NoErrors(game);
        }
    }
}
