// Stands in for the APK expansion zip library (System.IO.Compression.Zip): finds the app's expansion files and reads them with .NET's System.IO.Compression.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Android.Content;

namespace System.IO.Compression.Zip
{
	public static class ApkExpansionSupport
	{
		// The device's obb folder for the app: ANDROID_OBB_DIR, default: beside the program.
		public static string[] GetApkExpansionFiles(Context ctx, int mainVersion, int patchVersion)
		{
			string dir = Environment.GetEnvironmentVariable("ANDROID_OBB_DIR");
			if (string.IsNullOrEmpty(dir))
				dir = AppContext.BaseDirectory;
			return new[] { "main." + mainVersion, "patch." + patchVersion }
				.Select(n => Path.Combine(dir, n + "." + ctx.PackageName + ".obb"))
				.Where(File.Exists).ToArray();
		}
	}

	public class ZipFile
	{
		readonly ZipArchive archive;

		public ZipFile(string path)
		{
			archive = System.IO.Compression.ZipFile.OpenRead(path);
		}

		public ZipFileEntry[] GetAllEntries()
		{
			return archive.Entries.Select(e => new ZipFileEntry(e.FullName)).ToArray();
		}

		// A seekable copy of the entry.
		public Stream ReadFile(ZipFileEntry entry)
		{
			var copy = new MemoryStream();
			lock (archive)
				using (var s = archive.GetEntry(entry.FilenameInZip).Open())
					s.CopyTo(copy);
			copy.Position = 0;
			return copy;
		}

		public void Close()
		{
			lock (archive)
				archive.Dispose();
		}
	}

	public class ZipFileEntry
	{
		internal ZipFileEntry(string filenameInZip)
		{
			FilenameInZip = filenameInZip;
		}

		public string FilenameInZip { get; }
	}

	public abstract class ApezProvider
	{
		protected abstract string Authority { get; }
	}
}
