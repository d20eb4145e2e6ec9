/*
 * Shows a placeholder "Quests" title, drawn with the font given to Update, and only while visible.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Brarovan.Screens
{
	public class QuestScreen : PartialScreen
	{		
		public void Update(SpriteFont f)
		{
			font = f;
		}
		
		public override void Draw(SpriteBatch spriteBatch)
		{
			if (!Visible)
				return;

			spriteBatch.DrawString(font, "Quests", new Vector2(450, 200), Color.White); 
		}
	}
}
