// Stand-in for the Flurry analytics SDK's FlurryAgent: it records the sessions and events that the
// app reports, and the device prints each one.
using System.Collections.Generic;
using Android.App;
using Android.Content;

namespace Flurry.Analytics
{
	public static class FlurryAgent
	{
		public static readonly List<string> Events = new List<string>();

		public static void OnStartSession(Context context) => Record("session start " + context.GetType().Name);

		public static void OnEndSession(Context context) => Record("session end " + context.GetType().Name);

		public static void LogEvent(string eventId) => Record(eventId);

		static void Record(string entry)
		{
			Events.Add(entry);
			Device.Current?.Print("analytics: " + entry);
		}
	}
}
