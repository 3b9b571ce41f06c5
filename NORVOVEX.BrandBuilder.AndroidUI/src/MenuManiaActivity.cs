/*
 * Lists the companies near the device that still need a menu, and lets the user email that list or
 * open a submission for one entry. OnResume sends a user with no stored JWT to LoginActivity;
 * otherwise, until a list has been retrieved, it calls FindLocation, which asks for fine-location
 * permission if needed and starts LocationFinder. When the finder raises LocationHasBeenFound, the
 * handler fetches the list through MenuMania with the stored JWT and an optional impersonated
 * company key. BindMenuCompanies then fills the ListView through MenuViewAdapter, appends an
 * unlisted entry or shows a status alert, and hides the loading overlay that has been visible
 * since OnCreate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Android;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using NORVOVEX.BrandBuilder.Portable;

namespace NORVOVEX.BrandBuilder.AndroidUI
{
    /// <summary>
    /// SingleInstance keeps one copy of this screen, so returning to it reuses a list already
    /// retrieved instead of starting a new lookup.
    /// </summary>
    [Activity(Label = "Menus Needed", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, LaunchMode = Android.Content.PM.LaunchMode.SingleInstance)]
    public class MenuManiaActivity : Activity
    {
        /// <summary>
        /// Created in OnCreate from BaseContext. Its Latitude and Longitude feed both the list
        /// request and the email request, so SendEmail sends whatever position the finder reports
        /// when the button is tapped.
        /// </summary>
        private LocationFinder locationFinder;
        private FrameLayout flActivityIndicator;
        private Android.Views.Animations.AlphaAnimation inAnimation;
        private Android.Views.Animations.AlphaAnimation outAnimation;
        /// <summary>
        /// Set once a list has been fetched; until then OnResume looks for the location again.
        /// </summary>
        private bool _isListRetrieved;

        /// <summary>
        /// Companies is null until the first location arrives. BindMenuCompanies appends a CoKey -1
        /// entry to it, MenuViewAdapter is given this same list, and MenuCompanySelected indexes it
        /// by row position, so the row order and the list order must stay the same.
        /// </summary>
        List<MenuNeededCompany> Companies { get; set; }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.MenuPage);

            var listView = FindViewById<ListView>(Resource.Id.listView);
            listView.ItemClick += MenuCompanySelected;
            // The list sits inside the scroll view svMenuManiaMain. The two touch handlers below
            // switch whether the list's parent may intercept touches, so a drag on the list
            // scrolls the list and a drag elsewhere scrolls the page.
            listView.Touch += listViewTouch;
            FindViewById<ScrollView>(Resource.Id.svMenuManiaMain).Touch += svMenuManiaMainTouch;

            flActivityIndicator = FindViewById<FrameLayout>(Resource.Id.flActivityIndicator);

            var btnEmailList = FindViewById<Button>(Resource.Id.btnEmailList);
            btnEmailList.Click += btnEmailThisListTap;
            locationFinder = new LocationFinder(BaseContext);
            locationFinder.LocationHasBeenFound += HandleLocationHasBeenFound;

            // A 200 ms fade from transparent to opaque. The overlay stays visible until
            // CancelActivityIndicator hides it after binding.
            inAnimation = new Android.Views.Animations.AlphaAnimation(0f, 1f) { Duration = 200 };
            flActivityIndicator.Animation = inAnimation;

            flActivityIndicator.Visibility = ViewStates.Visible;

        }

        private async void btnEmailThisListTap(object sender, EventArgs e)
        {
            // The email request is awaited, so the UI thread stays free; the success alert
            // appears only when the service reports true.
            if (await SendEmail())
            {
                AlertDialog.Builder alert = new AlertDialog.Builder(this);
                alert.SetPositiveButton("OK",
                (sender2, args) =>
                {

                });
                alert.SetMessage("The Menus Mania list has been sent to the email address associated with your account.");
                alert.SetTitle("Success");
                alert.Show();
            }

        }

        public async Task<bool> SendEmail()
        {
            try
            {
                var settings = ApplicationContext.GetSharedPreferences("BrandBuilder", FileCreationMode.Private);
                var jwt = settings.GetString("JWT", null);
                // A missing key defaults to "0". A stored value that is not an integer also leaves
                // parsedCoKey at 0, because TryParse sets its out value to 0 when it fails.
                var coKeyString = settings.GetString("CoKeyToImpersonate", "0");
                int parsedCoKey;
                int.TryParse(coKeyString, out parsedCoKey);

                
                // Unlike GetCompanyList, this call always uses the four-argument constructor and
                // passes 0 when no company is impersonated.
                return await new MenuMania(locationFinder.Latitude, locationFinder.Longitude, jwt, parsedCoKey).EmailMenusNeededList();

            }
            catch (Exception)
            {
                // Any exception, from the preferences or from the request, shows this alert, and
                // the method then falls through to return false, so the caller shows no success
                // message.
                AlertDialog.Builder alert = new AlertDialog.Builder(this);
                alert.SetPositiveButton("OK",
                (sender, args) =>
                {

                });
                alert.SetMessage("Please call 555-555-0100 between the hours of 8 AM and 5 PM EST to resolve this issue.");
                alert.SetTitle("Error while sending Menus Needed email");
                alert.Show();
            }

            return false;
        }

        private void FindLocation()
        {
            string[] permissions = { Android.Manifest.Permission.AccessFineLocation };

            // A request is made only when permission is reported as Denied; if permission is
            // already held, the finder starts at once.
            if (CheckSelfPermission(Android.Manifest.Permission.AccessFineLocation) == Android.Content.PM.Permission.Denied)
            {
                // Request code 200 routes the answer back through OnRequestPermissionsResult,
                // which calls FindLocation again once permission is granted and closes the screen
                // when it is denied.
                RequestPermissions(permissions, 200);
            }
            else
            {
                locationFinder.StartLocationFinder();
            }

        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            if (requestCode == 200)
            {
                // The list needs the location, so a denial closes the screen; asking again would
                // loop, because the permission dialog pauses and resumes this screen.
                if (Array.TrueForAll(grantResults, r => r == Android.Content.PM.Permission.Granted))
                    FindLocation();
                else
                    Finish();

            }
            else
            {
                base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            }
        }

        private void svMenuManiaMainTouch(object sender, View.TouchEventArgs e)
        {
            // Touching the scroll view lets the list's ancestors intercept again, which undoes
            // what listViewTouch set. Handled stays false so the scroll view still handles the
            // touch itself.
            FindViewById(Resource.Id.listView).Parent.RequestDisallowInterceptTouchEvent(false);
            e.Handled = false;
        }

        void listViewTouch(object sender, View.TouchEventArgs e)
        {
            // While the list is touched, its parent chain may not intercept, so the inner list
            // scrolls. Handled stays false so the list still handles the touch itself.
            FindViewById(Resource.Id.listView).Parent.RequestDisallowInterceptTouchEvent(true);
            e.Handled = false;
        }

        void MenuCompanySelected(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Only a company whose MenuReceivedDate equals DateTime.MinValue opens a submission;
            // tapping any other row does nothing.
            if (Companies.ElementAt(e.Position).MenuReceivedDate == DateTime.MinValue)
            {
                var controlIntent = new Intent(this.ApplicationContext, typeof(MenuSubmissionActivity));
                // The company is passed as JSON under "MNCompany", and MenuSubmissionActivity
                // deserializes it in OnCreate. The CoKey -1 entry added in BindMenuCompanies is
                // passed the same way and becomes an "Other" placeholder there.
                controlIntent.PutExtra("MNCompany", Newtonsoft.Json.JsonConvert.SerializeObject(Companies.ElementAt(e.Position)));

                this.StartActivity(controlIntent);


            }
        }

        void BindMenuCompanies()
        {
            var settings = ApplicationContext.GetSharedPreferences("BrandBuilder", FileCreationMode.Private);
            // The label shows the impersonated company name, or stays empty when no name is
            // stored.
            var companyName = settings.GetString("DbaNameToImpersonate", "");

            FindViewById<TextView>(Resource.Id.tvCompanyName).Text = companyName;

            var listView = FindViewById<ListView>(Resource.Id.listView);

            // An empty list, which GetCompanyList also returns after a failure, hides the email
            // button, shows an alert and lists a single submit-unlisted entry.
            if (!Companies.Any())
            {
                var btnEmailList = FindViewById<Button>(Resource.Id.btnEmailList);
                btnEmailList.Visibility = ViewStates.Invisible;

                AlertDialog.Builder alert = new AlertDialog.Builder(this);
                alert.SetPositiveButton("OK",
                (sender, args) =>
                {

                });
                alert.SetMessage("Please keep checking back for menus on your list.");
                alert.SetTitle("No menus needed");
                alert.Show();

                MenuNeededCompany unlisted = new MenuNeededCompany();
                // CoKey -1 marks this added entry. MenuViewAdapter shows its name without a
                // distance, and MenuSubmissionActivity replaces it with an "Other" company.
                unlisted.CoKey = -1;
                unlisted.DbaName = "+ Submit Unlisted Menu";
                Companies.Add(unlisted);

                RunOnUiThread(() => listView.Adapter = new MenuViewAdapter(this, Companies));

                CancelActivityIndicator();

                // The method returns early because the overlay has already been hidden just above.
                return;
            }
            // The first entry's CoKey decides what happens. A positive key means a real list,
            // which gets an unlisted entry appended and is bound. A first key of -1 or -2 is a
            // status marker: it shows an alert and binds nothing. Any other first key binds
            // nothing and only hides the overlay. For example, a first key of 42 binds the list
            // plus one extra row, while -2 shows the setup alert.
            if (Companies.Count() > 0 && Companies.ElementAt(0).CoKey > 0)
            {
                MenuNeededCompany unlisted = new MenuNeededCompany();
                unlisted.CoKey = -1;
                unlisted.DbaName = "+ Unlisted Restaurant";
                Companies.Add(unlisted);

                RunOnUiThread(() => listView.Adapter = new MenuViewAdapter(this, Companies));
            }
            else if(Companies.ElementAt(0).CoKey == -1)
            {
                AlertDialog.Builder alert = new AlertDialog.Builder(this);
                alert.SetPositiveButton("OK",
                (sender, args) =>
                {

                });
                alert.SetMessage("Please click on the verification link in the confirmation email that was sent to you when you registered to view this content.");
                alert.SetTitle("Verify Email Address");
                alert.Show();
            }
            else if(Companies.ElementAt(0).CoKey == -2)
            {
                AlertDialog.Builder alert = new AlertDialog.Builder(this);
                alert.SetPositiveButton("OK",
                (sender, args) =>
                {

                });
                alert.SetMessage("We are linking your account to your company's information - please check back later. If you continue to see this message, contact us at 555-555-0100 between the hours of 8 AM and 5 PM EST.");
                alert.SetTitle("Account Setup In Progress");
                alert.Show();
            }

            CancelActivityIndicator();
        }

        private void CancelActivityIndicator()
        {
            // The overlay fades from opaque to transparent over 200 ms and is then set to Gone, so
            // it no longer takes space or touches.
            outAnimation = new Android.Views.Animations.AlphaAnimation(1f, 0f) { Duration = 200 };
            flActivityIndicator.Animation = outAnimation;

            flActivityIndicator.Visibility = ViewStates.Gone;
        }

        private void HandleLocationHasBeenFound(object sender, EventArgs args)
        {
            // The handler waits for GetCompanyList through Result, then moves the binding onto the
            // UI thread with RunOnUiThread.
            Companies = GetCompanyList().Result;

            RunOnUiThread(BindMenuCompanies);

        }



        public async Task<List<MenuNeededCompany>> GetCompanyList()
        {
            try
            {
                var settings = ApplicationContext.GetSharedPreferences("BrandBuilder", FileCreationMode.Private);
                var jwt = settings.GetString("JWT", null);
                var coKeyString = settings.GetString("CoKeyToImpersonate", "0");
                int parsedCoKey;
                int.TryParse(coKeyString, out parsedCoKey);

                // A company key of 0, including one from a missing or unparsable preference, uses
                // the three-argument constructor with no impersonation. Any other value is passed
                // on as the company to act for, so a stored "1234" becomes 1234 and selects the
                // four-argument form.
                var companies = await (parsedCoKey == 0 ?
                    new MenuMania(locationFinder.Latitude, locationFinder.Longitude, jwt) :
                    new MenuMania(locationFinder.Latitude, locationFinder.Longitude, jwt, parsedCoKey)).GetMenusNeededCompanies();

                // The flag is set only after a successful request, so after a failure OnResume
                // looks for the location again on the next resume.
                _isListRetrieved = true;

                return companies;
            }
            catch (Exception ex)
            {
                // The failure alert is shown here and an empty list is returned, so
                // BindMenuCompanies still runs and takes its empty-list branch.
                AlertDialog.Builder alert = new AlertDialog.Builder(this);
                alert.SetPositiveButton("OK",
                (sender, args) =>
                {

                });
                alert.SetMessage("Please call 555-555-0100 between the hours of 8 AM and 5 PM EST for assistance.");
                alert.SetTitle("Sorry, something went wrong.");
                alert.Show();
            }
            return new List<MenuNeededCompany>();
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
            // The finder stops when the screen is no longer visible; it restarts through
            // FindLocation, which OnResume calls until a list has been retrieved.
            locationFinder.StopLocationFinder();
        }

        protected override void OnResume()
        {
            base.OnResume();

            var settings = ApplicationContext.GetSharedPreferences("BrandBuilder", FileCreationMode.Private);
            var jwt = settings.GetString("JWT", null);

            // Without a stored JWT the login screen is started and no location lookup begins.
            if (string.IsNullOrEmpty(jwt))
            {

                var controlIntent = new Intent(this.ApplicationContext, typeof(LoginActivity));
                this.StartActivity(controlIntent);
            }
            else
            {

                Flurry.Analytics.FlurryAgent.LogEvent("Viewed: Menu Mania");
             
                if (!_isListRetrieved)
                    FindLocation();
            }

        }
    }
}
