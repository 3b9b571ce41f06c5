/*
 * Shows a brand-story hub and three story screens. OurBrandStoryActivity connects a text Button
 * and an ImageButton for each story to one shared handler, so either control opens the same screen
 * through an explicit Intent. The local and rancher screens each have a button that logs a Flurry
 * event naming its origin, then opens LocalConnectionsActivity. Each story screen fills a TextView
 * with HTML-formatted text, so the brand name shows in italics with a raised registered mark. All
 * four activities are portrait-only and use SingleInstance launch mode.
 */
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using static Android.Content.PM.ScreenOrientation;
using static Android.Content.PM.LaunchMode;

using Flurry.Analytics;

namespace NORVOVEX.BrandBuilder.AndroidUI
{
    /// <summary>
    /// SingleInstance keeps this activity alone in its own task. A later launch while it exists
    /// goes to the running instance, so OnCreate and the handler wiring run once per instance.
    /// </summary>
    [Activity(Label = "Our Brand Story", ScreenOrientation = Portrait, LaunchMode = SingleInstance)]
    public class OurBrandStoryActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The layout must be set before any FindViewById call. Otherwise the lookups return
            // null and the Click subscriptions throw.
            SetContentView(Resource.Layout.brand_our_story_activity);

            // Each story has two tap targets sharing one handler, so the label and the icon behave
            // the same.
            var llRancherStory = FindViewById<Button>(Resource.Id.llRancherStory);
            llRancherStory.Click += btnRancherStoryTap;
            var btnRancherStory = FindViewById<ImageButton>(Resource.Id.btnRancherStory);
            btnRancherStory.Click += btnRancherStoryTap;

            var llCustomerValueStory = FindViewById<Button>(Resource.Id.llCustomerValueStory);
            llCustomerValueStory.Click += btnCustomerValueStoryTap;
            var btnCustomerValueStory = FindViewById<ImageButton>(Resource.Id.btnCustomerValueStory);
            btnCustomerValueStory.Click += btnCustomerValueStoryTap;

            var llLocalStory = FindViewById<Button>(Resource.Id.llLocalStory);
            llLocalStory.Click += btnLocalStoryTap;
            var btnLocalStory = FindViewById<ImageButton>(Resource.Id.btnLocalStory);
            btnLocalStory.Click += btnLocalStoryTap;
        }

        void btnRancherStoryTap(object sender, System.EventArgs e)
        {
            // Each tap builds a new explicit Intent with no extras, so the story screen receives
            // no data from here.
            var i = new Intent(ApplicationContext, typeof(RancherStoryActivity));
            StartActivity(i);
        }

        void btnCustomerValueStoryTap(object sender, System.EventArgs e)
        {
            var i = new Intent(ApplicationContext, typeof(CustomerValueStoryActivity));
            StartActivity(i);
        }

        void btnLocalStoryTap(object sender, System.EventArgs e)
        {
            var i = new Intent(ApplicationContext, typeof(LocalStoryActivity));
            StartActivity(i);
        }
    }

    [Activity(Label = "Local Story", ScreenOrientation = Portrait, LaunchMode = SingleInstance)]
    public class LocalStoryActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.brand_local_story);

            var btnYourRegion = FindViewById<Button>(Resource.Id.yourRegionButton);
            btnYourRegion.Click += btnYourRegionTap;

            var tvNationalVoice = FindViewById<TextView>(Resource.Id.tvNationalVoice);
            // ModeLegacy turns the string into styled text: the i tag italicizes the brand name,
            // and the entity becomes the registered sign inside a superscript span.
            tvNationalVoice.TextFormatted = Html.FromHtml("The <i>Heritage Select Meats</i> <sup>&reg;</sup> brand supports Angus farming and ranching families in every state and Canada.", FromHtmlOptions.ModeLegacy);

        }

        void btnYourRegionTap(object sender, System.EventArgs e)
        {
            // The event text names the origin screen. This lets analytics tell this path apart
            // from the one in RancherStoryActivity, which opens the same destination.
            FlurryAgent.LogEvent("Viewed: Local Connections from Local Story");

            var i = new Intent(ApplicationContext, typeof(LocalConnectionsActivity));
            StartActivity(i);
        }

    }

    [Activity(Label = "Rancher Story", ScreenOrientation = Portrait, LaunchMode = SingleInstance)]
    public class RancherStoryActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.brand_rancher_story);

            var btnRancherProfiles = FindViewById<Button>(Resource.Id.rancherProfilesButton);
            btnRancherProfiles.Click += btnRancherProfilesTap;

            // Uses the same view id as the other story screens, so each of these layouts must
            // define tvNationalVoice or this assignment throws.
            var tvRancherStory = FindViewById<TextView>(Resource.Id.tvNationalVoice);
            tvRancherStory.TextFormatted = Html.FromHtml("In 1978, a passionate group of family farmers created the <i>Heritage Select Meats</i> <sup>&reg;</sup> brand.", FromHtmlOptions.ModeLegacy);
        }

        void btnRancherProfilesTap(object sender, System.EventArgs e)
        {
            FlurryAgent.LogEvent("Viewed: Local Connections from Rancher Story");

            var i = new Intent(ApplicationContext, typeof(LocalConnectionsActivity));
            StartActivity(i);
        }
    }

    [Activity(Label = "Customer Value Story", ScreenOrientation = Portrait, LaunchMode = SingleInstance)]
    public class CustomerValueStoryActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.brand_customer_value_story);

            var tvCustomerValueStory = FindViewById<TextView>(Resource.Id.tvNationalVoice);
            // Gets the same HTML treatment as the other story screens. This screen has no buttons
            // to wire.
            tvCustomerValueStory.TextFormatted = Html.FromHtml("The <i>Heritage Select Meats</i> <sup>&reg;</sup> brand's standards are the true mark of quality, ensuring juiciness, tenderness and flavor in every bite.", FromHtmlOptions.ModeLegacy);
        }
    }
}
