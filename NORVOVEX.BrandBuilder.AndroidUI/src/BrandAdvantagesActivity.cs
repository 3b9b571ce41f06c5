/*
 * Shows a brand-advantages screen with an HTML-rendered tagline and a button that opens a brand
 * comparison web page in whatever app handles a view intent. OnStart and OnStop open and close an
 * analytics session around the activity's visible life. Each resume logs a page view, so every
 * return to the screen is counted again.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Text;
using Android.Widget;

namespace NORVOVEX.BrandBuilder.AndroidUI
{
    [Activity(Label = "Other Brands", ScreenOrientation=ScreenOrientation.Portrait)]
    public class BrandAdvantagesActivity : Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.BrandBasics_BrandAdvantages);
            TextView tvAngusCattleTapper = FindViewById<TextView>(Resource.Id.tvAngusCattleTapper);
            // ModeLegacy renders the <i> and <sup> tags and the &reg; entity as styled text rather
            // than literal markup.
            tvAngusCattleTapper.TextFormatted = Html.FromHtml("'Angus' is a breed, not a beef brand. There's only one <i>Blue Ridge Select</i> <sup>&reg;</sup> brand. Use these tools to compare other brands.", FromHtmlOptions.ModeLegacy);

            Android.Widget.ImageButton btnBrandComparisonTool = FindViewById<Android.Widget.ImageButton>(Resource.Id.btnBrandComparisonTool);
            btnBrandComparisonTool.Click += btnBrandComparisonToolTap;
        }

        private void btnBrandComparisonToolTap(object sender, System.EventArgs e)
        {
            // The tap is logged before the intent is sent, so it is counted even if no app can
            // open the page.
            Flurry.Analytics.FlurryAgent.LogEvent("Viewed: Competing Brands");
            Android.Content.Intent intent = new Android.Content.Intent(Android.Content.Intent.ActionView, Android.Net.Uri.Parse("http://www.brandsite.example/private/brandcomparison/default.aspx"));
            StartActivity(intent);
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
            // OnResume runs on first display and on every return to the front, so this event is
            // counted each time the screen comes back.
            Flurry.Analytics.FlurryAgent.LogEvent("Viewed: Brand Basics-Brand Advantages");
        }
    }
}
