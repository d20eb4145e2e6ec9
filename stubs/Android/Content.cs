// Stands in for Mono.Android's Android.Content: the context (package from the app's manifest, system services, starting activities and links) and the shared preferences, kept as a JSON file per name in the app's data folder (ANDROID_DATA_DIR, default: "data" beside the program) and read on each access.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Xml.Linq;
using Android.Content.PM;
using Android.Views.InputMethods;

namespace Android.Content
{
	public class Context
	{
		public const string InputMethodService = "input_method";

		internal static readonly XElement Manifest = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml")).Root;

		public string PackageName => (string)Manifest.Attribute("package");

		public PackageManager PackageManager { get; } = new PackageManager();

		public Context ApplicationContext => Android.App.Application.Context;

		public object GetSystemService(string name)
		{
			// Any name but input_method gives null in this stub, unlike Android, which returns
			// other services too.
			return name == InputMethodService ? new InputMethodManager() : null;
		}

		public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
		{
			string dir = Environment.GetEnvironmentVariable("ANDROID_DATA_DIR");
			return new SharedPreferences(Path.Combine(string.IsNullOrEmpty(dir) ? Path.Combine(AppContext.BaseDirectory, "data") : dir, name + ".json"));
		}

		public void StartActivity(Intent intent)
		{
			if (intent.Action == Intent.ActionView)
				Console.WriteLine("Opening link: " + intent.Data);
		}

		public void StartActivity(Type type)
		{
			Android.App.Activity.Start(type);
		}
	}

	public class Intent
	{
		public const string ActionView = "android.intent.action.VIEW";

		internal readonly string Action;
		internal readonly Android.Net.Uri Data;

		public Intent(string action, Android.Net.Uri uri)
		{
			Action = action;
			Data = uri;
		}
	}

	public enum FileCreationMode
	{
		Private = 0
	}

	public interface ISharedPreferences
	{
		ISharedPreferencesEditor Edit();
		int GetInt(string key, int defValue);
		string GetString(string key, string defValue);
	}

	public interface ISharedPreferencesEditor
	{
		ISharedPreferencesEditor PutInt(string key, int value);
		ISharedPreferencesEditor PutString(string key, string value);
		bool Commit();
	}

	class SharedPreferences : ISharedPreferences, ISharedPreferencesEditor
	{
		static readonly object files = new object();
		readonly string path;
		readonly Dictionary<string, object> edits = new Dictionary<string, object>();

		public SharedPreferences(string path)
		{
			this.path = path;
		}

		Dictionary<string, JsonElement> Read()
		{
			lock (files)
				return File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path)) : new Dictionary<string, JsonElement>();
		}

		/// <summary>
		/// Edit returns the preferences object itself, so edits pending from every editor of one
		/// object are shared and committed together, unlike Android, which gives a new editor on
		/// each call.
		/// </summary>
		public ISharedPreferencesEditor Edit() => this;

		public int GetInt(string key, int defValue) => Read().TryGetValue(key, out var v) ? v.GetInt32() : defValue;

		public string GetString(string key, string defValue) => Read().TryGetValue(key, out var v) ? v.GetString() : defValue;

		public ISharedPreferencesEditor PutInt(string key, int value)
		{
			edits[key] = value;
			return this;
		}

		public ISharedPreferencesEditor PutString(string key, string value)
		{
			edits[key] = value;
			return this;
		}

		public bool Commit()
		{
			lock (files)
			{
				var all = new Dictionary<string, object>();
				foreach (var v in Read())
					all[v.Key] = v.Value;
				foreach (var v in edits)
					all[v.Key] = v.Value;
				edits.Clear();
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				File.WriteAllText(path + ".tmp", JsonSerializer.Serialize(all, new JsonSerializerOptions { WriteIndented = true }));
				File.Move(path + ".tmp", path, true);
				return true;
			}
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ContentProviderAttribute : Attribute
	{
		public ContentProviderAttribute(string[] authorities)
		{
		}

		public bool Exported { get; set; }
	}
}

namespace Android.Content.PM
{
	public class PackageManager
	{
		/// <summary>
		/// The package name and flags are ignored here and the manifest's versionCode is returned,
		/// unlike Android, which throws for a package that is not installed.
		/// </summary>
		public PackageInfo GetPackageInfo(string packageName, int flags)
		{
			XNamespace android = "http://schemas.android.com/apk/res/android";
			return new PackageInfo((int)Context.Manifest.Attribute(android + "versionCode"));
		}
	}

	public class PackageInfo
	{
		internal PackageInfo(int versionCode)
		{
			VersionCode = versionCode;
		}

		public int VersionCode { get; }
	}

	public enum LaunchMode
	{
		SingleTop = 1
	}

	public enum ScreenOrientation
	{
		Landscape = 0,
		SensorLandscape = 6
	}

	[Flags]
	public enum ConfigChanges
	{
		Keyboard = 16,
		KeyboardHidden = 32,
		Orientation = 128,
		ScreenSize = 1024
	}
}

namespace Android.Content.Res
{
	// The game only names this namespace in a using.
	class Placeholder
	{
	}
}
