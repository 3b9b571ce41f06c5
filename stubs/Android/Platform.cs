// Stand-in for the rest of Mono.Android that the app calls: Uri, Html, colours and bitmaps, files
// and the FileProvider, the media store, permissions, and the GPS with its Geocoder.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Android.App;
using Android.Content;

namespace Java.Lang
{
	public interface ICharSequence
	{
	}

	public class SecurityException : Exception
	{
		public SecurityException(string message) : base(message) { }
	}
}

namespace Java.IO
{
	/// <summary>A file on the device's storage, which is a folder of this machine.</summary>
	public class File
	{
		public string Path { get; }

		public File(string path) { Path = path; }
		public File(File dir, string name) : this(System.IO.Path.Combine(dir.Path, name)) { }

		public bool Exists() => System.IO.Directory.Exists(Path) || System.IO.File.Exists(Path);
		/// <summary>
		/// Returns true even when the folder was already there, where Java's mkdirs returns false.
		/// </summary>
		public bool Mkdirs() => System.IO.Directory.CreateDirectory(Path).Exists;
	}
}

namespace Android
{
	public static class Manifest
	{
		public static class Permission
		{
			public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
			public const string Camera = "android.permission.CAMERA";
			public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
			public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
		}
	}
}

namespace Android.Net
{
	public class Uri
	{
		string text;

		public static Uri Parse(string uriString) => new Uri { text = uriString };
		public static Uri FromFile(Java.IO.File file) => Parse("file://" + file.Path);

		public override string ToString() => text;
	}
}

namespace Android.Text
{
	public enum FromHtmlOptions { ModeLegacy = 0 }

	public interface ISpanned : Java.Lang.ICharSequence
	{
	}

	class Spanned : ISpanned
	{
		readonly string text;

		public Spanned(string text) { this.text = text; }

		public override string ToString() => text;
	}

	public static class Html
	{
		/// <summary>The text without its tags: line breaks for br, p and h1, entities decoded.</summary>
		public static ISpanned FromHtml(string source, FromHtmlOptions flags = FromHtmlOptions.ModeLegacy) =>
			new Spanned(WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(source, @"<br\s*/?>|</p>|</h1>", "\n", RegexOptions.IgnoreCase), "<[^>]*>", "")));
	}
}

namespace Android.Graphics
{
	public struct Color
	{
		readonly string name;

		Color(string name) { this.name = name; }

		public static Color Red => new Color("red");
		public static Color Black => new Color("black");

		public override string ToString() => name;
	}

	public class Bitmap : IDisposable
	{
		public int Width { get; internal set; }
		public int Height { get; internal set; }

		public override string ToString() => "bitmap " + Width + "x" + Height;

		public void Dispose() { }
	}

	public static class BitmapFactory
	{
		/// <summary>Reads the size of a PNG; anything else can't be decoded and gives null.</summary>
		public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
		{
			int At(int i) => data[offset + i] << 24 | data[offset + i + 1] << 16 | data[offset + i + 2] << 8 | data[offset + i + 3];
			return length >= 24 && At(0) == unchecked((int)0x89504E47) ? new Bitmap { Width = At(16), Height = At(20) } : null;
		}
	}
}

namespace Android.Provider
{
	public static class MediaStore
	{
		public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
		public const string ExtraOutput = "output";
	}
}

namespace Android.Support.V4.Content
{
	public static class FileProvider
	{
		/// <summary>
		/// The context is ignored and only the file name is kept. Android's FileProvider maps the
		/// path through its configured roots and throws for a file outside them.
		/// </summary>
		public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file) =>
			Android.Net.Uri.Parse("content://" + authority + "/" + System.IO.Path.GetFileName(file.Path));
	}
}

namespace Android.Locations
{
	public class Location
	{
		public double Latitude { get; set; }
		public double Longitude { get; set; }
	}

	public interface ILocationListener
	{
		void OnLocationChanged(Location location);
	}

	/// <summary>
	/// The GPS: a listener gets each `gps` fix, and the current fix as soon as it registers. As on
	/// Android, registering without the location permission throws.
	/// </summary>
	public class LocationManager
	{
		public const string GpsProvider = "gps";

		public void RequestLocationUpdates(string provider, long minTime, float minDistance, ILocationListener listener)
		{
			var device = Device.Current;
			if (!device.Granted.Contains(Android.Manifest.Permission.AccessFineLocation))
				throw new Java.Lang.SecurityException("\"" + provider + "\" location provider requires ACCESS_FINE_LOCATION permission.");
			if (device.LocationListeners.Contains(listener)) return;
			device.LocationListeners.Add(listener);
			if (device.Fix != null) device.Post(() => { if (device.LocationListeners.Contains(listener)) listener.OnLocationChanged(device.Fix); });
		}

		public void RemoveUpdates(ILocationListener listener) => Device.Current.LocationListeners.Remove(listener);
	}

	public class Address
	{
		public string AdminArea { get; set; }
	}

	/// <summary>Finds the state or province whose centre is nearest to the point, within about 8 degrees.</summary>
	public class Geocoder
	{
		const string Centres = "Alabama 32.8 -86.8|Alaska 64 -150|Arizona 34.3 -111.7|Arkansas 34.9 -92.4|California 37.2 -119.5|Colorado 39 -105.5|"
			+ "Connecticut 41.6 -72.7|Delaware 39 -75.5|District of Columbia 38.9 -77.03|Florida 28.6 -82.4|Georgia 32.7 -83.4|Hawaii 20.8 -156.3|"
			+ "Idaho 44.4 -114.6|Illinois 40 -89.2|Indiana 39.9 -86.3|Iowa 42.1 -93.5|Kansas 38.5 -98.4|Kentucky 37.5 -85.3|Louisiana 31.1 -92|"
			+ "Maine 45.4 -69.2|Maryland 39 -76.8|Massachusetts 42.3 -71.8|Michigan 44.3 -85.4|Minnesota 46.3 -94.3|Mississippi 32.7 -89.7|"
			+ "Missouri 38.4 -92.5|Montana 47 -109.6|Nebraska 41.5 -99.8|Nevada 39.3 -116.6|New Hampshire 43.7 -71.6|New Jersey 40.2 -74.7|"
			+ "New Mexico 34.4 -106.1|New York 42.9 -75.5|North Carolina 35.6 -79.4|North Dakota 47.5 -100.5|Ohio 40.3 -82.8|Oklahoma 35.6 -97.5|"
			+ "Oregon 43.9 -120.6|Pennsylvania 40.9 -77.8|Rhode Island 41.7 -71.5|South Carolina 33.9 -80.9|South Dakota 44.4 -100.2|"
			+ "Tennessee 35.9 -86.4|Texas 31.5 -99.3|Utah 39.3 -111.7|Vermont 44.1 -72.7|Virginia 37.5 -78.9|Washington 47.4 -120.5|"
			+ "West Virginia 38.6 -80.6|Wisconsin 44.6 -89.9|Wyoming 43 -107.5|Alberta 55 -115|British Columbia 54 -125|Manitoba 55 -97|"
			+ "New Brunswick 46.6 -66.5|Newfoundland 53 -60|Northwest Territories 64 -119|Nova Scotia 45 -63|Ontario 50 -85|"
			+ "Prince Edward Island 46.4 -63.2|Quebec 52 -72|Saskatchewan 54 -106|Yukon 63 -135";

		public Geocoder(Context context) { }

		/// <summary>
		/// maxResults is ignored here, and at most one address comes back, with only AdminArea set.
		/// Android's Geocoder fills in more fields and may return several.
		/// </summary>
		public IList<Address> GetFromLocation(double latitude, double longitude, int maxResults)
		{
			var nearest = Centres.Split('|').Select(c => c.Split(' ')).Select(p => new
			{
				Name = string.Join(" ", p.Take(p.Length - 2)),
				Distance = Math.Pow(double.Parse(p[p.Length - 2]) - latitude, 2) + Math.Pow((double.Parse(p[p.Length - 1]) - longitude) * Math.Cos(latitude * Math.PI / 180), 2)
			}).OrderBy(c => c.Distance).First();
			return nearest.Distance > 64 ? new List<Address>() : new List<Address> { new Address { AdminArea = nearest.Name } };
		}
	}
}
