/*
 * Plays the example game from its opening scene through the commands a player types, and checks
 * the map's jobs by what they do to money, tiles, menus and vines. Each test starts a new game
 * with NewGame and reaches the state it needs with helpers such as Offered, Buy, Plant and
 * ResearchWithOffice. It then acts through Do's click, wait, step and key commands and reads back
 * balances, ledgers such as Money.workerActions, shown text and tooltips. States that would take
 * years of play are set directly on the tiles. Handlers hooked onto the static weather and month
 * events are removed in finally blocks, and the last tests call PlantedVarietal's methods directly
 * on a planted tile of the scene.
 */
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
    /// The jobs on the map, each run from the start of the example with the player's
    /// typed commands: land, forests, the workers' office, decorations, vines, the workers' actions
    /// and what the months do to the vines; then the rules of PlantedVarietal through
    /// planted tiles of the scene. Expected values come from the game's constants.
    /// </summary>
    public class MapJobsTests
    {
        /// <summary>A vine's yield in a fruiting month: 0.2, +10 % of that for each owned forest beside it, then +10 % if prepared.</summary>
        private static float MonthlyTileYield(Game game, PlantingTiles tile)
        {
            // Counts only owned forests among the tile's neighbours, so a forest still on offer
            // adds nothing; one owned forest gives 0.2 + 0.02 = 0.22, and a prepared vine beside
            // it 0.22 × 1.1 = 0.242.
            int forests = game.Get<TileManager>().ownedTiles.Count(t => t.tileType == TileTypes.Forest && IsNeighbour(t.Coordinate, tile.Coordinate));
            float yield = 0.2f + forests * 0.02f;
            return tile.isPreparedForNextGrowth ? yield * 1.1f : yield;
        }

        /// <summary>
        /// A month's upkeep by the rules: the chateau's level rate (200 at level 1) for each owned
        /// tile; lake 200; forest 300; plains 200, or 700 with the office; a planted and fruiting
        /// vine its grape's rate.
        /// </summary>
        private static float MonthlyUpkeep(Game game)
        {
            List<Tile> owned = game.Get<TileManager>().ownedTiles;
            // Indexed by the chateau level, so levels 1 to 3 map to 200, 500 and 1000; a level
            // above 3 would throw IndexOutOfRangeException.
            float[] levelRate = { 0f, 200f, 500f, 1000f };
            // The level rate is charged for every owned tile, the chateau included, before each
            // type's own rate is added in the loop below.
            float upkeep = levelRate[game.Get<GameManager>().currentChateauLevel] * owned.Count;
            var vineRate = new Dictionary<GrapeTypes, float>
            {
                { GrapeTypes.Cabernet, 100f }, { GrapeTypes.Chardonnay, 150f }, { GrapeTypes.Merlot, 400f },
                { GrapeTypes.Sauvignon, 400f }, { GrapeTypes.Syrah, 500f }, { GrapeTypes.Pinot, 1500f },
            };
            foreach (Tile tile in owned)
            {
                switch (tile.tileType)
                {
                    case TileTypes.Lake: upkeep += 200f; break;
                    case TileTypes.Forest: upkeep += 300f; break;
                    case TileTypes.Plains: upkeep += ((PlainsTile)tile).builtWorkersOffice ? 700f : 200f; break;
                    // The chateau pays only its share of the level rate counted above.
                    case TileTypes.Chateau: break;
                    default:
                        // Every type not named above is taken as a planting tile: a tile of
                        // another class here would make the cast throw InvalidCastException, and a
                        // grape missing from vineRate would throw KeyNotFoundException.
                        PlantingTiles vine = (PlantingTiles)tile;
                        // Vines that are unplanted or not fruiting cost nothing, so a bare loam
                        // adds 0.
                        upkeep += vine.isPlanted && vine.isFruiting ? vineRate[vine.plantedType] : 0f;
                        break;
                }
            }
            return upkeep;
        }

        /// <summary>Waits for February and plants Cabernet through the menus on the tiles (the loam at (1,0) if none is given); returns the first.</summary>
        private static PlantingTiles CabernetInFebruary(Game game, params string[] coords)
        {
            // Without coordinates the starting loam at (1,0) is used; with several, each one is
            // planted and the first is returned, and all of them join one Cabernet varietal.
            coords = coords.Length == 0 ? new[] { "(1,0)" } : coords;
            WaitUntilMonth(game, Months.FEB);
            foreach (string coord in coords)
            {
                Plant(game, coord, GrapeTypes.Cabernet);
            }
            return TileAt<PlantingTiles>(game, coords[0]);
        }

        // ==== C. Land ====

        [Fact]
        public void InspectOfferedTile_ShowsItsTypeAndPrices_AndBuysNothing()
        {
            // Every test here uses a time step of 0.25; the plains taken is one of the grey
            // offers, not an owned tile.
            Game game = NewGame(step: 0.25f);
            string plains = Offered(game, TileTypes.Plains);

            // Do runs the typed commands in order and returns the text that its show command
            // prints, here the lines of the PrePlantInfo panel.
            string shown = Do(game, "click " + plains, "show PrePlantInfo");

            Assert.Contains("PrePlantInfo/TileName: PLAINS", shown);
            // An unowned offer can be bought or rerolled; the select button, used for planting,
            // appears for an owned planting tile instead, as the planting test below checks.
            Assert.True(Active(game, "PrePlantInfo/SolidifyButton") && Active(game, "PrePlantInfo/RerollButton"));
            Assert.False(Active(game, "PrePlantInfo/SelectButton"));
            Assert.Equal("Plains: room for a building.", Tooltip(game, "PrePlantInfo/TileName"));
            // The buy button's tooltip is the price: 15 000 for plains, half of the 30 000 start
            // balance checked at the end.
            Assert.Equal("$15,000.00", Tooltip(game, "PrePlantInfo/SolidifyButton"));
            // Five other types are left to offer, so the first reroll is the 1 000 one.
            Assert.Equal("$1,000.00", Tooltip(game, "PrePlantInfo/RerollButton"));
            // The chosen offer is shown in colour, the other offers stay grey.
            Assert.False(TileAt<Tile>(game, plains).isWhite);
            Assert.All(game.Get<TileManager>().whiteTiles.Where(t => Coord(t) != plains), t => Assert.True(t.isWhite));
            // Inspecting an offer neither fills the tile nor charges anything, so the balance
            // stays at the start's 30 000.
            Assert.False(TileAt<Tile>(game, plains).IsFilled);
            Assert.Equal(30000f, Balance(game));
            NoErrors(game);
        }

        [Fact]
        public void BuyOfferedTile_PaysItsPrice_AndOffersTheLandAroundIt()
        {
            Game game = NewGame(step: 0.25f);
            TileManager map = game.Get<TileManager>();
            string plains = Offered(game, TileTypes.Plains);
            Tile offer = TileAt<Tile>(game, plains);
            // The new ring: the neighbours inside the radius-3 map where no tile stands yet.
            var newRing = new List<AxialCoord>();
            // The six axial directions. A neighbour lies on the map when the largest of |q|, |r|
            // and |s| is at most 3, and game.Find by its "(q,r)" name gives null where no tile
            // stands yet.
            foreach (var d in new[] { (1, -1), (1, 0), (0, 1), (-1, 1), (-1, 0), (0, -1) })
            {
                var c = new AxialCoord(offer.Coordinate.q + d.Item1, offer.Coordinate.r + d.Item2);
                if (Math.Max(Math.Abs(c.q), Math.Max(Math.Abs(c.r), Math.Abs(c.s))) <= 3 && game.Find("(" + c.q + "," + c.r + ")") == null)
                {
                    newRing.Add(c);
                }
            }
            int offersBefore = map.whiteTiles.Count;
            // Guards the count check below, which would also pass if buying added no ring at all.
            Assert.NotEmpty(newRing);

            string shown = Do(game, "click " + plains, "click PrePlantInfo/SolidifyButton", "show TopBar/Balance");

            // 30 000 less the plains' 15 000; the same sum is booked in landPurchases.
            Assert.Contains("Balance: $15,000.00", shown);
            Assert.Equal(15000f, game.Get<Money>().landPurchases);
            Assert.True(offer.IsFilled);
            Assert.Contains(offer, map.ownedTiles);
            // The bought tile leaves the offers and each free neighbour joins them: with 5 offers
            // before and a ring of 3, 5 − 1 + 3 = 7 remain.
            Assert.Equal(offersBefore - 1 + newRing.Count, map.whiteTiles.Count);
            foreach (AxialCoord c in newRing)
            {
                Tile added = TileAt<Tile>(game, "(" + c.q + "," + c.r + ")");
                Assert.True(added != null && !added.IsFilled && added.isWhite, "no grey offer at " + c);
            }
            // Buying also closes the panel.
            Assert.False(Active(game, "PrePlantInfo"));
            NoErrors(game);
        }

        [Fact]
        public void RerollOffer_SwapsItsType_AndEachRerollCostsMore()
        {
            Game game = NewGame(step: 0.25f);
            string coord = Offered(game, TileTypes.Plains);
            var seen = new List<TileTypes> { TileTypes.Plains };

            // Each reroll is charged and booked as a land purchase. The first costs 1 000 and the
            // second 5 000, so the balance goes from 30 000 to 29 000 and then 24 000,
            // landPurchases reaches 6 000, and the next reroll is priced at 25 000.
            Do(game, "click " + coord, "click PrePlantInfo/RerollButton");

            Tile first = TileAt<Tile>(game, coord);
            // seen holds every type this offer has had, so each reroll must bring a type it has
            // not shown yet.
            Assert.DoesNotContain(first.tileType, seen);
            seen.Add(first.tileType);
            Assert.Equal(29000f, Balance(game));
            Assert.False(first.IsFilled);
            // The reroll changes the type in place: there is still exactly one offer at that
            // coordinate, and it is still unbought.
            Assert.Equal(1, game.Get<TileManager>().whiteTiles.Count(t => Coord(t) == coord));
            // The panel's name follows the new type through the localised string, upper-cased as
            // the panel shows it.
            Assert.Contains("PrePlantInfo/TileName: " + Loc(first.tileType + "Name").ToUpperInvariant(), Do(game, "show PrePlantInfo"));
            Assert.Equal("$5,000.00", Tooltip(game, "PrePlantInfo/RerollButton"));

            Do(game, "click PrePlantInfo/RerollButton");

            Tile second = TileAt<Tile>(game, coord);
            Assert.DoesNotContain(second.tileType, seen);
            Assert.Equal(24000f, Balance(game));
            Assert.Equal("$25,000.00", Tooltip(game, "PrePlantInfo/RerollButton"));
            Assert.Equal(6000f, game.Get<Money>().landPurchases);
            NoErrors(game);
        }

        [Fact]
        public void LandWithMoneyShort_IsRefusedWithYouCantAfford()
        {
            Game game = NewGame(step: 0.25f);
            string clay = Offered(game, TileTypes.Clay);

            // Clay costs 75 000; the start has 30 000.
            Do(game, "click " + clay, "click PrePlantInfo/SolidifyButton");

            // Refused outright: the popup opens, the clay stays unbought and no money moves; its
            // Okay button closes it again.
            Assert.True(Active(game, "YouCantAfford"));
            Assert.False(TileAt<Tile>(game, clay).IsFilled);
            Assert.Equal(30000f, Balance(game));
            Do(game, "click YouCantAfford/OkayButton");
            Assert.False(Active(game, "YouCantAfford"));

            // A reroll with too little money: the second one is refused at a balance of 900 (set
            // directly: spending the start money down takes many purchases).
            string plains = Offered(game, TileTypes.Plains);
            // The first reroll here costs 1 000 and succeeds. GiveMoney then sets the balance to
            // 900, below the second reroll's 5 000, so the offer's type and the 900 must both stay
            // as they were.
            Do(game, "click " + plains, "click PrePlantInfo/RerollButton");
            TileTypes offered = TileAt<Tile>(game, plains).tileType;
            GiveMoney(game, 900f);
            Do(game, "click PrePlantInfo/RerollButton");

            Assert.True(Active(game, "YouCantAfford"));
            Assert.Equal(offered, TileAt<Tile>(game, plains).tileType);
            Assert.Equal(900f, Balance(game));
            NoErrors(game);
        }

        [Fact]
        public void ClearForest_TurnsAnOwnedForestIntoPlains()
        {
            Game game = NewGame(step: 0.25f);
            ResearchWithOffice(game, 2, 10, ActionTypes.ClearForest);
            string forest = Offered(game, TileTypes.Forest);
            Buy(game, forest);
            // Polls until the clear-forest button the research unlocks is active, within the limit
            // given.
            WaitUntil(game, () => game.Find("HUD/ActionButtons/ClearForestButton").activeSelf, "the clear-forest research", 3 * 28 + 2);
            // Kept to show that clearing changes the tile's type in place rather than adding or
            // dropping an owned tile.
            int owned = game.Get<TileManager>().ownedTiles.Count;

            OpenActionBar(game);
            Do(game, "click ClearForestButton", "click " + forest);

            // Clearing costs 50 000, booked under workerActions, and shows an axe on the tile
            // while it runs.
            Assert.Equal(50000f, game.Get<Money>().workerActions);
            Assert.True(Active(game, forest + "/Axe"));
            // A forest being cleared is not cleared (nor paid for) twice.
            Do(game, "wait 2.5", "click " + forest);
            Assert.Equal(50000f, game.Get<Money>().workerActions);
            // Long enough for the clearing to end; the tile then reads as owned plains, and no
            // forest is owned any more.
            Do(game, "step 0.75", "wait 21", "step 0.25");

            Tile cleared = TileAt<Tile>(game, forest);
            Assert.Equal(TileTypes.Plains, cleared.tileType);
            Assert.True(cleared.IsFilled);
            Assert.Equal(owned, game.Get<TileManager>().ownedTiles.Count);
            Assert.DoesNotContain(game.Get<TileManager>().ownedTiles, t => t.tileType == TileTypes.Forest);
            NoErrors(game);
        }

        [Fact]
        public void PlantForest_TurnsOwnedPlainsIntoForest()
        {
            Game game = NewGame(step: 0.25f);
            // The returned coordinate is the office's plains, checked at the end to show that
            // planting the forest left it alone.
            string office = ResearchWithOffice(game, 3, 10, ActionTypes.PlantForest);
            string plains = Offered(game, TileTypes.Plains);
            Buy(game, plains);
            WaitUntil(game, () => game.Find("HUD/ActionButtons/PlantForestButton").activeSelf, "the plant-forest research", 3 * 28 + 2);

            OpenActionBar(game);
            Do(game, "click PlantForestButton", "click " + plains);

            // Planting a forest costs 25 000 and shows the fertiliser effect on the tile while it
            // runs.
            Assert.Equal(25000f, game.Get<Money>().workerActions);
            Assert.True(Active(game, plains + "/Fertiliser"));
            // With the plant-forest icon chosen, the plains does not offer its building lot.
            Assert.False(Active(game, "EmptyLotInfo"));
            Do(game, "step 0.75", "wait 21", "step 0.25");

            Tile planted = TileAt<Tile>(game, plains);
            Assert.Equal(TileTypes.Forest, planted.tileType);
            Assert.True(planted.IsFilled);
            Assert.Contains(planted, game.Get<TileManager>().ownedTiles);
            Assert.Equal(TileTypes.Plains, TileAt<Tile>(game, office).tileType);
            NoErrors(game);
        }

        [Fact]
        public void BuildWorkersOffice_OnOwnedPlains_PaysAndRaisesItsUpkeep()
        {
            Game game = NewGame(step: 0.25f);
            string plains = Offered(game, TileTypes.Plains);
            Buy(game, plains);

            // A bought plains opens the empty-lot panel; its construct button opens the
            // construction menu, which stops time.
            Do(game, "click " + plains);
            Assert.True(Active(game, "EmptyLotInfo"));
            Do(game, "click EmptyLotInfo/ConstructButton", "wait 1");
            Assert.True(Active(game, "ConstructionMenu"));
            Assert.Equal(0f, Time.timeScale);

            // 15 000 left after the land: building needs more than its 15 000.
            Do(game, "click ConstructionMenu/BuildButton");
            // Refused: no office is built, and Okay closes the popup while the construction menu
            // stays open for the next try.
            Assert.True(Active(game, "YouCantAfford"));
            Assert.False(TileAt<PlainsTile>(game, plains).builtWorkersOffice);
            Do(game, "click YouCantAfford/OkayButton");

            // GiveMoney sets the balance rather than adding to it: 100 000 less the office's 15
            // 000 leaves the 85 000 checked below.
            GiveMoney(game, 100000f);
            Do(game, "click ConstructionMenu/BuildButton", "wait 1");

            Assert.Equal(85000f, Balance(game));
            Assert.Equal(15000f, game.Get<Money>().constructionExpenses);
            Assert.True(TileAt<PlainsTile>(game, plains).builtWorkersOffice);
            Assert.True(Active(game, plains + "/WorkersOffice"));
            Assert.False(Active(game, "ConstructionMenu"));
            Assert.Equal(1f, Time.timeScale);
            // Once the office is built, a click on the plains no longer offers the empty lot.
            Do(game, "click " + plains);
            Assert.False(Active(game, "EmptyLotInfo"));

            // The plains with its office costs 700 a month instead of 200.
            float expected = MonthlyUpkeep(game);
            // Four owned tiles at the level-1 rate give 800; one more 200 and the 700 of the
            // plains with its office make 1 700.
            Assert.Equal(200f * 4 + 200f + 700f, expected);
            float balance = Balance(game);
            // One month on, the balance must have dropped by exactly that upkeep and nothing else.
            WaitForNextMonth(game);
            Assert.Equal(balance - expected, Balance(game));
            NoErrors(game);
        }

        [Fact]
        public void BuyDecorativeItem_PaysItsPrice_AndAddsItsRenown()
        {
            Game game = NewGame(step: 0.25f);

            // The items panel lists each item's price and the renown it adds.
            string panel = Do(game, "click ItemsButton", "show ItemsPanel/ParasolItem");
            Assert.Contains("ParasolItem/ItemPrice: $5,000", panel);
            Assert.Contains("ParasolItem/RenownBonus: 2", panel);

            Do(game, "click ParasolItem/BuyButton", "click BoatItem/BuyButton");

            // The parasol's 5 000 and the boat's 20 000 make the 25 000 of constructionExpenses
            // and leave 5 000 of the 30 000. Renown is 2 + 5 = 7, and each item bought is placed
            // in the scene as a clone.
            Assert.Equal(5000f, Balance(game));
            Assert.Equal(25000f, game.Get<Money>().constructionExpenses);
            Assert.Equal(7, game.Get<GameManager>().GetChateauRenown());
            Assert.Contains("TopBar/Renown: 7", Do(game, "show TopBar"));
            Assert.NotNull(game.Find("Parasol(Clone)"));
            Assert.NotNull(game.Find("Boat(Clone)"));

            // The lighthouse costs more than is left: refused, nothing paid, placed or gained.
            Do(game, "click LighthouseItem/BuyButton");
            Assert.True(Active(game, "YouCantAfford"));
            Assert.Equal(5000f, Balance(game));
            Assert.Equal(7, game.Get<GameManager>().GetChateauRenown());
            Assert.Null(game.Find("Lighthouse(Clone)"));
            NoErrors(game);
        }

        // ==== D. Vines ====

        [Fact]
        public void PlantVarietal_InThePlantingMonths_PaysAndStartsTheVine()
        {
            Game game = NewGame(step: 0.25f);
            // Planting tiles owned at the start show their marker from February.
            WaitUntilMonth(game, Months.FEB);
            PlantingTiles tile = TileAt<PlantingTiles>(game, "(1,0)");
            Assert.True(tile.GetPlantingNotificationBool());
            float before = Balance(game);

            // The marker opens the planting panel, which for an owned loam offers only Select; the
            // varietal menu then shows only the loam's selector and stops time.
            Do(game, "click (1,0)/PlantingNotification");
            Assert.Contains("PrePlantInfo/TileName: LOAM", Do(game, "show PrePlantInfo"));
            Assert.True(Active(game, "PrePlantInfo/SelectButton"));
            Assert.False(Active(game, "PrePlantInfo/SolidifyButton") || Active(game, "PrePlantInfo/RerollButton"));
            Do(game, "click PrePlantInfo/SelectButton", "wait 1");
            Assert.True(Active(game, "VarietalMenu/LoamSelector"));
            Assert.False(Active(game, "VarietalMenu/ClaySelector") || Active(game, "VarietalMenu/StonySelector"));
            Assert.Equal(0f, Time.timeScale);
            Do(game, "click CabernetPlantButton", "wait 1");

            // Cabernet costs 5 000, booked in vinePurchases; a vine planted in February fruits at
            // once, and its marker goes away.
            Assert.Equal(before - 5000f, Balance(game));
            Assert.Equal(5000f, game.Get<Money>().vinePurchases);
            Assert.True(tile.isPlanted && tile.isFruiting);
            Assert.False(tile.GetPlantingNotificationBool());
            // Planting creates a single PlantedVarietal that holds the tile, and the ripeness
            // indicator shows the grape's initials.
            PlantedVarietal varietal = Assert.Single(game.Get<GameManager>().plantedVarietals);
            Assert.Equal(GrapeTypes.Cabernet, varietal.grapeType);
            Assert.Equal(new[] { tile }, varietal.tilesPlanted);
            Assert.Contains("CentreIndicator/Initials: CS", Do(game, "show RipenessIndicator"));
            // The menu slides away (it stays active, out of sight) and time runs again.
            Assert.True(game.Find("VarietalMenu").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("MenuHidden"));
            Assert.Equal(1f, Time.timeScale);
            NoErrors(game);
        }

        [Fact]
        public void PlantingMarker_IsOfferedOnlyInFebruaryToApril()
        {
            Game game = NewGame(step: 0.25f);
            PlantingTiles tile = TileAt<PlantingTiles>(game, "(1,0)");

            // January: no marker, and a click on the tile opens no planting popup.
            Assert.False(tile.GetPlantingNotificationBool());
            Do(game, "click (1,0)/PlantingNotification");
            Assert.False(Active(game, "PrePlantInfo"));

            // April is the last month with the marker and May the first without it; a click in May
            // opens nothing and plants nothing.
            WaitUntilMonth(game, Months.APR);
            Assert.True(tile.GetPlantingNotificationBool());
            WaitUntilMonth(game, Months.MAY);
            Assert.False(tile.GetPlantingNotificationBool());
            Do(game, "click (1,0)/PlantingNotification");
            Assert.False(Active(game, "PrePlantInfo"));
            Assert.False(tile.isPlanted);
            NoErrors(game);
        }

        [Fact]
        public void ThirdVarietal_LocksTheVarietalsNotYetPlanted()
        {
            Game game = NewGame(step: 0.25f);
            // The balance set here covers three tiles and three plantings; skip: 1 takes the next
            // clay offer, so two different clay tiles are bought.
            GiveMoney(game, 1000000f);
            WaitUntilMonth(game, Months.FEB);
            string loam = Offered(game, TileTypes.Loam);
            string clay = Offered(game, TileTypes.Clay);
            string clay2 = Offered(game, TileTypes.Clay, skip: 1);
            Buy(game, loam);
            Buy(game, clay);
            Buy(game, clay2);

            Plant(game, "(1,0)", GrapeTypes.Cabernet);
            Plant(game, loam, GrapeTypes.Chardonnay);
            // The second clay's menu opens while only Cabernet and Chardonnay are planted; Cancel
            // closes it without planting.
            Do(game, "click " + clay2 + "/PlantingNotification", "click PrePlantInfo/SelectButton", "wait 1");
            // Two varietals: both clay grapes can still be planted.
            Assert.True(game.Find("MerlotPlantButton").GetComponent<Button>().interactable);
            Assert.True(game.Find("PinotPlantButton").GetComponent<Button>().interactable);
            Do(game, "click VarietalMenu/CancelButton", "wait 1");
            Assert.False(TileAt<PlantingTiles>(game, clay2).isPlanted);
            Plant(game, clay, GrapeTypes.Merlot);

            Do(game, "click " + clay2 + "/PlantingNotification", "click PrePlantInfo/SelectButton", "wait 1");

            // With three varietals only grapes already planted stay open: Merlot can go on a
            // second tile, but Pinot cannot start a fourth.
            Assert.Equal(3, game.Get<GameManager>().GetNumPlantedVarietals());
            Assert.True(game.Find("MerlotPlantButton").GetComponent<Button>().interactable);
            Assert.False(game.Find("PinotPlantButton").GetComponent<Button>().interactable);
            // game.Do is called directly so the refusal's text can be read; the click changes
            // nothing.
            Assert.Contains("PinotPlantButton is not interactable", game.Do("click PinotPlantButton"));
            Do(game, "click MerlotPlantButton", "wait 1");
            // The second Merlot tile joins the existing Merlot varietal instead of making a
            // fourth.
            Assert.Equal(2, game.Get<GameManager>().plantedVarietals.Single(v => v.grapeType == GrapeTypes.Merlot).tilesPlanted.Count);
            NoErrors(game);
        }

        [Fact]
        public void Replant_AfterPhylloxeraKillsTheVines()
        {
            Game game = NewGame(step: 0.25f);
            PlantingTiles tile = CabernetInFebruary(game);

            // Set directly: seven years of infection take seven game years. The March check then
            // kills the vine with a chance of 75 %, so it is given up to four Marches.
            for (int year = 0; year < 4 && !tile.phyllEffects.isDead; year++)
            {
                // Each pass reinfects the vine before March, so each March is a fresh 75 % chance;
                // the vine survives all four only with a chance of 0.25 to the fourth power, about
                // 0.4 %.
                WaitUntilMonth(game, Months.FEB);
                tile.phyllEffects.hasPhylloxera = true;
                tile.phyllEffects.yearsInfectedPhylloxera = 7;
                WaitUntilMonth(game, Months.MAR);
            }

            // A dead vine is cleared: not planted, not fruiting, age 0, replanting enabled and its
            // death marker shown. Its varietal is dropped with it, so the indicator and the leaves
            // go too.
            Assert.True(tile.phyllEffects.isDead);
            Assert.False(tile.isPlanted || tile.isFruiting);
            Assert.Equal(0, tile.vineAge);
            Assert.True(tile.enableReplanting);
            Assert.True(game.Find("(1,0)/VineDeathNotification").GetComponent<SpriteRenderer>().enabled);
            Assert.Empty(game.Get<GameManager>().plantedVarietals);
            Assert.False(Active(game, "CentreIndicator"));
            Assert.False(Active(game, "(1,0)/Foliage1/Leaves"));

            // Replanting is allowed in May, outside the February to April planting months; opening
            // the death marker shows the replant text and resets isDead.
            WaitUntilMonth(game, Months.MAY);
            float before = Balance(game);
            Do(game, "click (1,0)/VineDeathNotification");
            Assert.True(Active(game, "PrePlantInfo/ReplantText"));
            Assert.True(Active(game, "PrePlantInfo/SelectButton"));
            Assert.False(tile.phyllEffects.isDead);
            Do(game, "click PrePlantInfo/SelectButton", "wait 1", "click ChardonnayPlantButton", "wait 1");

            Assert.True(tile.isPlanted);
            Assert.Equal(GrapeTypes.Chardonnay, tile.plantedType);
            Assert.False(tile.enableReplanting);
            Assert.False(game.Find("(1,0)/VineDeathNotification").GetComponent<SpriteRenderer>().enabled);
            // Chardonnay costs 10 000, taken from the balance read in May.
            Assert.Equal(before - 10000f, Balance(game));
            Assert.Equal(GrapeTypes.Chardonnay, Assert.Single(game.Get<GameManager>().plantedVarietals).grapeType);
            NoErrors(game);
        }

        [Fact]
        public void PlantedTileStatus_ShowsFoliageAgeNeighbourBonusesAndFlaws()
        {
            Game game = NewGame(step: 0.25f);
            // The loam at (1,0) has the lake beside it; a forest beside it is bought.
            Buy(game, Offered(game, TileTypes.Forest, beside: "(1,0)"));
            PlantingTiles tile = CabernetInFebruary(game);

            string shown = Do(game, "click (1,0)", "show PostPlantInfo");

            Assert.Contains("PostPlantInfo/TileName: LOAM", shown);
            Assert.Contains("PostPlantInfo/GrapeName: CABERNET SAUVIGNON", shown);
            // A vine planted this year has age 0; the foliage line follows the tile's own stage
            // through the localised text.
            Assert.Contains("PostPlantInfo/Age: 0", shown);
            Assert.Contains("PostPlantInfo/FoliageText: " + Loc(tile.foliageStage + "Foliage"), shown);
            Assert.Equal("Forest nearby: +10% yield", Tooltip(game, "PostPlantInfo/FertileTooltip"));
            Assert.Equal("Well irrigated: a lake nearby waters the vines.", Tooltip(game, "PostPlantInfo/WellIrrigatedTooltip"));
            // A fresh vine in February shows none of these flaws.
            foreach (string flaw in new[] { "Overexposed", "Fruitfly", "Phylloxera", "Fungal", "CanTastePesticide" })
            {
                Assert.False(Active(game, "PostPlantInfo/" + flaw + "Tooltip"), flaw);
            }

            // Set directly: a fruit fly strike needs three planted tiles and a clear spell, and
            // phylloxera years of age. The open panel follows the flies at once.
            tile.InitFruitFlies();
            Assert.True(Active(game, "PostPlantInfo/FruitflyTooltip"));
            // Its one vine infested, the varietal keeps 1 - 0.2 of its yield.
            Assert.Equal("Fruit flies: only 80% of the yield will be kept unless treated.", Tooltip(game, "PostPlantInfo/FruitflyTooltip"));
            tile.phyllEffects.hasPhylloxera = true;
            tile.phyllEffects.yearsInfectedPhylloxera = 1;
            // Unlike the flies, the phylloxera tooltip is read only after the panel is closed and
            // reopened; one year of infection gives 10 %.
            Do(game, "click PostPlantInfo/CancelButton", "click (1,0)");
            Assert.Equal("Phylloxera: 10% chance that the vine dies in March.", Tooltip(game, "PostPlantInfo/PhylloxeraTooltip"));
            NoErrors(game);
        }

        // ==== D. The workers' office and its actions ====

        [Fact]
        public void ResearchAction_PaysMoneyAndRenown_AndUnlocksItsIconAfterItsMonths()
        {
            Game game = NewGame(step: 0.25f);
            // The balance set here covers the office and the research; BuildOffice returns the
            // office's coordinate.
            GiveMoney(game, 200000f);
            string office = BuildOffice(game);

            Do(game, "click " + office + "/WorkersOffice", "wait 1");
            Assert.True(Active(game, "WorkersOfficeMenu"));
            Assert.Equal(0f, Time.timeScale);
            // Level 1: the level-two and level-three cards are locked.
            Assert.True(Active(game, "ClearForestCard/Locked"));
            Assert.False(game.Find("ClearForestCard/ResearchButton").GetComponent<Button>().interactable);
            float balance = Balance(game);
            // With no renown the research is refused for renown only, and nothing is charged.
            Do(game, "click PesticideTreatmentCard/ResearchButton");
            Assert.True(Active(game, "PesticideTreatmentCard/InsufficientRenown"));
            Assert.False(Active(game, "PesticideTreatmentCard/InsufficientFunds"));
            Assert.Equal(balance, Balance(game));
            Do(game, "click WorkersOfficeMenu/CloseButton", "wait 1");

            // Exactly the 25 renown the research takes (2 lighthouses and a boat).
            BuyRenown(game, 25);
            Assert.Equal(25, game.Get<GameManager>().GetChateauRenown());
            // Set directly: 1 000 short of the research's 20 000.
            GiveMoney(game, 19000f);
            Do(game, "click " + office + "/WorkersOffice", "wait 1", "click PesticideTreatmentCard/ResearchButton");
            // 19 000 falls short of 20 000, so now only funds are flagged.
            Assert.True(Active(game, "PesticideTreatmentCard/InsufficientFunds"));
            Assert.False(Active(game, "PesticideTreatmentCard/InsufficientRenown"));
            Assert.Equal(19000f, Balance(game));

            GiveMoney(game, 100000f);
            string card = Do(game, "click PesticideTreatmentCard/ResearchButton", "show PesticideTreatmentCard");

            // With 100 000 the research takes 20 000, leaving 80 000 and booked in
            // researchExpenses, and all 25 renown; the card is then marked as researched and takes
            // no further click.
            Assert.Equal(80000f, Balance(game));
            Assert.Equal(20000f, game.Get<Money>().researchExpenses);
            Assert.Equal(0, game.Get<GameManager>().GetChateauRenown());
            Assert.Contains("PesticideTreatmentCard/Status: Researched", card);
            Assert.False(game.Find("PesticideTreatmentCard/ResearchButton").GetComponent<Button>().interactable);
            Do(game, "click WorkersOfficeMenu/CloseButton", "wait 1", "click OfficeButton");

            // Six months of 20 s each, counted in game time.
            float start = Time.time;
            WaitUntil(game, () => game.Find("HUD/ActionButtons/FruitFlyButton").activeSelf, "the pesticide research", 7 * 28);
            // 120 s of game time, with a second of slack either way; the one research opens both
            // the fruit-fly and the phylloxera buttons.
            Assert.InRange(Time.time - start, 119f, 121f);
            Assert.True(Active(game, "HUD/ActionButtons/PhylloxeraButton"));
            Assert.Contains(ActionTypes.PesticideTreatment, game.Get<WorkersOfficeButton>().activatedTypes);
            NoErrors(game);
        }

        [Fact]
        public void Shears_CutTheFoliageOneStage_ForFree_OnceTheCooldownIsOver()
        {
            Game game = NewGame(step: 0.25f);
            GiveMoney(game, 100000f);
            string loam = Offered(game, TileTypes.Loam);
            Buy(game, loam);
            // Both vines join one Cabernet varietal; the balance set above pays for the second
            // loam and both plantings.
            PlantingTiles first = CabernetInFebruary(game, "(1,0)", loam);
            PlantingTiles second = TileAt<PlantingTiles>(game, loam);
            // The first rain gives both vines their first leaves.
            WaitUntil(game, () => first.foliageStage > FoliageStages.None, "foliage", 9 * 28);
            // The cuts below assume both vines reached the same stage, which is read from the
            // second vine.
            FoliageStages stage = second.foliageStage;
            float balance = Balance(game);

            OpenActionBar(game);
            Do(game, "click ShearsButton");
            Assert.True(Active(game, "ShearsIcon"));
            Do(game, "click (1,0)");

            // A shears click cuts one stage, costs nothing and, unlike a plain click, opens no
            // status panel.
            Assert.Equal(stage - 1, first.foliageStage);
            Assert.Equal(balance, Balance(game));
            Assert.False(Active(game, "PostPlantInfo"));
            // Still cooling down (2 s): the next cut is refused.
            Do(game, "click " + loam);
            Assert.Equal(stage, second.foliageStage);
            // 2.5 s passes the 2 s cooldown, so the same click now cuts.
            Do(game, "wait 2.5", "click " + loam);
            Assert.Equal(stage - 1, second.foliageStage);

            // Escape puts the shears away; a click shows the tile's status again.
            Do(game, "key Escape 0.25");
            Assert.False(Active(game, "ShearsIcon"));
            Do(game, "click (1,0)");
            Assert.True(Active(game, "PostPlantInfo"));
            NoErrors(game);
        }

        [Fact]
        public void FruitFlies_StrikeAfterAClearSpell_AndPesticideKillsThem()
        {
            Game game = NewGame(step: 0.25f);
            ResearchWithOffice(game, 1, 25, ActionTypes.PesticideTreatment);
            string loam = Offered(game, TileTypes.Loam);
            string loam2 = Offered(game, TileTypes.Loam, skip: 1);
            Buy(game, loam);
            Buy(game, loam2);
            // Three vines in one varietal meet the three-vine rule for a strike.
            CabernetInFebruary(game, "(1,0)", loam, loam2);
            List<PlantingTiles> vines = game.Get<GameManager>().plantedVarietals[0].tilesPlanted;
            // Flies come with a weather change after two clear ones in a row, to one of three or
            // more clean vines.
            var strikes = new List<string>();
            int infested = 0;
            // After each weather change the handler compares the infested count with the last one
            // and records each rise together with that change's clear count.
            WeatherMaker.WeatherChanged watch = (previous, current, clearCount, rainCount) =>
            {
                int now = vines.Count(v => v.isFruitFlyInfested);
                if (now > infested)
                {
                    strikes.Add((now - infested) + " after " + clearCount + " clear");
                }
                infested = now;
            };
            // The event is static, so removing the handler in finally keeps it from running in
            // later tests, even when the wait fails.
            WeatherMaker.OnWeatherChanged += watch;
            try
            {
                WaitUntil(game, () => infested > 0, "fruit flies", 9 * 28);
            }
            finally
            {
                WeatherMaker.OnWeatherChanged -= watch;
            }
            // Exactly one strike, on a single vine, after 2 to 9 clear spells.
            Assert.Matches("^1 after [2-9] clear$", Assert.Single(strikes));
            PlantingTiles struck = vines.Single(v => v.isFruitFlyInfested);
            Assert.True(Active(game, Coord(struck) + "/FruitFlies"));
            // One vine of three: the varietal loses 0.2 / 3 of its yield.
            Assert.True(Active(game, "CentreIndicator/FruitFlyWarning"));
            // 0.2 / 3 ≈ 0.067 is shown rounded as −7 %.
            Assert.Contains("FruitFlyWarning/YieldLoss: -7%", Do(game, "show CentreIndicator"));

            WaitUntil(game, () => game.Find("HUD/ActionButtons/FruitFlyButton").activeSelf, "the pesticide research", 7 * 28);
            WaitForWeatherChange(game);
            OpenActionBar(game);
            // The pesticide costs 5 000 and its cloud shows while it works; after 10.5 s the flies
            // are gone, the tile is marked as treated, and nothing more has been charged.
            Do(game, "click FruitFlyButton", "click " + Coord(struck));
            Assert.Equal(5000f, game.Get<Money>().workerActions);
            Assert.True(Active(game, Coord(struck) + "/PesticideCloud"));

            Do(game, "wait 10.5");

            Assert.False(struck.isFruitFlyInfested);
            Assert.True(struck.haveTreatedForFruitFlies);
            Assert.False(Active(game, Coord(struck) + "/FruitFlies"));
            Assert.False(Active(game, "CentreIndicator/FruitFlyWarning"));
            Assert.Equal(5000f, game.Get<Money>().workerActions);
            NoErrors(game);
        }

        [Fact]
        public void Phylloxera_StrikesBesideAnInfection_AndTheTreatmentLowersTheChanceOfDeath()
        {
            Game game = NewGame(step: 0.25f);
            ResearchWithOffice(game, 1, 25, ActionTypes.PesticideTreatment);
            // A loam with no lake beside it (irrigated vines resist phylloxera until 50), and a
            // planting tile beside it.
            string loam = Offered(game, TileTypes.Loam);
            // Checks the premise: no owned lake lies beside the loam.
            Assert.DoesNotContain(game.Get<TileManager>().ownedTiles, t => t.tileType == TileTypes.Lake && IsNeighbour(t.Coordinate, TileAt<Tile>(game, loam).Coordinate));
            // An offered planting tile next to the loam, bought so that its soil can hold the
            // phylloxera set on it below.
            string beside = game.Get<TileManager>().whiteTiles.Where(t => t is PlantingTiles && IsNeighbour(t.Coordinate, TileAt<Tile>(game, loam).Coordinate)).Select(Coord).First();
            Buy(game, loam);
            Buy(game, beside);
            PlantingTiles vine = CabernetInFebruary(game, loam);
            // Set directly: a vine of 31 years, and phylloxera in the soil beside it. Such a vine
            // is then infected at every March check.
            vine.vineAge = 31;
            TileAt<PlantingTiles>(game, beside).phyllEffects.hasPhylloxera = true;

            // This wait spans a March, whose check infects the 31-year-old vine.
            WaitUntil(game, () => game.Find("HUD/ActionButtons/PhylloxeraButton").activeSelf, "the pesticide research", 7 * 28);
            Assert.True(vine.phyllEffects.hasPhylloxera);
            OpenActionBar(game);
            Do(game, "click PhylloxeraButton", "click " + loam);
            // The phylloxera treatment costs 2 000, booked in workerActions.
            Assert.Equal(2000f, game.Get<Money>().workerActions);
            // The treatment runs for 10 s; another action on the vine waits for it, even once the
            // cooldown is over.
            Do(game, "wait 2.5", "click " + loam);
            Assert.Equal(2000f, game.Get<Money>().workerActions);
            // 2.5 + 8 = 10.5 s passes the 10 s run, so both treatment flags are set.
            Do(game, "wait 8");
            Assert.True(vine.isTreatedForPhylloxera);
            Assert.True(vine.haveTreatedForPhylloxera);
            Do(game, "key Escape 0.25");

            // Through the next February to its March: the infection stays, and its count goes from
            // the first March's 1 to 2.
            WaitUntilMonth(game, Months.FEB);
            WaitUntilMonth(game, Months.MAR);

            Assert.True(vine.phyllEffects.hasPhylloxera);
            Assert.Equal(2, vine.phyllEffects.yearsInfectedPhylloxera);
            Do(game, "click " + loam);
            // Treated: a 5 % chance of death in its first years of infection instead of 10 %.
            Assert.Equal("Phylloxera: 5% chance that the vine dies in March.", Tooltip(game, "PostPlantInfo/PhylloxeraTooltip"));
            NoErrors(game);
        }

        /// <summary>
        /// Seed 2 offers stony soil at (-1,1) beside the lake at (0,1): a Syrah there is immune, and
        /// the March check clears an infection it had (set directly).
        /// </summary>
        [Fact]
        public void Phylloxera_IsClearedOnStonySoilBesideALake()
        {
            Game game = NewGame(2, step: 0.25f);
            GiveMoney(game, 100000f);
            Buy(game, "(-1,1)");
            WaitUntilMonth(game, Months.FEB);
            Plant(game, "(-1,1)", GrapeTypes.Syrah);
            PlantingTiles vine = TileAt<PlantingTiles>(game, "(-1,1)");
            vine.phyllEffects.hasPhylloxera = true;
            vine.phyllEffects.yearsInfectedPhylloxera = 2;

            WaitUntilMonth(game, Months.MAR);

            // The March check marks the vine immune and clears the infection together with its
            // years.
            Assert.True(vine.phyllEffects.isImmune);
            Assert.False(vine.phyllEffects.hasPhylloxera);
            Assert.Equal(0, vine.phyllEffects.yearsInfectedPhylloxera);
            NoErrors(game);
        }

        [Fact]
        public void TrimFoliage_CutsEveryVineOfTheVarietal_AndIsPaidPerVine()
        {
            Game game = NewGame(step: 0.25f);
            ResearchWithOffice(game, 1, 5, ActionTypes.TrimFoliage);
            string loam = Offered(game, TileTypes.Loam);
            Buy(game, loam);
            PlantingTiles first = CabernetInFebruary(game, "(1,0)", loam);
            PlantingTiles second = TileAt<PlantingTiles>(game, loam);
            WaitUntil(game, () => first.foliageStage > FoliageStages.None && game.Find("HUD/ActionButtons/TrimFoliageButton").activeSelf,
                "foliage and the trim research", 9 * 28);
            WaitForWeatherChange(game);
            FoliageStages stage = first.foliageStage;
            float actions = game.Get<Money>().workerActions;

            OpenActionBar(game);
            // A click on one vine trims every vine of its varietal.
            Do(game, "click TrimFoliageButton", "click " + loam);

            // 3 000 for each of the two vines; the workers take 3 s a vine.
            Assert.Equal(actions + 6000f, game.Get<Money>().workerActions);
            Assert.True(first.trimIsRunning && second.trimIsRunning);
            // Two vines at 3 s each take 6 s: at 5 s the first is not cut yet, and by 6.5 s both
            // are a stage down.
            Do(game, "wait 5");
            Assert.Equal(stage, first.foliageStage);
            Do(game, "wait 1.5");
            Assert.Equal(stage - 1, first.foliageStage);
            Assert.Equal(stage - 1, second.foliageStage);

            // Money short (set directly): 3 000 is not more than the trim's 3 000.
            GiveMoney(game, 3000f);
            // A trim click with the balance equal to its price is refused, like the office build:
            // no trim starts and nothing is booked.
            Do(game, "click (1,0)");
            Assert.True(Active(game, "YouCantAfford"));
            Assert.False(first.trimIsRunning);
            Assert.Equal(actions + 6000f, game.Get<Money>().workerActions);
            NoErrors(game);
        }

        [Fact]
        public void FertiliseThenOptimise_MakeTheFoliageHeavyThenOptimal()
        {
            Game game = NewGame(step: 0.25f);
            ResearchWithOffice(game, 3, 45, ActionTypes.FertiliseVines, ActionTypes.OptimiseFoliage);
            PlantingTiles vine = CabernetInFebruary(game);
            WaitUntil(game, () => game.Find("HUD/ActionButtons/FertiliseVinesButton").activeSelf, "the fertilise research", 7 * 28);
            // A heavy vine is first cut a stage with the shears, and the second click on the
            // button puts them away, so fertilising has a stage to raise.
            if (vine.foliageStage == FoliageStages.Heavy)
            {
                OpenActionBar(game);
                Do(game, "click ShearsButton", "click (1,0)", "click ShearsButton");
            }
            float actions = game.Get<Money>().workerActions;

            OpenActionBar(game);
            Do(game, "click FertiliseVinesButton", "click (1,0)");
            // Fertilising costs 5 000 and is done within 10.5 s; the Cabernet's purple grapes then
            // show with 70 particles.
            Assert.Equal(actions + 5000f, game.Get<Money>().workerActions);
            Do(game, "wait 10.5");
            Assert.Equal(FoliageStages.Heavy, vine.foliageStage);
            Assert.True(Active(game, "(1,0)/Foliage1/Grapes/PurpleGrapes"));
            Assert.Equal(70, game.Find("(1,0)/Foliage1/Grapes/PurpleGrapes").GetComponent<ParticleSystem>().main.maxParticles);

            // Right after a weather change, so no rain comes before the workers are done.
            WaitForWeatherChange(game);
            Do(game, "click OptimiseFoliageButton", "click (1,0)");
            // Optimising costs another 5 000, 10 000 in all, and is done within 3.5 s.
            Assert.Equal(actions + 10000f, game.Get<Money>().workerActions);
            Do(game, "wait 3.5");
            Assert.Equal(FoliageStages.Optimal, vine.foliageStage);
            NoErrors(game);
        }

        [Fact]
        public void PrepareForNextGrowth_OutsideFruitingTime_AsksOnceThenRaisesNextYearsYield()
        {
            Game game = NewGame(step: 0.25f);
            ResearchWithOffice(game, 3, 30, ActionTypes.PreparePlanting);
            PlantingTiles vine = CabernetInFebruary(game);
            WaitUntil(game, () => game.Find("HUD/ActionButtons/PreparePlantingButton").activeSelf, "the prepare research", 11 * 28);
            float actions = game.Get<Money>().workerActions;

            // Still fruiting time: the button does nothing.
            Assert.True(game.Get<GameManager>().isFruitingTime);
            OpenActionBar(game);
            Do(game, "click PreparePlantingButton");
            Assert.False(Active(game, "AreYouSureDontAskAgain"));
            Assert.Equal(actions, game.Get<Money>().workerActions);

            WaitUntilMonth(game, Months.DEC);
            OpenActionBar(game);
            Do(game, "click PreparePlantingButton");
            // Outside fruiting time the prompt asks. Ticking the toggle before Yes turns later
            // prompts off; the action costs 2 500 and is done within 2.5 s.
            Assert.True(Active(game, "AreYouSureDontAskAgain"));
            Do(game, "toggle DontAskAgainToggle on", "click AreYouSureDontAskAgain/YesButton");
            Assert.False(Active(game, "AreYouSureDontAskAgain"));
            Assert.Equal(actions + 2500f, game.Get<Money>().workerActions);
            Do(game, "wait 2.5");
            Assert.True(vine.isPreparedForNextGrowth);

            // "Don't ask again": the next use runs at once.
            Do(game, "click PreparePlantingButton");
            Assert.False(Active(game, "AreYouSureDontAskAgain"));
            Assert.Equal(actions + 5000f, game.Get<Money>().workerActions);

            // Next year a prepared vine gives 10 % more: 0.22 a month.
            PlantedVarietal varietal = game.Get<GameManager>().plantedVarietals[0];
            // From February to March the varietal gains one month's yield: 0.2 × 1.1 = 0.22 for
            // the prepared vine, which has no forest beside it.
            WaitUntilMonth(game, Months.FEB);
            float yield = varietal.varietalYield;
            WaitUntilMonth(game, Months.MAR);
            Assert.Equal(0.22f, varietal.varietalYield - yield, 3);
            NoErrors(game);
        }

        // ==== D. The months ====

        [Fact]
        public void Months_FoliageAndGrapesGrowInTheRain_AndRipenessFollowsTheWeather()
        {
            Game game = NewGame(step: 0.25f);
            PlantingTiles vine = CabernetInFebruary(game);
            PlantedVarietal varietal = game.Get<GameManager>().plantedVarietals[0];
            var seen = new HashSet<WeatherTypes>();
            var broken = new List<string>();
            int ripeness = varietal.ripeness;
            FoliageStages foliage = vine.foliageStage;
            // Checks each weather change in fruiting time against the last values seen: ripeness
            // from the weather that ended, foliage from the one that starts. For example, Rain to
            // Clear at ripeness 4 expects 3 and no new leaves, and Clear to Rain expects 5 and one
            // more stage.
            WeatherMaker.WeatherChanged check = (previous, current, clearCount, rainCount) =>
            {
                if (!game.Get<GameManager>().isFruitingTime)
                {
                    return;
                }
                // seen records only weather that ended in fruiting time; both rain and clear must
                // be among it.
                seen.Add(previous);
                // Ripeness moves with the weather that has just ended: up a step after sun or
                // cloud, down a step after rain, within 1..10.
                int expectedRipeness = Math.Clamp(ripeness + (previous == WeatherTypes.Rain ? -1 : 1), 1, 10);
                // Rain grows the foliage a stage, up to heavy.
                FoliageStages expectedFoliage = current == WeatherTypes.Rain && foliage < FoliageStages.Heavy ? foliage + 1 : foliage;
                if (varietal.ripeness != expectedRipeness || vine.foliageStage != expectedFoliage)
                {
                    broken.Add(previous + "->" + current + ": ripeness " + ripeness + "->" + varietal.ripeness + ", foliage " + foliage + "->" + vine.foliageStage);
                }
                ripeness = varietal.ripeness;
                foliage = vine.foliageStage;
            };
            WeatherMaker.OnWeatherChanged += check;
            try
            {
                // Mismatches are collected in broken rather than thrown inside the event, so a
                // failure lists every one of them.
                WaitUntilMonth(game, Months.NOV);
            }
            finally
            {
                WeatherMaker.OnWeatherChanged -= check;
            }

            Assert.Empty(broken);
            Assert.Contains(WeatherTypes.Rain, seen);
            Assert.Contains(WeatherTypes.Clear, seen);
            Assert.True(vine.foliageStage > FoliageStages.None);
            // With the first leaves come the first grapes (purple for Cabernet).
            Assert.True(Active(game, "(1,0)/Foliage1/Grapes/PurpleGrapes"));
            Assert.False(Active(game, "(1,0)/Foliage1/Grapes/GreenGrapes"));
            // The indicator's dot stands at the ripeness.
            Assert.True(Active(game, "CentreIndicator/Dots/Dot" + varietal.ripeness));
            NoErrors(game);
        }

        [Fact]
        public void Months_YieldGathersWhileFruiting()
        {
            Game game = NewGame(step: 0.25f);
            Buy(game, Offered(game, TileTypes.Forest, beside: "(1,0)"));
            PlantingTiles vine = CabernetInFebruary(game);
            PlantedVarietal varietal = game.Get<GameManager>().plantedVarietals[0];
            // 0.2 a month from the vine, +10 % for the forest beside it.
            Assert.Equal(0.22f, MonthlyTileYield(game, vine), 4);
            var broken = new List<string>();
            float yield = varietal.varietalYield;
            int months = 0;
            // Each month change must add exactly 0.22; the handler counts the months and notes any
            // other step.
            TimeController.MonthChanged check = month =>
            {
                months++;
                if (Math.Abs(yield + 0.22f - varietal.varietalYield) > 0.0001f)
                {
                    broken.Add(month + ": yield " + yield + "->" + varietal.varietalYield);
                }
                yield = varietal.varietalYield;
            };
            TimeController.OnMonthChanged += check;
            try
            {
                WaitUntilMonth(game, Months.NOV);
            }
            finally
            {
                TimeController.OnMonthChanged -= check;
            }

            // From February to November the month changes nine times, March through November.
            Assert.Equal(9, months);
            Assert.Empty(broken);
            // The top bar shows the total yield with two decimals.
            Assert.Contains("TopBar/Yield: " + varietal.varietalYield.ToString("F2"), Do(game, "show TopBar"));
            NoErrors(game);
        }

        // ==== PlantedVarietal rules, on planted tiles of the scene ====

        /// <summary>A game with Cabernet planted on (1,0) (planted directly: the rules, not the menus, are under test).</summary>
        private static (Game, PlantedVarietal, PlantingTiles) CabernetOnLoam()
        {
            Game game = NewGame(step: 0.25f);
            // January's weather leaves the vines alone; after 10 s of play fruit flies can land.
            Do(game, "wait 11", "click HUD/TimeControls/PauseButton");
            PlantingTiles tile = TileAt<PlantingTiles>(game, "(1,0)");
            // Planted directly on the tile, bypassing the menus; the single varietal it creates is
            // returned with the game and the tile.
            tile.PlantOnTile(GrapeTypes.Cabernet);
            return (game, game.Get<GameManager>().plantedVarietals.Single(), tile);
        }

        /// <summary>
        /// Clear sun on bare vines ripens 5 to 6 and overexposes, and at 10 ripeness is capped.
        /// Cloud ripens without overexposing. Rain on heavy foliage sets ripeness back 5 to 4 with
        /// fungal rot, while rain at 1 stays at the floor and optimal foliage takes no rot.
        /// </summary>
        [Theory]
        [InlineData(WeatherTypes.Clear, FoliageStages.None, 5, 6, true, false)]
        [InlineData(WeatherTypes.Clear, FoliageStages.Light, 10, 10, false, false)]
        [InlineData(WeatherTypes.Cloud, FoliageStages.None, 5, 6, false, false)]
        [InlineData(WeatherTypes.Rain, FoliageStages.Heavy, 5, 4, false, true)]
        [InlineData(WeatherTypes.Rain, FoliageStages.Optimal, 1, 1, false, false)]
        public void Varietal_RipensWithSunAndCloud_FallsBackInRain_AndTakesTheWeathersFlaws(
            WeatherTypes weather, FoliageStages foliage, int ripeness, int expectedRipeness, bool overexposed, bool rot)
        {
            var (game, varietal, tile) = CabernetOnLoam();
            tile.foliageStage = foliage;
            varietal.ripeness = ripeness;

            varietal.UpdateVarietalRipeness(weather);
            varietal.CheckForNegativeStatusEffects();

            Assert.Equal(expectedRipeness, varietal.ripeness);
            // The yield is gathered by the month, not by the weather.
            Assert.Equal(0f, varietal.varietalYield);
            Assert.Equal((overexposed, rot), (varietal.isOverexposed, varietal.hasFungalRot));
            // Every tile of the varietal shares its flaws, and the status panel shows them.
            Assert.Equal((overexposed, rot), (tile.isOverexposed, tile.hasFungalRot));
            // The status panel and the indicator show the same outcome.
            Do(game, "click (1,0)");
            Assert.Equal(overexposed, Active(game, "PostPlantInfo/OverexposedTooltip"));
            Assert.Equal(rot, Active(game, "PostPlantInfo/FungalTooltip"));
            Assert.True(Active(game, "CentreIndicator/Dots/Dot" + expectedRipeness));
            NoErrors(game);
        }

        [Fact]
        public void Varietal_YieldAddsItsFruitingVines_LessWhatFruitFliesEat()
        {
            var (game, varietal, tile) = CabernetOnLoam();
            // Set directly: the money for a second loam and a forest beside the first vine.
            GiveMoney(game, 1000000f);
            Buy(game, Offered(game, TileTypes.Forest, beside: "(1,0)"));
            string loam = Offered(game, TileTypes.Loam);
            Buy(game, loam);
            PlantingTiles second = TileAt<PlantingTiles>(game, loam);
            second.PlantOnTile(GrapeTypes.Cabernet);
            // The second Cabernet tile joins the existing varietal rather than making another.
            Assert.Same(varietal, game.Get<GameManager>().plantedVarietals.Single());

            // 0.2 a vine, +10 % for the forest beside (1,0).
            varietal.SetVarietalYield();
            Assert.Equal(0.22f + 0.2f, varietal.varietalYield, 4);

            // Flies on the second vine eat a fifth of its yield (0.16 of 0.2). (The share they
            // take shows through the status panel and the indicator, checked through the menus.)
            second.InitFruitFlies();
            // The second call adds again: 0.42 + 0.22 + 0.16 = 0.80, with the flies taking 0.04 of
            // the second vine's 0.2.
            varietal.SetVarietalYield();
            Assert.Equal(0.42f + 0.22f + 0.16f, varietal.varietalYield, 4);

            // A vine that is not fruiting (after the winter) gives nothing.
            tile.isFruiting = false;
            // With (1,0) not fruiting, only the infested second vine adds: 0.80 + 0.16 = 0.96.
            varietal.SetVarietalYield();
            Assert.Equal(0.8f + 0.16f, varietal.varietalYield, 4);
            NoErrors(game);
        }

        [Fact]
        public void Varietal_BecomesAWineAtHarvest_AndStartsTheNextYearUnripe()
        {
            var (game, varietal, tile) = CabernetOnLoam();
            varietal.ripeness = 10;
            varietal.varietalYield = 1.4f;

            // Ripeness 10 with no flaw gives a vintage; CreateWine then resets the varietal to
            // ripeness 1 and no yield.
            Wine vintage = varietal.CreateWine();

            // (The grape, the barrels and the traits of a harvest are checked through the chateau in WinemakingJobsTests.)
            Assert.True(vintage.isVintage);
            Assert.Equal((1, 0f), (varietal.ripeness, varietal.varietalYield));

            // A flaw of the grapes goes into the wine, which is then no vintage.
            varietal.ripeness = 10;
            varietal.varietalYield = 0.5f;
            // Bare foliage in clear weather overexposes the grapes, as in the theory above. The
            // flaw passes into the wine, a yield of 0.5 fills one barrel, and the varietal and the
            // tile lose the flaw after the harvest.
            tile.foliageStage = FoliageStages.None;
            varietal.UpdateVarietalRipeness(WeatherTypes.Clear);
            varietal.CheckForNegativeStatusEffects();
            Wine flawed = varietal.CreateWine();

            Assert.True(flawed.isOverexposed);
            Assert.False(flawed.isVintage);
            Assert.Equal(1, flawed.numBarrels);
            Assert.False(varietal.isOverexposed || tile.isOverexposed);
            NoErrors(game);
        }
    }
}
