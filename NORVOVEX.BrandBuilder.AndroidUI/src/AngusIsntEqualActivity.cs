/*
 * Shows a portrait screen of formatted text with two buttons that hand web addresses to other apps
 * through view intents, one of them logging an analytics event first. Each pass through the
 * lifecycle opens an analytics session in OnStart, closes it in OnStop and logs a screen-view
 * event in OnResume. A view is therefore logged again every time the screen returns to the
 * foreground.
 */
using Android.App;
using Android.OS;
using Android.Text;
using Android.Widget;
using Flurry.Analytics;
using Android.Content.PM;
using Android.Content;
using Android.Net;

namespace NORVOVEX.BrandBuilder.AndroidUI
{
	[Activity (Label = "Angus Confusion", ScreenOrientation = ScreenOrientation.Portrait)]			
	public class AngusIsntEqualActivity : Activity
	{
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

			SetContentView (Resource.Layout.AngusIsntEqual);

			var btnRaisingTheSteaks = FindViewById<ImageButton> (Resource.Id.btnRaisingTheSteaks);
			btnRaisingTheSteaks.Click += btnRaisingTheSteaksTap;

			var lblAngusPerformanceStandards = FindViewById<TextView> (Resource.Id.lblAngusPerformanceStandards);
			// Html.FromHtml parses the markup so the italic name and the superscript registered
			// sign render as styled text; assigning plain Text would show the tags literally.
			lblAngusPerformanceStandards.TextFormatted = Html.FromHtml("The <i>Prairie Reserve</i> <sup>&reg;</sup> brand is more selective than USDA Choice and Prime.*");

			var lblQualityToUnderstand = FindViewById<TextView> (Resource.Id.lblQualityToUnderstand);
			lblQualityToUnderstand.TextFormatted = Html.FromHtml("The quality specifications of the <i>Prairie Reserve</i> <sup>&reg;</sup> brand are what set it apart from other Angus brands.");

			var btnLinkToNorvovex = FindViewById<Button> (Resource.Id.btnLinkToNorvovex);
			btnLinkToNorvovex.Click += btnLinkToNorvovexTap;
		}

		void btnRaisingTheSteaksTap (object sender, System.EventArgs e)
		{
			// Hands the video address to whichever installed app handles ACTION_VIEW for it;
			// unlike the other button, this one logs no analytics event.
			var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://www.youtube.com/watch?v=Ap8b6wTf4r4"));
			StartActivity (intent);
		}
		
		void btnLinkToNorvovexTap (object sender, System.EventArgs e)
		{
			// The event is logged before StartActivity, so it is recorded even though control then
			// passes to another app.
			FlurryAgent.LogEvent ("Viewed: PrairieReserve.example from Angus Confusion");

			var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://www.prairiereserve.example"));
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
			FlurryAgent.LogEvent ("Viewed: Sales Objection-Angus Isn't Equal");
		}
	}
}
