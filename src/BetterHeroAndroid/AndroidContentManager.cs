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
            var x = MyActivity.GetStreamFromZipFile(assetName);
            if (x != null)
                return x;
            else return base.OpenStream(assetName);
        }
    }
}
