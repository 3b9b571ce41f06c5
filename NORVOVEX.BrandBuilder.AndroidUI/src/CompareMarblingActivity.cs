/*
 * Lets the user pick a marbling level from a radio group and swaps one image to match. OnCreate
 * sets a formatted label and subscribes to the group's change event. The handler looks up every
 * radio button and the image on each change, then picks the image by testing each button's Checked
 * flag. The usual analytics session runs between OnStart and OnStop, with a view event on each
 * resume.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Text;
using Android.Widget;
using Flurry.Analytics;

namespace NORVOVEX.BrandBuilder.AndroidUI
{
	[Activity (Label = "Compare Marbling", ScreenOrientation = ScreenOrientation.Portrait)]		
	public class CompareMarblingActivity : Activity
	{
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

			SetContentView (Resource.Layout.CompareMarbling);

			var lblNORVOVEXMarbling = FindViewById<TextView> (Resource.Id.lblNORVOVEXMarbling);
			lblNORVOVEXMarbling.TextFormatted = Html.FromHtml("<i>Prairie Reserve</i> <sup>&reg;</sup> brand marbling:");

			var rgMarbling = FindViewById<RadioGroup> (Resource.Id.rgMarbling);
			rgMarbling.CheckedChange += rgMarblingCheckedChange;
		}

		/// <summary>
		/// Rather than reading e.CheckedId, the handler tests each button's Checked flag in turn,
		/// so a button only needs its resource id here to take part. If no listed button is
		/// checked, the image keeps whatever it last showed.
		/// </summary>
		void rgMarblingCheckedChange (object sender, RadioGroup.CheckedChangeEventArgs e)
		{
			var rbLightMarbling = FindViewById<RadioButton> (Resource.Id.rbLightMarbling);
			var rbAverageMarbling = FindViewById<RadioButton> (Resource.Id.rbAverageMarbling);
			var rbSlightlyAbundantMarbling = FindViewById<RadioButton> (Resource.Id.rbSlightlyAbundantMarbling);
			var rbModerateMarbling = FindViewById<RadioButton> (Resource.Id.rbModerateMarbling);
			var imgMarblingImage = FindViewById<ImageView> (Resource.Id.imgMarblingImage);

			// With the buttons in one radio group only one is checked, so at most one of these
			// four branches sets the image.
			if (rbLightMarbling.Checked) {
				imgMarblingImage.SetImageResource (Resource.Mipmap.marbling01);
			}
			if (rbAverageMarbling.Checked) {
				imgMarblingImage.SetImageResource (Resource.Mipmap.marbling02);
			}
			if (rbSlightlyAbundantMarbling.Checked) {
				imgMarblingImage.SetImageResource (Resource.Mipmap.marbling04);
			}
			if (rbModerateMarbling.Checked) {
				imgMarblingImage.SetImageResource (Resource.Mipmap.marbling03);
			}
		}

		protected override void OnStart ()
		{
			base.OnStart ();
			FlurryAgent.OnStartSession (this);
		}

		protected override void OnStop ()
		{
			base.OnStop ();
			FlurryAgent.OnEndSession (this);
		}

		protected override void OnResume ()
		{
			base.OnResume ();
			FlurryAgent.LogEvent ("Viewed: Sales Objections-Compare Marbling");
		}
	}
}
