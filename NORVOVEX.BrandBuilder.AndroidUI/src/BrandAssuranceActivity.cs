/*
 * Shows the Brand Assurance layout, whose Menus Needed button opens MenuManiaActivity, and reports
 * the screen to Flurry. A Flurry session runs from OnStart to OnStop, and every OnResume logs a
 * view event, so each return to this screen counts again.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Widget;

namespace NORVOVEX.BrandBuilder.AndroidUI
{
    /// <summary>
    /// The licensee screen that a login leads to; its button opens Menus Needed.
    /// </summary>
    [Activity(Label = "Brand Assurance", ScreenOrientation = ScreenOrientation.Portrait)]
    public class BrandAssuranceActivity : Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // The layout must be set before FindViewById, which otherwise has no views to search,
            // so the Click line would fail.
            SetContentView(Resource.Layout.BrandAssurance);

            FindViewById<Button>(Resource.Id.btnMenusNeeded).Click += (sender, e) => StartActivity(new Intent(ApplicationContext, typeof(MenuManiaActivity)));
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
            Flurry.Analytics.FlurryAgent.LogEvent("Viewed: Brand Assurance");
        }
    }
}
