/*
 * Repeats the whole-cut cost math after crediting the value of trimmed by-product. It reads cost,
 * weights, steak count and plate price from an attached WholeSubprimal, which must be set before
 * calling any method except CalculateTotalByProductValue. The credit is subtracted from the
 * purchase total before dividing, so it lowers both the per-plate cost and the true cost per
 * pound.
 */
namespace NORVOVEX.BrandBuilder.Portable
{
    public class WholeSubprimalWithDropCredits
    {
        public WholeSubprimal WholeSubprimalValues { get; set; }
        public double ByProductWeightInPounds { get; set; }
        public double ByProductSellingPrice { get; set; }

        public WholeSubprimalWithDropCredits()
        {
        }

        public double CalculateTotalByProductValue()
        {
            // 2 lb of by-product at 5.00 gives a 10.00 credit.
            return ByProductWeightInPounds*ByProductSellingPrice;
        }

        public double CalculateFoodCostPerPlate()
        {
            double totalWholeSubprimalDollars = WholeSubprimalValues.WholeSubprimalCost*WholeSubprimalValues.StartingWeightInPounds;
            double totalByProductCredit = CalculateTotalByProductValue();

            // 8.00 × 20 lb = 160.00, less the 10.00 credit, spread over 20 steaks gives 7.50 per
            // plate. A credit larger than the purchase makes the result negative.
            return (totalWholeSubprimalDollars - totalByProductCredit)/WholeSubprimalValues.NumberOfCutSteaks;
        }
        public double CalculateFoodCostPerPlatePercentage()
        {
            return CalculateFoodCostPerPlate() / WholeSubprimalValues.PlatedEntreeSellingPrice;
        }

        public double CalculateGrossProfitDollarsPerPlate()
        {
            return WholeSubprimalValues.PlatedEntreeSellingPrice - CalculateFoodCostPerPlate();
        }

        public double CalculateGrossProfitPercentagePerPlate()
        {
            return CalculateGrossProfitDollarsPerPlate()/WholeSubprimalValues.PlatedEntreeSellingPrice;
        }

        public double CalculateTrueProductCostInPounds()
        {
            double totalWholeSubprimalDollars = WholeSubprimalValues.WholeSubprimalCost * WholeSubprimalValues.StartingWeightInPounds;
            double totalByProductCredit = CalculateTotalByProductValue();

            // The same 150.00 net spread over 16 finished pounds gives 9.375 per pound.
            return (totalWholeSubprimalDollars - totalByProductCredit) / WholeSubprimalValues.FinishedWeightInPounds;
            
        }
        public double CalculateTrueProductCostInOunces()
        {
            return CalculateTrueProductCostInPounds()/16;
        }
        public double CalculateTrueProductCostInGrams()
        {
            return CalculateTrueProductCostInPounds() / 1000;
        }
    }
}
