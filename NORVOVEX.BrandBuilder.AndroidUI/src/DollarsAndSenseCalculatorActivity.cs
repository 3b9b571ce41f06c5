/*
 * Runs a downgrade-cost calculator. Three numeric fields and a Choice/Select radio group feed a
 * DollarsAndSense instance, whose savings, comped-meal loss and total loss are written to result
 * labels. Calculate runs only when Enter or the D-pad centre is released in a field, or when the
 * grade selection changes, so typing alone leaves the results unchanged. The grade choice drives
 * two things: the explanatory labels and graph images, through the two SetElements methods, and
 * the grade string passed to the calculator.
 */
using System;
using System.Globalization;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Widget;
using Android.Views;
using Flurry.Analytics;

using NORVOVEX.BrandBuilder.Portable;

namespace NORVOVEX.BrandBuilder.AndroidUI
{
	[Activity (Label = "Calculator", ScreenOrientation = ScreenOrientation.Portrait)]			
	public class DollarsAndSenseCalculatorActivity : Activity
	{
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

			SetContentView (Resource.Layout.DollarsAndSense);

			var txtMenuPrice = FindViewById<EditText> (Resource.Id.txtMenuPrice);
			var txtNORVOVEXCostOfProduct = FindViewById<EditText> (Resource.Id.txtNORVOVEXCostOfProduct);
			var txtTotalPlates = FindViewById<EditText> (Resource.Id.txtTotalPlates);

			txtMenuPrice.KeyPress += KeyboardKeyPressed;
			txtNORVOVEXCostOfProduct.KeyPress += KeyboardKeyPressed;
			txtTotalPlates.KeyPress += KeyboardKeyPressed;

			var rgSelectOrChoice = FindViewById<RadioGroup> (Resource.Id.rgSelectOrChoice);

			// A change here both swaps the grade-specific texts and images and recalculates with
			// whatever is currently in the fields.
			rgSelectOrChoice.CheckedChange += rgSelectOrChoiceCheckedChange;

			var lblChoiceOrSelectPriceDifference = FindViewById<TextView> (Resource.Id.lblChoiceOrSelectPriceDifference);
			lblChoiceOrSelectPriceDifference.TextFormatted = Html.FromHtml("Choose a beef cut offered at your restaurant, enter the following values and view the revenue loss in comped meals as a direct result from a menu downgrade. <b>All calculations are based on a three month period.</b>");

			var lblChoiceOrSelectNote = FindViewById<TextView> (Resource.Id.lblChoiceOrSelectNote);
			lblChoiceOrSelectNote.TextFormatted = Html.FromHtml("Downgrade from the <i>Prairie Reserve</i> <sup>&reg;</sup> brand to:");

			var lblCompedMealsQuestion = FindViewById<TextView>(Resource.Id.lblCompedMealsQuestion);
			lblCompedMealsQuestion.TextFormatted = Html.FromHtml("Downgrading from the <i>Prairie Reserve</i> <sup>&reg</sup> brand grows the chance of a poor eating experience.");

			// Fills the grade-dependent labels and graph images with the Choice content before any
			// selection change, so the screen opens showing Choice wording and graphs.
			SetElementsForChoiceSelection ();

			var btnGrossProfitInfo = FindViewById<Button> (Resource.Id.btnGrossProfitInfo);
			btnGrossProfitInfo.Click += btnGrossProfitInfoTap;
		}

		private void btnGrossProfitInfoTap(object sender, System.EventArgs e)
		{
			var builder = new AlertDialog.Builder (this);
	        builder.SetTitle ("Calculation Explanation");
	        // The OK handler does nothing extra; pressing a dialog button already dismisses the
	        // dialog.
	        builder.SetPositiveButton ("OK", (sender2, args) => 
	            {
	                return;    
	            });
	        builder.SetMessage ("Plates sold in 12 weeks provides time to see the impact of downgrading.");
	        builder.Show ();
		}

		/// <summary>
		/// Only the key-up of Enter or D-pad centre runs Calculate, so one press calculates once
		/// and not on both down and up.
		/// </summary>
		void KeyboardKeyPressed (object sender, View.KeyEventArgs e)
		{
			if (e.KeyCode == Keycode.Enter || e.KeyCode == Keycode.DpadCenter) {
				if (e.Event.Action == KeyEventActions.Up) {
					Calculate();
				}
			}

			// If you handle it, return true, otherwise false.
			e.Handled = false;
		}

		/// <summary>
		/// The choice rests only on the Choice button's Checked flag, so any other selection, or
		/// none, is treated as Select.
		/// </summary>
		void rgSelectOrChoiceCheckedChange (object sender, RadioGroup.CheckedChangeEventArgs e)
		{
			var rbChoiceOrSelectChoice = FindViewById<RadioButton> (Resource.Id.rbChoiceOrSelectChoice);

			if (rbChoiceOrSelectChoice.Checked) {
				SetElementsForChoiceSelection();
			} else {
				SetElementsForSelectSelection();
			}

			// Recalculates for the new grade; if any field is empty or fails to parse, Calculate
			// returns without change and the labels keep their previous results.
			Calculate();
		}

		void SetElementsForChoiceSelection ()
		{
			var lblChangeInCost = FindViewById<TextView> (Resource.Id.lblChangeInCost);
			var lblNote = FindViewById<TextView> (Resource.Id.lblNote);
			var lblCompedMeals = FindViewById<TextView> (Resource.Id.lblCompedMeals);

			lblChangeInCost.TextFormatted = Html.FromHtml("Price difference of beef cut between NORVOVEX<sup>&reg;</sup> and USDA Choice:");
			lblNote.TextFormatted = Html.FromHtml("<b>*Note:</b> Many guests don&apos;t tell the restaurant they had a poor eating experience or offer the opportunity to comp their meal. They may not return or order the beef dish again. <b>Can you afford every 13th person to leave disappointed in their meal?</b>");
			lblCompedMeals.TextFormatted = Html.FromHtml("Lost Revenue due to Comped Meals, post-downgrade: (menu price x 1 in 13, or -8.0% comped meals x plates sold in 12 weeks");

			var imgGraphContainer = FindViewById<ImageView>(Resource.Id.imgGraphContainer);
			imgGraphContainer.SetImageResource(Resource.Mipmap.graph_container_choice);

			var imgBarGraph = FindViewById<ImageView>(Resource.Id.imgBarGraph);
			imgBarGraph.SetImageResource(Resource.Mipmap.bar_angus13_choice);
		}

		void SetElementsForSelectSelection ()
		{
			var lblChangeInCost = FindViewById<TextView> (Resource.Id.lblChangeInCost);
			var lblNote = FindViewById<TextView> (Resource.Id.lblNote);
			var lblCompedMeals = FindViewById<TextView> (Resource.Id.lblCompedMeals);

			lblChangeInCost.TextFormatted = Html.FromHtml("Price difference of beef cut between NORVOVEX<sup>&reg;</sup> and USDA Select:");
			lblNote.TextFormatted = Html.FromHtml("<b>*Note:</b> Many guests don&apos;t tell the restaurant they had a poor eating experience or offer the opportunity to comp their meal. They may not return or order the beef dish again. <b>Can you afford every 6th person to leave disappointed in their meal?</b>");
			lblCompedMeals.TextFormatted = Html.FromHtml("Lost Revenue due to Comped Meals, post-downgrade: (menu price x 1 in 6, or -17.0% comped meals x plates sold in 12 weeks");

			var imgGraphContainer = FindViewById<ImageView>(Resource.Id.imgGraphContainer);
			imgGraphContainer.SetImageResource(Resource.Mipmap.graph_container_select);

			var imgBarGraph = FindViewById<ImageView>(Resource.Id.imgBarGraph);
			imgBarGraph.SetImageResource(Resource.Mipmap.bar_angus6_select);
		}

		/// <summary>
		/// Reads the grade from the radio button on every call instead of storing it, so the
		/// figures always match the current selection.
		/// </summary>
		private void Calculate ()
		{
			var rbChoiceOrSelectChoice = FindViewById<RadioButton> (Resource.Id.rbChoiceOrSelectChoice);

			var gradeType = "Choice";

			if (rbChoiceOrSelectChoice.Checked) {
				gradeType = "Choice";
			} else {
				gradeType = "Select";
			}

			var txtMenuPrice = FindViewById<EditText>(Resource.Id.txtMenuPrice);
			var txtNORVOVEXCostOfProduct = FindViewById<EditText>(Resource.Id.txtNORVOVEXCostOfProduct);
			var txtTotalPlates = FindViewById<EditText>(Resource.Id.txtTotalPlates);

			var lblChangeInProfitResult = FindViewById<TextView>(Resource.Id.lblChangeInProfitResult);
			var lblCompedMealsResult = FindViewById<TextView>(Resource.Id.lblCompedMealsResult);
			var lblTotalPotentialLostRevenueResult = FindViewById<TextView> (Resource.Id.lblTotalPotentialLostRevenueResult);

			double menuPrice;
			double norvovexCostOfProduct;
			int totalPlates;

			// Before parsing, every character except digits and '.' is removed, so "$1,250.50"
			// becomes 1250.50 and a minus sign is dropped, which means inputs are never negative.
			// The '.' left is the decimal point whatever the device's culture. The plate count also
			// drops '.', so "1,200.5" parses as 12005.
			if (txtMenuPrice.Text.Length > 0 && 
				Double.TryParse (System.Text.RegularExpressions.Regex.Replace (txtMenuPrice.Text, @"[^.0-9]", string.Empty), NumberStyles.Float, CultureInfo.InvariantCulture, out menuPrice) && 
				txtNORVOVEXCostOfProduct.Text.Length > 0 && 
				Double.TryParse (System.Text.RegularExpressions.Regex.Replace (txtNORVOVEXCostOfProduct.Text, @"[^.0-9]", string.Empty), NumberStyles.Float, CultureInfo.InvariantCulture, out norvovexCostOfProduct) && 
				txtTotalPlates.Text.Length > 0 && 
				Int32.TryParse (System.Text.RegularExpressions.Regex.Replace (txtTotalPlates.Text, @"[^0-9]", string.Empty), out totalPlates)) {
				// Reached only when all three fields are non-empty and all parse; otherwise the
				// method ends here and leaves the result labels untouched.
				var dollarsAndSense = new DollarsAndSense (norvovexCostOfProduct, totalPlates, menuPrice, gradeType);
	
				// The format "$#;-$#" rounds to whole dollars and puts the minus before the sign
				// for negatives: 1234.6 shows as $1235 and -50.2 as -$50. Zero shows as just "$",
				// because # writes no digit for an insignificant zero.
				lblChangeInProfitResult.Text = dollarsAndSense.CalculateSavings().ToString ("$#;-$#");

				// A negative loss is drawn red and anything else black. Each result is computed
				// twice, once for the colour and once for the text.
				var compedMealsResultColor = dollarsAndSense.CalculateCompedLostRevenue () < 0 ? Color.Red : Color.Black;
				lblCompedMealsResult.SetTextColor (compedMealsResultColor);
				lblCompedMealsResult.Text = dollarsAndSense.CalculateCompedLostRevenue ().ToString ("$#;-$#");

				var totalLostRevenueResultColor = dollarsAndSense.CalculateTotalLostRevenue () < 0 ? Color.Red : Color.Black;
				lblTotalPotentialLostRevenueResult.SetTextColor (totalLostRevenueResultColor);
				lblTotalPotentialLostRevenueResult.Text = dollarsAndSense.CalculateTotalLostRevenue ().ToString ("$#;-$#");
			}
		}

		protected override void OnStart ()
		{
			base.OnStart ();
			FlurryAgent.OnStartSession (this);
		}

		protected override void OnStop ()
		{
			base.OnStop ();
			FlurryAgent.OnEndSession (this);
		}

		protected override void OnResume ()
		{
			base.OnResume ();
			FlurryAgent.LogEvent ("Viewed: Sales Objections-Dollars And Sense Calculator");
		}
	}
}
