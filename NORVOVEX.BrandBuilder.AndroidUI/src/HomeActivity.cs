/*
 * Serves as the launcher screen. Once the Home layout is set, each of eleven buttons is bound
 * through one helper to the screen it opens. Flurry sees a session from OnStart to OnStop, plus a
 * "Viewed: Home" event on every OnResume, including each return from a screen opened here.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Widget;

namespace NORVOVEX.BrandBuilder.AndroidUI
{
    /// <summary>
    /// The app's hub and start screen: one button for each screen of the sales tools.
    /// </summary>
    [Activity(Label = "Brand Builder", MainLauncher = true, ScreenOrientation = ScreenOrientation.Portrait)]
    public class HomeActivity : Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.Home);

            // Each call looks its button up among the views SetContentView just built, so these
            // calls must follow it.
            OpenOnTap(Resource.Id.btnOurFoundation, typeof(OurFoundationActivity));
            OpenOnTap(Resource.Id.btnBrandAdvantages, typeof(BrandAdvantagesActivity));
            OpenOnTap(Resource.Id.btnOurBrandStory, typeof(OurBrandStoryActivity));
            OpenOnTap(Resource.Id.btnTenSpecifications, typeof(TenSpecificationsActivity));
            OpenOnTap(Resource.Id.btnAngusIsntEqual, typeof(AngusIsntEqualActivity));
            OpenOnTap(Resource.Id.btnChoiceVsNORVOVEX, typeof(ChoiceVsNORVOVEXActivity));
            OpenOnTap(Resource.Id.btnDollarsAndSense, typeof(DollarsAndSenseCalculatorActivity));
            OpenOnTap(Resource.Id.btnLocalConnections, typeof(LocalConnectionsActivity));
            OpenOnTap(Resource.Id.btnPortionControl, typeof(PortionControlActivity));
            OpenOnTap(Resource.Id.btnPortionCalculator, typeof(PortionControlCalculatorActivity));
            OpenOnTap(Resource.Id.btnBrandAssurance, typeof(BrandAssuranceActivity));
        }

        /// <summary>
        /// Binds one button. The lambda captures this call's own activity type, so every button
        /// starts its own screen. A button id missing from the Home layout makes FindViewById
        /// return null, and OnCreate then throws.
        /// </summary>
        void OpenOnTap(int buttonId, Type activity)
        {
            FindViewById<Button>(buttonId).Click += (sender, e) => StartActivity(new Intent(ApplicationContext, activity));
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
            Flurry.Analytics.FlurryAgent.LogEvent("Viewed: Home");
        }
    }
}
