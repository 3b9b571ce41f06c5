/*
 * Boots a new Phone and checks that each Home button opens its screen and that back returns to
 * Brand Builder. It also checks that gps commands reach a started LocationFinder, set its latitude
 * and region code, and stop reaching it after StopLocationFinder.
 */
using System;
using Android.Views;
using NORVOVEX.BrandBuilder.AndroidUI;
using Xunit;

namespace NORVOVEX.BrandBuilder.Tests
{
	public class AppStartTests
	{
		[Fact]
		public void HomeOpensEveryScreenAndBackReturnsToIt()
		{
			var phone = new Phone();
			Assert.StartsWith("screen: Brand Builder", phone.Booted);
			Assert.Contains("analytics: Viewed: Home", phone.Booted);

			foreach (var (button, label) in new[]
			{
				("btnOurFoundation", "Our Heritage"), ("btnBrandAdvantages", "Other Brands"), ("btnOurBrandStory", "Our Brand Story"),
				("btnTenSpecifications", "10 Specifications"), ("btnAngusIsntEqual", "Angus Confusion"), ("btnChoiceVsNORVOVEX", "Choice Vs. NORVOVEX"),
				("btnDollarsAndSense", "Calculator"), ("btnLocalConnections", "Local Connections"), ("btnPortionControl", "Portion Control"),
				("btnPortionCalculator", "Portion Calculator"), ("btnBrandAssurance", "Brand Assurance")
			})
			{
				Assert.StartsWith("screen: " + label, phone.Do("tap " + button));
				Assert.StartsWith("back to Brand Builder", phone.Do("back"));
			}
		}

		[Fact]
		public void GpsFixReachesLocationFinderWithItsState()
		{
			var phone = new Phone();
			phone.Do("tap btnLocalConnections");
			// Built on whichever activity is on top, here the Local Connections screen the tap
			// just opened.
			var finder = new LocationFinder(phone.Device.Top);
			var found = 0;
			finder.LocationHasBeenFound += (sender, e) => found++;
			finder.StartLocationFinder();

			phone.Do("gps 39.74 -104.99");
			Assert.Equal(1, found);
			Assert.Equal(39.74, finder.Latitude);
			Assert.Equal("CO", finder.CurrentStateAbbreviation);

			phone.Do("gps 54 -98");
			Assert.Equal("MB", finder.CurrentStateAbbreviation);
			phone.Do("gps 0 -30");
			// A point in no state or province leaves the abbreviation null, yet still counts as a
			// found location.
			Assert.Null(finder.CurrentStateAbbreviation);

			finder.StopLocationFinder();
			phone.Do("gps 41.88 -87.63");
			// Three fixes were sent before StopLocationFinder, so a count still at 3 shows the
			// fourth never raised the event.
			Assert.Equal(3, found);
		}
	}
}
