// Stands in for MonoGame's Android-only Microsoft.Xna.Framework.AndroidGameActivity: the activity base of the game's activity.
// Finishing it ends the game that runs in this process; a layout that it shows over the game's screen goes first, and the game's screen shows again.
using System.Reflection;

namespace Microsoft.Xna.Framework
{
	public class AndroidGameActivity : Android.App.Activity
	{
		public override void Finish()
		{
			if (LayoutShown)
			{
				SetContentView((Android.Views.View)null);
				return;
			}
			base.Finish();
			// MonoGame keeps the running game as Game.Instance, which it does not make public.
			((Game)typeof(Game).GetProperty("Instance", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))?.Exit();
		}
	}
}
