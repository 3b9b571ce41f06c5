// Stand-in for Mono.Android's Android.App, Android.Content and Android.OS types that the app
// calls: activities, contexts, intents, dialogs and shared preferences, run by Device.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Locations;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.App
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public bool MainLauncher { get; set; }
		public ScreenOrientation ScreenOrientation { get; set; }
		public LaunchMode LaunchMode { get; set; }
	}

	public enum Result { Canceled = 0, Ok = -1 }

	public class Activity : Context
	{
		internal View Content;
		internal readonly List<AlertDialog> Dialogs = new List<AlertDialog>();

		public Intent Intent { get; set; }
		public View CurrentFocus { get; private set; }
		public Context BaseContext => Device.Current.Application;
		public LayoutInflater LayoutInflater => new LayoutInflater(this);
		public PackageManager PackageManager => new PackageManager();

		/// <summary>
		/// Every lifecycle method here is an empty virtual, so an override that skips the base call
		/// still runs. Android throws SuperNotCalledException when such an override does not call
		/// through.
		/// </summary>
		protected internal virtual void OnCreate(Android.OS.Bundle savedInstanceState) { }
		protected internal virtual void OnStart() { }
		protected internal virtual void OnRestart() { }
		protected internal virtual void OnResume() { }
		protected internal virtual void OnPause() { }
		protected internal virtual void OnStop() { }
		protected internal virtual void OnDestroy() { }
		protected internal virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
		public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }

		/// <summary>Builds the views; like Android, the first EditText takes the focus.</summary>
		public void SetContentView(int layoutResId)
		{
			Content = Device.Current.Inflate(layoutResId, this);
			CurrentFocus = Content.All().OfType<Android.Widget.EditText>().FirstOrDefault();
		}

		internal void Focus(View view)
		{
			if (CurrentFocus == view) return;
			var old = CurrentFocus;
			CurrentFocus = view;
			old?.Focused(false);
			view.Focused(true);
		}

		public View FindViewById(int id) => Content?.FindViewById<View>(id);
		public T FindViewById<T>(int id) where T : View => Content?.FindViewById<T>(id);

		public void StartActivity(Intent intent) => Device.Current.Start(this, intent, null);
		public void StartActivityForResult(Intent intent, int requestCode) => Device.Current.Start(this, intent, requestCode);

		public void RunOnUiThread(Action action) => Device.Current.OnUiThread(action);

		public string GetString(int resId) => Device.Current.String(resId);

		/// <summary>
		/// The broadcast is only printed and no receiver gets it, unlike Android, which delivers it
		/// to matching receivers.
		/// </summary>
		public void SendBroadcast(Intent intent) => Device.Current.Print("broadcast: " + intent);

		/// <summary>
		/// Permissions that the manifest declares are granted when asked. As on Android, the
		/// system's dialog pauses the screen, and the answer comes before the screen resumes.
		/// </summary>
		public void RequestPermissions(string[] permissions, int requestCode)
		{
			var results = permissions.Select(p => Device.Current.Declared.Contains(p) ? Permission.Granted : Permission.Denied).ToArray();
			Device.Current.Print("permissions asked: " + string.Join(", ", permissions.Zip(results, (p, r) => p + " " + r)));
			Device.Current.Post(() =>
			{
				OnPause();
				Device.Current.Granted.UnionWith(permissions.Where(Device.Current.Declared.Contains));
				OnRequestPermissionsResult(requestCode, permissions, results);
				if (Device.Current.Top == this) OnResume();
			});
		}

		public void Finish() => Device.Current.Finish(this);
	}

	public class AlertDialog
	{
		string title, message, button;
		EventHandler<DialogClickEventArgs> handler;

		public override string ToString() => title + ": " + message + " [" + button + "]";

		internal void Press() => handler?.Invoke(this, new DialogClickEventArgs());

		public class Builder
		{
			readonly AlertDialog dialog = new AlertDialog();
			readonly Activity activity;

			public Builder(Context context) { activity = context as Activity; }

			public Builder SetTitle(string title) { dialog.title = title; return this; }
			public Builder SetMessage(string message) { dialog.message = message; return this; }
			public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { dialog.button = text; dialog.handler = handler; return this; }

			public AlertDialog Show()
			{
				// No window opens here. The dialog is only listed on its activity and printed. A
				// Builder made from a context that is not an Activity keeps no record of it.
				activity?.Dialogs.Add(dialog);
				Device.Current.Print("dialog: " + dialog);
				return dialog;
			}
		}
	}
}

namespace Android.OS
{
	public class Bundle
	{
	}

	public static class Environment
	{
		public const string DirectoryPictures = "Pictures";

		public static Java.IO.File GetExternalStoragePublicDirectory(string type) => new Java.IO.File(System.IO.Path.Combine(Android.App.Device.Current.Storage, type));
	}
}

namespace Android.Content
{
	public enum FileCreationMode { Private = 0 }

	public class DialogClickEventArgs : EventArgs
	{
	}

	public class Context
	{
		public const string InputMethodService = "input_method";
		public const string LocationService = "location";

		public Context ApplicationContext => Android.App.Device.Current.Application;

		/// <summary>
		/// Only permissions granted through RequestPermissions count here. Android grants normal,
		/// non-dangerous permissions at install, so it reports them granted from the start.
		/// </summary>
		public Permission CheckSelfPermission(string permission) => Android.App.Device.Current.Granted.Contains(permission) ? Permission.Granted : Permission.Denied;

		/// <summary>
		/// Any name but the location and input method services gives null here, while Android
		/// returns a service for many more names.
		/// </summary>
		public object GetSystemService(string name) => name == LocationService ? new LocationManager() : name == InputMethodService ? new InputMethodManager() : (object)null;

		/// <summary>Shared preferences live on the device for as long as it runs.</summary>
		public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
		{
			var all = Android.App.Device.Current.Preferences;
			if (!all.TryGetValue(name, out var values)) all[name] = values = new Dictionary<string, string>();
			return new SharedPreferences { Values = values };
		}
	}

	public interface ISharedPreferences
	{
		string GetString(string key, string defValue);
		ISharedPreferencesEditor Edit();
	}

	public interface ISharedPreferencesEditor
	{
		ISharedPreferencesEditor PutString(string key, string value);
		bool Commit();
	}

	class SharedPreferences : ISharedPreferences, ISharedPreferencesEditor
	{
		public Dictionary<string, string> Values;
		readonly Dictionary<string, string> edits = new Dictionary<string, string>();

		public string GetString(string key, string defValue) => Values.TryGetValue(key, out var v) ? v : defValue;
		public ISharedPreferencesEditor Edit() => new SharedPreferences { Values = Values };
		public ISharedPreferencesEditor PutString(string key, string value) { edits[key] = value; return this; }

		/// <summary>
		/// Edits go only into the device's in-memory dictionary, and Commit always returns true.
		/// Android writes them to storage and can return false.
		/// </summary>
		public bool Commit()
		{
			foreach (var e in edits) Values[e.Key] = e.Value;
			return true;
		}
	}

	public class Intent
	{
		public const string ActionView = "android.intent.action.VIEW";
		public const string ActionSend = "android.intent.action.SEND";
		public const string ActionGetContent = "android.intent.action.GET_CONTENT";
		public const string ActionChooser = "android.intent.action.CHOOSER";
		public const string ActionMediaScannerScanFile = "android.intent.action.MEDIA_SCANNER_SCAN_FILE";
		public const string ExtraEmail = "android.intent.extra.EMAIL";
		public const string ExtraCc = "android.intent.extra.CC";
		public const string ExtraSubject = "android.intent.extra.SUBJECT";
		public const string ExtraText = "android.intent.extra.TEXT";
		public const string ExtraStream = "android.intent.extra.STREAM";
		public const string ExtraIntent = "android.intent.extra.INTENT";
		public const string ExtraTitle = "android.intent.extra.TITLE";

		string action, type;
		public readonly Dictionary<string, object> Extras = new Dictionary<string, object>();
		public Type Component { get; }
		public Android.Net.Uri Data { get; set; }

		public Intent() { }
		public Intent(string action, Android.Net.Uri uri = null) { this.action = action; Data = uri; }
		/// <summary>
		/// The context is ignored here; only the activity type is kept.
		/// </summary>
		public Intent(Context context, Type type) { Component = type; }

		public Intent SetAction(string action) { this.action = action; return this; }
		public Intent SetType(string type) { this.type = type; return this; }
		public Intent SetData(Android.Net.Uri data) { Data = data; return this; }
		public Intent PutExtra(string name, object value) { Extras[name] = value; return this; }
		public string GetStringExtra(string name) => Extras.TryGetValue(name, out var v) ? v as string : null;

		public static Intent CreateChooser(Intent target, string title) => new Intent(ActionChooser).PutExtra(ExtraIntent, target).PutExtra(ExtraTitle, title);

		public override string ToString() => action + (Data == null ? "" : " " + Data) + (type == null ? "" : " type=" + type)
			+ string.Concat(Extras.Select(e => "\n    " + e.Key + "=" + (e.Value is string[] a ? string.Join(",", a) : e.Value is Intent i ? "{" + i.ToString().Replace("\n", "\n  ") + "}" : e.Value)));
	}
}

namespace Android.Content.PM
{
	public enum ScreenOrientation { Unspecified = -1, Portrait = 1 }
	public enum LaunchMode { Multiple = 0, SingleTop = 1, SingleInstance = 3 }
	public enum Permission { Granted = 0, Denied = -1 }
	public enum PackageInfoFlags { MatchDefaultOnly = 65536 }

	public class ResolveInfo
	{
	}

	/// <summary>The device has an outside app for every implicit intent.</summary>
	public class PackageManager
	{
		public IList<ResolveInfo> QueryIntentActivities(Intent intent, PackageInfoFlags flags) => new List<ResolveInfo> { new ResolveInfo() };
	}
}

namespace Android.Runtime
{
	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
	public sealed class GeneratedEnumAttribute : Attribute
	{
	}
}
