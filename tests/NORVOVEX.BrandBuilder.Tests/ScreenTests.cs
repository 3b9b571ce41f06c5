/*
 * Walks the brand and sales-tool screens through Phone commands and checks the transcript lines
 * each step produces: screen changes, analytics events, dialogs and intents handed to outside
 * apps. It also reads single view texts with Text. Each test starts its own Phone and uses back to
 * climb out of a screen before tapping the next button. The calculator tests type into fields, tap
 * or press enter to recompute, and then compare the formatted results with figures worked out from
 * the typed values.
 */
using Android.Views;
using Xunit;

namespace NORVOVEX.BrandBuilder.Tests
{
	public class ScreenTests
	{
		/// <summary>
		/// Prefix of the transcript line written when a URL is handed to another app. Asserts
		/// append the expected URL to it.
		/// </summary>
		const string View = "outside app: android.intent.action.VIEW ";

		[Fact]
		public void BrandStoryOpensItsStoriesAndTheirLocalConnections()
		{
			var phone = new Phone();
			phone.Do("tap btnOurBrandStory");
			Assert.StartsWith("screen: Rancher Story", phone.Do("tap llRancherStory"));
			Assert.StartsWith("In 1978, a passionate group", phone.Text("tvNationalVoice"));
			var rancherProfiles = phone.Do("tap rancherProfilesButton");
			Assert.Contains("Viewed: Local Connections from Rancher Story", rancherProfiles);
			Assert.Contains("screen: Local Connections", rancherProfiles);

			// The two backs leave Local Connections and Rancher Story and return to the brand
			// story screen, where the other story buttons are tapped.
			phone.Do("back", "back");
			Assert.StartsWith("screen: Customer Value Story", phone.Do("tap btnCustomerValueStory"));
			Assert.Contains("true mark of quality", phone.Text("tvNationalVoice"));
			phone.Do("back");
			Assert.StartsWith("screen: Local Story", phone.Do("tap llLocalStory"));
			Assert.Contains("every state and Canada", phone.Text("tvNationalVoice"));
			var yourRegion = phone.Do("tap yourRegionButton");
			Assert.Contains("Viewed: Local Connections from Local Story", yourRegion);
			Assert.Contains("screen: Local Connections", yourRegion);
		}

		[Fact]
		public void BrandScreensShowTheirTextsAndOpenOutsideApps()
		{
			var phone = new Phone();
			phone.Do("tap btnOurFoundation");
			Assert.StartsWith("Founded in 1978 by real Angus cattlemen, the Blue Ridge Select ® brand", phone.Text("tvOurFoundation"));
			phone.Do("back", "tap btnTenSpecifications");
			Assert.Equal("'A' maturity", phone.Text("mefat_tv"));

			phone.Do("back", "tap btnBrandAdvantages");
			Assert.StartsWith("'Angus' is a breed", phone.Text("tvAngusCattleTapper"));
			var comparison = phone.Do("tap btnBrandComparisonTool");
			Assert.Contains("analytics: Viewed: Competing Brands", comparison);
			Assert.Contains(View + "http://www.brandsite.example/private/brandcomparison/default.aspx", comparison);
			// Coming back from the outside app logs the Brand Advantages view again.
			Assert.Contains("Viewed: Brand Basics-Brand Advantages", phone.Do("back"));

			phone.Do("back", "tap btnAngusIsntEqual");
			Assert.Contains("more selective than USDA Choice", phone.Text("lblAngusPerformanceStandards"));
			Assert.Contains(View + "https://www.youtube.com/watch?v=Ap8b6wTf4r4", phone.Do("tap btnRaisingTheSteaks"));
			Assert.Contains(View + "https://www.prairiereserve.example", phone.Do("back", "tap btnLinkToNorvovex"));
		}

		[Fact]
		public void ChoiceVsNorvovexComparesMarblingAndPlaysItsVideo()
		{
			var phone = new Phone();
			phone.Do("tap btnChoiceVsNORVOVEX");
			Assert.StartsWith("The Prairie Reserve ® brand maturity specification", phone.Text("lblMaturity"));
			Assert.StartsWith("screen: Compare Marbling", phone.Do("tap btnCompareMarbling"));
			phone.Do("tap rbLightMarbling");
			Assert.Contains("ImageView imgMarblingImage image=marbling01", phone.Do("show"));
			phone.Do("tap rbAverageMarbling");
			Assert.Contains("ImageView imgMarblingImage image=marbling02", phone.Do("show"));

			var video = phone.Do("back", "tap btnMarblingMeatMinute");
			Assert.Contains("analytics: Viewed: Marbling Video", video);
			Assert.Contains(View + "https://www.youtube.com/watch?v=lEXIG8vCi8U", video);
		}

		[Fact]
		public void DollarsAndSenseShowsTheFiguresForEachGrade()
		{
			var phone = new Phone();
			phone.Do("tap btnDollarsAndSense", "type txtNORVOVEXCostOfProduct 1.50", "type txtMenuPrice $30", "type txtTotalPlates 100", "key txtTotalPlates enter");
			var shown = phone.Do("show");
			Assert.Contains("TextView lblChangeInProfitResult \"$1800\"", shown);
			Assert.Contains("TextView lblCompedMealsResult \"-$2880\" color=red", shown);
			Assert.Contains("TextView lblTotalPotentialLostRevenueResult \"-$1080\" color=red", shown);

			// Choosing Select recomputes comped meals and lost revenue from the same inputs. It
			// also swaps in the Select wording and bar graph.
			shown = phone.Do("tap rbChoiceOrSelectSelect", "show");
			Assert.Contains("TextView lblCompedMealsResult \"-$6120\" color=red", shown);
			Assert.Contains("TextView lblTotalPotentialLostRevenueResult \"-$4320\" color=red", shown);
			Assert.Contains("USDA Select:", shown);
			Assert.Contains("every 6th person", shown);
			Assert.Contains("ImageView imgBarGraph image=bar_angus6_select", shown);

			// A non-numeric price, and then an empty one, leave the last good $1800 in place
			// instead of clearing it, even though the product cost was changed to 9.
			phone.Do("type txtNORVOVEXCostOfProduct 9", "type txtMenuPrice abc", "key txtMenuPrice enter");
			Assert.Equal("$1800", phone.Text("lblChangeInProfitResult"));
			phone.Do("type txtMenuPrice ", "key txtMenuPrice enter");
			Assert.Equal("$1800", phone.Text("lblChangeInProfitResult"));

			Assert.Contains("dialog: Calculation Explanation: Plates sold in 12 weeks", phone.Do("tap btnGrossProfitInfo"));

			// On a device whose culture writes a decimal comma, the '.' typed is still the decimal point.
			var culture = System.Globalization.CultureInfo.CurrentCulture;
			// CurrentCulture belongs to the running thread, so finally puts it back even when an
			// assert fails. Otherwise later tests would run under the German culture.
			System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
			try
			{
				// Choice is picked again so the results can be compared with the first Choice
				// figures. Both typed values use '.' as the decimal point.
				phone.Do("ok", "tap rbChoiceOrSelectChoice", "type txtNORVOVEXCostOfProduct 1.50", "type txtMenuPrice $30.00", "key txtMenuPrice enter");
				Assert.Equal("$1800", phone.Text("lblChangeInProfitResult"));
				Assert.Equal("-$2880", phone.Text("lblCompedMealsResult"));
			}
			finally
			{
				System.Globalization.CultureInfo.CurrentCulture = culture;
			}
		}

		[Fact]
		public void PortionControlOpensItsAdvantagesAndTheWebCalculator()
		{
			// Both calculator buttons, on this screen and on Advantages, must open this same URL.
			const string calculator = View + "https://www.prairiereserve.example/private/vap/truecostcalculator.aspx?src=SalesTools&type=PortionControl";
			var phone = new Phone();
			phone.Do("tap btnPortionControl");
			Assert.Contains(calculator, phone.Do("tap btnPortionCalculator"));
			Assert.Contains("screen: Advantages", phone.Do("back", "tap btnPortionAdvantagesImage"));
			Assert.Contains(calculator, phone.Do("tap btnPortionAdvantagesCalculator"));
		}

		/// <summary>
		/// Turns values into one type command per calculator field, pairing ids and values by
		/// position. Callers must pass all ten values in this field order; fewer values throw
		/// IndexOutOfRangeException.
		/// </summary>
		static string[] Inputs(params string[] values)
		{
			var ids = new[] { "edtMenuCutName", "edtMenuPortionSizeInOunces", "edtFoodCost", "edtWholeSubPrimalCostPerPound", "edtStartingWeight", "edtFinishedWeight", "edtNumberOfCutSteaks", "edtTruePortionSize", "edtByProductWeight", "edtByProductPrice" };
			return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(ids, (id, i) => "type " + id + " " + values[i]));
		}

		[Fact]
		public void PortionCalculatorFillsEveryResultInBothUnits()
		{
			var phone = new Phone();
			phone.Do("tap btnPortionCalculator");
			// Reads the unit label beside a field. The regex skips the rest of the field's line in
			// the show dump and captures the quoted text of the TextView on the next line.
			string Unit(string field) => System.Text.RegularExpressions.Regex.Match(phone.Do("show"), field + " .*\n +TextView \\w+ \"(.*)\"").Groups[1].Value;
			Assert.Equal("/lb", Unit("edtWholeSubPrimalCostPerPound"));
			Assert.Equal("lb", Unit("edtByProductWeight"));
			// Expected figures: 8 $/lb × 12 lb ÷ 9 lb = $10.67/lb, which is $0.67/oz, and 4 oz of
			// that is $2.67, or 8.89% of the $30 entree. 9 lb is 144 oz over 36 steaks, giving the
			// 4.0 oz portion. The $16/lb portion cut costs $4.00 a plate, and (30 − 4) ÷ 30 =
			// 86.67%.
			phone.Do(Inputs("Ribeye", "4", "30", "8", "12", "9", "36", "16", "0", "0"));
			phone.Do("tap btnCalculateInputsAndCosts");
			Assert.Equal("$10.67/lbs.", phone.Text("lbResultCompleteCalcs"));
			Assert.Equal("$0.67/oz.", phone.Text("lbResultCompleteCalcsValue"));
			Assert.Equal("$2.67", phone.Text("lbResultPricePerMenuPortion"));
			Assert.Equal("8.89%", phone.Text("lbResultPortionControlFoodCost"));
			Assert.Equal("$27.33", phone.Text("lblResultGrossProfitDollarsPorPortionControl"));
			Assert.Equal("4.0 oz.", phone.Text("lblResultPriceSpendPerPoundValue"));
			Assert.Equal("$16.00/lbs.", phone.Text("lblPriceForPricePerPound"));
			Assert.Equal("$4.00", phone.Text("lblResultFoodCostValue"));
			Assert.Equal("86.67%", phone.Text("lblGrossProfitPercentageValue"));

			// 2 lb of by-product at $5 is worth $10 and $5 ÷ 16 ≈ $0.31/oz. The subprimal becomes
			// (96 − 10) ÷ 9 = $9.56/lb, so the 4 oz plate costs $2.39.
			phone.Do("type edtByProductWeight 2", "type edtByProductPrice 5", "tap btnCalculateInputsAndCosts");
			Assert.Equal("$10.00", phone.Text("lbResultSellablePrice"));
			Assert.Equal("$5.00/lbs.", phone.Text("lbResultTotalWeight"));
			Assert.Equal("$0.31/oz.", phone.Text("lbResultTotalValue"));
			Assert.Equal("$9.56/lbs.", phone.Text("lbResultCompleteCalcs"));
			Assert.Equal("$2.39", phone.Text("lbResultPricePerMenuPortion"));

			var email = phone.Do("tap btnEmail");
			Assert.Contains("outside app: android.intent.action.SEND type=text/html", email);
			Assert.Contains("android.intent.extra.SUBJECT=Portions for Profit Calculation", email);
			// The unrounded 2.389 ÷ 30 gives 7.96%, and 4.00 ÷ 30 gives 13.33%.
			Assert.Contains("$2.39/plate (7.96%) Whole Subprimal VS. $4.00/plate (13.33%) Portion Cut", email);

			// Switching to metric converts the typed values: 12 lb becomes 5.44 kg, 4 oz becomes
			// 113 g and $16/lb becomes $35.27/kg.
			phone.Do("back", "tap radMetricUnitOfMeasure");
			Assert.Equal("5.44", phone.Text("edtStartingWeight"));
			// A second tap on the already chosen unit must not convert again. The earlier results
			// are cleared by the switch.
			phone.Do("tap radMetricUnitOfMeasure");
			Assert.Equal("5.44", phone.Text("edtStartingWeight"));
			Assert.Equal("113", phone.Text("edtMenuPortionSizeInOunces"));
			Assert.Equal("35.27", phone.Text("edtTruePortionSize"));
			Assert.Equal("g", phone.Text("lblTruePortionOunces"));
			Assert.Equal("/kg", Unit("edtWholeSubPrimalCostPerPound"));
			Assert.Equal("kg", Unit("edtByProductWeight"));
			Assert.Equal("", phone.Text("lbResultCompleteCalcs"));

			// 24 $/kg × 5 kg ÷ 4 kg = $30.00/kg, which is $0.03/g. 4000 g over 16 steaks gives
			// 250.0 g, and 250 g of the $40/kg cut costs $10.00.
			phone.Do(Inputs("Ribeye", "250", "30", "24", "5", "4", "16", "40", "0", "0"));
			phone.Do("tap btnCalculateInputsAndCosts");
			Assert.Equal("$30.00/kg", phone.Text("lbResultCompleteCalcs"));
			Assert.Equal("$0.03/g", phone.Text("lbResultCompleteCalcsValue"));
			Assert.Equal("250.0 g", phone.Text("lblResultPriceSpendPerPoundValue"));
			Assert.Equal("$40.00/kg", phone.Text("lblPriceForPricePerPound"));
			Assert.Equal("$10.00", phone.Text("lblResultFoodCostValue"));
		}

		[Fact]
		public void PortionCalculatorRefusesBadInputAndExplainsItsFigures()
		{
			var phone = new Phone();
			phone.Do("tap btnPortionCalculator");
			// By-product weight 5 at price 1 is refused with its own dialog, and no result is
			// filled in.
			phone.Do(Inputs("Ribeye", "4", "30", "8", "12", "9", "36", "16", "5", "1"));
			Assert.Contains("dialog: Invalid By-Product Weight", phone.Do("tap btnCalculateInputsAndCosts"));
			Assert.Equal("", phone.Text("lbResultPricePerMenuPortion"));
			// With no results, tapping email starts no outside app.
			Assert.DoesNotContain("outside app", phone.Do("ok", "tap btnEmail"));

			// Typing an id with no value leaves that field without a number. The dialog names bad
			// fields by label, so edtFoodCost appears as Entree price, and the valid Finished
			// weight is left out.
			var invalid = phone.Do("ok", "type edtByProductWeight 0", "type edtFoodCost abc", "type edtNumberOfCutSteaks", "tap btnCalculateInputsAndCosts");
			Assert.Contains("dialog: Invalid Entries Found: Please enter numeric values in the following fields: ", invalid);
			Assert.Contains("Number of cut steaks", invalid);
			Assert.Contains("Entree price", invalid);
			Assert.DoesNotContain("Finished weight", invalid);

			Assert.Contains("True portion size = Finished weight of cut steaks (oz.) / # of cut steaks", phone.Do("ok", "tap btnCalculatePortionSizeInfo"));
			Assert.Contains("Total by-product value = Weight of by-products (lbs.)", phone.Do("ok", "tap btnCalculateInputsAndCostsInfo"));
			Assert.Contains("Gross profit per plate ($) =", phone.Do("ok", "tap btnCalculateGrossProfitInfo"));
			Assert.Contains("Food cost per plate ($) =", phone.Do("ok", "tap btnCalculateCostsPerPlateInfo"));
			// The info texts follow the unit setting: after switching to metric, the portion
			// explanation talks of grams and the product cost uses $/kg.
			Assert.Contains("Miscuts by a few grams", phone.Do("ok", "tap radMetricUnitOfMeasure", "tap btnCalculatePortionSizeInfo"));
			Assert.Contains("[Whole subprimal cost ($/kg)", phone.Do("ok", "tap btnCalculateTrueProductCostInfo"));
		}
	}
}
