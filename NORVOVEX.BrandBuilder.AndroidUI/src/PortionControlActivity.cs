/*
 * Acts as a menu with two destinations, and each one can be reached through both a text button and
 * an image button that share one handler. The advantages pair opens
 * PortionControlAdvantagesActivity inside the app. The calculator pair logs an event and opens a
 * web page through a view intent. An analytics session runs from OnStart to OnStop, and each
 * resume logs a view.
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
	[Activity (Label = "Portion Control", ScreenOrientation = ScreenOrientation.Portrait)]		
	public class PortionControlActivity : Activity
	{
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			SetContentView (Resource.Layout.PortionControl);

			var btnPortionAdvantages = FindViewById<Button> (Resource.Id.btnPortionAdvantages);
            // Both buttons of each pair subscribe to the same handler, so they always lead to the
            // same place.
            btnPortionAdvantages.Click += btnPortionAdvantagesTap;
			var btnPortionAdvantagesImage = FindViewById<ImageButton> (Resource.Id.btnPortionAdvantagesImage);	
			btnPortionAdvantagesImage.Click += btnPortionAdvantagesTap;

			var btnPortionCalculator = FindViewById<Button> (Resource.Id.btnPortionCalculator);
			btnPortionCalculator.Click += btnPortionCalculatorTap;
			var btnPortionCalculatorImage = FindViewById<ImageButton> (Resource.Id.btnPortionCalculatorImage);
			btnPortionCalculatorImage.Click += btnPortionCalculatorTap;
		}

		void btnPortionCalculatorTap (object sender, System.EventArgs e)
		{
			FlurryAgent.LogEvent ("Viewed: Portion Control Calculator");
			// Uses the same event name and address as the calculator button on
			// PortionControlAdvantagesActivity, so visits from either screen are logged under one
			// name.
			var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://www.prairiereserve.example/private/vap/truecostcalculator.aspx?src=SalesTools&type=PortionControl"));
			StartActivity (intent);
		}

		void btnPortionAdvantagesTap (object sender, System.EventArgs e)
		{
            // An explicit intent, so the advantages screen opens inside this app instead of in an
            // external handler.
            var intent = new Intent(ApplicationContext, typeof(PortionControlAdvantagesActivity));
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
			FlurryAgent.LogEvent ("Viewed: Portions for Profit");
		}
	}
}
