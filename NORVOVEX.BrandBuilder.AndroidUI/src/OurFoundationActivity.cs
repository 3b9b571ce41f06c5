/*
 * Shows a fixed-layout portrait screen whose two paragraphs are parsed from HTML, and reports its
 * use to Flurry: a session opens in OnStart, closes in OnStop, and a view event is logged on each
 * resume.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Text;
using Android.Widget;

namespace NORVOVEX.BrandBuilder.AndroidUI
{
    /// <summary>
    /// Heritage screen; its two paragraphs are HTML so the brand name can be italic and the mark
    /// superscript.
    /// </summary>
    [Activity(Label = "Our Heritage", ScreenOrientation = ScreenOrientation.Portrait)]
    public class OurFoundationActivity : Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // The layout must be set before the FindViewById lookups below, which search only the
            // inflated view tree.
            SetContentView(Resource.Layout.BrandBasics_OurFoundation);
            TextView tvOurFoundation = FindViewById<TextView>(Resource.Id.tvOurFoundation);
            // ModeLegacy makes the <i> and <sup> tags render as styling, not text.
            tvOurFoundation.TextFormatted = Html.FromHtml("Founded in 1978 by real Angus cattlemen, the <i>Blue Ridge Select</i> <sup>&reg;</sup> brand is the original Angus brand. The not-for-profit brand was created by family ranchers with a shared belief that still drives the brand today: that customers can taste the pride that goes into every cut.", FromHtmlOptions.ModeLegacy);

            TextView tvCornerstone = FindViewById<TextView>(Resource.Id.tvCornerstone);
            // This paragraph uses the same legacy parsing as the one above, so both render their
            // tags alike.
            tvCornerstone.TextFormatted = Html.FromHtml("The <i>Blue Ridge Select</i> <sup>&reg;</sup> brand was the first branded beef program. The first pound was sold in 1978.", FromHtmlOptions.ModeLegacy);
        }

        protected override void OnStart()
        {
            base.OnStart();
            // Paired with OnEndSession in OnStop, so each session opened here is closed when the
            // screen leaves view.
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
            // Logged on every resume, so returning to this screen counts as another view.
            Flurry.Analytics.FlurryAgent.LogEvent("Viewed: Brand Basics-Our Foundation");
        }
    }
}
