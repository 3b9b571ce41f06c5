// The start, standing in for the Android launcher: boots the app's MainLauncher activity on the
// stand-in device, then runs the device's commands, one a line, from standard input.
using System;
using Android.App;
using NORVOVEX.BrandBuilder.AndroidUI;

var device = new Device(typeof(HomeActivity).Assembly);
Console.Write(device.Boot());
string line;
while ((line = Console.ReadLine()) != null)
{
	if (line.Trim().Length == 0) continue;
	Console.WriteLine("> " + line.Trim());
	Console.Write(device.Run(line));
}
