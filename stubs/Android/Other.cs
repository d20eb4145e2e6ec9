// Stands in for Mono.Android's Android.OS, Android.Net (connected unless ANDROID_OFFLINE=1), Android.Views, Android.Views.InputMethods (no soft keyboard to hide), Android.Widget (the views a layout is inflated into), Android.Runtime, and the namespaces Android.Util and Android.Graphics that the game only names in a using.
using System;
using System.Threading;

namespace Android.OS
{
	public class Bundle
	{
	}

	public interface IBinder
	{
	}
}

namespace Android.Net
{
	public class Uri
	{
		readonly string text;

		Uri(string text)
		{
			this.text = text;
		}

		public static Uri Parse(string uriString) => new Uri(uriString);

		public override string ToString() => text;
	}

	public class ConnectivityManager
	{
		public static ConnectivityManager FromContext(Android.Content.Context context) => new ConnectivityManager();

		public NetworkInfo ActiveNetworkInfo => Environment.GetEnvironmentVariable("ANDROID_OFFLINE") == "1" ? null : new NetworkInfo();
	}

	public class NetworkInfo
	{
		public bool IsConnectedOrConnecting => true;
	}
}

namespace Android.Views
{
	public class View
	{
		internal string Name;
		internal Android.App.Activity Owner;

		public Android.OS.IBinder WindowToken => null;

		public bool RequestFocus()
		{
			Owner.Focus(this);
			return true;
		}
	}
}

namespace Android.Views.InputMethods
{
	public class InputMethodManager
	{
		public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, HideSoftInputFlags flags) => false;
	}

	[Flags]
	public enum HideSoftInputFlags
	{
		NotAlways = 2
	}
}

namespace Android.Widget
{
	public class TextView : Android.Views.View
	{
		public string Text { get; set; }
	}

	public class EditText : TextView
	{
	}

	public class Button : TextView
	{
		public event EventHandler Click;

		// A tap lands once the code that showed the layout has hooked up the button (at most 2 s).
		internal void Tap()
		{
			for (int i = 0; i < 200 && Click == null; i++)
				Thread.Sleep(10);
			Click?.Invoke(this, EventArgs.Empty);
		}
	}
}

namespace Android.Runtime
{
	public static class ResourceIdManager
	{
		public static void UpdateIdValues()
		{
		}
	}
}

namespace Android.Util
{
	class Placeholder
	{
	}
}

namespace Android.Graphics
{
	class Placeholder
	{
	}
}
