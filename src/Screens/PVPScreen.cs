/*
 * Shows a placeholder "PVP" title with one "RESET GAME" button; the two-argument Update creates
 * that button, and it must run before Draw, which loops over ScreenButtons.
 */
using System.Collections.Generic;
using Brarovan.Screens.Buttons;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Brarovan.Screens
{
	public class PVPScreen : PartialScreen
	{
		List<ButtonBase> ScreenButtons;
		
		MainScreen mainScreen;

		public void Update(SpriteFont f, MainScreen main)
		{			
			font = f;
			mainScreen = main;
			
			ScreenButtons = new List<ButtonBase>();

			var resetGameButton = new SubTabButton(new Rectangle(500, 400, 100, 30), this, "RESET GAME", f, 0);
			ScreenButtons.Add(resetGameButton);
		}

		/// <summary>
		/// Only replaces the font; ScreenButtons and mainScreen keep the values from the last
		/// two-argument call.
		/// </summary>
		public void Update(SpriteFont f)
		{			
			font = f;
		}
		
		public override void Draw(SpriteBatch spriteBatch)
		{
			if (!Visible)
				return;
		
			spriteBatch.DrawString(font, "PVP", new Vector2(450, 200), Color.White); 

			foreach (SubTabButton b in ScreenButtons)
				b.Draw(spriteBatch);
		}
		
		public override void UpdateMouse(int x, int y)
		{
			foreach (SubTabButton b in ScreenButtons)
			{
				// The test checks the button's horizontal span and its top edge only.
				if (x >= b.Position.X && x <= b.Position.X + b.Position.Width && y >= b.Position.Y)
				{
					int p = y - b.Position.Y;
                    int r = b.Position.Y + b.Position.Height;
				}
			}
		}
	}
}
