/*
 * Registers an unexported content provider that takes all its behaviour from ApezProvider and
 * supplies only the authority, which must equal the attribute's string.
 */
using System.IO.Compression.Zip;
using Android.Content;

namespace BetterHeroAndroid
{
	[ContentProvider (new string[] { "pelriza.betterhero" }, Exported = false)]
	public class ZipFileContentProvider : ApezProvider
	{
		public const string ContentProviderAuthority = "pelriza.betterhero";

		protected override string Authority {
			get {
				return ContentProviderAuthority;
			}
		}
	}
}
