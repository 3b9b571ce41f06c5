/*
 * Collects licensee registration details, checks them locally, and sends them through
 * Members.Register. A token reply is saved with the id extracted from it to private shared
 * preferences under "BrandBuilder", and then the menu screen opens. On submit, input is copied
 * from the EditText fields into the string fields, and Register reads those string fields, so they
 * must be filled before it runs. Each resume reads the same preferences and skips ahead to the
 * home screen when an id of the expected length is already stored.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using NORVOVEX.BrandBuilder.Portable;
using Android.Text;

namespace NORVOVEX.BrandBuilder.AndroidUI
{
    [Activity(Label = "Licensee Registration", ScreenOrientation=Android.Content.PM.ScreenOrientation.Portrait)]
    public class RegisterActivity : Activity
    {
        EditText etFullName; EditText etJobTitle; EditText etCompany; EditText etLocation; EditText etSpecialist;
        EditText etPhone; EditText etWorkEmail; EditText etRegPassword;
        /// <summary>
        /// Trimmed inputs captured on submit, which Register builds the member from instead of
        /// reading the views. Location has no field of its own because it is folded into
        /// companyName.
        /// </summary>
        string name; string jobTitle; string companyName; string norvovexSpecialist; string phoneNumber; string emailAddress; string password;
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.Register);
            etFullName = FindViewById<EditText>(Resource.Id.etRegisterName);
            etJobTitle = FindViewById<EditText>(Resource.Id.etRegisterJobTitle);
            etCompany = FindViewById<EditText>(Resource.Id.etRegisterCompany);
            etLocation = FindViewById<EditText>(Resource.Id.etRegisterLocation);
            etSpecialist = FindViewById<EditText>(Resource.Id.etRegisterNORVOVEXSpecialist);
            etPhone = FindViewById<EditText>(Resource.Id.etRegisterPhone);
            etWorkEmail = FindViewById<EditText>(Resource.Id.etRegisterEmailAddress);
            etRegPassword = FindViewById<EditText>(Resource.Id.etRegisterPassword);

            Button btnSubmit = FindViewById<Button>(Resource.Id.btnSubmit);
            btnSubmit.Click += btnSubmitRegistrationTap;
        }

        /// <summary>
        /// Nothing is copied or sent unless every field passes ValidateInput, and a failing form
        /// only produces the list dialog.
        /// </summary>
        private void btnSubmitRegistrationTap(object sender, EventArgs e)
        {
            if (ValidateInput())
            {
                name = etFullName.Text.Trim();
                jobTitle = etJobTitle.Text.Trim();
                // Company and location are sent as one value joined by a spaced dash, so "Ranch"
                // and "Town" become "Ranch - Town".
                companyName = etCompany.Text.Trim() + " - " + etLocation.Text.Trim();
                norvovexSpecialist = etSpecialist.Text.Trim();
                phoneNumber = etPhone.Text.Trim();
                emailAddress = etWorkEmail.Text.Trim();
                password = etRegPassword.Text.Trim();
                Register();
            }
        }

        /// <summary>
        /// Returns false when the email is already taken or an exception is caught. Returns true
        /// both after storing a token and after showing the failed-registration dialog for an empty
        /// reply.
        /// </summary>
        private async Task<bool> Register()
        {
            try
            {
                Members objMember = new Members(name, jobTitle, companyName, norvovexSpecialist, phoneNumber, emailAddress, password);
                string registerResult = await objMember.Register();
                if (!string.IsNullOrEmpty(registerResult))
                {
                    // Quote characters become spaces and are trimmed off, so a quoted reply still
                    // equals the compared text.
                    registerResult = registerResult.Replace('"', ' ').Trim();
                    if (registerResult == "Email already used")
                    {
                        RunOnUiThread(() => DisplayEmailAddressExistsMessage());
                        return false;
                    }
                    // Any other non-empty reply is taken as the token. It shares the
                    // "BrandBuilder" file with the id that OnResume reads, and Commit writes both
                    // synchronously before navigating.
                    ISharedPreferencesEditor editor = ApplicationContext.GetSharedPreferences("BrandBuilder", FileCreationMode.Private).Edit();
                    editor.PutString("JWT", registerResult);
                    string MemberGUID = JwtTools.ExtractGuidFromToken(registerResult);
                    editor.PutString("UserId", MemberGUID);
                    editor.Commit();
                    RunOnUiThread(() => GoToMenuMania());
                }
                else
                {
                    RunOnUiThread(() => DisplayFailedRegistrationMessage());                    
                }
                return true;
            }
            catch (Exception)
            {
                AlertDialog.Builder alert = new AlertDialog.Builder(this);
                alert.SetPositiveButton("OK", (sender2, args) => { return; });
                alert.SetMessage("Please call 555-010-0199 between the hours of 8 AM and 5 PM EST to resolve this issue.").SetTitle("Error while trying to register").Show();
            }
            return false;
        }

        private void DisplayEmailAddressExistsMessage()
        {
            AlertDialog.Builder alert = new AlertDialog.Builder(this);
            alert.SetPositiveButton("OK", (sender2, args) => { return; });
            alert.SetMessage("Your email address is already associated with a licensee services profile. Please call 555-010-0199 between the hours of 8 AM and 5 PM EST for assistance logging in.").SetTitle("Email Address Exists").Show();
        }

        /// <summary>
        /// Appends the label of every failing field rather than stopping at the first, then shows
        /// them all in one dialog, and returns true only when none failed. Lengths are measured
        /// after trimming, so surrounding spaces never count.
        /// </summary>
        private bool ValidateInput()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();            

            // Full name needs more than three characters and an inner space: "Al B" (four
            // characters, one space) passes, while "Albert" fails for lacking a space.
            if (string.IsNullOrEmpty(etFullName.Text) || etFullName.Text.Trim().Length <= 3 || !(etFullName.Text.Trim().Contains(' ')))
                sb.AppendLine("Full Name");
            if (string.IsNullOrEmpty(etJobTitle.Text) || etJobTitle.Text.Trim().Length <= 2)
                sb.AppendLine("Job Title");
            if (string.IsNullOrEmpty(etCompany.Text) || etCompany.Text.Trim().Length <= 2)
                sb.AppendLine("Company Name");
            if (string.IsNullOrEmpty(etLocation.Text) || etLocation.Text.Trim().Length <= 2)
                sb.AppendLine("Location");
            if (string.IsNullOrEmpty(etSpecialist.Text) || etSpecialist.Text.Trim().Length <= 3)
                sb.AppendLine("NORVOVEX Specialist Name");
            // Accepts ten digits, with an optional parenthesised first group and an optional dash,
            // dot or space after each group. "1234567890" and "(123) 456-7890" pass, but anything
            // with a leading country code fails.
            if (string.IsNullOrEmpty(etPhone.Text) || !(System.Text.RegularExpressions.Regex.IsMatch(etPhone.Text.Trim(), @"^\(?([0-9]{3})\)?[-. ]?([0-9]{3})[-. ]?([0-9]{4})$")))
                sb.AppendLine("Phone Number");
            if (string.IsNullOrEmpty(etWorkEmail.Text) || !(System.Text.RegularExpressions.Regex.IsMatch(etWorkEmail.Text.Trim().ToLower(), @"^[_a-z0-9-]+(\.[_a-z0-9-]+)*@[a-z0-9-]+(\.[a-z0-9-]+)*(\.[a-z]{2,4})$")))
                sb.AppendLine("Email Address");
            if (string.IsNullOrEmpty(etRegPassword.Text) || etRegPassword.Text.Trim().Length <= 5)
                sb.AppendLine("Password");

            if (!(string.IsNullOrEmpty(sb.ToString())))
            {
                AlertDialog.Builder alert = new AlertDialog.Builder(this);
                alert.SetPositiveButton("OK", (sender2, args) => { return; });
                alert.SetMessage("Please check the values in the following fields: " + System.Environment.NewLine + sb.ToString()).SetTitle("Invalid Entries Found").Show();
                return false;
            }
            return true;
        }

        private void DisplayFailedRegistrationMessage()
        {
            AlertDialog.Builder alert = new AlertDialog.Builder(this);
            alert.SetPositiveButton("OK", (sender2, args) => { return; });
            alert.SetMessage("Please try again later or call 555-010-0199 between the hours of 8 AM and 5 PM EST for assistance.").SetTitle("Registration Failed").Show();
        }

        private void GoToMenuMania()
        {
            // The registration screen is not finished here, so it stays on the back stack beneath
            // the menu.
            Intent menuActivity = new Intent(this.ApplicationContext, typeof(MenuManiaActivity));
            this.StartActivity(menuActivity);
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
            string sUserId = this.ApplicationContext.GetSharedPreferences("BrandBuilder", FileCreationMode.Private).GetString("UserId", null);
            if (!(string.IsNullOrEmpty(sUserId)))
            {
                // Only a stored id of exactly 36 characters counts as signed in and sends the user
                // home. A missing key returns null, which the outer check skips, and any other
                // value leaves the form open; the view event is logged either way.
                if (sUserId.Length.Equals(36))
                {
                    GoToHome();
                }
            }
            Flurry.Analytics.FlurryAgent.LogEvent("Viewed: Register");
        }

        private void GoToHome()
        {
            Intent homePage = new Intent(this.ApplicationContext, typeof(HomeActivity));
            this.StartActivity(homePage);
        }
    }
}
