/*
 * Projects a three-month dollar comparison from weekly plate sales. It works out a savings figure
 * from a per-plate price difference and a comp loss from a percentage of menu revenue, then adds
 * the two into a total. All inputs are fixed at construction and each method recomputes from them,
 * so the methods can be called in any order.
 */
namespace NORVOVEX.BrandBuilder.Portable
{
    public class DollarsAndSense
    {
        private const double weeksInThreeMonths = 12;
        /// <summary>
        /// Comp rates are negative, so the comp figure comes out as a negative amount that pulls
        /// the total down.
        /// </summary>
        private const double choiceCompPercentage = -0.08;
        private const double selectCompPercentage = -0.17;

        private double _differenceBetweenNORVOVEXAndOtherGrade;
        private int _platesSoldInWeek;
        private double _menuPricePerPlate;
        private string _gradeType;

        public DollarsAndSense(double differenceBetweenNORVOVEXAndOtherGrade, int platesSoldInWeek, double menuPricePerPlate, string gradeType)
        {
            _differenceBetweenNORVOVEXAndOtherGrade = differenceBetweenNORVOVEXAndOtherGrade;
            _platesSoldInWeek = platesSoldInWeek;
            _menuPricePerPlate = menuPricePerPlate;
            _gradeType = gradeType;
        }

        public double CalculateSavings()
        {
            // For example, 12 weeks × 100 plates × a 0.5 difference gives 600.
            return weeksInThreeMonths*_platesSoldInWeek*_differenceBetweenNORVOVEXAndOtherGrade;
        }

        public double CalculateCompedLostRevenue()
        {
            double result = 0;
            double compedLostRevenueTotal = weeksInThreeMonths * _platesSoldInWeek * _menuPricePerPlate;
            // Matching is exact and case-sensitive. Any other grade, including null, leaves result
            // at 0. With 100 plates at 20.00 the base is 24,000, which gives −4,080 for Select or
            // −1,920 for Choice.
            switch (_gradeType)
            {
                case "Select":
                    result = compedLostRevenueTotal*selectCompPercentage;
                    break;
                case "Choice":
                    result = compedLostRevenueTotal*choiceCompPercentage;
                    break;
            }
            return result;
        }

        public double CalculateTotalLostRevenue()
        {
            double compedLostRevenue = CalculateCompedLostRevenue();
            double savings = CalculateSavings();

            // Adds a usually negative comp figure to the savings, so with the numbers above −1,920
            // + 600 gives −1,320.
            return compedLostRevenue + savings;
        }
    }
}
