using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Android.App;
using NORVOVEX.BrandBuilder.AndroidUI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NORVOVEX.BrandBuilder.Tests
{
	/// <summary>The app booted on a new stand-in device, driven by the device's commands.</summary>
	public class Phone
	{
		public readonly Device Device = new Device(typeof(HomeActivity).Assembly);
		public readonly string Booted;

		public Phone()
		{
			// Started before Boot so the service is listening before the app makes any request.
			Service.Start();
			Booted = Device.Boot();
		}

		/// <summary>
		/// Runs each command in order on the device and joins what each one printed.
		/// </summary>
		public string Do(params string[] commands) => string.Concat(commands.Select(Device.Run));

		public string Text(string id) => Device.View<Android.Widget.TextView>(id).Text;
	}

	/// <summary>
	/// The sales-tools service stand-in, started once on a free loopback port; the library and the
	/// app's thumbnails (through http_proxy) are pointed at it before any request is made.
	/// </summary>
	public static class Service
	{
		/// <summary>
		/// Field initializers run before the static constructor body, so the port is known when
		/// that body builds the two URLs.
		/// </summary>
		static readonly int port = FreePort();
		static Process process;
		public static readonly List<string> Output = new List<string>();

		static Service()
		{
			Environment.SetEnvironmentVariable("SALESTOOLS_API_URL", "http://127.0.0.1:" + port + "/salestoolsapp/");
			Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
			AppDomain.CurrentDomain.ProcessExit += (s, e) => Stop();
		}

		public static void Start()
		{
			if (process != null) return;
			var root = AppContext.BaseDirectory;
			while (!File.Exists(Path.Combine(root, "BrandBuilder.sln"))) root = Path.GetDirectoryName(root);
			// Several build configurations can hold the DLL, so the most recently written one is
			// run.
			var dll = Directory.GetFiles(Path.Combine(root, "stubs", "SalesToolsApi", "bin"), "SalesToolsApi.dll", SearchOption.AllDirectories).OrderBy(File.GetLastWriteTimeUtc).Last();
			var info = new ProcessStartInfo("dotnet", "\"" + dll + "\" --urls http://127.0.0.1:" + port) { RedirectStandardOutput = true, WorkingDirectory = Path.GetDirectoryName(dll) };
			// The copied environment carries the http_proxy the static constructor set for the
			// test process, so it is removed and the service runs without it.
			info.Environment.Remove("http_proxy");
			var started = new ManualResetEventSlim();
			process = Process.Start(info);
			process.OutputDataReceived += (s, e) =>
			{
				if (e.Data == null) return;
				lock (Output) Output.Add(e.Data);
				if (e.Data.Contains("Now listening")) started.Set();
			};
			process.BeginOutputReadLine();
			Assert.True(started.Wait(TimeSpan.FromSeconds(60)), "the service stand-in did not start");
		}

		/// <summary>Whether the service printed the line within a few seconds.</summary>
		public static bool Printed(string line) => SpinWait.SpinUntil(() => { lock (Output) return Output.Contains(line); }, TimeSpan.FromSeconds(5));

		public static void Stop()
		{
			process?.Kill();
			process?.WaitForExit();
			process = null;
		}

		static int FreePort()
		{
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			var free = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return free;
		}
	}
}
