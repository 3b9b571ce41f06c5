// Stand-in for an Android device: it runs the app the way the host would and no more. It reads
// the app's manifest and [Activity] attributes, starts the MainLauncher activity, runs the
// lifecycle, builds views from the layout XML, runs posted work on one UI thread, and prints what
// happens after each command (see DESIGN.md for the commands).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Locations;
using Android.Views;
using Android.Widget;

namespace Android.App
{
	public sealed class Device
	{
		public static Device Current { get; private set; }
		internal static readonly XNamespace A = "http://schemas.android.com/apk/res/android";

		readonly Assembly app;
		readonly Type resource;
		readonly StringBuilder output = new StringBuilder();
		readonly UiThread ui = new UiThread();
		readonly List<object> screens = new List<object>();
		internal readonly HashSet<string> Declared, Granted = new HashSet<string>();
		internal readonly Dictionary<string, Dictionary<string, string>> Preferences = new Dictionary<string, Dictionary<string, string>>();
		internal readonly List<ILocationListener> LocationListeners = new List<ILocationListener>();
		internal readonly Context Application = new Context();
		internal Location Fix;
		/// <summary>
		/// External storage is a fresh temp folder for each Device, so files never carry over from
		/// one run to the next as they would on a phone.
		/// </summary>
		public readonly string Storage = Path.Combine(Path.GetTempPath(), "android-device", Guid.NewGuid().ToString("N"));

		public Device(Assembly app)
		{
			Current = this;
			// The device's locale, en-US with two decimals as on a phone, which the app's number,
			// currency, percent and date formats follow.
			var locale = new CultureInfo("en-US");
			locale.NumberFormat.NumberDecimalDigits = locale.NumberFormat.PercentDecimalDigits = 2;
			CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = locale;
			this.app = app;
			resource = app.GetTypes().First(t => t.Name == "Resource" && t.GetNestedType("Layout") != null);
			Declared = new HashSet<string>(Xml("AndroidManifest.xml").Descendants("uses-permission").Select(e => (string)e.Attribute(A + "name")));
			HttpWatch.Start();
		}

		public Activity Top => screens.LastOrDefault() as Activity;

		public T View<T>(string id) where T : View => Top?.FindViewById<T>(Id(id));

		public void Print(string line) => output.AppendLine(line);

		/// <summary>Starts the MainLauncher activity and returns what the device printed.</summary>
		public string Boot() => Run(() =>
		{
			var main = app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
			Open(null, new Intent(Application, main), null);
		});

		/// <summary>Runs one command line and returns what the device printed.</summary>
		public string Run(string line) => Run(() =>
		{
			try { Command(line.Trim().Split(' ')); }
			catch (NotOnScreen e) { Print("error: " + e.Message); }
		});

		string Run(Action action)
		{
			var old = SynchronizationContext.Current;
			SynchronizationContext.SetSynchronizationContext(ui);
			try
			{
				Post(action);
				ui.Pump();
			}
			finally
			{
				SynchronizationContext.SetSynchronizationContext(old);
			}
			var text = output.ToString();
			output.Clear();
			return text;
		}

		void Command(string[] w)
		{
			var top = screens.LastOrDefault();
			var activity = top as Activity;
			switch (w[0])
			{
				case "show":
					if (activity == null) { Print(top == null ? "no screen" : "outside app: " + ((Outside)top).Intent); return; }
					Print("screen: " + Label(activity.GetType()));
					activity.Content?.Describe(output, "  ");
					foreach (var d in activity.Dialogs) Print("dialog: " + d);
					return;
				case "type":
					var edit = Find<EditText>(activity, w[1], null);
					activity.Focus(edit);
					edit.Text = string.Join(" ", w.Skip(2));
					return;
				case "tap":
					Find<View>(activity, w[1], w.Length > 2 ? w[2] : null).Tap();
					return;
				case "key":
					Find<View>(activity, w[1], null).Key(Keycode.Enter);
					return;
				case "item":
					var list = Find<ListView>(activity, w[1], null);
					if (int.Parse(w[2]) >= list.Rows.Count) throw new NotOnScreen("no row " + w[2] + " in " + w[1]);
					list.Item(int.Parse(w[2]));
					return;
				case "ok":
					var dialog = activity?.Dialogs.LastOrDefault();
					if (dialog == null) { Print("no dialog"); return; }
					activity.Dialogs.Remove(dialog);
					dialog.Press();
					return;
				case "back":
					Back(Result.Canceled, null);
					return;
				case "result":
					if (!(top is Outside o) || o.RequestCode == null) { Print("no outside app waiting for a result"); return; }
					Back(w[1] == "ok" ? Result.Ok : Result.Canceled, w.Length > 2 ? new Intent { Data = Android.Net.Uri.Parse(w[2]) } : null);
					return;
				case "gps":
					Fix = new Location { Latitude = double.Parse(w[1], CultureInfo.InvariantCulture), Longitude = double.Parse(w[2], CultureInfo.InvariantCulture) };
					foreach (var l in LocationListeners.ToList()) l.OnLocationChanged(Fix);
					return;
				default:
					Print("unknown command: " + w[0]);
					return;
			}
		}

		T Find<T>(Activity activity, string id, string row) where T : View
		{
			View root = activity?.Content;
			if (row != null)
				root = root?.All().OfType<ListView>().SelectMany(l => l.Rows.Skip(int.Parse(row)).Take(1)).FirstOrDefault();
			var view = root?.FindViewById<T>(Id(id));
			return view ?? throw new NotOnScreen("no " + typeof(T).Name + " " + id + " on this screen");
		}

		internal void Post(Action action) => ui.Post(_ => action(), null);

		internal void OnUiThread(Action action)
		{
			if (SynchronizationContext.Current == ui) action();
			else Post(action);
		}

		internal void Start(Activity from, Intent intent, int? requestCode) => Post(() => Open(from, intent, requestCode));

		void Open(Activity from, Intent intent, int? requestCode)
		{
			var below = Top;
			if (intent.Component == null)
			{
				Print("outside app: " + intent);
				// A single-instance activity starts others in a new task, so Android cancels the
				// result it asks for at once.
				var cancelled = requestCode != null && from?.GetType().GetCustomAttribute<ActivityAttribute>()?.LaunchMode == LaunchMode.SingleInstance;
				// Any implicit intent opens an outside app here. On Android, an intent that
				// nothing handles makes StartActivity throw ActivityNotFoundException.
				screens.Add(new Outside { Caller = from, Intent = intent, RequestCode = cancelled ? null : requestCode });
				below?.OnPause();
				below?.OnStop();
				if (cancelled) from.OnActivityResult(requestCode.Value, Result.Canceled, null);
				return;
			}
			var existing = intent.Component.GetCustomAttribute<ActivityAttribute>()?.LaunchMode == LaunchMode.SingleInstance
				? screens.OfType<Activity>().FirstOrDefault(s => s.GetType() == intent.Component) : null;
			if (existing != null && existing == below)
				return;
			Print("screen: " + Label(intent.Component));
			below?.OnPause();
			if (existing != null)
			{
				screens.Remove(existing);
				screens.Add(existing);
				existing.OnRestart();
				existing.OnStart();
				existing.OnResume();
			}
			else
			{
				var activity = (Activity)Activator.CreateInstance(intent.Component);
				activity.Intent = intent;
				screens.Add(activity);
				// OnCreate always receives null here, since this device never saves and recreates
				// an activity. Android passes the saved Bundle when it recreates one.
				activity.OnCreate(null);
				activity.OnStart();
				activity.OnResume();
			}
			below?.OnStop();
		}

		internal void Finish(Activity activity)
		{
			// Only the top screen can finish here. On Android, finishing an activity lower in the
			// stack removes it too.
			if (Top == activity) Back(Result.Canceled, null);
		}

		void Back(Result result, Intent data)
		{
			var top = screens.LastOrDefault();
			if (top == null) { Print("no screen"); return; }
			screens.Remove(top);
			var below = Top;
			if (top is Outside o)
			{
				Print((below == null ? "closed" : "back to " + Label(below.GetType())) + " from the outside app");
				below?.OnRestart();
				below?.OnStart();
				if (o.RequestCode != null) o.Caller?.OnActivityResult(o.RequestCode.Value, result, data);
				below?.OnResume();
				return;
			}
			var activity = (Activity)top;
			Print(below == null ? "app closed" : "back to " + Label(below.GetType()));
			activity.OnPause();
			below?.OnRestart();
			below?.OnStart();
			below?.OnResume();
			activity.OnStop();
			activity.OnDestroy();
		}

		static string Label(Type t) => t.GetCustomAttribute<ActivityAttribute>()?.Label;

		internal XDocument Xml(string name)
		{
			using (var s = app.GetManifestResourceStream(name) ?? throw new FileNotFoundException(name))
				return XDocument.Load(s);
		}

		internal int Id(string name) => (int)resource.GetNestedType("Id").GetField(name).GetValue(null);

		internal string Name(int value, string kind = null) => resource.GetNestedTypes()
			.Where(k => kind == null || k.Name == kind)
			.SelectMany(k => k.GetFields()).FirstOrDefault(f => (int)f.GetValue(null) == value)?.Name;

		/// <summary>
		/// A string id missing from strings.xml makes First throw InvalidOperationException here,
		/// where Android throws Resources.NotFoundException.
		/// </summary>
		internal string String(int id) => (string)Xml("values/strings.xml").Root.Elements("string").First(e => (string)e.Attribute("name") == Name(id, "String"));

		internal View Inflate(int layout, Activity activity) => Build(Xml("layout/" + Name(layout, "Layout") + ".xml").Root, activity);

		View Build(XElement e, Activity activity)
		{
			// An element with no matching widget class becomes a LinearLayout here, while
			// Android's inflater fails on an unknown class.
			var type = typeof(View).Assembly.GetType("Android.Widget." + e.Name.LocalName) ?? typeof(LinearLayout);
			var view = (View)Activator.CreateInstance(type);
			view.Activity = activity;
			string Attr(string n) => (string)e.Attribute(A + n);
			string Ref(string n) => Attr(n)?.Substring(Attr(n).IndexOf('/') + 1);
			// Only id, background, visibility, text, hint, src and checked are read here. Size,
			// layout, click and all other attributes are ignored.
			if (Attr("id") != null) { view.IdName = Ref("id"); view.Id = Id(view.IdName); }
			view.Background = Ref("background");
			view.Visibility = Attr("visibility") == "gone" ? ViewStates.Gone : Attr("visibility") == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
			if (view is TextView text) { text.Text = Attr("text") ?? ""; text.Hint = Attr("hint"); }
			if (view is ImageView image) image.Image = Ref("src");
			if (view is RadioButton radio) radio.IsChecked = Attr("checked") == "true";
			if (view is ViewGroup group)
				foreach (var child in e.Elements()) group.Add(Build(child, activity));
			return view;
		}

		class NotOnScreen : Exception
		{
			public NotOnScreen(string message) : base(message) { }
		}

		class Outside
		{
			public Activity Caller;
			public Intent Intent;
			public int? RequestCode;
		}

		/// <summary>The single UI thread: work posted to it runs in order when the device pumps.</summary>
		class UiThread : SynchronizationContext
		{
			readonly ConcurrentQueue<(SendOrPostCallback, object)> queue = new ConcurrentQueue<(SendOrPostCallback, object)>();
			readonly AutoResetEvent posted = new AutoResetEvent(false);

			public override void Post(SendOrPostCallback d, object state)
			{
				queue.Enqueue((d, state));
				posted.Set();
			}

			public override void Send(SendOrPostCallback d, object state) => d(state);

			/// <summary>Runs the posted work until nothing is queued and no HTTP request is in flight.</summary>
			public void Pump()
			{
				var until = DateTime.UtcNow.AddSeconds(60);
				var requests = HttpWatch.Started;
				while (DateTime.UtcNow < until)
				{
					while (queue.TryDequeue(out var work))
					{
						try { work.Item1(work.Item2); }
						catch (Exception e) { Device.Current.Print("crash: " + e.GetBaseException().GetType().Name + ": " + e.GetBaseException().Message); }
					}
					if (HttpWatch.Started == requests && HttpWatch.InFlight == 0)
						return;
					if (!posted.WaitOne(HttpWatch.InFlight > 0 ? 1000 : 200) && HttpWatch.InFlight == 0 && queue.IsEmpty)
						return;
				}
			}
		}

		/// <summary>Counts the HTTP requests in flight from the runtime's own "System.Net.Http" events.</summary>
		class HttpWatch : EventListener
		{
			public static int InFlight, Started;
			static HttpWatch watch;

			public static void Start() => watch = watch ?? new HttpWatch();

			protected override void OnEventSourceCreated(EventSource source)
			{
				if (source.Name == "System.Net.Http") EnableEvents(source, EventLevel.Informational);
			}

			protected override void OnEventWritten(EventWrittenEventArgs e)
			{
				if (e.EventName == "RequestStart") { Interlocked.Increment(ref InFlight); Interlocked.Increment(ref Started); }
				if (e.EventName == "RequestStop") Interlocked.Decrement(ref InFlight);
			}
		}
	}
}
