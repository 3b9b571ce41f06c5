/*
 * Presents a grade comparison screen with formatted labels and two buttons. One button opens
 * CompareMarblingActivity inside the app. The other logs an event and opens a video in another
 * app. OnStart and OnStop bracket an analytics session, and OnResume logs a view event each time
 * the screen comes back to the foreground.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Text;
using Android.Widget;
using System;
using Flurry.Analytics;
using Android.Content;
using Android.Net;

namespace NORVOVEX.BrandBuilder.AndroidUI
{
	[Activity (Label = "Choice Vs. NORVOVEX", ScreenOrientation = ScreenOrientation.Portrait)]
	public class ChoiceVsNORVOVEXActivity : Activity
	{
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

			SetContentView (Resource.Layout.ChoiceVsNORVOVEX);

			var lblChoiceVsNORVOVEXMarbling = FindViewById<TextView> (Resource.Id.lblChoiceVsNORVOVEXMarbling);
			lblChoiceVsNORVOVEXMarbling.TextFormatted = Html.FromHtml("<b>The <i>Prairie Reserve</i> <sup>&reg;</sup> brand's marbling specification selects only the Top Choice and Prime cattle.</b>");

			var lblMarblingScore = FindViewById<TextView> (Resource.Id.lblMarblingScore);
			lblMarblingScore.TextFormatted = Html.FromHtml("- The majority of beef falls into Small marbling - not enough marbling for the <i>Prairie Reserve</i> <sup>&reg;</sup> brand.");

			var lblMaturity = FindViewById<TextView> (Resource.Id.lblMaturity);
			// The &quot; entities render as straight double quotes around the maturity letter once
			// FromHtml parses the string.
			lblMaturity.TextFormatted = Html.FromHtml("<b>The <i>Prairie Reserve</i> <sup>&reg;</sup> brand maturity specification selects for only &quot;A&quot; maturity cattle (9-30 months of age).</b>");

			// Wire up button tap events
			var btnCompareMarbling = FindViewById<Button> (Resource.Id.btnCompareMarbling);
			// The compare button opens another screen of this app, while the image button below
			// leaves the app for a video.
			btnCompareMarbling.Click += btnCompareMarblingTap;
			var btnMarblingMeatMinute = FindViewById<ImageButton> (Resource.Id.btnMarblingMeatMinute);
			btnMarblingMeatMinute.Click += btnMarblingMeatMinuteTap;
		}

		void btnCompareMarblingTap (object sender, EventArgs e)
		{
			// An explicit intent naming CompareMarblingActivity, so the screen opens inside this
			// app instead of going to an external handler; StartActivity is still called on this
			// activity.
			var intent = new Intent (this.ApplicationContext, typeof(CompareMarblingActivity));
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

		void btnMarblingMeatMinuteTap (object sender, EventArgs e)
		{
			// Logged before StartActivity, so the event is recorded even though the video then
			// plays in another app.
			FlurryAgent.LogEvent ("Viewed: Marbling Video");

			var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://www.youtube.com/watch?v=lEXIG8vCi8U"));
			StartActivity (intent);
		}

		protected override void OnResume ()
		{
			base.OnResume ();
			FlurryAgent.LogEvent ("Viewed: Sales Objections-Choice Vs. NORVOVEX");
		}
	}
}
