/*
 * Plays the chateau's winemaking chain as a player would, through typed commands on a running
 * Game: the harvest at the chateau marker, then crushing, fermenting, pressing and ageing into the
 * cellar, then the cellar's store-to-limit and discard flows and the chateau upgrade. Each test
 * starts from a game already brought to a set point by Play's builders (PlantedInAutumn,
 * Harvested, Stored, NewGame). It drives the game with click, wait, slide and type commands, then
 * checks both the model (GameManager's processingWines and wines, Money's balances) and the text
 * the UI shows. Expected traits are not hard-coded: ShownTraits, Body and Add rebuild them from
 * the values read before each step, so the tests hold for whatever ripeness the harvest gives.
 * Each menu opens only some seconds after the previous step ends, so the waits and the order of
 * commands cannot be shortened or reordered.
 */
using System;
using System.Linq;
using Terroir.Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Terroir.Tests.Play;

namespace Terroir.Tests
{
    /// <summary>
    /// The chateau's jobs from the harvest to the cellar, and the chateau upgrade, played from the
    /// start of the example with typed commands. Expected values are worked out from the game's
    /// rules: a wine is picked at acidity 10 - ripeness, sweetness = ripeness, skin tannins 2 (red)
    /// or 1 (white), body the rounded average; crushing adds the method's tannins (Pipeage 1,
    /// Traditional 2), fermenting takes 1 sweetness a month, pressing adds 10 - slider acidity.
    /// </summary>
    public class WinemakingJobsTests
    {
        /// <summary>The four trait values a wine tab or cellar row shows under `box`.</summary>
        private static (int, int, int, int) ShownTraits(Game game, string box)
        {
            // Parses the four labels in the same order as Play's Traits tuple (acidity, sweetness,
            // tannins, body), so a shown tuple can be compared directly with the model's. A label
            // that is not a plain integer makes int.Parse throw, which fails the test.
            return (int.Parse(Text(game, box + "/AcidityVal")), int.Parse(Text(game, box + "/SweetnessVal")),
                int.Parse(Text(game, box + "/TanninsVal")), int.Parse(Text(game, box + "/BodyVal")));
        }

        /// <summary>
        /// The rounded average of the three other traits, e.g. 4 + 6 + 5 = 15 gives 5 and 4 + 2 + 5
        /// = 11 gives 3.67, which rounds to 4. With integer inputs the fraction is always 0, 1/3 or
        /// 2/3, so the away-from-zero midpoint rule never decides the result.
        /// </summary>
        private static int Body(int acidity, int sweetness, int tannins)
        {
            return (int)Math.Round((acidity + sweetness + tannins) / 3.0, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// A winemaking step as Characteristics.UpdateAll does it: the additions, body worked out
        /// again as the rounded average of the other three (before they are clamped), then all
        /// four kept in 0..10.
        /// </summary>
        private static (int, int, int, int) Add((int, int, int, int) traits, int acidity, int sweetness, int tannins)
        {
            // Adds the step's changes to the unclamped previous values, e.g. a Cabernet at (3, 7,
            // 2, 4) after Pipeage gets t = 3.
            int a = traits.Item1 + acidity, s = traits.Item2 + sweetness, t = traits.Item3 + tannins;
            // Body is taken from the sums before clamping, and that can change it. Acidity 13,
            // sweetness 0 and tannins 5 give 18/3 = 6, while the clamped 10, 0 and 5 would give 5.
            int b = Body(a, s, t);
            // All four values, body included, are kept in 0..10, matching the clamp asserted in
            // WineRulesTests.
            return (Math.Clamp(a, 0, 10), Math.Clamp(s, 0, 10), Math.Clamp(t, 0, 10), Math.Clamp(b, 0, 10));
        }

        // ---- harvest ----

        [Fact]
        public void Harvest_ClickingTheChateauMarkerInAutumn_MakesEachWineAndShowsItInTheHarvestMenu()
        {
            // These start at the opposite of what is expected, and the click text starts as null,
            // so the August checks fail if the lateSummer callback never runs.
            bool canHarvestInAugust = true, markerInAugust = true;
            string clickInAugust = null;
            Game game = PlantedInAutumn(secondWine: true, lateSummer: g =>
            {
                // Read inside the lateSummer callback, while it is still before September.
                canHarvestInAugust = g.Get<ChateauNotification>().canHarvest;
                markerInAugust = g.Get<ChateauNotification>().GetComponent<SpriteRenderer>().enabled;
                // Uses game.Do directly to keep its returned message, so the test can check that
                // the August click is refused instead of harvesting.
                clickInAugust = g.Do("click World/ChateauNotification");
            });
            GameManager gameManager = game.Get<GameManager>();
            Money money = game.Get<Money>();
            ChateauNotification marker = game.Get<ChateauNotification>();

            // Before autumn the marker is hidden and a click on it harvests nothing; in September
            // it shows.
            Assert.False(canHarvestInAugust);
            Assert.False(markerInAugust);
            Assert.Contains("does nothing", clickInAugust);
            Assert.True(marker.canHarvest);
            Assert.True(marker.GetComponent<SpriteRenderer>().enabled);

            // The first planted varietal is the Cabernet and the second the Chardonnay, as the
            // grape-type check on the harvested wines confirms.
            PlantedVarietal cabernet = gameManager.plantedVarietals[0];
            PlantedVarietal chardonnay = gameManager.plantedVarietals[1];
            // Ripeness, yield and the two flags are copied now because the harvest resets the
            // varietals to ripeness 1 and yield 0, so the wines must be compared with these
            // pre-harvest values.
            var picked = new[] { cabernet, chardonnay }.Select(v => new { v.ripeness, v.varietalYield, v.isOverexposed, v.hasFungalRot }).ToArray();
            // The balance is read just before the click so the 200 cost of two tiles can be
            // checked as a difference.
            float balance = money.currentBalance;

            Do(game, "click World/ChateauNotification");

            // 100 a planted tile, paid at once; the marker hides and the harvest runs a second a tile.
            Assert.Equal(balance - 200f, money.currentBalance);
            // 100 for each of the two planted tiles is charged at once and also booked under
            // harvestExpenses.
            Assert.Equal(200f, money.harvestExpenses);
            Assert.False(marker.canHarvest);
            Assert.False(marker.GetComponent<SpriteRenderer>().enabled);
            // At 1.5 s, a second into the second tile, processingWines is still empty while the
            // progress bar shows. The wines appear together only after the whole harvest.
            Do(game, "wait 1.5");
            Assert.Empty(gameManager.processingWines);
            Assert.True(Active(game, "HUD/HarvestProgress"));
            // By 2.5 s both one-second tiles are done.
            Do(game, "wait 1");

            Wine[] wines = gameManager.processingWines.ToArray();
            Assert.Equal(new[] { GrapeTypes.Cabernet, GrapeTypes.Chardonnay }, wines.Select(w => w.grapeType));
            // Skin tannins: 2 for the red Cabernet, 1 for the white Chardonnay.
            int[] skins = { 2, 1 };
            for (int i = 0; i < 2; i++)
            {
                // For ripeness 7 on the Cabernet this expects (3, 7, 2, 4), since 3 + 7 + 2 = 12
                // and 12 / 3 = 4.
                int r = picked[i].ripeness;
                Assert.Equal((10 - r, r, skins[i], Body(10 - r, r, skins[i])), Traits(wines[i]));
                // Barrels are the yield rounded up, e.g. 95.5 gives 96.
                Assert.Equal((int)Math.Ceiling(picked[i].varietalYield), wines[i].numBarrels);
                Assert.Equal((picked[i].isOverexposed, picked[i].hasFungalRot), (wines[i].isOverexposed, wines[i].hasFungalRot));
                Assert.Equal(Months.SEP, wines[i].harvestMonth);
            }
            // The varietals start the next year unripe, with no yield, as the top bar shows.
            Assert.Equal((1, 0f), (cabernet.ripeness, cabernet.varietalYield));
            // The top bar shows the reset yield with two decimals.
            Assert.Equal("0.00", Text(game, "HUD/TopBar/Yield"));

            // The harvest menu opens on the first wine; the second tab shows the second wine.
            Assert.True(game.Get<HarvestManager>().isOpen);
            // The harvest menu pauses the game by setting timeScale to 0.
            Assert.Equal(0f, Time.timeScale);
            string tab1 = "HarvestMenu/Tabs/WineTab1";
            string tab2 = "HarvestMenu/Tabs/WineTab2";
            // Tab titles are the full grape name in capitals.
            Assert.Equal("CABERNET SAUVIGNON", Text(game, tab1 + "/WineName"));
            Assert.Equal(Traits(wines[0]), ShownTraits(game, tab1 + "/WineBox"));
            Assert.Equal(wines[0].numBarrels.ToString(), Text(game, tab1 + "/WineBox/HarvestInfo/NumBarrels"));
            Assert.Equal(wines[0].isOverexposed, Active(game, tab1 + "/WineBox/HarvestInfo/Overexposed"));
            // Only the selected tab's WineBox is active, and with two wines there is no third tab.
            Assert.False(Active(game, tab2 + "/WineBox"));
            Assert.False(Active(game, "HarvestMenu/Tabs/WineTab3"));

            Do(game, "click " + tab2);
            Assert.False(Active(game, tab1 + "/WineBox"));
            Assert.Equal("CHARDONNAY", Text(game, tab2 + "/WineName"));
            Assert.Equal(Traits(wines[1]), ShownTraits(game, tab2 + "/WineBox"));
            Assert.Equal(wines[1].numBarrels.ToString(), Text(game, tab2 + "/WineBox/HarvestInfo/NumBarrels"));

            // Once a year: closing the menu and clicking the marker again opens the crush step
            // at once, and nothing more is paid.
            balance = money.currentBalance;
            // After the menu closes, a second marker click in the same year opens the crush menu
            // straight away. The balance and the wine count show that no second harvest is charged
            // or made.
            Do(game, "click HarvestMenu/CloseButton", "wait 1", "click World/ChateauNotification");
            Assert.True(game.Get<CrushingManager>().isOpen);
            Assert.Equal(balance, money.currentBalance);
            Assert.Equal(2, gameManager.processingWines.Count);
            NoErrors(game);
        }

        [Fact]
        public void FastHarvest_OnceResearched_HarvestsATileIn0_3SecondsAtTheWorkersCost()
        {
            // Starts true so the assertion fails if the lateSummer callback is skipped.
            bool popupOutsideAutumn = true;
            // The research is done before planting so it has finished by the autumn harvest.
            Game game = PlantedInAutumn(
                // The research takes 10 000 and 5 renown, and a month.
                beforePlanting: g => ResearchWithOffice(g, 1, 5, ActionTypes.FastHarvest),
                lateSummer: g =>
                {
                    // Before autumn the action is not available: no popup.
                    Do(g, "click HUD/OfficeButton", "click ActionButtons/FastHarvestButton");
                    // Before autumn the FastHarvest button opens no confirmation popup.
                    popupOutsideAutumn = Active(g, "AreYouSureDontAskAgain");
                    // A second click on the office button closes the office again.
                    Do(g, "click HUD/OfficeButton");
                });
            Money money = game.Get<Money>();
            GameManager gameManager = game.Get<GameManager>();
            ChateauNotification marker = game.Get<ChateauNotification>();
            Assert.False(popupOutsideAutumn);
            // Finished research shows up in the office's activatedTypes.
            Assert.Contains(ActionTypes.FastHarvest, game.Get<WorkersOfficeButton>().activatedTypes);

            // 1 000 a tile: a balance of exactly 1 000 cannot afford it.
            GiveMoney(game, 1000f);
            // The cost is 1 000 for the single tile, and a balance equal to that cost is refused
            // with YouCantAfford. No confirmation popup opens.
            Do(game, "click HUD/OfficeButton", "click ActionButtons/FastHarvestButton");
            Assert.True(Active(game, "YouCantAfford"));
            Assert.False(Active(game, "AreYouSureDontAskAgain"));
            Do(game, "click YouCantAfford/OkayButton");

            // "No" leaves the harvest for later; "yes" starts it.
            GiveMoney(game, 50000f);
            // The office is still open, so the button is clicked without reopening it.
            Do(game, "click ActionButtons/FastHarvestButton");
            Assert.True(Active(game, "AreYouSureDontAskAgain"));
            // Answering no leaves the marker ready and takes no money.
            Do(game, "click AreYouSureDontAskAgain/NoButton");
            Assert.False(Active(game, "AreYouSureDontAskAgain"));
            Assert.True(marker.canHarvest);
            Assert.Equal(50000f, money.currentBalance);

            int ripeness = gameManager.plantedVarietals[0].ripeness;
            // Answering yes charges 1 000 to workerActions and nothing to harvestExpenses, so the
            // fast harvest replaces the normal 100-a-tile cost instead of adding to it.
            Do(game, "click ActionButtons/FastHarvestButton", "click AreYouSureDontAskAgain/YesButton");
            Assert.False(Active(game, "AreYouSureDontAskAgain"));
            Assert.False(marker.canHarvest);
            Assert.Equal((49000f, 1000f, 0f), (money.currentBalance, money.workerActions, money.harvestExpenses));

            // One tile: 0.3 s instead of 1 s.
            Do(game, "wait 0.2");
            // At 0.2 s the 0.3 s tile is not finished.
            Assert.Empty(gameManager.processingWines);
            Do(game, "wait 0.2");
            // By 0.4 s the single tile has become exactly one wine.
            Wine wine = Assert.Single(gameManager.processingWines);
            // Acidity and sweetness follow the ripeness read before the harvest reset it.
            Assert.Equal((10 - ripeness, ripeness), (wine.characteristics.acidity, wine.characteristics.sweetness));
            Assert.True(game.Get<HarvestManager>().isOpen);
            NoErrors(game);
        }

        // ---- crush, ferment, press, age ----

        [Fact]
        public void Steps_EachWineTakesItsOwnMethodLengthAndPress_AndEachMenuOpensByItself()
        {
            // The game stands in the open harvest menu with a Cabernet and a Chardonnay waiting.
            Game game = Harvested(secondWine: true);
            GameManager gameManager = game.Get<GameManager>();
            ChateauNotification marker = game.Get<ChateauNotification>();
            Wine cabernet = gameManager.processingWines[0];
            Wine chardonnay = gameManager.processingWines[1];
            // These snapshots are moved forward by Add after each step and compared with the live
            // wines.
            var cabernetTraits = Traits(cabernet);
            var chardonnayTraits = Traits(chardonnay);
            const string crush = "CrushMenu/Tabs/WineTab";
            const string ferment = "FermentMenu/Tabs/WineTab";
            const string press = "PressMenu/Tabs/WineTab";
            const string age = "AgeMenu/Tabs/WineTab";

            // The crush menu opens 10 s after the harvest menu is closed.
            Do(game, "click HarvestMenu/CloseButton", "wait 5");
            // Five seconds after the harvest menu closes the crush menu is not open yet; by eleven
            // seconds it is.
            Assert.False(game.Get<CrushingManager>().isOpen);
            Do(game, "wait 6");
            Assert.True(game.Get<CrushingManager>().isOpen);

            // Crushing needs a method for each wine: none, then only the first, are refused.
            Do(game, "click CrushMenu/CrushButton");
            // Clicking crush with no method chosen only shows the warning.
            Assert.True(Active(game, "CrushMenu/ChooseMethodWarning"));
            // With a method on the first wine only, the click is still refused: the menu stays
            // open and the Cabernet's traits are unchanged.
            Do(game, "click " + crush + "1/WineBox/MethodSwipe/NextButton", "click CrushMenu/CrushButton");
            Assert.True(game.Get<CrushingManager>().isOpen);
            Assert.Equal(cabernetTraits, Traits(cabernet));

            // Pipeage for both: a tannin each, 3 s each.
            Do(game, "click " + crush + "2", "click " + crush + "2/WineBox/MethodSwipe/NextButton", "click CrushMenu/CrushButton");
            // Once both wines have a method the menu closes and the warning is gone.
            Assert.False(game.Get<CrushingManager>().isOpen);
            Assert.False(Active(game, "CrushMenu/ChooseMethodWarning"));
            // Pipeage adds one tannin, and the changes are applied at the click, before the
            // progress bar runs.
            cabernetTraits = Add(cabernetTraits, 0, 0, 1);
            chardonnayTraits = Add(chardonnayTraits, 0, 0, 1);
            Assert.Equal(cabernetTraits, Traits(cabernet));
            Assert.Equal(chardonnayTraits, Traits(chardonnay));
            // Two wines at 3 s each: the bar still shows at 5.5 s and is gone by 7.5 s.
            Do(game, "wait 5.5");
            Assert.True(Active(game, "HUD/CrushProgress"));
            Do(game, "wait 2");
            Assert.False(Active(game, "HUD/CrushProgress"));
            Assert.False(game.Get<FermentationManager>().isOpen);
            // The fermentation menu follows about ten seconds after crushing ends.
            Do(game, "wait 10");
            Assert.True(game.Get<FermentationManager>().isOpen);

            // One month for the first wine, three for the second: a sweetness point a month,
            // and the longest length (60 s) for the bar.
            Assert.Equal(cabernetTraits, ShownTraits(game, ferment + "1/WineBox"));
            // The Cabernet keeps the default of one month; two Next clicks set the Chardonnay to
            // three months.
            Do(game, "click " + ferment + "2", "click " + ferment + "2/WineBox/DurationSwipe/NextButton",
                "click " + ferment + "2/WineBox/DurationSwipe/NextButton", "click FermentMenu/FermentButton");
            // A sweetness point a month, applied at once: Cabernet loses 1, Chardonnay 3.
            cabernetTraits = Add(cabernetTraits, 0, -1, 0);
            chardonnayTraits = Add(chardonnayTraits, 0, -3, 0);
            Assert.Equal(cabernetTraits, Traits(cabernet));
            Assert.Equal(chardonnayTraits, Traits(chardonnay));
            // The bar runs for the longer wine's 60 s: still on at 55 s, off by 65 s.
            Do(game, "wait 55");
            Assert.True(Active(game, "HUD/FermentProgress"));
            Do(game, "wait 10");
            Assert.False(Active(game, "HUD/FermentProgress"));
            Assert.False(game.Get<PressingManager>().isOpen);
            Do(game, "wait 6");
            Assert.True(game.Get<PressingManager>().isOpen);

            // The press slider sets the share of free-run juice; the rest, pressed, adds acidity.
            Assert.Equal("Free-run juice: 90%", Text(game, press + "1/WineBox/PressController/FreeRunText"));
            // Slider 7 means 70% free-run and 30% pressed. The default of 90% free-run shows
            // before the slider is moved.
            Do(game, "slide " + press + "1/WineBox/PressController/PressRatio 7");
            Assert.Equal("Free-run juice: 70%", Text(game, press + "1/WineBox/PressController/FreeRunText"));
            Assert.Equal("Pressed juice: 30%", Text(game, press + "1/WineBox/PressController/PressedText"));
            Do(game, "click " + press + "2", "slide " + press + "2/WineBox/PressController/PressRatio 4");
            Assert.Equal("Pressed juice: 60%", Text(game, press + "2/WineBox/PressController/PressedText"));
            Do(game, "click PressMenu/PressButton");
            // Pressing adds 10 - slider acidity: 3 for the Cabernet at slider 7 and 6 for the
            // Chardonnay at slider 4.
            cabernetTraits = Add(cabernetTraits, 3, 0, 0);
            chardonnayTraits = Add(chardonnayTraits, 6, 0, 0);
            Assert.Equal(cabernetTraits, Traits(cabernet));
            Assert.Equal(chardonnayTraits, Traits(chardonnay));
            // The pressing bar shows at 1.5 s and is gone by 3 s, and the ageing menu follows
            // after about ten seconds.
            Do(game, "wait 1.5");
            Assert.True(Active(game, "HUD/PressProgress"));
            Do(game, "wait 1.5");
            Assert.False(Active(game, "HUD/PressProgress"));
            Do(game, "wait 10");
            Assert.True(game.Get<AgeingManager>().isOpen);

            // Ageing needs a barrel for each wine; steel is not bought at level 1, so its card
            // offers the (disabled) level 2 unlock instead of the age button.
            Do(game, "click AgeMenu/AgeButton");
            // Ageing with no barrel chosen shows the warning.
            Assert.True(Active(game, "AgeMenu/WarningText"));
            // The first Next on a barrel card shows steel and the second French oak, so the
            // Cabernet ends on French and the Chardonnay is left on steel for now.
            Do(game, "click " + age + "1/WineBox/BarrelSwipe/NextButton", "click " + age + "1/WineBox/BarrelSwipe/NextButton",
                "click " + age + "2", "click " + age + "2/WineBox/BarrelSwipe/NextButton");
            // While the selected card is a locked one, the age button is hidden.
            Assert.False(Active(game, "AgeMenu/AgeButton"));
            Assert.True(Active(game, age + "2/WineBox/BarrelSwipe/Screen2/LockedText"));
            // At chateau level 1 the steel card's unlock button is shown but cannot be pressed.
            Assert.False(game.Find("AgeMenu/UnlockLevel2Button").GetComponent<Button>().interactable);
            Do(game, "click " + age + "2/WineBox/BarrelSwipe/NextButton", "click AgeMenu/AgeButton", "wait 1");

            // Both wines go to the cellar in French oak barrels; the chateau has no step left.
            Assert.False(game.Get<AgeingManager>().isOpen);
            // Ageing moves the same wine objects, in order, from processingWines to wines, each
            // barreled in French oak.
            Assert.Empty(gameManager.processingWines);
            Assert.Equal(new[] { cabernet, chardonnay }, gameManager.wines);
            Assert.All(gameManager.wines, w => Assert.Equal((BarrelTypes.French, true), (w.barrelType, w.isBarreled)));
            // One cellar row for each stored wine.
            Assert.Equal(2, game.Find("CellarMenu/BarrelList/Content").transform.childCount);
            // With nothing left to process the marker cannot age and is hidden, and the game runs
            // again.
            Assert.False(marker.canAge);
            Assert.False(marker.GetComponent<SpriteRenderer>().enabled);
            Assert.Equal(1f, Time.timeScale);
            NoErrors(game);
        }

        [Fact]
        public void LevelTwo_UnlockTraditionalCrushingAndSteelVats_ThenUseThem()
        {
            // Upgrading before planting means the harvest happens with the level 2 unlocks
            // offered.
            Game game = Harvested(beforePlanting: g =>
            {
                GiveMoney(g, 2000000f);
                UpgradeChateau(g, 2);
            });
            Money money = game.Get<Money>();
            Wine wine = game.Get<GameManager>().processingWines[0];
            var traits = Traits(wine);
            const string crush = "CrushMenu/Tabs/WineTab1/WineBox/MethodSwipe";
            // From here the crush menu's controls are used.
            ToCrushMenu(game);

            // At level 2 the Traditional card offers its unlock (25 000) in place of the crush button.
            Do(game, "click " + crush + "/NextButton", "click " + crush + "/NextButton");
            // Two Next clicks reach the Traditional card. At level 2 its LockedText is off and the
            // unlock button is interactable in place of the crush button.
            Assert.False(Active(game, crush + "/Screen3/LockedText"));
            Assert.False(Active(game, "CrushMenu/CrushButton"));
            Assert.True(game.Find("CrushMenu/UnlockLevel2Button").GetComponent<Button>().interactable);

            // Money short: exactly 25 000 is not enough.
            GiveMoney(game, 25000f);
            // A balance of exactly 25 000 is refused; no money is taken and Traditional stays
            // locked.
            Do(game, "click CrushMenu/UnlockLevel2Button");
            Assert.True(Active(game, "YouCantAfford"));
            Assert.Equal(25000f, money.currentBalance);
            Assert.False(game.Get<CrushingManager>().traditionalUnlocked);
            Do(game, "click YouCantAfford/OkayButton");

            // With 100 000 the unlock takes 25 000, leaving 75 000, and books it under
            // researchExpenses.
            GiveMoney(game, 100000f);
            float research = money.researchExpenses;
            Do(game, "click CrushMenu/UnlockLevel2Button");
            Assert.Equal((75000f, research + 25000f), (money.currentBalance, money.researchExpenses));
            Assert.True(game.Get<CrushingManager>().traditionalUnlocked);
            Assert.False(Active(game, "CrushMenu/UnlockLevel2Button"));

            // Traditional crushing adds 2 tannins and takes 2 s.
            Do(game, "click CrushMenu/CrushButton");
            // Traditional crushing adds two tannins at the click.
            traits = Add(traits, 0, 0, 2);
            Assert.Equal(traits, Traits(wine));
            // The crushing bar still shows at 2 s, and the fermentation menu is open about eleven
            // seconds later.
            Do(game, "wait 2");
            Assert.True(Active(game, "HUD/CrushProgress"));
            Do(game, "wait 1", "wait 10");
            Assert.True(game.Get<FermentationManager>().isOpen);
            // After this the ageing menu's barrel cards are used.
            FermentAndPress(game);

            // The steel card offers its unlock (50 000); once bought the wine can go into steel.
            Do(game, "click AgeMenu/Tabs/WineTab1/WineBox/BarrelSwipe/NextButton");
            // One Next shows the locked steel card, so the age button is hidden.
            Assert.False(Active(game, "AgeMenu/AgeButton"));
            float balance = money.currentBalance;
            // The steel unlock takes 50 000 from whatever the balance is by now.
            Do(game, "click AgeMenu/UnlockLevel2Button");
            Assert.Equal(balance - 50000f, money.currentBalance);
            Assert.True(game.Get<AgeingManager>().steelVatUnlocked);
            Assert.False(Active(game, "AgeMenu/UnlockLevel2Button"));
            Do(game, "click AgeMenu/AgeButton", "wait 1");
            // The wine is stored in steel and is the cellar's only wine.
            Assert.Equal((BarrelTypes.Steel, true), (wine.barrelType, wine.isBarreled));
            Assert.Same(wine, Assert.Single(game.Get<GameManager>().wines));
            NoErrors(game);
        }

        // ---- the cellar ----

        [Fact]
        public void FullCellar_PopupLeadsToTheCellar_TheChateau_OrStoringToTheLimit()
        {
            // A single planted Cabernet is enough for the full-cellar case.
            Game game = PlantedInAutumn();
            GameManager gameManager = game.Get<GameManager>();
            // A harvest of 96 barrels (the yield is rounded up); the level 1 cellar holds 90.
            gameManager.plantedVarietals[0].varietalYield = 95.5f;
            // One tile takes a second, so 1.5 s finishes the harvest.
            Do(game, "step 0.1", "click World/ChateauNotification", "wait 1.5");
            Wine wine = Assert.Single(gameManager.processingWines);
            // 95.5 rounds up to 96 barrels, six more than the level 1 cellar's 90.
            Assert.Equal(96, wine.numBarrels);
            ToCrushMenu(game);
            CrushWithPipeage(game);
            FermentAndPress(game);
            // Two Next clicks choose French oak.
            Do(game, "click AgeMenu/Tabs/WineTab1/WineBox/BarrelSwipe/NextButton", "click AgeMenu/Tabs/WineTab1/WineBox/BarrelSwipe/NextButton");

            // Not enough room: nothing is stored and the ageing menu stays.
            Do(game, "click AgeMenu/AgeButton");
            // The popup opens instead of storing: the ageing menu stays and no wine reaches the
            // cellar.
            Assert.True(Active(game, "NotEnoughSpacePopup"));
            Assert.True(game.Get<AgeingManager>().isOpen);
            Assert.Empty(gameManager.wines);
            Do(game, "click NotEnoughSpacePopup/CloseButton");
            Assert.False(Active(game, "NotEnoughSpacePopup"));

            // The cellar, with bottling off; closing it keeps the game paused.
            Do(game, "click AgeMenu/AgeButton", "click NotEnoughSpacePopup/OpenCellarButton", "wait 1");
            // Opening the cellar from the popup closes the popup, and bottling cannot be chosen
            // from there.
            Assert.False(Active(game, "NotEnoughSpacePopup"));
            Assert.True(game.Get<CellarManager>().isOpen);
            Assert.False(game.Find("CellarMenu/Tabs/BottleTab").GetComponent<Button>().interactable);
            Do(game, "click CellarMenu/CloseButton", "wait 1");
            Assert.False(game.Get<CellarManager>().isOpen);
            // The game stays paused because the ageing step is still waiting.
            Assert.Equal(0f, Time.timeScale);

            // The chateau upgrade; closing it keeps the game paused too.
            Do(game, "click AgeMenu/AgeButton", "click NotEnoughSpacePopup/OpenChateauButton", "wait 1");
            // The popup's chateau button opens the upgrade menu, and closing it also keeps the
            // pause.
            Assert.True(game.Get<ChateauUpgrade>().isOpen);
            Do(game, "click ChateauMenu/CloseButton", "wait 1");
            Assert.False(game.Get<ChateauUpgrade>().isOpen);
            Assert.Equal(0f, Time.timeScale);

            // Storing to the limit: a row for the wine, the free space counted down as quantities
            // are typed; a quantity over the harvest is cut to it, and a total over the space
            // turns red and disables storing.
            Do(game, "click AgeMenu/AgeButton", "click NotEnoughSpacePopup/StoreToLimitButton");
            // A row for each wine waiting to be stored; with one wine there is no second row.
            const string row = "StoreToLimitPopup/WineStore1";
            Assert.True(Active(game, "StoreToLimitPopup"));
            Assert.Equal("Cabernet Sauvignon", Text(game, row + "/WineType"));
            Assert.Equal("out of 96", Text(game, row + "/OutOf"));
            Assert.False(Active(game, "StoreToLimitPopup/WineStore2"));
            // The free space starts at the cellar's empty 90.
            Assert.Equal("90", Text(game, "StoreToLimitPopup/AvailableStorage"));
            // Typing 200 is cut to the harvest's 96. That leaves 90 - 96 = -6 free, shown in red,
            // and the store button cannot be clicked.
            Do(game, "type " + row + "/Quantity 200");
            Assert.Equal("96", game.Find(row + "/Quantity").GetComponent<InputField>().text);
            Text available = game.Find("StoreToLimitPopup/AvailableStorage").GetComponent<Text>();
            Assert.Equal(("-6", Color.red), (available.text, available.color));
            Assert.Contains("not interactable", game.Do("click StoreToLimitPopup/StoreButton"));
            // 60 barrels leave 30 free, shown in black.
            Do(game, "type " + row + "/Quantity 60");
            Assert.Equal(("30", Color.black), (available.text, available.color));
            Do(game, "click StoreToLimitPopup/StoreButton", "wait 1");

            Assert.False(Active(game, "StoreToLimitPopup"));
            Assert.False(game.Get<AgeingManager>().isOpen);
            Assert.Same(wine, Assert.Single(gameManager.wines));
            // The stored wine keeps only the typed 60 barrels, at 300 bottles a barrel.
            Assert.Equal((60, 60 * 300), (wine.numBarrels, wine.numBottles));
            Assert.Equal(30, game.Get<CellarManager>().GetBarrelSpace());
            // Storing ends the ageing step, so the game runs again.
            Assert.Equal(1f, Time.timeScale);
            NoErrors(game);
        }

        /// <summary>
        /// Storing to the limit with two wines: a row closed leaves its wine out, as 0 barrels
        /// do, and the other wine is stored with what was typed.
        /// </summary>
        [Fact]
        public void StoreToLimit_AClosedRowLeavesItsWineOut()
        {
            // Two wines are set up to overfill the cellar: yields 95.5 and 50.5 round up to 96 and
            // 51 barrels, 147 against 90.
            Game game = PlantedInAutumn(secondWine: true);
            GameManager gameManager = game.Get<GameManager>();
            gameManager.plantedVarietals[0].varietalYield = 95.5f;
            gameManager.plantedVarietals[1].varietalYield = 50.5f;
            // Two one-second tiles are done within 2.5 s.
            Do(game, "step 0.1", "click World/ChateauNotification", "wait 2.5");
            Wine cabernet = gameManager.processingWines[0];
            const string tab = "/Tabs/WineTab";
            // The same chain as the step-by-step test, with Pipeage for both wines, the default
            // fermenting length and the default press. Each wait is long enough for the next menu
            // to have opened.
            Do(game, "click HarvestMenu/CloseButton", "wait 11",
                "click CrushMenu" + tab + "1/WineBox/MethodSwipe/NextButton", "click CrushMenu" + tab + "2",
                "click CrushMenu" + tab + "2/WineBox/MethodSwipe/NextButton", "click CrushMenu/CrushButton", "wait 18",
                "click FermentMenu/FermentButton", "wait 31", "click PressMenu/PressButton", "wait 14");
            // Each tab is clicked first so its WineBox is active, then two Next clicks give it
            // French oak.
            foreach (string wine in new[] { "1", "2" })
            {
                Do(game, "click AgeMenu" + tab + wine, "click AgeMenu" + tab + wine + "/WineBox/BarrelSwipe/NextButton",
                    "click AgeMenu" + tab + wine + "/WineBox/BarrelSwipe/NextButton");
            }
            // 147 barrels do not fit, so the age button brings up the popup and its store-to-limit
            // path is taken.
            Do(game, "click AgeMenu/AgeButton", "click NotEnoughSpacePopup/StoreToLimitButton");

            // Closing the Chardonnay's row drops it, and 90 barrels of Cabernet fill the space
            // exactly.
            Do(game, "click StoreToLimitPopup/WineStore2/CloseButton", "type StoreToLimitPopup/WineStore1/Quantity 90");
            Assert.Equal("0", Text(game, "StoreToLimitPopup/AvailableStorage"));
            Do(game, "click StoreToLimitPopup/StoreButton", "wait 1");

            Assert.False(Active(game, "NotEnoughSpacePopup"));
            Assert.False(game.Get<AgeingManager>().isOpen);
            // Only the Cabernet reaches the cellar, cut to the 90 typed; the Chardonnay is not in
            // wines.
            Assert.Same(cabernet, Assert.Single(gameManager.wines));
            Assert.Equal(90, cabernet.numBarrels);
            Assert.Equal(0, game.Get<CellarManager>().GetBarrelSpace());
            NoErrors(game);
        }

        [Fact]
        public void Cellar_TabsCountsAndRows_ShowTheAgedWine_AndDiscardAsksFirst()
        {
            // The game starts with one wine in the cellar, and its traits are read before any
            // ageing.
            Game game = Stored();
            GameManager gameManager = game.Get<GameManager>();
            Wine wine = gameManager.wines[0];
            var traits = Traits(wine);

            // Six months in French oak: a tannin point and the Smoky flavour.
            WaitUntil(game, () => wine.numMonthsSinceStorage >= 6, "six months in the cellar", 200);
            Do(game, "wait 0.1");
            // Six months exactly, so the French oak's one tannin and Smoky have come, and its
            // twelve-month step has not.
            Assert.Equal(6, wine.numMonthsSinceStorage);
            traits = Add(traits, 0, 0, 1);
            Assert.Equal(traits, Traits(wine));
            Assert.Equal(new[] { FlavourTypes.Smoky }, wine.flavours);

            // The house opens, then the cellar menu, on the barrels tab.
            Do(game, "click HUD/CellarButton", "wait 0.5");
            // The cellar button first opens the house: the menu is not open at 0.5 s and is open
            // by 2 s.
            Assert.False(game.Get<CellarManager>().isOpen);
            Do(game, "wait 1.5");
            Assert.True(game.Get<CellarManager>().isOpen);
            // The cellar menu pauses the game and opens on the barrels tab.
            Assert.Equal(0f, Time.timeScale);
            Assert.True(Active(game, "CellarMenu/BarrelList"));
            Assert.False(Active(game, "CellarMenu/BottleList"));
            // Level 1 capacities are 90 barrels and 5 000 bottles.
            Assert.Equal($"BARRELS  {wine.numBarrels}/90", Text(game, "CellarMenu/Tabs/BarrelTab/NumBarrels"));
            Assert.Equal("BOTTLES  0/5000", Text(game, "CellarMenu/Tabs/BottleTab/NumBottles"));
            Assert.Equal("CLOS DU LAC", Text(game, "CellarMenu/VineyardName"));

            const string row = "CellarMenu/BarrelList/Content/BarrelEntry";
            // The row shows the harvest month by name and the harvest year.
            Assert.Equal("September " + wine.harvestYear, Text(game, row + "/DateMade"));
            Assert.Equal("(6 months)", Text(game, row + "/AgeInMonths"));
            Assert.Equal("Barrels: " + wine.numBarrels, Text(game, row + "/NumItems"));
            Assert.Equal("CABERNET SAUVIGNON", Text(game, row + "/WineType"));
            Assert.Equal("French oak", Text(game, row + "/BarrelType"));
            Assert.Equal(traits, ShownTraits(game, row + "/Characteristics"));
            Assert.True(Active(game, row + "/Flavours/Flavour1"));
            // Each flavour is shown as an icon sprite named after it.
            Assert.Equal("SmokyIcon", game.Find(row + "/Flavours/Flavour1").GetComponent<Image>().sprite.name);
            Assert.Equal(wine.isOverexposed, Active(game, row + "/OverexposedImage"));

            // The bottles tab.
            Do(game, "click CellarMenu/Tabs/BottleTab");
            Assert.False(Active(game, "CellarMenu/BarrelList"));
            Assert.True(Active(game, "CellarMenu/BottleList"));
            Do(game, "click CellarMenu/Tabs/BarrelTab");

            // Discarding asks first: "no" keeps the wine, "yes" throws it away.
            Do(game, "click " + row + "/DiscardButton");
            // Discarding first asks; no keeps the wine in the list.
            Assert.True(Active(game, "AreYouSure"));
            Do(game, "click AreYouSure/NoButton");
            Assert.False(Active(game, "AreYouSure"));
            Assert.Single(gameManager.wines);
            // Yes removes the wine, its row, and its barrels from the count.
            Do(game, "click " + row + "/DiscardButton", "click AreYouSure/YesButton");
            Assert.False(Active(game, "AreYouSure"));
            Assert.Empty(gameManager.wines);
            Assert.Equal(0, game.Find("CellarMenu/BarrelList/Content").transform.childCount);
            Assert.Equal("BARRELS  0/90", Text(game, "CellarMenu/Tabs/BarrelTab/NumBarrels"));

            Do(game, "click CellarMenu/CloseButton", "wait 2");
            Assert.False(game.Get<CellarManager>().isOpen);
            // Closing the cellar outside the winemaking steps lets the game run again.
            Assert.Equal(1f, Time.timeScale);
            NoErrors(game);
        }

        // ---- the chateau ----

        [Fact]
        public void ChateauUpgrade_ToLevelTwoAndThree_TakesMoneyAndRenown_AndRaisesCapacityUnlocksAndUpkeep()
        {
            // A fresh game, with no harvest, for the upgrade menu alone.
            Game game = NewGame(step: 0.1f);
            Money money = game.Get<Money>();
            GameManager gameManager = game.Get<GameManager>();
            Do(game, "click HUD/ChateauButton", "wait 1");

            // The overview, and the next level's figures.
            Assert.True(game.Get<ChateauUpgrade>().isOpen);
            Assert.Equal("CHÂTEAU CLOS DU LAC", Text(game, "ChateauMenu/ChateauTitle"));
            Assert.Equal("Vineyard age: 0", Text(game, "ChateauMenu/Age"));
            // The menu shows the vineyard's figures and the next level's cost, renown and
            // capacities.
            Assert.Equal("Land owned: 3", Text(game, "ChateauMenu/OwnedTiles"));
            Assert.Equal("Lifetime revenue: $0.00", Text(game, "ChateauMenu/LifetimeRev"));
            Assert.Equal("Five-star wines: 0", Text(game, "ChateauMenu/LifetimeWines"));
            Assert.Equal("Level 2", Text(game, "ChateauMenu/ChateauLevel"));
            Assert.Equal("Upgrade cost: $100,000", Text(game, "ChateauMenu/Cost"));
            Assert.Equal("Renown needed: 50", Text(game, "ChateauMenu/RenownCost"));
            Assert.Equal("Barrel storage: 180", Text(game, "ChateauMenu/BarrelStorage"));
            Assert.Equal("Bottle storage: 8000", Text(game, "ChateauMenu/BottleStorage"));
            Assert.Equal("Monthly upkeep: $500", Text(game, "ChateauMenu/MonthlyCost"));

            // Money is checked first, then renown.
            Do(game, "click ChateauMenu/UpgradeButton");
            // With the starting balance the money warning shows. With enough money the renown
            // warning shows instead, and the level and balance stay as they were.
            Assert.Equal("Not enough money to upgrade.", Text(game, "ChateauMenu/WarningText"));
            GiveMoney(game, 2000000f);
            Do(game, "click ChateauMenu/UpgradeButton");
            Assert.Equal("Not enough renown to upgrade.", Text(game, "ChateauMenu/WarningText"));
            Assert.Equal((1, 2000000f), (gameManager.currentChateauLevel, money.currentBalance));
            Do(game, "click ChateauMenu/CloseButton", "wait 1");

            // Level 2: 100 000 and 50 renown (five lighthouses of 50 000).
            UpgradeChateau(game, 2);
            // The renown comes from five lighthouses at 50 000 each, and the upgrade uses it all:
            // 2 000 000 - 250 000 - 100 000 leaves 1 650 000 and renown 0.
            Assert.Equal((2000000f - 5 * 50000f - 100000f, 0), (money.currentBalance, gameManager.GetChateauRenown()));
            Assert.False(game.Get<ChateauUpgrade>().isOpen);
            Assert.True(Active(game, "LevelTwoChateau"));
            // Level 2 makes every Traditional crushing card unlockable, including inactive ones.
            Assert.All(game.Get<CrushingManager>().GetComponentsInChildren<CrushingInfo>(true)
                .Where(i => i.method == CrushingMethods.Traditional), i => Assert.True(i.canUnlockMethod));
            // Across one WaitForNextMonth, chateauMaint rises by three times the 500 a month the
            // menu showed.
            float upkeep = money.chateauMaint;
            WaitForNextMonth(game);
            Assert.Equal(upkeep + 500f * 3, money.chateauMaint);

            Do(game, "click HUD/ChateauButton", "wait 1");
            // At level 2 the menu shows the level 3 figures.
            Assert.Equal("Level 3", Text(game, "ChateauMenu/ChateauLevel"));
            Assert.Equal("Upgrade cost: $250,000", Text(game, "ChateauMenu/Cost"));
            Assert.Equal("Renown needed: 100", Text(game, "ChateauMenu/RenownCost"));
            Assert.Equal("Barrel storage: 360", Text(game, "ChateauMenu/BarrelStorage"));
            Assert.Equal("Monthly upkeep: $1,000", Text(game, "ChateauMenu/MonthlyCost"));
            Do(game, "click ChateauMenu/CloseButton", "wait 1");

            // Level 3: 250 000 and 100 renown.
            GiveMoney(game, 2000000f);
            // Ten lighthouses and 250 000: 2 000 000 - 500 000 - 250 000 leaves 1 250 000, with
            // renown used up again.
            UpgradeChateau(game, 3);
            Assert.Equal((2000000f - 10 * 50000f - 250000f, 0), (money.currentBalance, gameManager.GetChateauRenown()));
            Assert.True(Active(game, "LevelThreeChateau"));
            // Level 3 makes every White barrel card unlockable.
            Assert.All(game.Get<AgeingManager>().GetComponentsInChildren<BarrelInfo>(true)
                .Where(i => i.barrelType == BarrelTypes.White), i => Assert.True(i.canUnlockMethod));
            upkeep = money.chateauMaint;
            WaitForNextMonth(game);
            Assert.Equal(upkeep + 1000f * 3, money.chateauMaint);

            // Fully upgraded; the cellar holds 360 barrels and 12 000 bottles.
            Do(game, "click HUD/ChateauButton", "wait 1");
            // At the top level the cost is hidden and the upgrade button cannot be pressed.
            Assert.True(Active(game, "ChateauMenu/FullyUpgraded"));
            Assert.False(Active(game, "ChateauMenu/Cost"));
            Assert.False(game.Find("ChateauMenu/UpgradeButton").GetComponent<Button>().interactable);
            Do(game, "click ChateauMenu/CloseButton", "wait 1", "click HUD/CellarButton", "wait 2");
            // The level 3 cellar holds 360 barrels and 12 000 bottles.
            Assert.Equal("BARRELS  0/360", Text(game, "CellarMenu/Tabs/BarrelTab/NumBarrels"));
            Assert.Equal("BOTTLES  0/12000", Text(game, "CellarMenu/Tabs/BottleTab/NumBottles"));
            NoErrors(game);
        }
    }
}
