using System.Linq;
using System.Text.RegularExpressions;
using Android.Content;
using NORVOVEX.BrandBuilder.AndroidUI;
using Xunit;

namespace NORVOVEX.BrandBuilder.Tests
{
	public class LicenseeTests
	{
		const string Dana = "dana.reyes@frontrange.test";

		/// <summary>Home, Brand Assurance, then Menus Needed, which opens Login while no JWT is stored.</summary>
		static Phone AtLogin()
		{
			var phone = new Phone();
			// The GPS fix comes first so a location is known before the Menus Needed list is asked
			// for.
			Assert.Contains("screen: Licensee Login", phone.Do("gps 39.74 -104.99", "tap btnBrandAssurance", "tap btnMenusNeeded"));
			return phone;
		}

		/// <summary>Logs in, then returns to the Menus Needed screen left behind the login.</summary>
		static string MenusNeeded(Phone phone, string email, string password) =>
			phone.Do("type etEmailAddress " + email, "type etPassword " + password, "tap btnLogin", "tap btnMenusNeeded");

		static ISharedPreferences Preferences(Phone phone) => phone.Device.Top.GetSharedPreferences("BrandBuilder", FileCreationMode.Private);

		[Fact]
		public void LoginChecksTheInputThenStoresTheMember()
		{
			var phone = AtLogin();
			// A malformed address is turned down on the phone with Invalid Input, and no Login
			// Failed follows.
			var invalid = phone.Do("type etEmailAddress dana.reyes", "type etPassword steaks123", "tap btnLogin");
			Assert.Contains("dialog: Invalid Input", invalid);
			Assert.DoesNotContain("Login Failed", invalid);
			Assert.Contains("dialog: Invalid Input", phone.Do("ok", "type etEmailAddress " + Dana, "type etPassword 12345", "tap btnLogin"));
			// With well-formed input the request reaches the service, which answers 401 for the
			// wrong password, shown as Login Failed.
			Assert.Contains("dialog: Login Failed: Please make sure", phone.Do("ok", "type etPassword wrong-password", "tap btnLogin"));

			Assert.Contains("screen: Brand Assurance", phone.Do("ok", "type etPassword steaks123", "tap btnLogin"));
			Assert.Equal("2f6c1a9e-3b7d-4c2a-9e51-7a0d4b8c6e11", StoredUserId.GetStoredUserIdFromDevice(phone.Device.Top));
			// A JWT begins with base64url JSON starting {", which always encodes to ey.
			Assert.StartsWith("ey", Preferences(phone).GetString("JWT", null));
			Assert.Equal("2f6c1a9e-3b7d-4c2a-9e51-7a0d4b8c6e11", JwtTools.ExtractGuidFromToken(Preferences(phone).GetString("JWT", null)));

			Assert.Contains("screen: Brand Builder", phone.Do("back"));
		}

		[Fact]
		public void RegistrationListsBadFieldsThenStoresTheNewMember()
		{
			var phone = AtLogin();
			Assert.Contains("screen: Licensee Registration", phone.Do("tap btnRegister"));
			string[] Form(string name, string phoneNumber, string email) => new[] { "type etRegisterName " + name, "type etRegisterJobTitle Chef", "type etRegisterCompany Ember",
				"type etRegisterLocation Denver", "type etRegisterNORVOVEXSpecialist Sam Ortiz", "type etRegisterPhone " + phoneNumber, "type etRegisterEmailAddress " + email,
				"type etRegisterPassword secret1", "tap btnSubmit" };

			// Each of these three fields fails its own check, and the dialog names every failing
			// field while leaving out valid ones such as Job Title.
			var invalid = phone.Do(Form("Alice", "+1 555 010 0100", "ana@steakhouse"));
			Assert.Contains("dialog: Invalid Entries Found", invalid);
			Assert.Contains("Full Name", invalid);
			Assert.Contains("Phone Number", invalid);
			Assert.Contains("Email Address", invalid);
			Assert.DoesNotContain("Job Title", invalid);

			// The fields now pass on the phone, so the service finds the email already on file and
			// answers 400, shown as Email Address Exists.
			Assert.Contains("dialog: Email Address Exists", phone.Do(new[] { "ok" }.Concat(Form("Ana Diaz", "(555) 010-0100", Dana)).ToArray()));

			// A fresh address each run, since registrations stay in the service for as long as its
			// process lives.
			var email = "ana." + System.Guid.NewGuid().ToString("N").Substring(0, 8) + "@steakhouse.test";
			var registered = phone.Do(new[] { "ok" }.Concat(Form("Ana Diaz", "555.010.0100", email)).ToArray());
			Assert.Contains("screen: Menus Needed", registered);
			// A new member has no IsVerified, so the service returns only the CoKey -1 row, which
			// the screen shows as this dialog.
			Assert.Contains("dialog: Verify Email Address", registered);
			Assert.Equal(36, StoredUserId.GetStoredUserIdFromDevice(phone.Device.Top).Length);
		}

		[Fact]
		public void MenusNeededListsNearbyRestaurantsAndEmailsTheList()
		{
			var phone = AtLogin();
			var shown = MenusNeeded(phone, Dana, "steaks123") + phone.Do("show");
			// Rows come nearest first, in miles from the fix sent in AtLogin, and the row after
			// the four restaurants is the unlisted-restaurant entry.
			Assert.Contains("row 0:\n      TextView tvName \"Larimer Chophouse - 0.8 mi.\" color=black\n      TextView tvSalesperson \"Jordan Blake\"", shown);
			Assert.Contains("row 3:\n      TextView tvName \"Bow River Grill - 895.1 mi.\"", shown);
			Assert.Contains("row 4:\n      TextView tvName \"+ Unlisted Restaurant\"", shown);
			Assert.Contains("FrameLayout flActivityIndicator gone", shown);

			lock (Service.Output) Service.Output.Clear();
			var sent = phone.Do("tap btnEmailList");
			Assert.Single(Regex.Matches(sent, "dialog: Success"));
			// The mailed list keeps only restaurants with no menu received yet, in distance order,
			// so one of the four rows is left out.
			Assert.True(Service.Printed("mail to " + Dana + ": menus needed: Larimer Chophouse; Aurora Steak & Ale; Bow River Grill"));
		}

		[Fact]
		public void MenusNeededTellsUnverifiedUnlinkedAndEmptyAccountsApart()
		{
			// An unverified member gets the CoKey -1 row and a verified member with no link gets
			// the CoKey -2 row, and each shows its own dialog.
			Assert.Contains("dialog: Verify Email Address", MenusNeeded(AtLogin(), "uma.novak@frontrange.test", "verify123"));
			Assert.Contains("dialog: Account Setup In Progress", MenusNeeded(AtLogin(), "lee.park@newaccount.test", "pending123"));

			var phone = AtLogin();
			// This member's company has no restaurants, so only the unlisted entry is listed and
			// there is nothing to email.
			var empty = MenusNeeded(phone, "stacy.lund@norvovex.test", "staff12345") + phone.Do("show");
			Assert.Contains("dialog: No menus needed", empty);
			Assert.Contains("TextView tvName \"+ Submit Unlisted Menu\"", empty);
			Assert.Contains("Button btnEmailList \"Email This List\" invisible", empty);
		}

		[Fact]
		public void MenusNeededLooksOnceThenReusesItsList()
		{
			var phone = AtLogin();
			Assert.Single(Regex.Matches(MenusNeeded(phone, "stacy.lund@norvovex.test", "staff12345"), "dialog: No menus needed"));
			// Coming back from row 0 reuses the list already loaded, so no dialog reappears.
			Assert.DoesNotContain("dialog:", phone.Do("ok", "item listView 0", "back"));
			// Opening Menus Needed again from Brand Assurance makes a new screen, which asks the
			// service once more.
			Assert.Single(Regex.Matches(phone.Do("back", "tap btnMenusNeeded"), "dialog: No menus needed"));

			// A denied location permission closes the screen instead of asking again.
			phone.Device.Top.OnRequestPermissionsResult(200, new[] { Android.Manifest.Permission.AccessFineLocation }, new[] { Android.Content.PM.Permission.Denied });
			Assert.Contains("back to Brand Assurance", phone.Do("show"));
		}

		[Fact]
		public void MenuSubmissionMailsAChosenPhotoToTheCompanysSpecialists()
		{
			var phone = AtLogin();
			MenusNeeded(phone, Dana, "steaks123");
			Assert.DoesNotContain("screen:", phone.Do("item listView 2"));
			Assert.Contains("screen: Menu Submission", phone.Do("item listView 3"));
			Assert.Equal("Bow River Grill\r\n120 Stephen Ave SW\r\nCalgary, Alberta T2P 0K4\r\nCanada", phone.Text("tvName"));
			Assert.Contains("outside app: android.intent.action.VIEW geo:51.0453,-114.0631?q=Bow+River+Grill", phone.Do("tap btnAddress"));

			Assert.Contains("android.intent.action.GET_CONTENT type=image/*", phone.Do("back", "tap btnChooseExisting"));
			var mail = phone.Do("result ok content://media/external/images/7");
			Assert.Contains("android.intent.action.SEND type=text/html", mail);
			Assert.Contains("android.intent.extra.EMAIL=menus@menus.example", mail);
			// The specialists come from the service as one ;-joined string and are mailed as a
			// comma-separated CC list.
			Assert.Contains("android.intent.extra.CC= sam.ortiz@norvovex.test,pat.kim@norvovex.test ", mail);
			Assert.Contains("android.intent.extra.SUBJECT=Menu for Bow River Grill (Calgary, Alberta) - 7004 PS5001", mail);
			Assert.Contains("android.intent.extra.STREAM=content://media/external/images/7", mail);
			Assert.Contains("dialog: Menu Submission Confirmation", phone.Do("result ok"));
		}

		[Fact]
		public void MenuSubmissionMailsANewPhotoAndTakesUnlistedRestaurants()
		{
			var phone = AtLogin();
			MenusNeeded(phone, Dana, "steaks123");
			phone.Do("item listView 0");
			var permissions = new[] { Android.Manifest.Permission.Camera, Android.Manifest.Permission.ReadExternalStorage, Android.Manifest.Permission.WriteExternalStorage };
			// A denial for request code 100 that arrives before any photo is asked for starts no
			// request of its own.
			phone.Device.Top.OnRequestPermissionsResult(100, permissions, permissions.Select(p => Android.Content.PM.Permission.Denied).ToArray());
			Assert.DoesNotContain("permissions asked", phone.Do("show"));
			var camera = phone.Do("tap btnTakeNew");
			Assert.Contains("permissions asked: android.permission.CAMERA Granted", camera);
			Assert.Contains("outside app: android.media.action.IMAGE_CAPTURE\n    output=content://com.norvovex.brandbuilder.fileprovider/menu_", camera);
			var mail = phone.Do("result ok");
			// After the capture, the photo's file under the device's Pictures/BrandBuilder folder
			// is sent to the media scanner.
			Assert.Contains("broadcast: android.intent.action.MEDIA_SCANNER_SCAN_FILE file://" + phone.Device.Storage + "/Pictures/BrandBuilder/menu_", mail);
			Assert.Contains("android.intent.extra.SUBJECT=Menu for Larimer Chophouse (Denver, CO) - 7001 PS5001", mail);
			Assert.Contains("dialog: Menu Submission Confirmation", phone.Do("back"));

			Assert.Contains("screen: Menu Submission", phone.Do("ok", "back", "item listView 4"));
			// Row 4 is the unlisted entry, which opens the same screen with a placeholder name and
			// no directions.
			Assert.StartsWith("Other\r\n(Please provide details in email)", phone.Text("tvName"));
			Assert.Contains("Button btnAddress \"Directions\" invisible", phone.Do("show"));
		}
	}
}
