/*
 * Renders a Portions for Profit report as one HTML string built from three costing models, in two
 * layouts: a paragraph-only page and a styled three-column table. Both static methods follow the
 * same order: calculated results, a fixed text block, then the raw inputs. unitType picks the unit
 * labels, the 16 or 1000 divisor and, figure by figure, the ounce or gram variant of a model
 * method. A positive ByProductWeightInPounds on the credit model switches the whole-subprimal food
 * cost, gross profit and true product cost to WholeSubprimalWithDropCredits, whose methods read
 * its WholeSubprimalValues. No state is kept between calls, because each call fills its own
 * StringBuilder.
 */
using System;
using System.Text;

namespace NORVOVEX.BrandBuilder.Portable
{
    /// <summary>
    /// Builds the printable Portions for Profit report comparing the whole subprimal with
    /// portion-cut steaks. unitType 0 means imperial, and any other value means metric.
    /// </summary>
    public class PortionResultHtml
    {

        /// <summary>
        /// The class has no fields, and both builders are static, so no instance is needed to
        /// produce either report.
        /// </summary>
        public PortionResultHtml()
        {

        }

        /// <summary>
        /// Produces plain HTML without tables for Android rendering. All three models must be
        /// non-null and share the same whole-subprimal inputs for the columns to compare like with
        /// like.
        /// </summary>
        public static string GetForAndroid(PortionCut portion, WholeSubprimal whole, WholeSubprimalWithDropCredits wholeWithDrop, int unitType)
        {
            // Fragments are appended strictly in page order. If a model method throws partway
            // through, the exception propagates and no partial page is returned.
            var result = new StringBuilder();

            // These are only labels. Each value is chosen by a separate unitType test, so a label
            // and its value must be switched together. Any unitType other than 0, such as 2 or -1,
            // selects "g".
            string oz = unitType == 0 ? "oz." : "g";
            string lb = unitType == 0 ? "lb." : "kg";
            // Divisor from the small unit to the large unit: 16 oz per lb, or 1000 g per kg. It is
            // reused for every per-small-unit price on the page.
            double unit = unitType == 0 ? 16 : 1000;

            // The page opens with the title and the date, then the results section follows.
            result.Append("<html><body><h1>Portions for Profit</h1><br>");
            // Uses the current culture's short date, so the printed format depends on device
            // locale. The same applies to the "C" and "P" formats below.
            result.Append("<p align=\"right\"><b>Date:</b> " + DateTime.Now.ToString("d") + "</p>");

            result.Append("<h1>Calculation Results:</h1>");
            // The large-unit figure keeps the default two decimals of "F". The small unit gets one
            // decimal for ounces and none for grams, so 160 oz prints as 10.00 lb. (160.0 oz.).
            result.Append("<p>Yield (Whole Subprimal end-to-end)<br><b>");
            // Metric is derived from the same pound fields times 1000. The large-unit figure is
            // that value divided back by 1000, so a 10 finished weight reads 10.00 kg (10000 g).
            result.Append((unitType == 0 ?
                (whole.CalculateYieldInOunces() / unit).ToString("F") + " " + lb + " (" + whole.CalculateYieldInOunces().ToString("F1") + " " + oz + ") " :
                (whole.CalculateYieldInGrams() / unit).ToString("F") + " " + lb + " (" + whole.CalculateYieldInGrams().ToString("F0") + " " + oz + ") ") +
                whole.CalculateYieldPercentage().ToString("P") + "</b></p>");
            // In both branches the large-unit figure comes from CalculateYieldLossInPounds. Only
            // the bracketed small-unit figure switches between the ounce and gram methods.
            result.Append("<p>Yield Loss (Whole Subprimal end-to-end)<br><b>");
            result.Append(unitType == 0 ?
                whole.CalculateYieldLossInPounds().ToString("F") + " " + lb + " (" + whole.CalculateYieldLossInOunces().ToString("F1") + " " + oz + ") " :
                whole.CalculateYieldLossInPounds().ToString("F") + " " + lb + " (" + whole.CalculateYieldLossInGrams().ToString("F0") + " " + oz + ") ");
            result.Append(whole.CalculateYieldLossPercentage().ToString("P") + "</b></p>");
            // Each comparison paragraph is one bold run: the whole-subprimal half is chosen by the
            // if/else below, and the portion-cut half is appended after it.
            result.Append("<p>Food Cost<br><b>");
            // A by-product weight above zero switches the whole-subprimal column to the credited
            // model. Otherwise the uncredited cost is shown.
            if (wholeWithDrop.ByProductWeightInPounds > 0)
            {
                // The credited methods read WholeSubprimalValues, so it must be set whenever
                // by-product weight is positive. For example, with 20 lb at $6/lb, a $12 credit
                // and 36 steaks, the cost is ($120 − $12) / 36 = $3.00/plate, which is 10.00 % of
                // a $30 entree.
                result.Append(wholeWithDrop.CalculateFoodCostPerPlate().ToString("C") + "/plate (" + wholeWithDrop.CalculateFoodCostPerPlatePercentage().ToString("P") + ") Whole Subprimal VS. ");
            }
            else
            {
                // Used when by-product weight is zero or negative. Here the credit model's
                // WholeSubprimalValues is not read by this row.
                result.Append(whole.CalculateFoodCostPerPlate().ToString("C") + "/plate (" + whole.CalculateFoodCostPerPlatePercentage().ToString("P") + ") Whole Subprimal VS. ");
            }
            // The portion cut has separate gram methods because its cost and portion size are read
            // in different units.
            result.Append((unitType == 0 ? portion.CalculateFoodCostPerPlate() : portion.CalculateFoodCostPerPlateGrams()).ToString("C") + "/plate (" +
            (unitType == 0 ? portion.CalculateFoodCostPerPlatePercentage() : portion.CalculateFoodCostPerPlatePercentageGrams()).ToString("P") + ") Portion Cut</b></p>");
            // This paragraph uses the same model choice as Food Cost. For the credit model, the
            // two percentages add up to 100 %, because the gross profit is the price minus the
            // same food cost.
            result.Append("<p>Gross Profit<br><b>");
            if (wholeWithDrop.ByProductWeightInPounds > 0)
            {
                // Continuing the $3.00 example, a $30 entree leaves $27.00/plate, which is 90.00
                // %.
                result.Append(
                    wholeWithDrop.CalculateGrossProfitDollarsPerPlate().ToString("C") + "/plate (" +
                    wholeWithDrop.CalculateGrossProfitPercentagePerPlate().ToString("P") + ") Whole Subprimal VS. ");
            }
            else
            {
                result.Append(
                    whole.CalculateGrossProfitDollarsPerPlate().ToString("C") + "/plate (" +
                    whole.CalculateGrossProfitPercentagePerPlate().ToString("P") + ") Whole Subprimal VS. ");
            }
            // The portion-cut figures always come from the PortionCut model and never from the
            // by-product credit.
            result.Append(
                (unitType == 0 ? portion.CalculateGrossProfitDollarsPerPlate() : portion.CalculateGrossProfitDollarsPerPlateGrams())
                    .ToString("C") + "/plate (" +
                (unitType == 0 ? portion.CalculateGrossProfitPercentagePerPlate() : portion.CalculateGrossProfitPercentagePerPlateGrams()).ToString("P")
                + ") Portion Cut</b></p>");
            // CalculateTotalByProductValue is weight times price and does not touch
            // WholeSubprimalValues, so this row renders even without whole-subprimal values. A
            // zero weight prints $0.00 throughout.
            result.Append("<p>Total By-Product Profit (Whole Subprimal end-to-end)<br><b>" +
                wholeWithDrop.CalculateTotalByProductValue().ToString("C") + " (");
            // With no by-product weight, the prices per unit are $0.00 rather than 0/0.
            result.Append((wholeWithDrop.ByProductWeightInPounds > 0 ? wholeWithDrop.CalculateTotalByProductValue() / wholeWithDrop.ByProductWeightInPounds : 0).ToString("C") +
                "/" + lb + " or ");
            // Spreads the by-product value across small units. For example, $20 over 2 lb × 16
            // gives $0.63/oz.
            result.Append((wholeWithDrop.ByProductWeightInPounds > 0 ? wholeWithDrop.CalculateTotalByProductValue() / (wholeWithDrop.ByProductWeightInPounds * unit) : 0).ToString("C") +
                "/" + oz + ")</b></p>");
            // The whole-subprimal side is computed by the model. The portion-cut side repeats the
            // entered menu portion size.
            result.Append("<p>True Portion Size<br><b>");
            result.Append((unitType == 0 ? whole.CalculateTruePortionSizeInOunces().ToString("F1") :
                whole.CalculateTruePortionSizeInGrams().ToString("F0")) + " " + oz + " Whole Subprimal VS. ");
            result.Append((unitType == 0 ? whole.PortionSizeInOunces.ToString("F1") : whole.PortionSizeInGrams.ToString("F0")) + " " + oz +
                " Portion Cut</b></p>");
            // This figure is the purchase total less any by-product credit, spread over the
            // finished weight. For example, ($120 − $12) / 16 lb gives $6.75/lb, and dividing by
            // 16 gives $0.42/oz.
            result.Append("<p>True product cost of sellable product (including by-products if applicable)<br><b>");
            if (wholeWithDrop.ByProductWeightInPounds > 0)
            {
                // The large-unit figure always comes from the pound method. Only the bracketed
                // per-small-unit value switches to the ounce or gram method.
                result.Append(wholeWithDrop.CalculateTrueProductCostInPounds().ToString("C") + "/" + lb + " (");
                result.Append((unitType == 0 ? wholeWithDrop.CalculateTrueProductCostInOunces() :
                    wholeWithDrop.CalculateTrueProductCostInGrams()).ToString("C") + "/" + oz + ") Whole Subprimal VS.");
            }
            else
            {
                // Without a by-product weight, WholeSubprimal's own true-cost methods are used,
                // and no credit is applied.
                result.Append(whole.CalculateTrueProductCostInPounds().ToString("C") + "/" + lb + " (");
                result.Append((unitType == 0 ? whole.CalculateTrueProductCostInOunces() :
                    whole.CalculateTrueProductCostInGrams()).ToString("C") + "/" + oz + ") Whole Subprimal VS.");
            }
            // The portion cost is shown as entered per large unit, and then per small unit by
            // dividing by 16 or 1000.
            result.Append(portion.PortionCutSteakCost.ToString("C") + "/" + lb + " (" +
                (portion.PortionCutSteakCost / unit).ToString("C") + "/" + oz + ") Portion Cut</b></p>" +
                "<p><br></p>");

            // This is fixed marketing text that uses no model data. It is kept word for word in
            // both layouts.
            result.Append("<h1>Portion Control tips the scale to profitability.</h1>");
            result.Append("<p>Labor & Time Savings * Ensured Uniformity * No Miscuts</p>");
            result.Append("<p>Reduced Inventory * Reduced Storage Required * Inventory Control</p>");
            result.Append("<p>Serve Every Ounce Purchased * Enhanced Shelf Life * Added Food Safety</p>" +
                "<p><br></p>");

            // Inputs
            result.Append("<h1>Calculation Inputs:</h1>");
            // MenuCutName is inserted without HTML encoding, so markup characters in the name
            // become part of the page.
            result.Append("<p>Menu beef cut (e.g.: strip steak, ribeye, filet mignon, etc.): <b>" + whole.MenuCutName + "</b></p>");
            // Default ToString is used here, so the number of decimals follows the raw value and
            // the culture.
            result.Append("<p>Menu portion size (" + oz + "): <b>" +
                (unitType == 0 ? whole.PortionSizeInOunces : whole.PortionSizeInGrams).ToString()
                + "</b></p>");
            // The selling price is the denominator for every food-cost and gross-profit percentage
            // above. A zero price yields infinity or NaN in those figures rather than an
            // exception, because the division is floating-point.
            result.Append("<p>Menu selling price per plated entree ($): <b>" +
                whole.PlatedEntreeSellingPrice.ToString("C")
                + "</b></p>" +
                "<p><br></p>");
            result.Append("<h1>Whole Subprimal (end-to-end):</h1>");
            // The cost per large unit times the starting weight gives the purchase total used by
            // the credited food cost and true cost.
            result.Append("<p>Whole subprimal cost ($/" + lb + "): <b>" +
                whole.WholeSubprimalCost.ToString("C")
                + "</b></p>");
            // Default ToString prints the raw double with as many digits as it holds, unlike the
            // fixed formats used in the results.
            result.Append("<p>Starting weight as purchased (" + lb + "): <b>" +
                whole.StartingWeightInPounds.ToString()
                + "</b></p>");
            // The finished weight is the divisor of the credited true product cost, so a zero here
            // makes that figure non-finite.
            result.Append("<p>Finished weight of cut steaks (" + lb + "): <b>" +
                whole.FinishedWeightInPounds.ToString()
                + "</b></p>");
            // The number of steaks divides the credited food cost per plate. Since the dividend is
            // a double, a count of 0 gives infinity or NaN rather than an exception.
            result.Append("<p>Number of cut steaks: <b>" +
                whole.NumberOfCutSteaks.ToString()
                + "</b></p>" +
                "<p><br></p>");
            // The portion cut has a single input: its cost per large unit, which the results
            // divided by 16 or 1000.
            result.Append("<h1>Portion Cut Steaks (same subprimal):</h1>");
            result.Append("<p>Portion cut steak cost ($/" + lb + "): <b>" +
                portion.PortionCutSteakCost.ToString("C")
                + "</b></p>" +
                "<p><br></p>");
            // These two inputs are the only ones that drive the credit and the choice between the
            // two whole-subprimal models.
            result.Append("<h1>By-Product Value:</h1>");
            result.Append("<p>Weight of By-Product (" + lb + "): <b>" +
                wholeWithDrop.ByProductWeightInPounds.ToString()
                + "</b></p>");
            result.Append("<p>Sellable price of By-Product ($/" + lb + "): <b>" +
                wholeWithDrop.ByProductSellingPrice.ToString("C")
                + "</b></p>");
            // The closing tags are appended last. Nothing is escaped or validated before the
            // string is returned.
            result.Append("</body></html>");
            return result.ToString();
        }

        /// <summary>
        /// The desktop/print variant is a styled three-column table. Its inputs and preconditions
        /// are the same as GetForAndroid.
        /// </summary>
        public static string Get(PortionCut portion, WholeSubprimal whole, WholeSubprimalWithDropCredits wholeWithDrop, int unitType)
        {
            // This is the table layout. It reads the same models in the same row order as
            // GetForAndroid, but fills table cells instead of paragraphs.
            var result = new StringBuilder();

            // The labels are switched by unitType exactly as in the Android page.
            string oz = unitType == 0 ? "oz." : "g";
            string lb = unitType == 0 ? "lb." : "kg";
            // Same unit switch as in GetForAndroid.
            double unit = unitType == 0 ? 16 : 1000;

            // The logo is loaded from an absolute http URL, so it appears only if the viewer can
            // reach that host.
            result.Append("<html><body><h1 style=\"text-align: center\"><img src=\"http://www.brandmaker.example/brand/images/brand-logo.jpg\"></img><br />Portions for Profit</h1>");
            // The date uses the current culture's short date format, as on the Android page.
            result.Append("<p><strong>Date:</strong> " + DateTime.Now.ToString("d") + "</p>");

            // Section headings in this layout are dark-red bold paragraphs rather than h1
            // elements.
            result.Append("<p style=\"color:#990000\"><strong>Calculation Results:</strong></p>");
            // The header fixes three columns (label, whole subprimal, portion cut), and every row
            // below must append exactly three cells to stay aligned.
            result.Append("<table style=\"width: 100%; font-size: 14px; text-align: center; border-collapse:collapse;\" cellpadding=\"2px\"><tr><th style=\"font-weight: bold; background-color:#cccccc\">Calculation</th>" +
            "<th style=\"font-weight: bold; border: 1px solid #cccccc; background-color:#cccccc\">Whole Subprimal <span style=\"color: #666666\">(end-to-end)</span></th>" +
            "<th style=\"font-weight: bold; border: 1px solid #cccccc; background-color:#cccccc\">Portion Cut Steaks <span style=\"color: #666666\">(from same subprimal)</span></th></tr>");

            // The yield row has figures only for the whole subprimal. The third cell is left empty
            // but shaded so the portion-cut column stays continuous.
            result.Append("<tr><td style=\"font-weight: bold; border: 1px solid #cccccc; background-color:white; text-align:left\">Yield</td>");
            // This line always divides ounces by 16 and ignores unitType, while the unit label
            // still follows lb.
            result.Append("<td style=\"font-weight: bold; border: 1px solid #cccccc; background-color:#white\">" + (whole.CalculateYieldInOunces() / 16.0).ToString("F") + " " + lb + "<br />");
            // Unlike the Android page, both units use "F" here, so grams also show two decimals.
            result.Append((unitType == 0 ? whole.CalculateYieldInOunces().ToString("F") : whole.CalculateYieldInGrams().ToString("F")) + " " + oz + "<br />");
            result.Append(whole.CalculateYieldPercentage().ToString("P") + "</td>");
            // This empty shaded cell closes the row, because the portion cut has no yield figure.
            result.Append("<td style=\"border: 1px solid #cccccc; background-color:#ffffcc\"></td></tr>");

            // The large-unit figure comes from the pound method for both unit types, as on the
            // Android page.
            result.Append("<tr><td style=\"font-weight: bold; border: 1px solid #cccccc; background-color:white; text-align:left\">Yield Loss</td>");
            result.Append("<td style=\"font-weight: bold; border: 1px solid #cccccc; background-color:white\">" + whole.CalculateYieldLossInPounds().ToString("F") + " " + lb + "<br />");
            result.Append((unitType == 0 ? whole.CalculateYieldLossInOunces().ToString("F") : whole.CalculateYieldLossInGrams().ToString("F")) + " " + oz + "<br />");
            result.Append(whole.CalculateYieldLossPercentage().ToString("P") + "</td>");
            result.Append("<td style=\"border: 1px solid #cccccc; background-color:#ffffcc\"></td></tr>");

            // Each money row shows the per-plate amount in bold and the percentage on a second
            // line within the same cell.
            result.Append("<tr><td style=\"font-weight: bold; border: 1px solid #cccccc; background-color:white; text-align:left\">Food Cost</td>");
            // Same rule as in the Android report: any positive by-product weight selects the
            // credited figures.
            if (wholeWithDrop.ByProductWeightInPounds > 0)
            {
                // The credited branch requires WholeSubprimalValues to be set, as in
                // GetForAndroid.
                result.Append("<td style=\"border: 1px solid #cccccc; background-color:white\"><span style=\"font-weight: bold;\">" + wholeWithDrop.CalculateFoodCostPerPlate().ToString("C") + "/plate</span><br />");
                result.Append(wholeWithDrop.CalculateFoodCostPerPlatePercentage().ToString("P") + "</td>");
            }
            else
            {
                result.Append("<td style=\"border: 1px solid #cccccc; background-color:white\"><span style=\"font-weight: bold;\">" + whole.CalculateFoodCostPerPlate().ToString("C") + "/plate</span><br />");
                result.Append(whole.CalculateFoodCostPerPlatePercentage().ToString("P") + "</td>");
            }
            // The portion-cut cell closes the row with the ounce or gram method that unitType
            // selects.
            result.Append("<td style=\"border: 1px solid #cccccc; background-color:#ffffcc\"><span style=\"font-weight: bold;\">" +
                (unitType == 0 ? portion.CalculateFoodCostPerPlate().ToString("C") : portion.CalculateFoodCostPerPlateGrams().ToString("C")) + "/plate</span><br />");
            result.Append((unitType == 0 ? portion.CalculateFoodCostPerPlatePercentage().ToString("P") : portion.CalculateFoodCostPerPlatePercentageGrams().ToString("P")) + "</td></tr>");

            // Gross profit applies the same positive-weight test, so both money rows describe the
            // same whole-subprimal model.
            result.Append("<tr><td style=\"font-weight: bold; border: 1px solid #cccccc; background-color:white; text-align:left\">Gross Profit</td>");
            if (wholeWithDrop.ByProductWeightInPounds > 0)
            {
                result.Append("<td style=\"border: 1px solid #cccccc; background-color:white\"><span style=\"font-weight: bold;\">" + wholeWithDrop.CalculateGrossProfitDollarsPerPlate().ToString("C") + "/plate</span><br />");
                result.Append(wholeWithDrop.CalculateGrossProfitPercentagePerPlate().ToString("P") + "</td>");
            }
            else
            {
                result.Append("<td style=\"border: 1px solid #cccccc; background-color:white\"><span style=\"font-weight: bold;\">" + whole.CalculateGrossProfitDollarsPerPlate().ToString("C") + "/plate</span><br />");
                result.Append(whole.CalculateGrossProfitPercentagePerPlate().ToString("P") + "</td>");
            }
            // The portion-cut gross profit comes from PortionCut's own methods, using the gram
            // variants when unitType is not 0.
            result.Append("<td style=\"border: 1px solid #cccccc; background-color:#ffffcc\"><span style=\"font-weight: bold;\">" +
                (unitType == 0 ? portion.CalculateGrossProfitDollarsPerPlate().ToString("C") : portion.CalculateGrossProfitDollarsPerPlateGrams().ToString("C")) + "/plate</span><br />");
            result.Append((unitType == 0 ? portion.CalculateGrossProfitPercentagePerPlate().ToString("P") : portion.CalculateGrossProfitPercentagePerPlateGrams().ToString("P")) + "</td></tr>");

            // The by-product row fills only the whole-subprimal column: the total, then the
            // per-large-unit price, then the per-small-unit price.
            result.Append("<tr><td style=\"font-weight: bold; border: 1px solid #cccccc; background-color:white; text-align:left\">Total By-Product Profit</td>");
            result.Append("<td style=\"font-weight: bold; border: 1px solid #cccccc; background-color:white\">" + wholeWithDrop.CalculateTotalByProductValue().ToString("C") + "<br />");
            // With no by-product weight, the prices per unit are $0.00 rather than 0/0.
            result.Append((wholeWithDrop.ByProductWeightInPounds > 0 ? wholeWithDrop.CalculateTotalByProductValue() / wholeWithDrop.ByProductWeightInPounds : 0).ToString("C") + "/" + lb + "<br />");
            // Multiplying the weight by 16 or 1000 converts it to small units. For example, $20
            // over 2 lb gives $0.63/oz.
            result.Append((wholeWithDrop.ByProductWeightInPounds > 0 ? wholeWithDrop.CalculateTotalByProductValue() / (wholeWithDrop.ByProductWeightInPounds * unit) : 0).ToString("C") + "/" + oz + "</td>");
            result.Append("<td style=\"border: 1px solid #cccccc; background-color:#ffffcc\"></td></tr>");

            // The true portion size is computed for the whole subprimal and compared with the
            // entered portion size.
            result.Append("<tr><td style=\"font-weight: bold; border: 1px solid #cccccc; background-color:white; text-align:left\">True Portion Size</td>");
            // Both units print with one decimal here, so a gram value reads like 225.0 g.
            result.Append("<td style=\"font-weight: bold; border: 1px solid #cccccc; background-color:white\">" + (unitType == 0 ? whole.CalculateTruePortionSizeInOunces().ToString("F1") : whole.CalculateTruePortionSizeInGrams().ToString("F1")) + " " + oz + "</td>");
            // The portion-cut cell uses the ounce or gram value, as unitType says.
            result.Append("<td style=\"font-weight: bold; border: 1px solid #cccccc; background-color:#ffffcc\">" + (unitType == 0 ? whole.PortionSizeInOunces : whole.PortionSizeInGrams).ToString("F1") + " " + oz + "</td></tr>");


            // The true product cost row uses the same credited or uncredited rule as the money
            // rows above.
            result.Append("<tr><td style=\"font-weight: bold; border: 1px solid #cccccc; background-color:white; text-align:left\">True product cost of sellable product (including by-products if applicable)</td>");
            if (wholeWithDrop.ByProductWeightInPounds > 0)
            {
                // The tag closing this cell is appended in each branch of the ternary on the next
                // line.
                result.Append("<td style=\"font-weight: bold; border: 1px solid #cccccc; background-color:white\">" + wholeWithDrop.CalculateTrueProductCostInPounds().ToString("C") + "/" + lb + "<br />");
                result.Append(unitType == 0 ? wholeWithDrop.CalculateTrueProductCostInOunces().ToString("C") + "/" + oz+"</td>" :
                    wholeWithDrop.CalculateTrueProductCostInGrams().ToString("C") + "/" + oz + "</td>");
            }
            else
            {
                result.Append("<td style=\"font-weight: bold; border: 1px solid #cccccc; background-color:white\">" + whole.CalculateTrueProductCostInPounds().ToString("C") + "/" + lb + "<br />");
                result.Append(unitType == 0 ? whole.CalculateTrueProductCostInOunces().ToString("C") + "/" + oz + "</td>" :
                    whole.CalculateTrueProductCostInGrams().ToString("C") + "/" + oz + "</td>");
            }
            // The portion-cut cost is shown as entered per large unit. Below it is the same value
            // divided by 16 or 1000.
            result.Append("<td style=\"font-weight: bold; border: 1px solid #cccccc; background-color:#ffffcc\">" + portion.PortionCutSteakCost.ToString("C") + "/" + lb + "<br />");
            // This closes the last row and the table. Everything after it is flowing text and
            // lists.
            result.Append((portion.PortionCutSteakCost / unit).ToString("C") + "/" + oz + "</td></tr></table><br />");

            // This is the same fixed text as in the Android page.
            result.Append("<p style=\"color:#990000\"><strong>Portion Control tips the scale to profitability.</strong></p>");
            result.Append("<p>Labor & Time Savings * Ensured Uniformity * No Miscuts</p>");
            result.Append("<p>Reduced Inventory * Reduced Storage Required * Inventory Control</p>");
            result.Append("<p>Serve Every Ounce Purchased * Enhanced Shelf Life * Added Food Safety</p>");

            // Inputs
            result.Append("<p style=\"color:#990000\"><strong>Calculation Inputs:</strong></p>");
            // Each input group is a bulleted list followed by a horizontal rule. MenuCutName is
            // inserted as given, as on the Android page.
            result.Append("<ul><li>Menu beef cut (e.g.: strip steak, ribeye, filet mignon, etc.): <strong>" + whole.MenuCutName + "</strong></li>");
            // The printed figure is the ounce or gram field, as the label says.
            result.Append("<li>Menu portion size (" + oz + "): <strong>" + (unitType == 0 ? whole.PortionSizeInOunces : whole.PortionSizeInGrams).ToString() + "</strong></li>");
            // The selling price is formatted as currency in the current culture, while the label
            // keeps a literal "$".
            result.Append("<li>Menu selling price per plated entree ($): <strong>" + whole.PlatedEntreeSellingPrice.ToString("C") + "</strong></li></ul>");
            result.Append("<hr/>");

            result.Append("<p style=\"color:#990000\"><strong>Whole Subprimal (end-to-end)</strong></p>");
            // The four whole-subprimal inputs are the values the whole-subprimal results above
            // were computed from.
            result.Append("<ul><li>Whole subprimal cost ($/" + lb + "): <strong>" + whole.WholeSubprimalCost.ToString("C") + "</strong></li>");
            result.Append("<li>Starting weight as purchased (" + lb + "): <strong>" + whole.StartingWeightInPounds.ToString() + "</strong></li>");
            result.Append("<li>Finished weight of cut steaks (" + lb + "): <strong>" + whole.FinishedWeightInPounds.ToString() + "</strong></li>");
            // NumberOfCutSteaks is printed with default ToString and closes this list.
            result.Append("<li>Number of cut steaks: <strong>" + whole.NumberOfCutSteaks.ToString() + "</strong></li></ul>");
            result.Append("<hr/>");

            result.Append("<p style=\"color:#990000\"><strong>Portion Cut Steaks (same subprimal)</strong></p>");
            // The single portion-cut input here is the same value shown per large and small unit
            // in the last results row.
            result.Append("<ul><li>Portion cut steak cost ($/" + lb + "): <strong>" + portion.PortionCutSteakCost.ToString("C") + "</strong></li></ul>");
            result.Append("<hr/>");

            result.Append("<p style=\"color:#990000\"><strong>By-Product Value</strong></p>");
            // Labelled with the large unit, as the values are the pound (kilogram) fields.
            result.Append("<ul><li>Weight of By-Product (" + lb + "): <strong>" + wholeWithDrop.ByProductWeightInPounds.ToString() + "</strong></li>");
            // The selling price and the weight printed above multiply together to give the Total
            // By-Product Profit row.
            result.Append("<li>Sellable price of By-Product ($/" + lb + "): <strong>" + wholeWithDrop.ByProductSellingPrice.ToString("C") + "</strong></li></ul>");
            // The page ends here without a closing rule or footer.
            result.Append("</body></html>");

            // A new string is returned on each call, and no result is cached.
            return result.ToString();
        }
    }
}
