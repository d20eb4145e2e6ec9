// Stands in for MonoGame's Android-only Microsoft.Xna.Framework.AndroidGameActivity: the activity base of the game's activity.
// Finishing it ends the game that runs in this process.
using System.Reflection;

namespace Microsoft.Xna.Framework
{
	public class AndroidGameActivity : Android.App.Activity
	{
		public override void Finish()
		{
			base.Finish();
			// MonoGame keeps the running game as Game.Instance, which it does not make public.
			((Game)typeof(Game).GetProperty("Instance", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))?.Exit();
		}
	}
}
