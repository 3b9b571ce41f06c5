/*
 * Models a whole cut bought by the pound and trimmed down. It turns the starting and finished
 * weights, price per pound, steak count and plate price into yield, loss, true cost per pound and
 * per-plate profit figures. All inputs are settable properties that default to 0, and each method
 * recomputes from their current values, so results follow any later change. Zero weights, steak
 * counts or prices produce Infinity or NaN rather than exceptions.
 */
namespace NORVOVEX.BrandBuilder.Portable
{
    public class WholeSubprimal
    {
        public string MenuCutName { get; set; }
        public double WholeSubprimalCost { get; set; }
        public double StartingWeightInPounds { get; set; }
        public double FinishedWeightInPounds { get; set; }
        public double NumberOfCutSteaks { get; set; }
        public double PortionSizeInOunces { get; set; }
        public double PortionSizeInGrams { get; set; }
        public double PlatedEntreeSellingPrice { get; set; }

        public WholeSubprimal()
        {
        }

        public double CalculateYieldInOunces()
        {
            return FinishedWeightInPounds*16;
        }

        public double CalculateYieldInGrams()
        {
            return FinishedWeightInPounds * 1000;
        }

        public double CalculateTruePortionSizeInOunces()
        {
            // A cut trimmed from 20 lb to 16 lb and cut into 20 steaks gives 16 × 16 / 20 = 12.8
            // ounces per steak.
            return (FinishedWeightInPounds*16)/NumberOfCutSteaks;
        }

        public double CalculateTruePortionSizeInGrams()
        {
            return (FinishedWeightInPounds*1000)/NumberOfCutSteaks;
        }

        public double CalculateYieldLossInPounds()
        {
            // With 20 lb in and 16 lb out the loss is 4 lb. The two percentage methods below then
            // give 0.8 and 0.2, which always add up to 1 for a nonzero start.
            return StartingWeightInPounds - FinishedWeightInPounds;
        }

        public double CalculateYieldLossInOunces()
        {
            return CalculateYieldLossInPounds()*16;
        }

        public double CalculateYieldLossInGrams()
        {
            return CalculateYieldLossInPounds() * 1000;
        }

        public double CalculateYieldPercentage()
        {
            return FinishedWeightInPounds/StartingWeightInPounds;
        }

        public double CalculateYieldLossPercentage()
        {
            return CalculateYieldLossInPounds()/StartingWeightInPounds;
        }

        public double CalculateTrueProductCostInPounds()
        {
            // Spreads the full purchase over the trimmed weight only: 8.00 per lb × 20 lb / 16 lb
            // gives 10.00 per usable pound.
            return (WholeSubprimalCost*StartingWeightInPounds)/FinishedWeightInPounds;
        }

        public double CalculateTrueProductCostInOunces()
        {
            return CalculateTrueProductCostInPounds()/16;
        }

        public double CalculateTrueProductCostInGrams()
        {
            return CalculateTrueProductCostInPounds() / 1000;
        }

        public double CalculateFoodCostPerPlate()
        {
            // Divides the full purchase amount by the steak count, so 8.00 × 20 / 20 steaks gives
            // 8.00 per plate. Portion sizes play no part here.
            return (WholeSubprimalCost*StartingWeightInPounds)/NumberOfCutSteaks;
        }

        public double CalculateFoodCostPerPlatePercentage()
        {
            return CalculateFoodCostPerPlate()/PlatedEntreeSellingPrice;
        }

        public double CalculateGrossProfitDollarsPerPlate()
        {
            return PlatedEntreeSellingPrice - CalculateFoodCostPerPlate();
        }

        public double CalculateGrossProfitPercentagePerPlate()
        {
            return CalculateGrossProfitDollarsPerPlate()/PlatedEntreeSellingPrice;
        }
    }
}
