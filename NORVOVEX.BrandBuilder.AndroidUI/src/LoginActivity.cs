/*
 * Handles licensee sign-in. OnCreate wires the login and register buttons, and a login tap runs
 * ValidateInput before it calls Login. Login sends the trimmed email and password through Members
 * and reads back a token. A non-empty token is stored as JWT in the "BrandBuilder" shared
 * preferences, together with the user id taken from it, and the app opens BrandAssuranceActivity.
 * An empty token or an exception shows an alert instead. OnResume skips the form and opens
 * HomeActivity when a suitable user id is already stored, while OnStart and OnStop open and close
 * an analytics session.
 */
using System;
using Android.App;
using Android.Content;
using Android.Widget;
using Android.OS;
using System.Timers;
using System.Threading.Tasks;
using Android;
using Android.Views.InputMethods;
using Android.Views;
using Android.Content.PM;
using NORVOVEX.BrandBuilder.Portable;

namespace NORVOVEX.BrandBuilder.AndroidUI
{
    [Activity(Label = "Licensee Login", ScreenOrientation = ScreenOrientation.Portrait)]
    public class LoginActivity : Activity
    {

        /// <summary>
        /// Both ValidateInput and Login read these fields and trim the text first, so leading or
        /// trailing spaces never reach the check or the service.
        /// </summary>
        EditText etEmailAddress;
        EditText etPassword;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate (bundle);

			SetContentView (Resource.Layout.LoginPage);

            etEmailAddress = FindViewById<EditText>(Resource.Id.etEmailAddress);
            etPassword = FindViewById<EditText>(Resource.Id.etPassword);

            var btnLogin = FindViewById<Button>(Resource.Id.btnLogin);
            var btnRegister = FindViewById<Button>(Resource.Id.btnRegister);

            btnLogin.Click += btnLoginTap;
            btnRegister.Click += btnRegisterTap;

        }

        private void btnLoginTap(object sender, EventArgs e)
        {
            if(ValidateInput())
            {
                // Login is started without being awaited, so the tap handler returns while the
                // request runs, and Login reports the outcome itself.
                Login();
            }
            else
            {
                AlertDialog.Builder alert = new AlertDialog.Builder(this);
                alert.SetPositiveButton("OK",
                (sender2, args) =>
                {

                });
                alert.SetMessage("Please verify that email address is in the correct format and that the password is at least 6 characters");
                alert.SetTitle("Invalid Input");
                alert.Show();
            }
        }

        async Task Login()
        {
            try
            {
                string token = await new Members(etEmailAddress.Text.Trim(), etPassword.Text.Trim()).Login();
                // Quote characters become spaces and are trimmed off, so a quoted token is stored
                // bare and a quoted empty reply counts as a failed login.
                token = token.Replace('"', ' ').Trim();
                if (!string.IsNullOrEmpty(token))
                {
                    // Other screens read this private "BrandBuilder" preferences file for JWT and
                    // for the impersonation keys.
                    var settings = ApplicationContext.GetSharedPreferences("BrandBuilder", FileCreationMode.Private);
                    var editor = settings.Edit();
                    editor.PutString("JWT", token);

                    string userId = JwtTools.ExtractGuidFromToken(token);
                    editor.PutString("UserId", userId);
                    // Commit writes both keys before any navigation happens, so the next screen
                    // already finds JWT and UserId saved.
                    editor.Commit();

                    // A successful login leads to BrandAssuranceActivity, whereas a user id that
                    // is already stored leads OnResume to HomeActivity.
                    RunOnUiThread(GoToBrandAssurance);                    
                }
                else
                {
                    RunOnUiThread(DisplayFailedLoginMessage);
                }
            }
            catch (Exception ex)
            {
                AlertDialog.Builder alert = new AlertDialog.Builder(this);
                alert.SetPositiveButton("OK",
                (sender, args) =>
                {

                });
                alert.SetMessage("Please try again later or call 555-555-0100 between the hours of 8 AM and 5 PM EST for assistance.");
                alert.SetTitle("Login Failed");
                alert.Show();
            }
        }

        private void DisplayFailedLoginMessage()
        {
            AlertDialog.Builder alert = new AlertDialog.Builder(this);
            alert.SetPositiveButton("OK",
            (sender, args) =>
            {

            });
            alert.SetMessage("Please make sure that your email address and password are correct and that your device has an internet connection. If you continue to have issues, please call 555-555-0100 between the hours of 8 AM and 5 PM EST.");
            alert.SetTitle("Login Failed");
            alert.Show();
        }

        void GoToHome()
        {
            Intent controlIntent = new Intent(this.ApplicationContext, typeof(HomeActivity));
            this.StartActivity(controlIntent);

        }

        void GoToBrandAssurance()
        {
            Intent controlIntent = new Intent(this.ApplicationContext, typeof(BrandAssuranceActivity));
            this.StartActivity(controlIntent);

        }

        private void btnRegisterTap(object sender, EventArgs e)
        {
            Intent i = new Intent(this.ApplicationContext, typeof(RegisterActivity));
            this.StartActivity(i);
        }

        private bool ValidateInput()
        {
            var email = etEmailAddress.Text.Trim();
            var isValidEmail = email.Length > 0 && email.Contains("@") && email.Contains(".");

            var password = etPassword.Text.Trim();
            // The trimmed password needs more than five characters, so "12345" fails and "123456"
            // passes, which matches the six-character minimum named in the alert.
            var isValidPassword = password.Length > 5;

            return isValidEmail && isValidPassword;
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

            string userId = StoredUserId.GetStoredUserIdFromDevice(this);

            if (!string.IsNullOrEmpty(userId))
            {

                // Only a stored id exactly 36 characters long counts as a signed-in user; any
                // other non-empty value leaves the login form on screen.
                if (userId.Length.Equals(36))
                {
                    GoToHome();
                }

            }

            Flurry.Analytics.FlurryAgent.LogEvent("Viewed: Login");
        }

    }
}
