using System.Globalization;
using System.Linq;
using Terroir.Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Terroir.Tests.Play;

namespace Terroir.Tests
{
    /// <summary>
    /// The chateau's market jobs through the scene the example builds, on typed commands: bottling a
    /// barreled wine, a wine tasting, selling to the distributors, the year's financial report and
    /// the tooltips. A wine reaches the cellar in the setup the way AgeingManager stores a harvest;
    /// everything after that is typed. Expected values are worked out by hand from the rules.
    /// </summary>
    public class MarketJobsTests
    {
        /// <summary>Bottled wine's monthly price rise: 0.2% a review star (Wine.UpdatePrice).</summary>
        private const double RISE_PER_STAR = 0.002;

        /// <summary>
        /// A frame of one game day (TimeController: a month of 20 s is 28 days), so months pass
        /// quickly and last exactly the 20 s of a distributor's monthly countdown.
        /// </summary>
        private const string DAY_STEP = "step 0.7142857";

        // ---- setup and reading ----

        /// <summary>
        /// A new game named "Clos du Lac", run to mid-January, so a sale's monthly countdown (20 s)
        /// falls well inside a month and not on the month change.
        /// </summary>
        private static Game MidJanuary()
        {
            Game game = NewGame();
            Do(game, DAY_STEP, "wait 10", "step 0.02");
            return game;
        }

        /// <summary>
        /// A Merlot picked at ripeness 7 (acidity 3, sweetness 7, tannins 2) and then crushed,
        /// fermented and pressed by the given amounts. Merlot's perfect taste is 5, 3, 6, body 5.
        /// </summary>
        private static Wine StoreMerlot(Game game, int barrels, int addAcidity, int addSweetness, int addTannins)
        {
            Wine wine = StoreBarrels(game, GrapeTypes.Merlot, 7, barrels);
            wine.UpdateCharacteristics(addAcidity, addSweetness, addTannins, 0);
            return wine;
        }

        /// <summary>Bottles the (only) barrel row with the menu's first bottle, and cork if asked.</summary>
        private static void Bottle(Game game, bool cork)
        {
            Do(game, "click BarrelEntry/BottleButton", "wait 1");
            if (cork)
            {
                Do(game, "click LidSwipe/NextButton");
            }
            Do(game, "click BottlingMenu/BottleButton", "wait 1");
        }

        /// <summary>A tasting of the (only) bottle row with the critics of those rows (1..6), closed again.</summary>
        private static void Taste(Game game, params int[] critics)
        {
            Do(game, "click BottleTab", "click BottleEntry/TastingButton", "wait 1");
            foreach (int critic in critics)
            {
                Do(game, "click Critic" + critic + "/PickButton");
            }
            Do(game, "click HoldTastingButton", "wait 1", "click WineReviewMenu/CloseButton", "wait 1");
        }

        /// <summary>The star images under the object: '*' full, 'h' half, '-' empty.</summary>
        private static string Stars(Game game, string path)
        {
            return new string(game.Find(path).GetComponentsInChildren<Image>(true).Select(image =>
                image.sprite != null && image.sprite.name == "StarSprite" ? '*'
                : image.sprite != null && image.sprite.name == "HalfStarSprite" ? 'h' : '-').ToArray());
        }

        /// <summary>How many of a distributor's five rating points are coloured on.</summary>
        private static int RatingShown(Game game, string distributor)
        {
            Color on = new Color(1f, 0.75f, 0f);
            return game.Find("Distributors/" + distributor + "/Rating").GetComponentsInChildren<Image>(true)
                .Count(image => image.color.Equals(on));
        }

        private static DistributorEntry Distributor(Game game, string name)
        {
            return game.Find("Distributors/" + name).GetComponent<DistributorEntry>();
        }

        /// <summary>A shown amount such as "-$1,500.00" as a number.</summary>
        private static double Amount(string text)
        {
            return double.Parse(text, NumberStyles.Currency, new CultureInfo("en-US"));
        }

        /// <summary>A sum the game adds up in floats, shown to the cent.</summary>
        private static void AssertCents(double expected, double actual)
        {
            Assert.InRange(actual, expected - 0.011, expected + 0.011);
        }

        // ---- the jobs ----

        [Fact]
        public void BottleABarreledWine_ChosenShapeLidAndName_PaysPerBottle_AndTheRowMovesToBottles()
        {
            Game game = MidJanuary();
            Wine wine = StoreMerlot(game, 2, 0, 0, 0);
            int year = wine.harvestYear;
            OpenCellar(game);

            Do(game, "click BarrelEntry/BottleButton", "wait 1");
            // Default name "<vineyard> <grape> <year>"; the first lid is the screw cap: 2 + 1 a bottle.
            Assert.Equal("Clos du Lac Merlot " + year, game.Find("WineNameInput").GetComponent<InputField>().text);
            Assert.Equal("Cost per bottle: $3.00", Text(game, "BottlingMenu/CostPerBottle"));
            Assert.Equal("Total cost: $1,800.00", Text(game, "BottlingMenu/TotalCost"));

            // Green bottle and cork: 2 + 3 = 5 a bottle, 600 bottles.
            Do(game, "click BottleShapeSwipe/NextButton", "click LidSwipe/NextButton", "type WineNameInput Lac Rouge");
            Assert.Equal("Cost per bottle: $5.00", Text(game, "BottlingMenu/CostPerBottle"));
            Assert.Equal("Total cost: $3,000.00", Text(game, "BottlingMenu/TotalCost"));

            Do(game, "click BottlingMenu/BottleButton", "wait 1");

            Assert.Equal(30000f - 3000f, game.Get<Money>().currentBalance);
            Assert.Equal(3000f, game.Get<Money>().storageExpenses);
            Assert.Equal(("Lac Rouge", BottleTypes.GreenBottle, LidTypes.Cork, false), (wine.wineName, wine.bottleType, wine.lidType, wine.isScrewcap));
            Assert.True(wine.isBottled && !wine.isBarreled);
            Assert.False(game.Get<BottlingManager>().isOpen);
            Assert.Null(game.Find("BarrelEntry"));
            Assert.Equal("BARRELS  0/90", Text(game, "BarrelTab/NumBarrels"));
            Assert.Equal("BOTTLES  600/5000", Text(game, "BottleTab/NumBottles"));

            Do(game, "click BottleTab");
            Assert.Equal("Lac Rouge", Text(game, "BottleEntry/BottleName"));
            Assert.Equal("Bottles: 600", Text(game, "BottleEntry/NumItems"));
            Assert.Equal("GreenBottle", game.Find("BottleEntry/BottleImage").GetComponent<Image>().sprite.name);
            Assert.True(game.Find("BottleEntry/TastingButton").activeInHierarchy);
            Assert.False(game.Find("BottleEntry/SellButton").activeInHierarchy);
            NoErrors(game);
        }

        [Fact]
        public void Bottling_IsRefused_WhenTheMoneyIsShort_OrTheBottlesDoNotFitTheCellar()
        {
            Game game = MidJanuary();
            Money money = game.Get<Money>();
            Wine big = StoreMerlot(game, 16, 0, 0, 0);
            OpenCellar(game);

            // 4 800 bottles with screw caps cost 14 400. CanAfford wants money left over: a balance
            // of exactly the cost is refused with the popup, nothing is paid or bottled.
            money.currentBalance = 14400f;
            Do(game, "click BarrelEntry/BottleButton", "wait 1", "click BottlingMenu/BottleButton");
            Assert.True(game.Find("YouCantAfford").activeSelf);
            Assert.Equal(14400f, money.currentBalance);
            Assert.True(big.isBarreled && !big.isBottled);
            Assert.True(game.Get<BottlingManager>().isOpen);
            Do(game, "click YouCantAfford/OkayButton");
            Assert.False(game.Find("YouCantAfford").activeSelf);

            money.currentBalance = 14400.5f;
            Do(game, "click BottlingMenu/BottleButton", "wait 1");
            Assert.True(big.isBottled);
            Assert.Equal(0.5f, money.currentBalance);

            // 4 800 of 5 000 bottles are taken: one more barrel (300 bottles) does not fit, so the
            // menu opens with the button off and the note shown.
            money.currentBalance = 30000f;
            StoreMerlot(game, 1, 0, 0, 0);
            Do(game, "click BarrelTab", "click BarrelEntry/BottleButton", "wait 1");
            Assert.False(Interactable(game, "BottlingMenu/BottleButton"));
            Assert.True(game.Find("NotEnoughRoomText").activeInHierarchy);
            Assert.Equal("BOTTLES  4800/5000", Text(game, "BottleTab/NumBottles"));
            NoErrors(game);
        }

        [Fact]
        public void WineTasting_ThreeCriticsReview_TheStarsPriceAndRenownFollow_AndTheRowTurnsToSell()
        {
            Game game = MidJanuary();
            // Crushed +1 tannin, fermented -4 sweetness, pressed +1 acidity: 4, 3, 3. Six months in
            // French oak add a tannin and the Smoky flavour: 4, 3, 4, body 4 against Merlot's
            // 5, 3, 6, 5, a total deviation of 4. It has the Vanilla of white oak too.
            Wine wine = StoreMerlot(game, 2, 1, -4, 1);
            wine.flavours.Add(FlavourTypes.Vanilla);
            Do(game, DAY_STEP, "wait 125", "step 0.02");
            OpenCellar(game);
            Bottle(game, cork: false);
            Do(game, "click BottleTab", "click BottleEntry/TastingButton", "wait 1");

            // Three critics exactly: the tasting waits for the third, and a fourth can't be picked.
            Assert.Equal("Critics chosen: 0/3", Text(game, "NumChosen"));
            Do(game, "click Critic1/PickButton", "click Critic3/PickButton");
            Assert.False(Interactable(game, "HoldTastingButton"));
            Do(game, "click Critic4/PickButton");
            Assert.Equal("Critics chosen: 3/3", Text(game, "NumChosen"));
            Assert.True(Interactable(game, "HoldTastingButton"));
            Assert.False(Interactable(game, "Critic2/PickButton"));

            Do(game, "click HoldTastingButton", "wait 1");

            // Allowances: credibility 1 -> 5, 3 -> 3, 4 -> 2. Deviation 4 gives 5, 4 and 3, and the
            // screw cap costs the 4-star critic half a star: 2.5. Average 11.5 / 3 = 3.83, to the
            // nearest half: 4.
            Assert.Equal("Jean Dupont", Text(game, "Review1/CriticName"));
            Assert.Equal("*****", Stars(game, "Review1/Stars"));
            Assert.Equal("****-", Stars(game, "Review2/Stars"));
            Assert.Equal("Li Wei", Text(game, "Review3/CriticName"));
            Assert.Equal("**h--", Stars(game, "Review3/Stars"));
            Assert.Equal("****-", Stars(game, "FinalStars"));
            // Only the last critic writes: 2.5 stars is class one, credibility 4 tier two.
            Assert.False(game.Find("Review1/WrittenReview").activeSelf);
            Assert.Equal("A dull Merlot. Clos du Lac Merlot " + wine.harvestYear + " from Clos du Lac is soft but empty.",
                Text(game, "Review3/WrittenReview"));

            Assert.Equal(4f, wine.numStars);
            Assert.True(wine.haveSold);
            // (Merlot's 15 + 4 stars x 8 credibility + renown 0 x 0.2) x 1.25: 10% for Smoky,
            // 15% for Vanilla. The wine keeps both flavours.
            Assert.Equal(58.75f, wine.price, 3);
            Assert.Equal(new[] { FlavourTypes.Vanilla, FlavourTypes.Smoky }, wine.flavours);
            // Credibility 8 is the 7..9 band; 4 to 4.5 stars there give 3 renown.
            Assert.Equal("3", Text(game, "TopBar/Renown"));
            Assert.False(Interactable(game, "HoldTastingButton"));

            Do(game, "click WineReviewMenu/CloseButton", "wait 1");
            Assert.False(game.Get<WineReviewManager>().isOpen);
            Assert.False(game.Get<WineTastingManager>().isOpen);
            Assert.False(game.Find("BottleEntry/TastingButton").activeInHierarchy);
            Assert.True(game.Find("BottleEntry/SellButton").activeInHierarchy);
            Assert.Equal("****-", Stars(game, "BottleEntry/Stars"));
            NoErrors(game);
        }

        [Fact]
        public void SellToDistributors_QuantitiesAndRatings_ThenMonthlySalesPaidAtTheWinesPrice()
        {
            Game game = MidJanuary();
            Money money = game.Get<Money>();
            Wine wine = StoreMerlot(game, 2, 1, -4, 3);
            OpenCellar(game);
            Bottle(game, cork: false);
            // Deviation 3 (4, 3, 5, body 4): critics 1, 2 and 4 give 5, 5 and 5 - 1 - 0.5 (screw
            // cap) = 3.5; 13.5 / 3 = 4.5 stars. Price 15 + 4.5 x 7 = 46.5.
            Taste(game, 1, 2, 4);

            Do(game, "click BottleEntry/SellButton", "wait 1");
            Assert.Equal("600", Text(game, "WineMarketMenu/QuantityAvailable"));
            Do(game, "type Ferre/Quantity 100", "type Hougang/Quantity 25");
            Assert.Equal("475", Text(game, "WineMarketMenu/QuantityAvailable"));
            Assert.False(Interactable(game, "WineMarketMenu/DoneButton"));
            Do(game, "click WineMarketMenu/SellButton");

            // The bottles leave the wine at once; 3 to 4.5 stars add a rating point (from 1).
            Assert.Equal(475, wine.numBottles);
            Assert.Equal("Bottles: 475", Text(game, "BottleEntry/NumItems"));
            Assert.Equal("BOTTLES  475/5000", Text(game, "BottleTab/NumBottles"));
            Assert.Equal("Selling 100 bottles of Clos du Lac Merlot " + wine.harvestYear, Text(game, "Ferre/SellingText"));
            Assert.Equal("Selling 25 bottles of Clos du Lac Merlot " + wine.harvestYear, Text(game, "Hougang/SellingText"));
            Assert.False(Interactable(game, "Ferre/Quantity"));
            Assert.Equal((2, 2, 1), (RatingShown(game, "Ferre"), RatingShown(game, "Hougang"), RatingShown(game, "Manhattan")));

            // Done: whoever did not take over 10% (60 bottles) loses a point, Manhattan too.
            Do(game, "click WineMarketMenu/DoneButton", "wait 1");
            Assert.Equal((2, 1, 0), (RatingShown(game, "Ferre"), RatingShown(game, "Hougang"), RatingShown(game, "Manhattan")));
            Assert.Equal(0f, money.distSales);

            // 4.5 stars sell over (int)4.5 -> 3 months: 100 as 33, 33, 34 and 25 as 8, 8, 9, the
            // first a month (20 s of game time) after the sale. The price has risen 0.9% at each
            // month change, one of which falls between consecutive sales.
            Do(game, "click CellarMenu/CloseButton", "wait 1", DAY_STEP);
            DistributorEntry ferre = Distributor(game, "Ferre");
            DistributorEntry hougang = Distributor(game, "Hougang");
            Do(game, "wait 30");
            Assert.Equal((33, 8), (ferre.numSold, hougang.numSold));
            Assert.Equal("Selling 67 bottles of Clos du Lac Merlot " + wine.harvestYear, Text(game, "Ferre/SellingText"));
            double rise = 1 + 4.5 * RISE_PER_STAR;
            Assert.Equal(46.5 * rise * 41, money.distSales, 1);
            Do(game, "wait 35");
            Assert.False(ferre.isRunning || hougang.isRunning);
            double paid = 46.5 * (41 * rise + 41 * rise * rise + 43 * rise * rise * rise);
            Assert.Equal(paid, money.distSales, 1);
            Assert.Equal(paid, money.lifetimeRev, 1);
            Assert.Equal(475, wine.numBottles);

            // The distributors are free for the next sale.
            Do(game, "step 0.02");
            OpenCellar(game);
            Do(game, "click BottleTab", "click BottleEntry/SellButton", "wait 1");
            Assert.True(Interactable(game, "Ferre/Quantity"));
            Assert.Equal(string.Empty, Text(game, "Ferre/SellingText"));
            NoErrors(game);
        }

        [Fact]
        public void MarketQuantities_AreClampedToTheStock_AndAnOverAllocationBlocksSelling()
        {
            Game game = MidJanuary();
            Wine wine = StoreMerlot(game, 2, 1, -4, 3);
            OpenCellar(game);
            Bottle(game, cork: false);
            Taste(game, 1, 2, 4);
            Do(game, "click BottleEntry/SellButton", "wait 1");

            // One distributor can't take more than the 600 bottles: the field is rewritten.
            Do(game, "type Ferre/Quantity 700");
            Assert.Equal("600", game.Find("Ferre/Quantity").GetComponent<InputField>().text);
            Assert.Equal("0", Text(game, "WineMarketMenu/QuantityAvailable"));

            // Together they can: the bottles left go red below zero and Sell is off.
            Do(game, "type Hougang/Quantity 50");
            Assert.Equal("-50", Text(game, "WineMarketMenu/QuantityAvailable"));
            Assert.Equal(Color.red, game.Find("WineMarketMenu/QuantityAvailable").GetComponent<Text>().color);
            Assert.False(Interactable(game, "WineMarketMenu/SellButton"));

            // A negative quantity becomes 0 (field rewritten); text that is no number counts as 0.
            Do(game, "type Hougang/Quantity -5");
            Assert.Equal("0", game.Find("Hougang/Quantity").GetComponent<InputField>().text);
            Assert.Equal("0", Text(game, "WineMarketMenu/QuantityAvailable"));
            Assert.True(Interactable(game, "WineMarketMenu/SellButton"));
            Do(game, "type Ferre/Quantity many");
            Assert.Equal("600", Text(game, "WineMarketMenu/QuantityAvailable"));

            // Selling with no quantity sells nothing.
            Do(game, "click WineMarketMenu/SellButton");
            Assert.Equal(600, wine.numBottles);
            Assert.False(Interactable(game, "WineMarketMenu/DoneButton"));
            NoErrors(game);
        }

        [Fact]
        public void FinancialReport_ShowsTheEndedYearsTotals_AndMoneyStartsTheNewYearFromZero()
        {
            Game game = MidJanuary();
            Money money = game.Get<Money>();
            int startYear = game.Get<TimeController>().currentYear;
            int ownedTiles = game.Get<TileManager>().ownedTiles.Count;
            // Crushed +4 tannins, fermented -4, pressed +2: 5, 3, 6, body 5, Merlot's perfect taste.
            Wine wine = StoreMerlot(game, 1, 2, -4, 4);
            OpenCellar(game);
            Bottle(game, cork: true);           // 300 x (2 + 3) = 1 500
            Taste(game, 1, 2, 3);               // 5 stars from each; price 15 + 5 x 6 = 45
            Assert.Equal(5f, wine.numStars);
            Assert.Equal("3", Text(game, "TopBar/Renown"));   // credibility 6: the 4..6 band, 5 stars
            Do(game, "click BottleEntry/SellButton", "wait 1", "type Ferre/Quantity 300", "click WineMarketMenu/SellButton");
            // All the bottles went: the row leaves the cellar, the wine stays in the game's list.
            Assert.Equal("BOTTLES  0/5000", Text(game, "BottleTab/NumBottles"));
            Do(game, "click WineMarketMenu/DoneButton", "wait 1", "click CellarMenu/CloseButton", "wait 2");
            Assert.Null(game.Find("BottleEntry"));
            Assert.Contains(wine, game.Get<GameManager>().wines);
            // 5 stars: +2 for Ferre (3), the others lose one for not taking over 10% (0).
            Assert.Equal((3, 0, 0), (Distributor(game, "Ferre").distributorData.RelationshipRating,
                Distributor(game, "Hougang").distributorData.RelationshipRating,
                Distributor(game, "Manhattan").distributorData.RelationshipRating));

            // To the year's end (day 336).
            Do(game, DAY_STEP, "wait 240", "step 0.02");
            Assert.Equal(startYear + 1, game.Get<TimeController>().currentYear);

            // 5 stars sell over 2 months: 150 and 150, at 45 raised 1% at each month change.
            double sales = 150 * 45 * 1.01 + 150 * 45 * 1.01 * 1.01;
            // Chateau upkeep: 200 a month for each owned tile, 12 month changes in the year.
            double chateau = 200.0 * ownedTiles * 12;

            Do(game, "click ChateauButton", "wait 1", "click FinancialReportButton", "wait 1");
            Assert.Equal("Financial report " + startYear, Text(game, "FinancialReport/ReportYear"));
            AssertCents(sales, Amount(Text(game, "DistSales/Value")));
            AssertCents(sales, Amount(Text(game, "TotalRev/Value")));
            Assert.Equal(1500.0, Amount(Text(game, "StorageExpenses/Value")));
            Assert.Equal(chateau, Amount(Text(game, "ChateauMaint/Value")));
            string[] expenseRows =
            {
                "ChateauMaint", "VineMaint", "LakeMaint", "ForestMaint", "OfficeUpkeep", "WinemakersWorkshop",
                "ResearchExpenses", "WorkerActions", "LandPurchases", "HarvestExpenses", "ConstructionExpenses",
                "VinePurchases", "StorageExpenses", "OtherExpenses",
            };
            double expenses = expenseRows.Sum(row => Amount(Text(game, row + "/Value")));
            AssertCents(expenses, Amount(Text(game, "TotalExpenses/Value")));
            AssertCents(sales - expenses, Amount(Text(game, "NetIncome/Value")));
            // A loss shows in red.
            Assert.Equal(sales - expenses < 0 ? Color.red : Color.black, game.Find("NetIncome/Value").GetComponent<Text>().color);

            // Money's yearly totals start over; the balance and lifetime revenue carry on.
            Assert.Equal(0f, money.distSales);
            Assert.Equal(0f, money.GetTotalExpenses());
            Assert.Equal(sales, money.lifetimeRev, 1);
            // Each year's change costs every rating above 0 a point.
            Assert.Equal(2, Distributor(game, "Ferre").distributorData.RelationshipRating);
            Assert.Equal(0, Distributor(game, "Manhattan").distributorData.RelationshipRating);
            NoErrors(game);
        }

        [Fact]
        public void Tooltips_ShowOnHover_FollowThePointer_AndHideWhenThePointerLeaves()
        {
            Game game = MidJanuary();
            // Harvested overexposed (CreateWine copies the varietal's flaw), then six months in
            // French oak give it the Smoky flavour.
            Wine wine = StoreMerlot(game, 1, 0, 0, 0);
            wine.isOverexposed = true;
            Do(game, DAY_STEP, "wait 125", "step 0.02");
            OpenCellar(game);
            GameObject box = game.Find("TooltipBox");
            Assert.False(box.activeSelf);

            Do(game, "mouse 500 300", "hover BarrelEntry/Flavours/Flavour1");
            Assert.True(box.activeSelf);
            Assert.Equal("Smoky: a toasted, smoky note.", Text(game, "TooltipBox/TooltipText"));
            // On a screen-space canvas the box sits 40 pixels above the pointer, every frame.
            Assert.Equal(new Vector3(500f, 340f, 0f), box.transform.position);
            Do(game, "mouse 800 200");
            Assert.Equal(new Vector3(800f, 240f, 0f), box.transform.position);

            Do(game, "hover BarrelEntry/OverexposedImage");
            Assert.Equal("Overexposed: the grapes were scorched by the sun. Critics take off a star.",
                Text(game, "TooltipBox/TooltipText"));
            Do(game, "hover");
            Assert.False(box.activeSelf);
            NoErrors(game);
        }

        // ---- rules ----

        /// <summary>
        /// CriticData.SetReviewStars: 5 stars less the deviation beyond the critic's allowance
        /// (credibility 1..5 allows 5..1), 2 stars for one characteristic at 0 and none for more;
        /// then -0.5 for a screw cap (credibility 4 and 5 only), -1 for each flaw, +1 for a vintage
        /// still under 3.5, kept within 0..5.
        /// </summary>
        [Theory]
        [InlineData(3, 3.5f, 0, true, false, false, false, false, 4.5f)]
        [InlineData(5, 3f, 0, false, true, false, false, false, 4f)]
        [InlineData(5, 2.5f, 0, false, true, false, false, false, 3.5f)]
        [InlineData(2, 0f, 1, false, true, false, false, false, 3f)]
        [InlineData(2, 0f, 2, false, false, false, false, false, 0f)]
        [InlineData(1, 0f, 0, false, false, true, true, true, 2f)]
        public void CriticReview_StarsFromDeviationZerosPenaltiesAndVintage(int credibility, float deviation, int zeros,
            bool screwcap, bool vintage, bool overexposed, bool fungalRot, bool pesticide, float stars)
        {
            CriticData critic = new CriticData { numCredibilityStars = credibility };
            critic.SetDeviations();

            critic.SetReviewStars(deviation, zeros, screwcap, vintage, overexposed, fungalRot, pesticide);

            Assert.Equal(stars, critic.numReviewStars);
        }

        /// <summary>
        /// A zero-star wine sells over 24 months. Fewer bottles than months sell one a month and the
        /// sale ends early; otherwise the last month takes what the division left. Each month pays
        /// the bottles at the price, which does not rise without stars. The countdown runs on game
        /// time, so it waits while a menu pauses the game.
        /// </summary>
        [Fact]
        public void DistributorMonthlySale_SplitsTheBottlesOverTheMonths_PaysEachMonth_AndWaitsWhilePaused()
        {
            Game game = MidJanuary();
            Money money = game.Get<Money>();
            // Untouched Merlot: 3, 7, 2, body 4 against 5, 3, 6, 5 is a deviation of 11, beyond
            // every critic's allowance.
            Wine wine = StoreMerlot(game, 2, 0, 0, 0);
            OpenCellar(game);
            Bottle(game, cork: false);
            Taste(game, 1, 2, 3);
            Assert.Equal(0f, wine.numStars);
            Assert.Equal("0", Text(game, "TopBar/Renown"));
            Assert.Equal(15f, wine.price);      // Merlot's 15 + 0 stars + renown 0

            Do(game, "click BottleEntry/SellButton", "wait 1", "type Ferre/Quantity 50", "type Manhattan/Quantity 5",
                "click WineMarketMenu/SellButton");
            // Below 3 stars no rating point is gained.
            Assert.Equal((1, 1, 1), (RatingShown(game, "Ferre"), RatingShown(game, "Hougang"), RatingShown(game, "Manhattan")));
            Do(game, "click WineMarketMenu/DoneButton", "wait 1");
            DistributorEntry ferre = Distributor(game, "Ferre");
            DistributorEntry manhattan = Distributor(game, "Manhattan");

            // The cellar stays open (paused) for a month's worth of frames: nothing is sold.
            Do(game, DAY_STEP, "wait 25", "step 0.02");
            Assert.Equal((0, 0), (ferre.numSold, manhattan.numSold));

            Do(game, "click CellarMenu/CloseButton", "wait 1", DAY_STEP, "wait 30");
            // 50 over 24 months: 2 a month, the last month 50 - 2 x 23 = 4; 5 over 24: 1 a month.
            Assert.Equal((2, 1), (ferre.numSold, manhattan.numSold));
            Assert.Equal(3 * 15f, money.distSales);
            Do(game, "wait 80");   // 5 months
            Assert.Equal((10, 5), (ferre.numSold, manhattan.numSold));
            Assert.False(manhattan.isRunning);
            Assert.True(ferre.isRunning);
            Do(game, "wait 380");  // 24 months
            Assert.Equal(50, ferre.numSold);
            Assert.False(ferre.isRunning);
            // The year's change cleared the yearly totals; lifetime revenue keeps every sale.
            Assert.Equal(55 * 15f, money.lifetimeRev);
            Assert.Equal(545, wine.numBottles);
            NoErrors(game);
        }
    }
}
