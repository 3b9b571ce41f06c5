/*
 * Displays the ten-specifications screen and sets one label from HTML. An analytics session opens
 * in OnStart and closes in OnStop, and a page view is logged on each resume.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Text;
using Android.Widget;

namespace NORVOVEX.BrandBuilder.AndroidUI
{
    [Activity(Label = "10 Specifications", ScreenOrientation=ScreenOrientation.Portrait)]
    public class TenSpecificationsActivity : Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.SalesObjections_10Specifications);
            TextView tvMaturity = FindViewById<TextView>(Resource.Id.mefat_tv);
            // The string has no markup, so FromHtml yields the same words as a Spanned value for
            // TextFormatted.
            tvMaturity.TextFormatted = Html.FromHtml("'A' maturity", FromHtmlOptions.ModeLegacy);
        }
        protected override void OnStart()
        {
            base.OnStart();
            Flurry.Analytics.FlurryAgent.OnStartSession(this);
        }

        protected override void OnStop()
        {
            base.OnStop();
            Flurry.Analytics.FlurryAgent.OnEndSession(this);
        }

        protected override void OnResume()
        {
            base.OnResume();
            Flurry.Analytics.FlurryAgent.LogEvent("Viewed: Sales Objections-Ten Specifications");
        }
    }
}
