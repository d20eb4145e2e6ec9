// Stands in for MonoGame's Android-only Microsoft.Xna.Framework.AndroidGameActivity: the activity base of the game's activity.
namespace Microsoft.Xna.Framework
{
	public class AndroidGameActivity : Android.App.Activity
	{
	}
}
