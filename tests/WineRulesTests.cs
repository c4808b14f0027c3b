using System.Collections.Generic;
using System.Linq;
using BrariMex;
using Xunit;
using static Terroir.Tests.Play;

namespace Terroir.Tests
{
    /// <summary>
    /// Rules of the scene-free game classes: a wine's juice, its winemaking steps and monthly
    /// ageing. Expected values are worked out by hand from the rules'
    /// constants. (A bottled wine's monthly price rise is checked through the distributors' sales
    /// in MarketJobsTests.)
    /// </summary>
    public class WineRulesTests
    {
        /// <summary>
        /// One month in the cellar, in the order GameManager.UpdateWines runs it.
        /// </summary>
        private static void AgeMonths(Wine wine, int months)
        {
            for (int i = 0; i < months; i++)
            {
                wine.UpdateMonthsSinceStorage();
                wine.UpdateAgingCharacteristics();
                wine.DevelopFlavours();
                wine.UpdateBottledCharacteristics();
                wine.UpdatePrice();
            }
        }

        /// <summary>
        /// What CellarManager.AddBottle does to the wine.
        /// </summary>
        private static void Bottle(Wine wine)
        {
            wine.isBottled = true;
            wine.isBarreled = false;
        }

        // Juice as picked: acidity 10 - ripeness, sweetness = ripeness, skin tannins 2 (purple) or
        // 1 (green), body the rounded average; perfect body is the rounded average of the
        // critic's values (Sauvignon 8,3,1 -> 4). Only Chardonnay and Sauvignon are green, as on
        // the planting tiles. (A purple Cabernet and a green Chardonnay are picked through the
        // chateau in WinemakingJobsTests.Harvest_..., and Merlot's perfect body counts in the
        // tastings of MarketJobsTests.)
        [Theory]
        [InlineData(GrapeTypes.Sauvignon, 3, false, 7, 3, 1, 4, 4)]
        public void NewWine_JuiceFollowsRipenessAndSkinColour(GrapeTypes grape, int ripeness, bool purple,
            int acidity, int sweetness, int tannins, int body, int perfectBody)
        {
            var wine = new Wine(grape, ripeness, 1, Months.SEP, 2);

            Assert.Equal(purple, wine.isPurple);
            Assert.Equal((acidity, sweetness, tannins, body), Traits(wine));
            Assert.Equal(perfectBody, wine.perfectCharacteristics.body);
        }

        [Fact]
        public void WinemakingStages_AddToTheirCharacteristic_RecomputeBody_AndClampTo0To10()
        {
            // Merlot at ripeness 6: acidity 4, sweetness 6, tannins 2, body 4.
            var wine = new Wine(GrapeTypes.Merlot, 6, 1, Months.SEP, 2);

            wine.UpdateCharacteristics(0, 0, 3, 0);   // crushing: tannins 5, body 15/3 = 5
            Assert.Equal((4, 6, 5, 5), Traits(wine));
            wine.UpdateCharacteristics(0, -4, 0, 0);  // fermenting: sweetness 2, body 11/3 -> 4
            Assert.Equal((4, 2, 5, 4), Traits(wine));
            wine.UpdateCharacteristics(3, 0, 0, 0);   // pressing: acidity 7, body 14/3 -> 5
            Assert.Equal((7, 2, 5, 5), Traits(wine));

            wine.UpdateCharacteristics(5, -5, 0, 0);  // 12 and -3 are clamped
            Assert.Equal((10, 0), (wine.characteristics.acidity, wine.characteristics.sweetness));
        }

        // Cabernet at ripeness 7 starts at acidity 3, sweetness 7, tannins 2. Per month 1..12:
        // French oak +1 tannin every 6 months, Smoky at 6, Earthy at 12; white oak +1 every 3,
        // Vanilla at 3, Buttery at 9; steel no tannin, Floral at 6. Final body (3+7+t)/3 rounded:
        // t=4 -> 5, t=6 -> 5, t=2 -> 4.
        [Theory]
        [InlineData(BarrelTypes.French, "2 2 2 2 2 3 3 3 3 3 3 4", "6:Smoky 12:Earthy", 5)]
        [InlineData(BarrelTypes.White, "2 2 3 3 3 4 4 4 5 5 5 6", "3:Vanilla 9:Buttery", 5)]
        [InlineData(BarrelTypes.Steel, "2 2 2 2 2 2 2 2 2 2 2 2", "6:Floral", 4)]
        public void BarrelAgeing_AddsTanninsAndFlavoursOnTheBarrelsSchedule(BarrelTypes barrel,
            string tanninsByMonth, string flavourArrivals, int finalBody)
        {
            var wine = new Wine(GrapeTypes.Cabernet, 7, 2, Months.SEP, 2);
            wine.SetBarrelType(barrel);
            Assert.True(wine.isBarreled);

            var tannins = new List<int>();
            var arrivals = new List<string>();
            for (int month = 1; month <= 12; month++)
            {
                int flavoursBefore = wine.flavours.Count;
                AgeMonths(wine, 1);
                tannins.Add(wine.characteristics.tannins);
                arrivals.AddRange(wine.flavours.Skip(flavoursBefore).Select(f => month + ":" + f));
            }

            Assert.Equal(tanninsByMonth, string.Join(" ", tannins));
            Assert.Equal(flavourArrivals, string.Join(" ", arrivals));
            Assert.Equal(finalBody, wine.characteristics.body);
            Assert.Equal((3, 7), (wine.characteristics.acidity, wine.characteristics.sweetness));
            Assert.Equal(12, wine.numMonthsSinceStorage);
        }

        [Fact]
        public void BottledWine_StopsBarrelAgeing_AndSoftensTanninsEachFullYearInTheBottleDownToOne()
        {
            // French oak for 11 months: tannins 2 -> 3 at month 6, Smoky at 6.
            var wine = new Wine(GrapeTypes.Cabernet, 7, 2, Months.SEP, 2);
            wine.SetBarrelType(BarrelTypes.French);
            AgeMonths(wine, 11);
            Assert.Equal(3, wine.characteristics.tannins);
            Bottle(wine);

            // 11 months in the bottle (22 in the cellar): no oak tannin, no Earthy, no softening yet.
            AgeMonths(wine, 11);
            Assert.Equal(3, wine.characteristics.tannins);
            Assert.Equal(new[] { FlavourTypes.Smoky }, wine.flavours);

            AgeMonths(wine, 1);   // a full year in the bottle: 3 -> 2, body (3+7+2)/3 = 4
            Assert.Equal((2, 4), (wine.characteristics.tannins, wine.characteristics.body));
            AgeMonths(wine, 12);  // second year: 2 -> 1, body 11/3 -> 4
            Assert.Equal(1, wine.characteristics.tannins);
            AgeMonths(wine, 12);  // third year: stays at 1
            Assert.Equal(1, wine.characteristics.tannins);
            Assert.Equal(new[] { FlavourTypes.Smoky }, wine.flavours);
            Assert.Equal(11 + 36, wine.numMonthsSinceStorage);
        }
    }
}
