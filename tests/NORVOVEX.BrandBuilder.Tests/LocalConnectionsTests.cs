/*
 * Drives the Local Connections screen by sending command strings to Phone, then checks the text
 * transcript each call returns and single view texts read with Text. Opening the screen asks for
 * fine location and shows the activity indicator. A GPS fix then selects a region, fills the
 * producer rows and hides the indicator. Region buttons, producer links and the running Service
 * decide what happens after that.
 */
using Xunit;

namespace NORVOVEX.BrandBuilder.Tests
{
	public class LocalConnectionsTests
	{
		[Fact]
		public void FixFindsTheRegionAndListsItsProducers()
		{
			var phone = new Phone();
			var opened = phone.Do("tap btnLocalConnections", "show");
			Assert.Contains("permissions asked: android.permission.ACCESS_FINE_LOCATION Granted", opened);
			Assert.DoesNotContain("crash", opened);
			Assert.Contains("FrameLayout flActivityIndicator\n", opened);
			Assert.StartsWith("The Prairie Reserve ® brand supports local farmers", phone.Text("lblConnectionStandards"));
			Assert.StartsWith("Your customers can have pride", phone.Text("lblBuildingCommunity"));

			var shown = phone.Do("gps 39.74 -104.99", "show");
			// The trailing newline pins the background to the plain map image, so a value with a
			// _selected suffix would not match.
			Assert.Contains("Button btnRegion1 \"Region 1\" background=btn_map_nw\n", shown);
			Assert.Contains("Button btnRegion2 \"Region 2\" background=btn_map_ne_selected", shown);
			Assert.Contains("row 0:\n      ImageView imCattle image=bitmap 1x1\n      TextView tvRanchName \"Greer Family Ranch\"\n      TextView tvLocation \"Sterling, CO\"", shown);
			Assert.Contains("Button btnPdfLink \"Walt Greer\"", shown);
			Assert.Contains("Button btnVideoLink \"Play Video>>\"\n", shown);
			Assert.Contains("FrameLayout flActivityIndicator gone", shown);

			// A region tapped by hand stays selected when a later fix arrives at the same
			// coordinates that first chose Region 2.
			shown = phone.Do("tap btnRegion1", "gps 39.74 -104.99", "show");
			Assert.Contains("Button btnRegion2 \"Region 2\" background=btn_map_ne\n", shown);
			Assert.Contains("TextView tvRanchName \"Hart Creek Ranch\"", shown);
		}

		[Fact]
		public void RegionButtonsHighlightTheirMapAndOpenProducerPdfsAndVideos()
		{
			var phone = new Phone();
			var shown = phone.Do("tap btnLocalConnections", "tap btnRegion4", "tap btnRegion1", "show");
			Assert.Contains("analytics: Viewed: Local Connections Region 1", shown);
			Assert.Contains("Button btnRegion1 \"Region 1\" background=btn_map_nw_selected", shown);
			Assert.Contains("Button btnRegion4 \"Region 4\" background=btn_map_se\n", shown);
			Assert.Contains("TextView tvRanchName \"Hart Creek Ranch\"", shown);
			Assert.Contains("TextView tvRanchName \"Quill Angus\"", shown);
			// At least one row in Region 1 hides its video button while its other views stay
			// shown.
			Assert.Contains("Button btnVideoLink \"Play Video>>\" invisible", shown);
			Assert.DoesNotContain("Sand Hollow Cattle", shown);

			Assert.Contains("outside app: android.intent.action.VIEW https://www.brandsite.example/producers/pdfs/quill-angus.pdf", phone.Do("tap btnPdfLink 1"));
			// back returns from the outside app first. The number after a button id picks the list
			// row, so 0 is the first producer and 1 the second.
			var video = phone.Do("back", "tap btnVideoLink 0");
			Assert.Contains("analytics: Viewed: Producer Video", video);
			Assert.Contains("outside app: android.intent.action.VIEW https://www.youtube.com/watch?v=hartcreek01", video);
		}

		[Fact]
		public void RegionFailsWhileTheServiceIsDown()
		{
			var phone = new Phone();
			phone.Do("tap btnLocalConnections");
			// With the service stopped the region request fails. finally restarts it so a failed
			// assert cannot leave later steps and tests without it.
			Service.Stop();
			try
			{
				Assert.Contains("dialog: Local Connections Failed", phone.Do("tap btnRegion3"));
			}
			finally
			{
				Service.Start();
			}
			// Once the dialog is dismissed, the same tap loads the region normally, so the earlier
			// failure is not kept.
			Assert.Contains("TextView tvRanchName \"Baylor Prairie Farms\"", phone.Do("ok", "tap btnRegion3", "show"));
		}
	}
}
