/*
 * Shows the portion advantages content with one button that logs an event and opens the calculator
 * web page through a view intent. An analytics session spans OnStart to OnStop, and a view event
 * is logged on each resume.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Text;
using Android.Widget;
using Flurry.Analytics;

namespace NORVOVEX.BrandBuilder.AndroidUI
{
	[Activity (Label = "Advantages", ScreenOrientation = ScreenOrientation.Portrait)]	
	public class PortionControlAdvantagesActivity : Activity
	{
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			SetContentView (Resource.Layout.PortionControlAdvantages);

			var btnPortionAdvantages = FindViewById<Button> (Resource.Id.btnPortionAdvantagesCalculator);
			btnPortionAdvantages.Click += btnPortionAdvantagesCalculatorTap;
		}

		void btnPortionAdvantagesCalculatorTap (object sender, System.EventArgs e)
		{
			FlurryAgent.LogEvent ("Viewed: Portion Control Calculator");
			// Same address and event name as the calculator buttons on PortionControlActivity, so
			// launches from either screen are logged alike.
			var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://www.prairiereserve.example/private/vap/truecostcalculator.aspx?src=SalesTools&type=PortionControl"));
			StartActivity (intent);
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
			FlurryAgent.LogEvent ("Viewed: Portions for Profit-Advantages");
		}
	}
}
