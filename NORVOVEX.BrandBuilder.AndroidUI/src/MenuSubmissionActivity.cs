/*
 * Lets the user send a menu photo for one company by email. OnCreate reads the company from the
 * "MNCompany" extra and shows its address. For a real company it also starts a background lookup
 * of the specialist email that is used as CC, while the CoKey -1 entry is replaced by an "Other"
 * placeholder with no lookup. The user either picks an existing image or, when a camera app exists
 * and the permissions are granted, takes a new photo saved in a BrandBuilder folder under the
 * public Pictures directory. OnActivityResult then builds a send intent with the photo, the
 * recipient, an optional CC and a subject made from the company fields, and shows a confirmation
 * once the email chooser returns.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using System;
using NORVOVEX.BrandBuilder.Portable;
using Newtonsoft.Json;
using Android.Support.V4.Content;
using Android;
using Android.Net;
using Android.Runtime;
using Android.Views;
using Java.IO;
using System.Text;

namespace NORVOVEX.BrandBuilder.AndroidUI
{
    /// <summary>
    /// SingleTop means that launching this screen while it is already on top reuses that copy
    /// instead of stacking a new one.
    /// </summary>
    [Activity(Label = "Menu Submission", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, LaunchMode = Android.Content.PM.LaunchMode.SingleTop)]
    public class MenuSubmissionActivity : Activity
    {
        TextView tvName;
        Button btnAddress;
    

        /// <summary>
        /// These request codes let OnActivityResult tell apart a picked image, a camera photo and
        /// the return from the email chooser.
        /// </summary>
        public static readonly int PickImageId = 1000;
        public static readonly int TakeImageId = 2000;
        public static readonly int EmailId = 3000;

        /// <summary>
        /// _file is the camera output file. TakePicture sets it, and OnActivityResult adds it to
        /// the media library after the photo is taken.
        /// </summary>
        Java.IO.File _file;
        Java.IO.File _dir;
        /// <summary>
        /// Filled asynchronously by GetSpecialistEmailAddress. If it is still null when a result
        /// arrives, the email goes out without a CC.
        /// </summary>
        string _specialistEmailAddress;

        MenuNeededCompany _company;

        /// <summary>
        /// BindCompany sets this to the state code, or to the territory description when the code
        /// is "(NONE)", and the email subject reuses it.
        /// </summary>
        private string _stateTerritory;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.MenuSubmissionPage);

            tvName = FindViewById<TextView>(Resource.Id.tvName);
            btnAddress = FindViewById<Button>(Resource.Id.btnAddress);

            btnAddress.Click += btnAddressTap;
          
            var btnTakeNew = FindViewById<Button>(Resource.Id.btnTakeNew);

            CreateDirectoryForPictures();

            // The camera button is wired and shown only when some activity can handle an
            // image-capture intent.
            if (IsThereAnAppToTakePictures())
            {
                btnTakeNew.Click += btnTakeNewTap;
                btnTakeNew.Visibility = ViewStates.Visible;
            }
            else
            {
                btnTakeNew.Visibility = ViewStates.Invisible;
            }

            var btnChooseExisting = FindViewById<Button>(Resource.Id.btnChooseExisting);
            btnChooseExisting.Click += btnChooseExistingTap;

            // The company arrives as JSON in the "MNCompany" extra written by MenuManiaActivity.
            _company = JsonConvert.DeserializeObject<MenuNeededCompany>(Intent.GetStringExtra("MNCompany"));



            // CoKey -1 is the unlisted entry. It becomes a placeholder named "Other" with an empty
            // city, state and zip, and the map button is hidden because there is no real location
            // to show.
            if(_company.CoKey == -1)
            {
                _company = new MenuNeededCompany();

                _company.DbaName = "Other";
                _company.ShipAddress1 = "(Please provide details in email)";
                _company.ShipCity = string.Empty;
                _company.ShipStateCode = string.Empty;
                _company.ShipZip = string.Empty;
                _company.ShipCountryDescription = "";
                btnAddress.Visibility = ViewStates.Invisible;

                BindCompany();
            }
            else
            {
                var settings = ApplicationContext.GetSharedPreferences("BrandBuilder", FileCreationMode.Private);
                var JWT = settings.GetString("JWT", null);
                // Runs while the screen opens; any failure leaves _specialistEmailAddress null,
                // and the email then goes without a CC.
                GetSpecialistEmailAddress(_company.CoKey, JWT);


                btnAddress.Visibility = ViewStates.Visible;
                BindCompany();
            }

        }

        void BindCompany()
        {

            // The text is built as CR LF separated lines: the name, then the address lines (the
            // second and third are skipped when empty), then city, state or territory and zip,
            // then the country. For example, city Austin, state TX and zip 78701 give "Austin, TX
            // 78701", and an empty city drops the comma.
            StringBuilder sb = new StringBuilder();

            sb.Append(_company.DbaName);

            sb.Append("\r\n");
            sb.Append(_company.ShipAddress1);

            if (!string.IsNullOrEmpty(_company.ShipAddress2))
            {
                sb.Append("\r\n");
                sb.Append(_company.ShipAddress2);
            }

            if (!string.IsNullOrEmpty(_company.ShipAddress3))
            {
                sb.Append("\r\n");
                sb.Append(_company.ShipAddress3);
            }

            sb.Append("\r\n");
            sb.Append(_company.ShipCity);

            if (!string.IsNullOrEmpty(_company.ShipCity))
            {
                sb.Append(", ");
            }

            // A state code of "(NONE)" switches to the territory description, and the assignment
            // also stores the choice in _stateTerritory for the subject.
            if (_company.ShipStateCode == "(NONE)")
            {
                sb.Append(_stateTerritory = _company.ShipTerritoryDescription);
            }
            else
            {
                sb.Append(_stateTerritory = _company.ShipStateCode);
            }

            sb.Append(" ");
            sb.Append(_company.ShipZip);

            sb.Append("\r\n");
            sb.Append(_company.ShipCountryDescription);

            tvName.Text = sb.ToString();

        }

        private async void GetSpecialistEmailAddress(int coKey, string userJwt)
        {
            try
            {
                // As an async void method, control returns to OnCreate at the first await. The
                // address reaches the field later, and any exception is swallowed, which leaves
                // the field null.
                _specialistEmailAddress = await new Members(coKey, userJwt).GetSpecialistEmail();
            }
            catch (Exception)
            {

            }
        }

        private bool IsThereAnAppToTakePictures()
        {
            var intent = new Intent(Android.Provider.MediaStore.ActionImageCapture);
            // MatchDefaultOnly limits the query to activities that accept the intent as a default
            // action; a null or empty result hides the camera button.
            var availableActivities = PackageManager.QueryIntentActivities(intent, Android.Content.PM.PackageInfoFlags.MatchDefaultOnly);
            return availableActivities != null && availableActivities.Count > 0;
        }

        private void CreateDirectoryForPictures()
        {
            // The folder is named BrandBuilder inside the shared Pictures directory. Mkdirs also
            // creates any missing parent folders, and the check runs on every OnCreate but does
            // nothing when the folder already exists.
            _dir = new Java.IO.File(
                Android.OS.Environment.GetExternalStoragePublicDirectory(
                    Android.OS.Environment.DirectoryPictures), "BrandBuilder");
            if (!_dir.Exists())
            {
                _dir.Mkdirs();
            }
        }

        private void btnAddressTap(object sender, EventArgs e)
        {
            // Spaces become "+" and "&" becomes "%26" so the name stays intact as the geo query;
            // for example, "Joe & Co" becomes "Joe+%26+Co". The map is centred on the company's
            // Latitude and Longitude.
            var addy = _company.DbaName.Replace(" ", "+").Replace("&", "%26");
            StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse("geo:" + _company.Latitude + "," + _company.Longitude + "?q=" + addy)));
        }

        private void btnChooseExistingTap(object sender, EventArgs e)
        {
            // This assigns the activity's own Intent property and replaces the launch intent. The
            // company was already read from that intent in OnCreate, and nothing later reads its
            // extras.
            Intent = new Intent();
            Intent.SetType("image/*");
            Intent.SetAction(Intent.ActionGetContent);
            // The chooser's result comes back to OnActivityResult under PickImageId.
            StartActivityForResult(Intent.CreateChooser(Intent, "Select menu photo from:"), PickImageId);
        }


        private void btnTakeNewTap(object sender, EventArgs e)
        {
            TakePicture();
        }

        private void TakePicture()
        {

            string[] permissions = { Android.Manifest.Permission.Camera, Android.Manifest.Permission.ReadExternalStorage, Android.Manifest.Permission.WriteExternalStorage };

            // A request is made if any one of camera, read storage or write storage is denied, and
            // all three are asked for together.
            if (CheckSelfPermission(Android.Manifest.Permission.Camera) == Android.Content.PM.Permission.Denied
               || CheckSelfPermission(Android.Manifest.Permission.ReadExternalStorage) == Android.Content.PM.Permission.Denied
                || CheckSelfPermission(Android.Manifest.Permission.WriteExternalStorage) == Android.Content.PM.Permission.Denied)
            {               
                // Request code 100 makes OnRequestPermissionsResult call TakePicture again once
                // the user grants every permission.
                RequestPermissions(permissions, 100);
            }
            else
            {
              
                    var intent = new Intent(Android.Provider.MediaStore.ActionImageCapture);
                    // A GUID in the name gives each photo its own file, named menu_<guid>.jpg, in
                    // the BrandBuilder folder.
                    _file = new Java.IO.File(_dir, String.Format("menu_{0}.jpg", Guid.NewGuid()));
                    // The FileProvider authority is the package_name string resource. The camera
                    // app writes through this content URI, and _photoUri is kept so the
                    // TakeImageId result can attach the same file.
                    _photoUri = FileProvider.GetUriForFile(this, GetString(Resource.String.package_name), _file);
                    intent.PutExtra(Android.Provider.MediaStore.ExtraOutput, _photoUri);
                    StartActivityForResult(intent, TakeImageId);  
                

            }

           

        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            if (requestCode == 100)
            {
               
                // The camera flow restarts only when every requested permission is granted; if any
                // is denied, nothing further happens.
                if (Array.TrueForAll(grantResults, r => r == Android.Content.PM.Permission.Granted))
                    TakePicture();
        
            }
            else
            {
                base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            }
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

            Flurry.Analytics.FlurryAgent.LogEvent("Viewed: Menu Submission");
            
        }

        /// <summary>
        /// Holds either the FileProvider URI of the camera file or, after a pick, the URI of the
        /// picked image.
        /// </summary>
        Android.Net.Uri _photoUri;

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // A send intent is built for every result, including cancelled ones, but it is started
            // only after a successful pick or photo.
            var intent = new Intent(Intent.ActionSend);
            intent.PutExtra(Intent.ExtraEmail, new string[] { "menus@menus.example" });

            if (_specialistEmailAddress != null)
            {
                // Quote characters become spaces and the string is split on semicolons into CC
                // addresses; for example, "\"A;B\"" gives " A" and "B ", with the spaces kept.
                _specialistEmailAddress = _specialistEmailAddress.Replace('"', ' ');
                var ccAddresses = _specialistEmailAddress.Split(';');
                intent.PutExtra(Intent.ExtraCc, ccAddresses);
            }

            // The subject reads "Menu for <DbaName> (<ShipCity>, <state or territory>) - <CoKey>
            // PS<PrimarySupplierKey>", so it depends on BindCompany having set _stateTerritory.
            intent.PutExtra(Intent.ExtraSubject, "Menu for " + _company.DbaName + " (" + _company.ShipCity + ", " + _stateTerritory + ") - " + _company.CoKey.ToString() + " PS" + _company.PrimarySupplierKey.ToString());

            intent.SetType("text/html");

            // A picked image needs an OK result and returned data, and its URI replaces _photoUri
            // before it is attached.
            if (requestCode == PickImageId && resultCode == Result.Ok && data != null)
            {
                _photoUri = data.Data;

                intent.PutExtra(Intent.ExtraStream, _photoUri);

                StartActivityForResult(Intent.CreateChooser(intent, "Email menu with:"), EmailId);

            }
            // A camera result carries no data URI, so the URI saved in TakePicture is attached.
            // The scan broadcast with the file's path URI adds the new photo to the media library.
            if (requestCode == TakeImageId && resultCode == Result.Ok)
            {
               
                intent.PutExtra(Intent.ExtraStream, _photoUri);
                var mediaScanIntent = new Intent(Intent.ActionMediaScannerScanFile);
                mediaScanIntent.SetData(Android.Net.Uri.FromFile(_file));
                SendBroadcast(mediaScanIntent);

                StartActivityForResult(Intent.CreateChooser(intent, "Email menu with:"), EmailId);

            }

            // This confirmation appears for any result code when the email chooser returns, and
            // its wording leaves it to the user to know whether the mail was sent.
            if (requestCode == EmailId)
            {
                AlertDialog.Builder alert = new AlertDialog.Builder(this);
                alert.SetPositiveButton("OK",
                (sender, args) =>
                {

                });
                alert.SetMessage("If you hit send in your email application, your menu submission has sent successfully.");
                alert.SetTitle("Menu Submission Confirmation");
                alert.Show();
            }

        }


    }
}
