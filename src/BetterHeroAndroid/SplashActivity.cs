/*
 * A landscape launcher activity, kept out of the back stack, that checks for APK expansion files
 * at startup. When they are present it starts Activity1; otherwise it shows the Download layout
 * and keeps its progress label.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using Android.Graphics;
using System.IO.Compression.Zip;
using BetterHeroAndroid;

namespace BetterHeroAndroid
{
	[Activity (Theme = "@style/Theme.Splash", MainLauncher = true, 
		NoHistory = true, ScreenOrientation = ScreenOrientation.Landscape)]
	public class SplashActivity : Activity
	{
		private TextView progressFractionTextView;
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			if (expansionFileExists())
			{
				StartActivity(typeof(Activity1));
			}
			else
			{
				SetContentView (Resource.Layout.Download);
				this.progressFractionTextView = FindViewById<TextView> (Resource.Id.lblProgress);
			}
		}
		
		public bool expansionFileExists()
		{
			var info = PackageManager.GetPackageInfo (PackageName, 0);
			// The installed version code serves as both the main and the patch version, so only
			// expansion files for this build count.
			var expansionFiles = ApkExpansionSupport.GetApkExpansionFiles (this, info.VersionCode, info.VersionCode);
			if (expansionFiles.Count () == 0) {
				return false;
			}
			return true;
		}
	}
}
