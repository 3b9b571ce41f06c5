/*
 * Runs the portion and food-cost calculator screen: it reads the user's weight, count, price and
 * by-product entries into three shared calculation objects, shows the computed costs and profits,
 * and can email or explain them. ParseUserInput must run before any result is read, because it
 * copies every field into whole, links portion and wholeWithDrop to that same whole, and reports
 * non-numeric fields. Calculate then checks the by-product weight against the yield loss and fills
 * the result labels, using the drop-credit figures only when a by-product weight is entered.
 * Switching the unit radio buttons converts the entered values in place and blanks the results, so
 * they have to be recalculated in the new units. Analytics sessions follow the activity's start
 * and stop.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using System;
using System.Text;
using Android.Views.InputMethods;
using Android.Content;
using Android.Net;
using NORVOVEX.BrandBuilder.Portable;
using Android.Views;
using Android.Text;
using Android.Content.PM;
using Flurry.Analytics;

namespace NORVOVEX.BrandBuilder.AndroidUI
{
    [Activity(Label = "Portion Calculator", ScreenOrientation = ScreenOrientation.Portrait)]
    public class PortionControlCalculatorActivity : Activity
    {
        /// <summary>
        /// These three calculation objects live as long as the activity and are refilled from the
        /// fields on every parse; portion and wholeWithDrop read their whole-subprimal figures
        /// through a reference to this same whole, set in ParseUserInput.
        /// </summary>
        WholeSubprimal whole = new WholeSubprimal();
        WholeSubprimalWithDropCredits wholeWithDrop = new WholeSubprimalWithDropCredits();
        PortionCut portion = new PortionCut();

        /// <summary>
        /// Loads the layout and wires the handlers. All five info buttons share ShowCalcInfo, which
        /// tells them apart by the sender. Both unit radio buttons share ChangeUnits, which reads
        /// the metric button's state rather than the sender.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.PortionControlCalculator);

            FindViewById<Button>(Resource.Id.btnCalculateInputsAndCosts).Click += btnCalculateTap;
            FindViewById<Button>(Resource.Id.btnCalculateInputsAndCostsInfo).Click += ShowCalcInfo;
            FindViewById<Button>(Resource.Id.btnCalculateCostsPerPlateInfo).Click += ShowCalcInfo;
            FindViewById<Button>(Resource.Id.btnCalculateGrossProfitInfo).Click += ShowCalcInfo;
            FindViewById<Button>(Resource.Id.btnCalculatePortionSizeInfo).Click += ShowCalcInfo;
            FindViewById<Button>(Resource.Id.btnCalculateTrueProductCostInfo).Click += ShowCalcInfo;

            // Only the two by-product fields get the focus handler, so tapping into one that holds
            // exactly 0 empties it for typing.
            FindViewById<EditText>(Resource.Id.edtByProductPrice).FocusChange += ClearByProductValuesOnFocus;
            FindViewById<EditText>(Resource.Id.edtByProductWeight).FocusChange += ClearByProductValuesOnFocus;

            FindViewById<Button>(Resource.Id.btnEmail).Click += btnEmailTap;
            FindViewById<RadioButton>(Resource.Id.radStandardUnitOfMeasure).Click += ChangeUnits;
            FindViewById<RadioButton>(Resource.Id.radMetricUnitOfMeasure).Click += ChangeUnits;

            FindViewById<Button>(Resource.Id.btnViewDemo).Click += btnViewDemoTap;

        }

        /// <summary>
        /// Logs an analytics event and opens the demo video through an ActionView intent, leaving
        /// the choice of app to the system.
        /// </summary>
        void btnViewDemoTap(object sender, EventArgs e)
        {
            FlurryAgent.LogEvent("Viewed: Portion Control Demo Video");
            var uri = Android.Net.Uri.Parse("https://www.youtube.com/watch?v=ZzjgD4SZd7U&list=PLKxWtyk5KvQB4W6fSKg5lvRYuSUbCEKK1");
            var intent = new Intent(Intent.ActionView, uri);
            StartActivity(intent);
        }

        /// <summary>
        /// Rewrites every unit label and converts each entered weight and price into the newly
        /// checked system. Text that fails to parse, including an empty field, counts as 0 and is
        /// written back as a zero in the new format.
        /// </summary>
        private void ChangeUnits(object sender, EventArgs e)
        {
            // Both radio buttons call this method, and the metric button's state alone decides the
            // direction of the conversion.
            RadioButton chk = FindViewById<RadioButton>(Resource.Id.radMetricUnitOfMeasure);

            //displayed units
            var lblOz = FindViewById<TextView>(Resource.Id.lblTruePortionOunces);
            var lblPerOz = FindViewById<TextView>(Resource.Id.lblPerOunce);
            var lblPerLb = FindViewById<TextView>(Resource.Id.lblPerPound);
            var lblPerLb2 = FindViewById<TextView>(Resource.Id.lblMarbledCutSteak);
            var lblLbs = FindViewById<TextView>(Resource.Id.lblWholeSubPrimalCostPerPoundLabel);
            var lblLbs2 = FindViewById<TextView>(Resource.Id.lblPriceSpendPerPound);
            var lblLbs3 = FindViewById<TextView>(Resource.Id.lblByProductMoney);

            //user inputs
            var edtFinishedWeight = FindViewById<EditText>(Resource.Id.edtFinishedWeight);
            var edtMenuPortion = FindViewById<EditText>(Resource.Id.edtMenuPortionSizeInOunces);
            var edtStartingWeight = FindViewById<EditText>(Resource.Id.edtStartingWeight);
            var edtMoneyPerPound = FindViewById<EditText>(Resource.Id.edtWholeSubPrimalCostPerPound);
            var edtByProductPrice = FindViewById<EditText>(Resource.Id.edtByProductPrice);
            var edtByProductWeight = FindViewById<EditText>(Resource.Id.edtByProductWeight);
            var edtPortionCutSteakCost = FindViewById<EditText>(Resource.Id.edtTruePortionSize);

            // A tap on the units already shown changes nothing, so no value is converted twice.
            if (lblPerLb.Text == (chk.Checked ? "kg" : "lb"))
            {
                return;
            }

            if (chk.Checked)
            {
                lblOz.Text = "g";
                lblPerOz.Text = "/kg";
                lblPerLb.Text = "kg";
                lblPerLb2.Text = ("kg");
                lblLbs.Text = "kg";
                lblLbs2.Text = "/kg";
                lblLbs3.Text = "/kg";

                //get standard input values
                //convert to metric, set
                double d;
                // Switching to metric: weights in pounds are multiplied by 0.45359237 to get
                // kilograms, so a 10 lb starting weight becomes 4.54 kg. Every field is rewritten
                // in place.
                edtFinishedWeight.Text = ((Double.TryParse(edtFinishedWeight.Text, out d) ? d : 0) * 0.45359237).ToString("F2");
                // Ounces become grams at 28.3495 g per ounce, rounded to whole grams: 8 oz gives
                // 226.796, shown as 227.
                edtMenuPortion.Text = ((Double.TryParse(edtMenuPortion.Text, out d) ? d : 0) * 28.3495).ToString("F0");
                edtStartingWeight.Text = ((Double.TryParse(edtStartingWeight.Text, out d) ? d : 0) * 0.45359237).ToString("F2");
                // Per-weight prices are divided by the factor rather than multiplied, since a
                // kilogram holds more meat than a pound: $5.00/lb becomes 11.02/kg. The by-product
                // price and the cut steak cost field follow the same rule.
                edtMoneyPerPound.Text = ((Double.TryParse(edtMoneyPerPound.Text, out d) ? d : 0) / 0.45359237).ToString("F2");
                edtByProductPrice.Text = ((Double.TryParse(edtByProductPrice.Text, out d) ? d : 0) / 0.45359237).ToString("F2");
                edtByProductWeight.Text = ((Double.TryParse(edtByProductWeight.Text, out d) ? d : 0) * 0.45359237).ToString("F2");
                edtPortionCutSteakCost.Text = ((Double.TryParse(edtPortionCutSteakCost.Text, out d) ? d : 0) / 0.45359237).ToString("F2");
            }
            else
            {
                lblOz.Text = "oz.";
                lblPerOz.Text = "/lb";
                lblPerLb.Text = "lb";
                lblPerLb2.Text = "lb";
                lblLbs.Text = "lb";
                lblLbs2.Text = "/lb";
                lblLbs3.Text = "/lb";

                //get metric input values
                //convert to standard, set
                double d;
                edtFinishedWeight.Text = ((Double.TryParse(edtFinishedWeight.Text, out d) ? d : 0) / 0.45359237).ToString("F2");
                // The gram value was rounded, so this result keeps one decimal: 227 g / 28.3495 =
                // 8.007, shown as 8.0, and a 10.5 oz entry becomes 298 g and comes back as 10.5 oz.
                edtMenuPortion.Text = ((Double.TryParse(edtMenuPortion.Text, out d) ? d : 0) / 28.3495).ToString("F1");
                // Each switch rounds to two decimals again, so a value can move by a hundredth
                // over a round trip: 4.54 kg comes back as 10.01 lb.
                edtStartingWeight.Text = ((Double.TryParse(edtStartingWeight.Text, out d) ? d : 0) / 0.45359237).ToString("F2");
                // Prices go the other way here: 11.02/kg times 0.45359237 gives 5.00/lb.
                edtMoneyPerPound.Text = ((Double.TryParse(edtMoneyPerPound.Text, out d) ? d : 0) * 0.45359237).ToString("F2");
                edtByProductPrice.Text = ((Double.TryParse(edtByProductPrice.Text, out d) ? d : 0) * 0.45359237).ToString("F2");
                edtByProductWeight.Text = ((Double.TryParse(edtByProductWeight.Text, out d) ? d : 0) / 0.45359237).ToString("F2");
                edtPortionCutSteakCost.Text = ((Double.TryParse(edtPortionCutSteakCost.Text, out d) ? d : 0) * 0.45359237).ToString("F2");
            }

            //blank out prior results
            FindViewById<TextView>(Resource.Id.lbResultSellablePrice).Text = string.Empty;
            // The results were computed in the old units, so they are cleared rather than
            // converted, and the user must calculate again.
            FindViewById<TextView>(Resource.Id.lbResultTotalWeight).Text = string.Empty;
            FindViewById<TextView>(Resource.Id.lbResultTotalValue).Text = string.Empty;
            FindViewById<TextView>(Resource.Id.lbResultCompleteCalcs).Text = string.Empty;
            FindViewById<TextView>(Resource.Id.lbResultCompleteCalcsValue).Text = string.Empty;
            FindViewById<TextView>(Resource.Id.lbResultPricePerMenuPortion).Text = string.Empty;
            FindViewById<TextView>(Resource.Id.lbResultPortionControlFoodCost).Text = string.Empty;
            FindViewById<TextView>(Resource.Id.lblResultGrossProfitDollarsPorPortionControl).Text = string.Empty;
            FindViewById<TextView>(Resource.Id.lbPortionControlGrossProfitPercentage).Text = string.Empty;
            FindViewById<TextView>(Resource.Id.lblResultPriceSpendPerPoundValue).Text = string.Empty;
            FindViewById<TextView>(Resource.Id.lblMarbledTruePortion).Text = string.Empty;
            FindViewById<TextView>(Resource.Id.lblPriceForPricePerPound).Text = string.Empty;
            FindViewById<TextView>(Resource.Id.lblPriceForPricePerOunce).Text = string.Empty;
            FindViewById<TextView>(Resource.Id.lblResultFoodCostValue).Text = string.Empty;
            FindViewById<TextView>(Resource.Id.lblResultFoodCostPercentageValue).Text = string.Empty;
            FindViewById<TextView>(Resource.Id.lblGrossProfitDollarsValue).Text = string.Empty;
            FindViewById<TextView>(Resource.Id.lblGrossProfitPercentageValue).Text = string.Empty;

        }

        /// <summary>
        /// Reads the values left by the latest ParseUserInput, so it must run after it. The check
        /// passes when the by-product weight is no more than whole's yield loss. Equal values pass,
        /// and a by-product weight of 0 passes whenever the yield loss is not negative.
        /// </summary>
        bool CheckIfInputIsValid()
        {
            return (whole.CalculateYieldLossInPounds() >= wholeWithDrop.ByProductWeightInPounds);
        }

        /// <summary>
        /// Empties a by-product field when it gains focus and holds exactly the text 0. Other zero
        /// forms, such as the 0.00 that ChangeUnits writes, stay as they are.
        /// </summary>
        private void ClearByProductValuesOnFocus(object sender, View.FocusChangeEventArgs e)
        {
            if (e.HasFocus)
            {
                if ((sender as EditText).Text.Equals("0"))
                {
                    (sender as EditText).Text = string.Empty;
                }
            }
        }

        /// <summary>
        /// Parses all inputs, checks the by-product weight against the yield loss and, only when
        /// both succeed, fills every result label and returns true, which btnEmailTap relies on.
        /// The range check still runs after a failed parse, on the values it left, but its result
        /// is then not acted on. A parse failure shows ParseUserInput's dialog and a failed range
        /// check shows the alert below, so at most one dialog appears per tap.
        /// </summary>
        bool Calculate()
        {

            //get user's selected units for display in messages / dialogs
            bool metricUnits = FindViewById<RadioButton>(Resource.Id.radMetricUnitOfMeasure).Checked;
            // The unit strings only go into displayed text. The model properties named in pounds
            // and ounces hold the numbers as typed, in whichever system is checked.
            string smallerUnits = metricUnits ? "g" : "oz.";
            string largerUnits = metricUnits ? "kg" : "lbs.";
            // Smaller units per larger unit, 1000 g per kg or 16 oz per lb, used to scale costs
            // between the two unit sizes.
            double inputConversionFromSmaller = metricUnits ? 1000 : 16;

            //gather raw inputs
            bool isInputValid = this.ParseUserInput();

            //check that the by-product weight does not exceed the yield loss
            bool inputIsValid = this.CheckIfInputIsValid();

            // The keyboard is hidden as soon as every field parses, before the range result is
            // used, so it is also hidden when the by-product alert appears.
            if (isInputValid)
            {

                {
                    ((InputMethodManager)GetSystemService(InputMethodService)).HideSoftInputFromWindow(this.CurrentFocus.WindowToken, HideSoftInputFlags.None);
                    if (inputIsValid)
                    {
                        // The trimmed cut name is only stored on whole here; no result label on
                        // this screen shows it.
                        whole.MenuCutName = FindViewById<EditText>(Resource.Id.edtMenuCutName).Text.Trim();

                        //fixed calcs
                        if (wholeWithDrop.ByProductWeightInPounds > 0)
                        {
                            // With a by-product weight entered, wholeWithDrop supplies the costs.
                            // Its total value is also shown per larger and per smaller unit: a
                            // total of $20 over 4 lb gives $5.00/lbs. and 20 / (4 × 16) =
                            // $0.31/oz. The "C" format follows the device culture's currency.
                            FindViewById<TextView>(Resource.Id.lbResultSellablePrice).Text = wholeWithDrop.CalculateTotalByProductValue().ToString("C");
                            FindViewById<TextView>(Resource.Id.lbResultTotalWeight).Text = (wholeWithDrop.CalculateTotalByProductValue() / wholeWithDrop.ByProductWeightInPounds).ToString("C") + "/" + largerUnits;
                            FindViewById<TextView>(Resource.Id.lbResultTotalValue).Text = (wholeWithDrop.CalculateTotalByProductValue() / (wholeWithDrop.ByProductWeightInPounds * inputConversionFromSmaller)).ToString("C") + "/" + smallerUnits;
                            FindViewById<TextView>(Resource.Id.lbResultCompleteCalcs).Text = wholeWithDrop.CalculateTrueProductCostInPounds().ToString("C") + "/" + largerUnits;
                            FindViewById<TextView>(Resource.Id.lbResultCompleteCalcsValue).Text = ((metricUnits) ? wholeWithDrop.CalculateTrueProductCostInGrams() : wholeWithDrop.CalculateTrueProductCostInOunces()).ToString("C") + "/" + smallerUnits;
                            FindViewById<TextView>(Resource.Id.lbResultPricePerMenuPortion).Text = wholeWithDrop.CalculateFoodCostPerPlate().ToString("C");
                            FindViewById<TextView>(Resource.Id.lbResultPortionControlFoodCost).Text = wholeWithDrop.CalculateFoodCostPerPlatePercentage().ToString("P2");
                            FindViewById<TextView>(Resource.Id.lblResultGrossProfitDollarsPorPortionControl).Text = wholeWithDrop.CalculateGrossProfitDollarsPerPlate().ToString("C");
                            FindViewById<TextView>(Resource.Id.lbPortionControlGrossProfitPercentage).Text = wholeWithDrop.CalculateGrossProfitPercentagePerPlate().ToString("P2");
                        }
                        else
                        {
                            // Without a by-product weight, whole alone supplies the costs. The
                            // per-larger-unit by-product line shows a fixed $0.00 and the two
                            // other by-product lines are blanked.
                            FindViewById<TextView>(Resource.Id.lbResultSellablePrice).Text = string.Empty;
                            FindViewById<TextView>(Resource.Id.lbResultTotalWeight).Text = "$0.00";
                            FindViewById<TextView>(Resource.Id.lbResultTotalValue).Text = string.Empty;
                            FindViewById<TextView>(Resource.Id.lbResultCompleteCalcs).Text = whole.CalculateTrueProductCostInPounds().ToString("C") + "/" + largerUnits;
                            FindViewById<TextView>(Resource.Id.lbResultCompleteCalcsValue).Text = ((metricUnits) ? whole.CalculateTrueProductCostInGrams() : whole.CalculateTrueProductCostInOunces()).ToString("C") + "/" + smallerUnits;
                            FindViewById<TextView>(Resource.Id.lbResultPricePerMenuPortion).Text = whole.CalculateFoodCostPerPlate().ToString("C");
                            FindViewById<TextView>(Resource.Id.lbResultPortionControlFoodCost).Text = whole.CalculateFoodCostPerPlatePercentage().ToString("P2");
                            FindViewById<TextView>(Resource.Id.lblResultGrossProfitDollarsPorPortionControl).Text = whole.CalculateGrossProfitDollarsPerPlate().ToString("C");
                            FindViewById<TextView>(Resource.Id.lbPortionControlGrossProfitPercentage).Text = whole.CalculateGrossProfitPercentagePerPlate().ToString("P2");
                        }

                        // This label shows whole's true portion size in grams or ounces, as
                        // checked, to one decimal.
                        FindViewById<TextView>(Resource.Id.lblResultPriceSpendPerPoundValue).Text = (((metricUnits) ? whole.CalculateTruePortionSizeInGrams() : whole.CalculateTruePortionSizeInOunces())).ToString("F1") + " " + smallerUnits;

                        //portion calcs
                        FindViewById<TextView>(Resource.Id.lblMarbledTruePortion).Text = whole.PortionSizeInOunces.ToString("F1") + " " + smallerUnits;
                        // The line above shows the menu portion as typed, because ParseUserInput
                        // stores the same number as both ounces and grams, so the ounces property
                        // already holds grams when metric is checked. The per-larger-unit cost
                        // here is the per-smaller-unit cost scaled up: $0.50/oz × 16 = $8.00/lbs.
                        FindViewById<TextView>(Resource.Id.lblPriceForPricePerPound).Text = (((metricUnits) ? portion.CalculateWholeSubprimalCostPerGram() : portion.CalculateWholeSubprimalCostPerOunce()) * inputConversionFromSmaller).ToString("C") + "/" + largerUnits;
                        FindViewById<TextView>(Resource.Id.lblPriceForPricePerOunce).Text = ((metricUnits) ? portion.CalculateWholeSubprimalCostPerGram() : portion.CalculateWholeSubprimalCostPerOunce()).ToString("C") + "/" + smallerUnits;
                        // Each portion figure has a gram form and an ounce form on portion, and
                        // the checked units pick which one is shown.
                        FindViewById<TextView>(Resource.Id.lblResultFoodCostValue).Text = (metricUnits) ? portion.CalculateFoodCostPerPlateGrams().ToString("C") : portion.CalculateFoodCostPerPlate().ToString("C");
                        FindViewById<TextView>(Resource.Id.lblResultFoodCostPercentageValue).Text = (metricUnits) ? portion.CalculateFoodCostPerPlatePercentageGrams().ToString("P2") : portion.CalculateFoodCostPerPlatePercentage().ToString("P2");
                        FindViewById<TextView>(Resource.Id.lblGrossProfitDollarsValue).Text = (metricUnits) ? portion.CalculateGrossProfitDollarsPerPlateGrams().ToString("C") : portion.CalculateGrossProfitDollarsPerPlate().ToString("C");
                        FindViewById<TextView>(Resource.Id.lblGrossProfitPercentageValue).Text = (metricUnits) ? portion.CalculateGrossProfitPercentagePerPlateGrams().ToString("P2") : portion.CalculateGrossProfitPercentagePerPlate().ToString("P2");

                    }
                    else
                    {
                        // Shown only when every field parsed but the by-product weight exceeds
                        // whole's yield loss. No result label is changed, so any earlier results
                        // stay on screen.
                        AlertDialog.Builder confirm = new AlertDialog.Builder(this);

                        confirm.SetPositiveButton("OK", (sender2, args) => { });
                        confirm.SetMessage("Weight of by-product cannot be greater than the amount of yield loss");
                        confirm.SetTitle("Invalid By-Product Weight");
                        confirm.Show();
                    }
                }
            }

            // True only when both checks passed; btnEmailTap sends nothing otherwise.
            return (isInputValid && inputIsValid);

        }

        void btnCalculateTap(object sender, EventArgs e)
        {
            // The return value is ignored here, since any failure has already shown its dialog.
            Calculate();
        }

        /// <summary>
        /// Recalculates first, so the mail carries the current inputs, and sends nothing if that
        /// fails. The unit choice goes to PortionResultHtml as 1 for metric and 0 otherwise. The
        /// HTML it returns is turned into styled text with the legacy parsing mode and shared
        /// through a text/html send intent, leaving the target app to the user.
        /// </summary>
        void btnEmailTap(object sender, EventArgs e)
        {
            if (Calculate())
            {
                bool metricUnits = FindViewById<RadioButton>(Resource.Id.radMetricUnitOfMeasure).Checked;
                var intent = new Intent(Intent.ActionSend);
                intent.PutExtra(Intent.ExtraSubject, "Portions for Profit Calculation");
                intent.PutExtra(Intent.ExtraText, Html.FromHtml(PortionResultHtml.GetForAndroid(portion, whole, wholeWithDrop, metricUnits ? 1 : 0), FromHtmlOptions.ModeLegacy));
                intent.SetType("text/html");
                StartActivity(intent);
            }
        }

        /// <summary>
        /// Parses every field even after a failure, so the dialog lists every non-numeric field at
        /// once, one name per line. A failed TryParse sets parsedUserInput to 0, and that 0 is
        /// still stored on the model. The method returns true only when no field failed.
        /// </summary>
        bool ParseUserInput()
        {
            //gather variables to initialize the calc
            StringBuilder sb = new StringBuilder();
            double parsedUserInput;

            bool finishedWeight = Double.TryParse(FindViewById<EditText>(Resource.Id.edtFinishedWeight).Text, out parsedUserInput);
            whole.FinishedWeightInPounds = parsedUserInput;
            if (!finishedWeight)
            {
                sb.AppendLine("Finished weight");
            }

            bool totalCutSteaks = Double.TryParse(FindViewById<EditText>(Resource.Id.edtNumberOfCutSteaks).Text, out parsedUserInput);
            whole.NumberOfCutSteaks = parsedUserInput;
            if (!totalCutSteaks)
            {
                sb.AppendLine("Number of cut steaks");
            }

            bool entreePrice = Double.TryParse(FindViewById<EditText>(Resource.Id.edtFoodCost).Text, out parsedUserInput);
            whole.PlatedEntreeSellingPrice = parsedUserInput;
            if (!entreePrice)
            {
                sb.AppendLine("Entree price");
            }

            // The single portion number is stored both as ounces and as grams, so whichever
            // property a calculation reads holds the value as typed in the checked units.
            bool portionSize = Double.TryParse(FindViewById<EditText>(Resource.Id.edtMenuPortionSizeInOunces).Text, out parsedUserInput);
            whole.PortionSizeInOunces = parsedUserInput;
            whole.PortionSizeInGrams = parsedUserInput;
            if (!portionSize)
            {
                sb.AppendLine("Portion size");
            }

            bool startingWeight = Double.TryParse(FindViewById<EditText>(Resource.Id.edtStartingWeight).Text, out parsedUserInput);
            whole.StartingWeightInPounds = parsedUserInput;
            if (!startingWeight)
            {
                sb.AppendLine("Starting weight");
            }

            bool wholeSubprimalCostPerPound = Double.TryParse(FindViewById<EditText>(Resource.Id.edtWholeSubPrimalCostPerPound).Text, out parsedUserInput);
            whole.WholeSubprimalCost = parsedUserInput;
            if (!wholeSubprimalCostPerPound)
            {
                sb.AppendLine("Whole subprimal cost");
            }

            // The portion cut steak cost comes from the field with id edtTruePortionSize, which
            // ChangeUnits converts like a per-weight price. Linking portion to whole here lets its
            // calculations use the whole figures parsed above.
            bool portionCutSteakCost = Double.TryParse(FindViewById<EditText>(Resource.Id.edtTruePortionSize).Text, out parsedUserInput);
            portion.PortionCutSteakCost = parsedUserInput;
            portion.WholeSubprimalValues = whole;
            if (!portionCutSteakCost)
            {
                sb.AppendLine("Portion cut steak cost");
            }

            bool byProductPrice = Double.TryParse(FindViewById<EditText>(Resource.Id.edtByProductPrice).Text, out parsedUserInput);
            wholeWithDrop.ByProductSellingPrice = parsedUserInput;
            if (!byProductPrice)
            {
                sb.AppendLine("By-Product price");
            }

            // Linking wholeWithDrop to the same whole lets CheckIfInputIsValid and the drop-credit
            // results see the figures parsed above.
            bool byProductWeight = Double.TryParse(FindViewById<EditText>(Resource.Id.edtByProductWeight).Text, out parsedUserInput);
            wholeWithDrop.ByProductWeightInPounds = parsedUserInput;
            wholeWithDrop.WholeSubprimalValues = whole;
            if (!byProductWeight)
            {
                sb.AppendLine("By-Product weight");
            }

            // A non-empty list means at least one field failed. The dialog only informs, and the
            // false return keeps Calculate from filling any results.
            if (!string.IsNullOrEmpty(sb.ToString()))
            {
                new AlertDialog.Builder(this).SetPositiveButton("OK", (sender, args) => { })
                .SetMessage("Please enter numeric values in the following fields: " + System.Environment.NewLine + sb)
                .SetTitle("Invalid Entries Found")
                .Show();

                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds one explanation dialog. The text is chosen by comparing the sender with each of
        /// the five info buttons wired in OnCreate, and the unit names of the checked system are
        /// written into each formula.
        /// </summary>
        void ShowCalcInfo(object sender, EventArgs e)
        {
            bool metricUnits = FindViewById<RadioButton>(Resource.Id.radMetricUnitOfMeasure).Checked;
            string smallerUnits = metricUnits ? "g" : "oz.";
            string largerUnits = metricUnits ? "kg" : "lbs.";

            AlertDialog.Builder confirm = new AlertDialog.Builder(this);
            confirm.SetTitle("Calculation Explanation");
            confirm.SetPositiveButton("OK", (sender2, args) => { });

            if (sender as Button == FindViewById<Button>(Resource.Id.btnCalculateInputsAndCostsInfo))
            {
                confirm.SetMessage("Total by-product value = Weight of by-products (" + largerUnits + ") * Sellable price of by-products ($/" + largerUnits + ")");
            }
            if (sender as Button == FindViewById<Button>(Resource.Id.btnCalculateCostsPerPlateInfo))
            {
                confirm.SetMessage("Food cost per plate ($) = True product cost of sellable product ($/" + smallerUnits + ") * Menu portion size (" + smallerUnits + ")" + System.Environment.NewLine
                + System.Environment.NewLine
                + "Food cost per plate (%) = Food cost per plate ($) / Entrée menu selling price ($)" + System.Environment.NewLine + System.Environment.NewLine + "Lower food cost percent does not mean more profit. Focus on food cost dollars and gross profit dollars to calculate true costs and earnings.");
            }
            if (sender as Button == FindViewById<Button>(Resource.Id.btnCalculateGrossProfitInfo))
            {
                confirm.SetMessage("Gross profit per plate ($) = Entrée menu selling price ($) - Food cost per plate ($)" + System.Environment.NewLine
                + "Gross profit per plate (%) = Gross profit per plate ($) / Entrée menu selling price ($)"
                + System.Environment.NewLine + System.Environment.NewLine + "Utilize gross profit dollars rather than food cost percent to calculate true earnings. Items traditionally known for higher food costs will return more gross profit dollars.");
            }
            if (sender as Button == FindViewById<Button>(Resource.Id.btnCalculatePortionSizeInfo))
            {
                confirm.SetMessage("True portion size = Finished weight of cut steaks (" + smallerUnits + ") / # of cut steaks" + System.Environment.NewLine + System.Environment.NewLine + "Miscuts by " + (smallerUnits == "g" ? "a few grams" : "one ounce") + " can lead to lost profit.");
            }
            if (sender as Button == FindViewById<Button>(Resource.Id.btnCalculateTrueProductCostInfo))
            {
                confirm.SetMessage("True product cost of sellable product = [Whole subprimal cost ($/" + largerUnits + ") – Total by-product value] / Yield (%)" + System.Environment.NewLine + System.Environment.NewLine + "Yield % = Finishing weight of cut steaks (" + largerUnits + ") / Starting weight as purchased (" + largerUnits + ")");
            }

            confirm.Show();

        }

        /// <summary>
        /// Opens an analytics session that OnStop closes, so each visible period of the activity
        /// counts as one session.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();
            FlurryAgent.OnStartSession(this);
        }

        protected override void OnStop()
        {
            base.OnStop();
            FlurryAgent.OnEndSession(this);
        }

        /// <summary>
        /// Logs the view event on every resume, including a return from the email or video app, not
        /// only on first display.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            FlurryAgent.LogEvent("Viewed: Portions for Profit-Calculator");
        }

    }
}
