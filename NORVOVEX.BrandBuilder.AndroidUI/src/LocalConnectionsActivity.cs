/*
 * Lists producer profiles for one of four regions, with the region chosen by a map-button tap or
 * by the device's location. OnCreate wires the buttons, fades in an activity indicator and starts
 * the location lookup, asking for fine-location permission first if needed. A location fix or a
 * tap calls GetRancherProfilesByRegion, which awaits the fetch, stores RancherProfiles and binds a
 * ProducerViewAdapter on the UI thread, hiding the indicator. A non-null RancherProfiles is the
 * shared signal that later location fixes are ignored.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Flurry.Analytics;
using System.Collections.Generic;
using System.Linq;
using System;

using NORVOVEX.BrandBuilder.Portable;
using Android.Graphics;
using Android.Views.Animations;

namespace NORVOVEX.BrandBuilder.AndroidUI
{
    /// <summary>
    /// SingleInstance keeps one instance of this screen in its own task, so launching it again
    /// brings back the existing instance with its loaded profiles.
    /// </summary>
    [Activity(Label = "Local Connections", ScreenOrientation = ScreenOrientation.Portrait, LaunchMode = LaunchMode.SingleInstance)]
    public class LocalConnectionsActivity : Activity, View.IOnClickListener
    {
        /// <summary>
        /// Created in OnCreate with the base context, started whenever permission is held and
        /// stopped in OnPause.
        /// </summary>
        private LocationFinder _locationFinder;
        /// <summary>
        /// Overlay that is visible while profiles load; CancelActivityIndicator hides it once an
        /// adapter is bound.
        /// </summary>
        private FrameLayout flActivityIndicator;
        private AlphaAnimation inAnimation;
        private AlphaAnimation outAnimation;

        /// <summary>
        /// Null until the first successful fetch; HandleLocationHasBeenFound relies on that null to
        /// decide whether a location may still pick the region.
        /// </summary>
        IEnumerable<RancherProfile> RancherProfiles { get; set; }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.LocalConnections);

            var btnRegion1 = FindViewById<Button>(Resource.Id.btnRegion1);
            btnRegion1.Click += btnRegion1Tap;
            var btnRegion2 = FindViewById<Button>(Resource.Id.btnRegion2);
            btnRegion2.Click += btnRegion2Tap;
            var btnRegion3 = FindViewById<Button>(Resource.Id.btnRegion3);
            btnRegion3.Click += btnRegion3Tap;
            var btnRegion4 = FindViewById<Button>(Resource.Id.btnRegion4);
            btnRegion4.Click += btnRegion4Tap;

            flActivityIndicator = FindViewById<FrameLayout>(Resource.Id.flActivityIndicator);

            var lblConnectionStandards = FindViewById<TextView> (Resource.Id.lblConnectionStandards);
            lblConnectionStandards.TextFormatted = Html.FromHtml("The <i>Prairie Reserve</i> <sup>&reg;</sup> brand supports local farmers and ranchers in your region. You can drive this point home by using local rancher stories. Help your customers make the connection between the brand and the names and faces of the hard workers behind it.");

            var lblBuildingCommunity = FindViewById<TextView> (Resource.Id.lblBuildingCommunity);
            lblBuildingCommunity.TextFormatted = Html.FromHtml("Your customers can have pride knowing that each pound of <i>Prairie Reserve</i> <sup>&reg;</sup> brand product sold goes back to support and benefit local farming and ranching families in your region and communites.");

            var producersScrollView = FindViewById<ScrollView>(Resource.Id.svProducers);
            producersScrollView.Touch += ScrollViewTouch;

            var producersListView = FindViewById<ListView>(Resource.Id.producersListView);
            producersListView.Touch += ListViewTouch;

            _locationFinder = new LocationFinder(BaseContext);
            _locationFinder.LocationHasBeenFound += HandleLocationHasBeenFound;

            // Fades the indicator in over 200 ms; it stays visible until a region's profiles have
            // been bound.
            inAnimation = new AlphaAnimation(0f, 1f);
            inAnimation.Duration = 200;
            flActivityIndicator.Animation = inAnimation;
            flActivityIndicator.Visibility = ViewStates.Visible;

            // May end in an automatic region choice. Without permission, only the request is made
            // here and no lookup starts.
            FindLocation();
        }

        private void FindLocation()
        {
            const string permission = Android.Manifest.Permission.AccessFineLocation;

            string[] permissions = new string[] { permission };

            // Check if we need to ask for permission first
            if (CheckSelfPermission(permission) != Permission.Granted)
            {
                // After the user grants the permission, the finder is started by OnResume, which
                // runs again once the permission dialog closes.
                RequestPermissions(permissions, 200);
            }
            else
            {
                _locationFinder.StartLocationFinder();
            }
        }

        void ListViewTouch(object sender, View.TouchEventArgs e)
        {
            // The list sits inside a scroll view, so touching the list tells its parent not to
            // intercept and lets drags scroll the list itself; with Handled false, normal touch
            // handling still runs.
            FindViewById(Resource.Id.producersListView).Parent.RequestDisallowInterceptTouchEvent(true);
            e.Handled = false;
        }

        public void OnClick(View v)
        {
            // The clicked view is expected to be a TextView whose hint holds the video URL; for
            // any other view the as-cast gives null and reading Hint throws.
            var url = (v as TextView).Hint;

            FlurryAgent.LogEvent("Viewed: Producer Video");

            var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));
            StartActivity (intent);
        }

        void ScrollViewTouch(object sender, View.TouchEventArgs e)
        {
            // Touching the outer scroll view hands interception back, so drags outside the list
            // scroll the whole page again.
            FindViewById(Resource.Id.producersListView).Parent.RequestDisallowInterceptTouchEvent(false);
            e.Handled = false;
        }

        /// <summary>
        /// Each region handler logs its own event and marks its map button selected. It then resets
        /// the other three buttons and loads that region's profiles. The four handlers differ only
        /// in the region number and which image is marked selected.
        /// </summary>
        void btnRegion1Tap(object sender, System.EventArgs e)
        {
            FlurryAgent.LogEvent("Viewed: Local Connections Region 1");
            var btnRegion1 = FindViewById<Button>(Resource.Id.btnRegion1);
            btnRegion1.SetBackgroundResource(Resource.Mipmap.btn_map_nw_selected);
            var btnRegion2 = FindViewById<Button>(Resource.Id.btnRegion2);
            btnRegion2.SetBackgroundResource(Resource.Mipmap.btn_map_ne);
            var btnRegion3 = FindViewById<Button>(Resource.Id.btnRegion3);
            btnRegion3.SetBackgroundResource(Resource.Mipmap.btn_map_sw);
            var btnRegion4 = FindViewById<Button>(Resource.Id.btnRegion4);
            btnRegion4.SetBackgroundResource(Resource.Mipmap.btn_map_se);

            GetRancherProfilesByRegion(1);
        }

        void btnRegion2Tap(object sender, System.EventArgs e)
        {
            FlurryAgent.LogEvent("Viewed: Local Connections Region 2");
            var btnRegion1 = FindViewById<Button>(Resource.Id.btnRegion1);
            btnRegion1.SetBackgroundResource(Resource.Mipmap.btn_map_nw);
            var btnRegion2 = FindViewById<Button>(Resource.Id.btnRegion2);
            btnRegion2.SetBackgroundResource(Resource.Mipmap.btn_map_ne_selected);
            var btnRegion3 = FindViewById<Button>(Resource.Id.btnRegion3);
            btnRegion3.SetBackgroundResource(Resource.Mipmap.btn_map_sw);
            var btnRegion4 = FindViewById<Button>(Resource.Id.btnRegion4);
            btnRegion4.SetBackgroundResource(Resource.Mipmap.btn_map_se);

            GetRancherProfilesByRegion(2);
        }

        void btnRegion3Tap(object sender, System.EventArgs e)
        {
            FlurryAgent.LogEvent ("Viewed: Local Connections Region 3");
            var btnRegion1 = FindViewById<Button>(Resource.Id.btnRegion1);
            btnRegion1.SetBackgroundResource(Resource.Mipmap.btn_map_nw);
            var btnRegion2 = FindViewById<Button>(Resource.Id.btnRegion2);
            btnRegion2.SetBackgroundResource(Resource.Mipmap.btn_map_ne);
            var btnRegion3 = FindViewById<Button>(Resource.Id.btnRegion3);
            btnRegion3.SetBackgroundResource(Resource.Mipmap.btn_map_sw_selected);
            var btnRegion4 = FindViewById<Button>(Resource.Id.btnRegion4);
            btnRegion4.SetBackgroundResource(Resource.Mipmap.btn_map_se);

            GetRancherProfilesByRegion(3);
        }

        void btnRegion4Tap(object sender, System.EventArgs e)
        {
            FlurryAgent.LogEvent ("Viewed: Local Connections Region 4");
            var btnRegion1 = FindViewById<Button>(Resource.Id.btnRegion1);
            btnRegion1.SetBackgroundResource(Resource.Mipmap.btn_map_nw);
            var btnRegion2 = FindViewById<Button>(Resource.Id.btnRegion2);
            btnRegion2.SetBackgroundResource(Resource.Mipmap.btn_map_ne);
            var btnRegion3 = FindViewById<Button>(Resource.Id.btnRegion3);
            btnRegion3.SetBackgroundResource(Resource.Mipmap.btn_map_sw);
            var btnRegion4 = FindViewById<Button>(Resource.Id.btnRegion4);
            btnRegion4.SetBackgroundResource(Resource.Mipmap.btn_map_se_selected);

            GetRancherProfilesByRegion(4);
        }

        /// <summary>
        /// Declared async void so click handlers can call it directly. Because nothing awaits it,
        /// every exception from the fetch or the binding is caught here and shown as a dialog.
        /// </summary>
        async void GetRancherProfilesByRegion(int region)
        {
            try
            {
                var producers = new Producers(region);
                // Once this assignment succeeds, RancherProfiles is non-null and location fixes no
                // longer change the region; a later tap still replaces the profiles. If the fetch
                // throws, the previous value and the indicator are left as they were.
                RancherProfiles = await producers.GetRancherProfiles();
                HandleGetStateProducersCompleted();
            }
            catch (Exception)
            {
                var builder = new AlertDialog.Builder (this);
                builder.SetPositiveButton ("OK", (sender2, args) => 
                {
                    return;    
                });
                builder.SetMessage ("Please try again later or call 555-555-0100 between the hours of 8 AM and 5 PM EST for assistance.");
                builder.SetTitle ("Local Connections Failed");
                builder.Show ();
            }
        }

        void HandleGetStateProducersCompleted ()
        {
            var listView = FindViewById<ListView>(Resource.Id.producersListView);
            // RunOnUiThread lets the adapter be set and the indicator hidden whatever thread the
            // await resumed on; ToList materialises the profiles for the adapter's constructor.
            RunOnUiThread (() => 
            {
                listView.Adapter = new ProducerViewAdapter(this, RancherProfiles.ToList(), this);
                CancelActivityIndicator();
            });            
        }

        protected override void OnStart ()
        {
            base.OnStart ();
            FlurryAgent.OnStartSession(this);
        }

        protected override void OnStop ()
        {
            base.OnStop ();
            FlurryAgent.OnEndSession(this);
        }

        /// <summary>
        /// Once the location permission is granted, the finder starts on every resume and stops on
        /// every pause, so it runs only while the screen is in the foreground. Only a fix that
        /// comes before any region's producers are loaded picks the region.
        /// </summary>
        protected override void OnResume ()
        {
            base.OnResume ();
            FlurryAgent.LogEvent("Viewed: Sales Objections-Local Connections");
            if (CheckSelfPermission(Android.Manifest.Permission.AccessFineLocation) == Permission.Granted)
                _locationFinder.StartLocationFinder ();
        }

        protected override void OnPause ()
        {
            base.OnPause ();
            _locationFinder.StopLocationFinder ();
        }

		void CancelActivityIndicator()
		{
            // A new fade-out animation is built on each call, and Gone removes the indicator from
            // layout as well as hiding it.
            outAnimation = new AlphaAnimation(1f, 0f);
            outAnimation.Duration = 200;
            flActivityIndicator.Animation = outAnimation;
            flActivityIndicator.Visibility = ViewStates.Gone;
		}

        /// <summary>
        /// A null state, or any fix once a region's producers are loaded, is ignored, so the
        /// region the user picked stays. Otherwise the state must be a key in
        /// RegionDictionary.StateByRegion, because First throws when no key matches.
        /// </summary>
        void HandleLocationHasBeenFound(object sender, System.EventArgs args)
        {
            var stateAbbreviation = _locationFinder.CurrentStateAbbreviation;

            if (stateAbbreviation == null || RancherProfiles != null) {
                return;
            }

            RunOnUiThread (() => 
            {
                // Reads the finder's state again inside the UI-thread lambda instead of reusing
                // stateAbbreviation, so the value used is whatever the finder holds when the
                // lambda runs.
                var currentRegion = RegionDictionary.StateByRegion.First(s => s.Key == _locationFinder.CurrentStateAbbreviation).Value;

                // Only the matched button gets its selected image, and the others keep their
                // current images. A value outside 1 to 4 falls to default and loads nothing.
                switch (currentRegion)
                {
                    case 1:
                        var btnRegion1 = FindViewById<Button>(Resource.Id.btnRegion1);
                        btnRegion1.SetBackgroundResource(Resource.Mipmap.btn_map_nw_selected);
                        GetRancherProfilesByRegion(1);
                        break;
                    case 2:
                        var btnRegion2 = FindViewById<Button>(Resource.Id.btnRegion2);
                        btnRegion2.SetBackgroundResource(Resource.Mipmap.btn_map_ne_selected);
                        GetRancherProfilesByRegion(2);
                        break;
                    case 3:
                        var btnRegion3 = FindViewById<Button>(Resource.Id.btnRegion3);
                        btnRegion3.SetBackgroundResource(Resource.Mipmap.btn_map_sw_selected);
                        GetRancherProfilesByRegion(3);
                        break;
                    case 4:
                        var btnRegion4 = FindViewById<Button>(Resource.Id.btnRegion4);
                        btnRegion4.SetBackgroundResource(Resource.Mipmap.btn_map_se_selected);
                        GetRancherProfilesByRegion(4);
                        break;

                    default:
                        break;
                }
            });
        }
    }
}
