// Stands in for the Android device's launcher: starts the game's activity whose [Activity] attribute says MainLauncher = true, as the device does, and keeps its screen while it shows a layout.
using System.Linq;
using System.Reflection;
using Android.App;

static class Program
{
	static void Main()
	{
		var activity = Assembly.Load("BetterHero").GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
		Activity.Start(activity).WaitWhileLayoutShown();
	}
}
