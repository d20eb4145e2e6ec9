/*
 * Content manager that first looks for each asset in the activity's expansion zip and otherwise
 * uses the normal XNA content stream.
 */
using System;
using System.IO;

namespace BetterHeroAndroid
{
    public class AndroidContentManager : Microsoft.Xna.Framework.Content.ContentManager
    {
        public AndroidContentManager(IServiceProvider serviceProvider)
            : base(serviceProvider)
        {
        }

        public Activity1 MyActivity { get; set; }

        protected override Stream OpenStream(string assetName)
        {
            var stream = MyActivity.GetStreamFromZipFile(assetName);
            if (stream != null)
                return stream;
            else return base.OpenStream(assetName);
        }
    }
}
