/*
 * Checks the Portable calculators against hand-worked figures: DollarsAndSense for each grade,
 * whole-subprimal costs in both unit systems, the same costs after by-product drop credits, the
 * bought portion cut, and the Android and print reports. The expected values are written as the
 * arithmetic they come from.
 */
using System.Globalization;
using NORVOVEX.BrandBuilder.Portable;
using Xunit;

namespace NORVOVEX.BrandBuilder.Tests
{
	public class CalculatorTests
	{
		// $8/lb, 12 lb bought, 9 lb of 36 steaks, 4 oz (250 g) menu portion at $30; portion cut at $16/lb.
		static WholeSubprimal Whole() => new WholeSubprimal
		{
			MenuCutName = "Ribeye", WholeSubprimalCost = 8, StartingWeightInPounds = 12, FinishedWeightInPounds = 9,
			NumberOfCutSteaks = 36, PortionSizeInOunces = 4, PortionSizeInGrams = 250, PlatedEntreeSellingPrice = 30
		};

		/// <summary>
		/// By-product sells at $5 per pound, so 2 lb gives a $10 credit and 0 lb gives none.
		/// </summary>
		static WholeSubprimalWithDropCredits Drop(WholeSubprimal whole, double pounds) =>
			new WholeSubprimalWithDropCredits { WholeSubprimalValues = whole, ByProductWeightInPounds = pounds, ByProductSellingPrice = 5 };

		public CalculatorTests()
		{
			var locale = new CultureInfo("en-US");
			// Pins the culture the reports are formatted in, so the $ sign, separators and two
			// decimals in strings such as 75.00% come out the same on any machine.
			locale.NumberFormat.NumberDecimalDigits = locale.NumberFormat.PercentDecimalDigits = 2;
			CultureInfo.CurrentCulture = locale;
		}

		[Fact]
		public void DollarsAndSenseGivesSavingsCompedRevenueAndTotalForEachGrade()
		{
			var choice = new DollarsAndSense(1.5, 100, 30, "Choice");
			// Total lost revenue is savings plus comped loss: 1800 + (-2880) = -1080.
			Assert.Equal(1800, choice.CalculateSavings(), 6);
			Assert.Equal(-2880, choice.CalculateCompedLostRevenue(), 6);
			Assert.Equal(-1080, choice.CalculateTotalLostRevenue(), 6);

			Assert.Equal(-6120, new DollarsAndSense(1.5, 100, 30, "Select").CalculateCompedLostRevenue(), 6);
			var other = new DollarsAndSense(1.5, 100, 30, "select");
			// The grade is matched by exact case, so "select" fits no grade and gives no comped
			// loss, leaving the total equal to the savings, 1800.
			Assert.Equal(0, other.CalculateCompedLostRevenue());
			Assert.Equal(1800, other.CalculateTotalLostRevenue(), 6);
		}

		[Fact]
		public void WholeSubprimalCostsInImperialAndMetric()
		{
			var whole = Whole();
			Assert.Equal(144, whole.CalculateYieldInOunces(), 6);
			Assert.Equal(4, whole.CalculateTruePortionSizeInOunces(), 6);
			Assert.Equal(48, whole.CalculateYieldLossInOunces(), 6);
			Assert.Equal(0.75, whole.CalculateYieldPercentage(), 6);
			Assert.Equal(0.25, whole.CalculateYieldLossPercentage(), 6);
			// The $96 paid for 12 lb at $8 is spread over the 9 lb left, about $10.67/lb, and over
			// 36 steaks, about $2.67 a plate.
			Assert.Equal(96.0 / 9, whole.CalculateTrueProductCostInPounds(), 6);
			Assert.Equal(96.0 / 9 / 16, whole.CalculateTrueProductCostInOunces(), 6);
			Assert.Equal(96.0 / 36, whole.CalculateFoodCostPerPlate(), 6);
			Assert.Equal(96.0 / 36 / 30, whole.CalculateFoodCostPerPlatePercentage(), 6);
			Assert.Equal(30 - 96.0 / 36, whole.CalculateGrossProfitDollarsPerPlate(), 6);
			Assert.Equal((30 - 96.0 / 36) / 30, whole.CalculateGrossProfitPercentagePerPlate(), 6);

			// In metric the same weight fields are read as kilograms: 9 kg is 9000 g, 3 kg lost is
			// 3000 g, and cost per gram is cost per kilogram over 1000.
			Assert.Equal(9000, whole.CalculateYieldInGrams(), 6);
			Assert.Equal(250, whole.CalculateTruePortionSizeInGrams(), 6);
			Assert.Equal(3000, whole.CalculateYieldLossInGrams(), 6);
			Assert.Equal(96.0 / 9 / 1000, whole.CalculateTrueProductCostInGrams(), 9);
		}

		[Fact]
		public void DropCreditsComeOffThePurchaseBeforeSpreadingIt()
		{
			var drop = Drop(Whole(), 2);
			Assert.Equal(10, drop.CalculateTotalByProductValue(), 6);
			// The $10 credit comes off the $96 first: 86 / 36 is about $2.39 a plate and 86 / 9
			// about $9.56/lb.
			Assert.Equal(86.0 / 36, drop.CalculateFoodCostPerPlate(), 6);
			Assert.Equal(86.0 / 36 / 30, drop.CalculateFoodCostPerPlatePercentage(), 6);
			Assert.Equal(30 - 86.0 / 36, drop.CalculateGrossProfitDollarsPerPlate(), 6);
			Assert.Equal((30 - 86.0 / 36) / 30, drop.CalculateGrossProfitPercentagePerPlate(), 6);
			Assert.Equal(86.0 / 9, drop.CalculateTrueProductCostInPounds(), 6);
			Assert.Equal(86.0 / 9 / 16, drop.CalculateTrueProductCostInOunces(), 6);
			Assert.Equal(86.0 / 9 / 1000, drop.CalculateTrueProductCostInGrams(), 9);
		}

		[Fact]
		public void PortionCutCostsTheMenuPortionInOuncesOrGrams()
		{
			var portion = new PortionCut { WholeSubprimalValues = Whole(), PortionCutSteakCost = 16 };
			// $16/lb is $1/oz, so the 4 oz portion costs $4 and leaves $26 of the $30 price.
			Assert.Equal(1, portion.CalculateWholeSubprimalCostPerOunce(), 6);
			Assert.Equal(4, portion.CalculateFoodCostPerPlate(), 6);
			Assert.Equal(4.0 / 30, portion.CalculateFoodCostPerPlatePercentage(), 6);
			Assert.Equal(26, portion.CalculateGrossProfitDollarsPerPlate(), 6);
			Assert.Equal(26.0 / 30, portion.CalculateGrossProfitPercentagePerPlate(), 6);

			// Per gram the price is read as $16/kg, so $0.016/g times 250 g gives the same $4 a
			// plate.
			Assert.Equal(0.016, portion.CalculateWholeSubprimalCostPerGram(), 9);
			Assert.Equal(4, portion.CalculateFoodCostPerPlateGrams(), 6);
			Assert.Equal(4.0 / 30, portion.CalculateFoodCostPerPlatePercentageGrams(), 6);
			Assert.Equal(26, portion.CalculateGrossProfitDollarsPerPlateGrams(), 6);
			Assert.Equal(26.0 / 30, portion.CalculateGrossProfitPercentagePerPlateGrams(), 6);
		}

		[Fact]
		public void AndroidReportShowsTheCreditedFiguresOnlyWithByProduct()
		{
			var whole = Whole();
			var portion = new PortionCut { WholeSubprimalValues = whole, PortionCutSteakCost = 16 };

			var plain = PortionResultHtml.GetForAndroid(portion, whole, Drop(whole, 0), 0);
			// With no by-product the report shows the uncredited figures: $96 / 36 = $2.67 a
			// plate, which is 8.89% of $30.
			Assert.Contains("9.00 lb. (144.0 oz.) 75.00%", plain);
			Assert.Contains("$2.67/plate (8.89%) Whole Subprimal VS. $4.00/plate (13.33%) Portion Cut", plain);
			Assert.Contains("$10.67/lb. ($0.67/oz.) Whole Subprimal VS.$16.00/lb. ($1.00/oz.) Portion Cut", plain);

			var credited = PortionResultHtml.GetForAndroid(portion, whole, Drop(whole, 2), 0);
			Assert.Contains("$2.39/plate (7.96%) Whole Subprimal VS.", credited);
			// 2 lb at $5/lb makes the $10 credit, and $5 / 16 rounds to $0.31/oz.
			Assert.Contains("$10.00 ($5.00/lb. or $0.31/oz.)", credited);
			Assert.Contains("$9.56/lb. ($0.60/oz.) Whole Subprimal VS.", credited);

			var metric = PortionResultHtml.GetForAndroid(portion, whole, Drop(whole, 2), 1);
			Assert.Contains("9.00 kg (9000 g) 75.00%", metric);
			Assert.Contains("250 g Whole Subprimal VS. 250 g Portion Cut", metric);
			Assert.Contains("Weight of By-Product (kg): <b>2</b>", metric);
		}

		[Fact]
		public void PrintReportLabelsByProductInputsWithTheLargeUnit()
		{
			var whole = Whole();
			var portion = new PortionCut { WholeSubprimalValues = whole, PortionCutSteakCost = 16 };

			// By-product inputs are labelled in lb. here and in kg in the metric report, even when
			// the weight is 0.
			var imperial = PortionResultHtml.Get(portion, whole, Drop(whole, 2), 0);
			Assert.Contains("Weight of By-Product (lb.): <strong>2</strong>", imperial);
			Assert.Contains("Sellable price of By-Product ($/lb.): <strong>$5.00</strong>", imperial);
			Assert.Contains("$2.39/plate</span><br />7.96%", imperial);

			var metric = PortionResultHtml.Get(portion, whole, Drop(whole, 0), 1);
			Assert.Contains("Weight of By-Product (kg): <strong>0</strong>", metric);
			Assert.Contains("$2.67/plate</span><br />8.89%", metric);
			Assert.Contains("9000.00 g", metric);
			Assert.Contains("#ffffcc\">250.0 g</td></tr>", metric);
			Assert.Contains("Menu portion size (g): <strong>250</strong>", metric);
		}
	}
}
