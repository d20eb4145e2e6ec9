// Stands in for Mono.Android's Android.App (Activity, Application, ActivityAttribute, Result): the device's part of an activity on the desktop.
// A layout that an activity shows is printed on the console, and what a person does on the touchscreen is read from standard input, one line each, from when an activity first shows its layout or the game's screen:
//   type <id> <text>   types the text into that EditText, which then has the focus
//   tap <id>           taps that Button (its Click handlers run)
//   back               presses Back (OnBackPressed)
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Views;
using Android.Widget;

namespace Android.App
{
	public class Activity : Context
	{
		static readonly object screen = new object();
		static Thread touch;     // reads standard input
		static Activity shown;   // the activity on the screen
		Dictionary<int, View> views;   // null: the game's view
		View focus;
		bool finished;

		// The device starts an activity: it makes it and calls OnCreate(null).
		public static Activity Start(Type activityType)
		{
			var activity = (Activity)Activator.CreateInstance(activityType);
			activity.OnCreate(null);
			return activity;
		}

		// Returns once this activity's layout has gone or the input has ended.
		public void WaitWhileLayoutShown()
		{
			lock (screen)
				while (touch != null && shown == this && views != null)
					Monitor.Wait(screen);
		}

		protected virtual void OnCreate(Android.OS.Bundle savedInstanceState) { }

		public virtual void OnBackPressed()
		{
			Finish();
		}

		protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }

		protected virtual void OnDestroy() { }

		public virtual void Finish()
		{
			if (finished)
				return;
			finished = true;
			lock (screen)
			{
				views = null;
				focus = null;
				if (shown == this)
					shown = null;
				Monitor.PulseAll(screen);
			}
			Console.WriteLine("Activity finished: " + GetType().FullName);
			OnDestroy();
		}

		// On the desktop the game's view is null: the game window is shown again.
		public void SetContentView(View view)
		{
			Show(null);
		}

		void Show(Dictionary<int, View> layout)
		{
			lock (screen)
			{
				views = layout;
				focus = null;
				shown = this;
				Monitor.PulseAll(screen);
				if (touch == null)
				{
					touch = new Thread(ReadTouches) { IsBackground = true };
					touch.Start(Console.In);
				}
			}
		}

		public void SetContentView(int layoutResId)
		{
			var resource = GetType().Assembly.GetType(GetType().Namespace + ".Resource");
			string name = Constants(resource.GetNestedType("Layout")).First(p => p.Value == layoutResId).Key;
			var ids = Constants(resource.GetNestedType("Id"));
			XNamespace android = "http://schemas.android.com/apk/res/android";
			var layout = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Resources", "layout", name + ".axml"));
			var inflated = new Dictionary<int, View>();
			foreach (var e in layout.Descendants().Where(e => e.Attribute(android + "id") != null))
			{
				var view = (View)Activator.CreateInstance(typeof(View).Assembly.GetType("Android.Widget." + e.Name.LocalName) ?? typeof(View));
				view.Name = e.Attribute(android + "id").Value.Replace("@+id/", "");
				view.Owner = this;
				if (view is TextView text)
					text.Text = (string)e.Attribute(android + "text") ?? "";
				inflated.Add(ids[view.Name], view);
			}
			lock (screen)
			{
				Show(inflated);
				Console.WriteLine("Layout " + name + " shown by " + GetType().FullName + ":");
				Print();
			}
		}

		static Dictionary<string, int> Constants(Type type)
		{
			return type.GetFields().Where(f => f.IsLiteral).ToDictionary(f => f.Name, f => (int)f.GetRawConstantValue());
		}

		void Print()
		{
			foreach (var v in views.Values)
				Console.WriteLine("  " + v.Name + "  " + v.GetType().Name + "  \"" + (v as TextView)?.Text + "\"");
			Console.WriteLine("  (type <id> <text> | tap <id> | back)");
		}

		static void ReadTouches(object input)
		{
			string line;
			while ((line = ((TextReader)input).ReadLine()) != null)
			{
				Activity activity;
				lock (screen)
					activity = shown;
				if (activity == null)
					break;
				activity.Touch(line.Trim());
				lock (screen)
				{
					if (shown == null)
						break;
					if (shown.views != null)
						shown.Print();
				}
			}
			lock (screen)
			{
				touch = null;
				Monitor.PulseAll(screen);
			}
		}

		void Touch(string line)
		{
			var words = line.Split(' ', 3);
			View view;
			lock (screen)
				view = views?.Values.FirstOrDefault(v => words.Length > 1 && v.Name == words[1]);
			if (words[0] == "back")
				OnBackPressed();
			else if (words[0] == "type" && view is EditText edit)
			{
				edit.Text = words.Length > 2 ? words[2] : "";
				edit.RequestFocus();
			}
			else if (words[0] == "tap" && view is Button button)
				button.Tap();
			else
				Console.WriteLine("Not understood: " + line);
		}

		internal void Focus(View view)
		{
			lock (screen)
				focus = view;
		}

		public T FindViewById<T>(int id) where T : View
		{
			lock (screen)
				return views != null && views.TryGetValue(id, out var view) ? view as T : null;
		}

		public View CurrentFocus
		{
			get
			{
				lock (screen)
					return views != null && views.ContainsValue(focus) ? focus : null;
			}
		}
	}

	public class Application
	{
		public static Context Context { get; } = new Context();
	}

	public enum Result
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public string Icon { get; set; }
		public string Theme { get; set; }
		public bool MainLauncher { get; set; }
		public bool NoHistory { get; set; }
		public bool AlwaysRetainTaskState { get; set; }
		public LaunchMode LaunchMode { get; set; }
		public ScreenOrientation ScreenOrientation { get; set; }
		public ConfigChanges ConfigurationChanges { get; set; }
	}
}
