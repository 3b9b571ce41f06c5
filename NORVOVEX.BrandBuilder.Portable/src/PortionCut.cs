/*
 * Works out per-plate food cost and gross profit for a steak bought already portioned. It uses the
 * steak's cost together with the portion sizes and selling price held by an attached
 * WholeSubprimal. Each plate method chains through a cost-per-unit helper, so WholeSubprimalValues
 * must be set first or those methods throw NullReferenceException. The Grams variants follow the
 * same chain with a divisor of 1000 and the gram portion size.
 */
namespace NORVOVEX.BrandBuilder.Portable
{
    public class PortionCut
    {
        public WholeSubprimal WholeSubprimalValues { get; set; }
        public double PortionCutSteakCost { get; set; }

        public PortionCut()
	    {
	    }

        public double CalculateWholeSubprimalCostPerOunce()
        {
            // A cost of 12 gives 0.75 per ounce.
            return PortionCutSteakCost/16;
        }

        public double CalculateWholeSubprimalCostPerGram()
        {
            return PortionCutSteakCost / 1000;
        }

        public double CalculateFoodCostPerPlate()
        {
            // 0.75 × a 10-ounce portion gives 7.5.
            return CalculateWholeSubprimalCostPerOunce() * WholeSubprimalValues.PortionSizeInOunces;
        }

        public double CalculateFoodCostPerPlateGrams()
        {
            return CalculateWholeSubprimalCostPerGram() * WholeSubprimalValues.PortionSizeInGrams;
        }

        public double CalculateFoodCostPerPlatePercentage()
        {
            // This is double division, so a zero selling price yields Infinity or NaN rather than
            // an exception. With a price of 30, 7.5 / 30 gives 0.25.
            return CalculateFoodCostPerPlate() / WholeSubprimalValues.PlatedEntreeSellingPrice;
        }

        public double CalculateFoodCostPerPlatePercentageGrams()
        {
            return CalculateFoodCostPerPlateGrams() / WholeSubprimalValues.PlatedEntreeSellingPrice;
        }

        public double CalculateGrossProfitDollarsPerPlate()
        {
            return WholeSubprimalValues.PlatedEntreeSellingPrice - CalculateFoodCostPerPlate();
        }

        public double CalculateGrossProfitDollarsPerPlateGrams()
        {
            return WholeSubprimalValues.PlatedEntreeSellingPrice - CalculateFoodCostPerPlateGrams();
        }

        public double CalculateGrossProfitPercentagePerPlate()
        {
            // With the numbers above, (30 − 7.5) / 30 gives 0.75, so this and the food cost
            // percentage add up to 1 whenever the price is nonzero.
            return CalculateGrossProfitDollarsPerPlate() / WholeSubprimalValues.PlatedEntreeSellingPrice;
        }

        public double CalculateGrossProfitPercentagePerPlateGrams()
        {
            return CalculateGrossProfitDollarsPerPlateGrams() / WholeSubprimalValues.PlatedEntreeSellingPrice;
        }
    }
}
