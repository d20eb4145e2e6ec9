/*
 * Lists the playable levels. Update, which must run first, fetches the levels and builds PLAY and
 * CLOSE buttons at list indexes 0 and 1, followed by one button per level. UpdateMouse switches
 * between two states behind its own 400 ms click gate: a level button selects that level and opens
 * the window, then PLAY starts it through InitLevel and CLOSE shuts the window.
 */
using System;
using System.Collections.Generic;
using Brarovan.GameObjects;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Brarovan.Screens.Buttons;
using Brarovan.Level;
using Brarovan.Inventory;

namespace Brarovan.Screens
{
	public class WorldScreen : PartialScreen
	{
   		private List<ButtonBase> ScreenButtons;
		public List<LevelListItem> Levels;
		private Texture2D Texture;
    	private MainScreen mainScreen;	
		
		public TimeSpan NextClickIn;
		
		private bool windowOpen = false;
		private int selectedLevel;
		private List<int> completed;
		
        public void Update(SpriteFont f, MainScreen main)
        {
            font = f;
			Levels = ItemService.GetLevels();
			ScreenButtons = new List<ButtonBase>();
			mainScreen = main;
			var cnt = 0;
			// Levels go two per row, at X 405 and X 865, and each new row moves down 300 px:
			// levels 0, 1 and 2 land at Y 318, 318 and 618.
			var x = -110;
			ScreenButtons.Add(new SubTabButton(new Rectangle(835,629,64,49), this, "PLAY", f, 0));
			ScreenButtons.Add(new SubTabButton(new Rectangle(754,629,64,49), this, "CLOSE", f, 1));
			foreach(var l in Levels)
			{
				var pos = 40;
				
				if (cnt % 2 != 0)
				{
					pos = 500;
				}
				else
				{
					x+=300;
				}
				
				// Each level button's Index is the level Id, which becomes selectedLevel when the
				// button is clicked.
				ScreenButtons.Add(new SubTabButton(new Rectangle(365 + pos, 128+x, 80, 50), this, "PLAY", f, l.Id));
				cnt++;
			}
			
			completed = mainScreen.CurrentGame.player.DoneQuests;
			if (completed == null)
			{
				completed = new List<int>();
			}
        }
		
		public override void Draw(SpriteBatch spriteBatch)
		{
			if (Visible)
			{
			}
		}
		
		
		public override void UpdateMouse(int x, int y)
        {
			// This gate uses the screen's own NextClickIn, not the one the vendor keeps on
			// MainScreen.
			if (NextClickIn > mainScreen.CurrentGame.currentGameTime.TotalGameTime)
			{
				return;
			}
			if (windowOpen)
			{
				// PLAY neither closes the window nor returns, so the CLOSE test still runs; their
				// rects, X 835-899 and 754-818, do not overlap.
				var play = (SubTabButton)ScreenButtons[0];				
				if (x >= play.Position.X && x <= play.Position.X + play.Position.Width &&
				    y >= play.Position.Y && y <= play.Position.Y + play.Position.Height)
				{
					mainScreen.CurrentGame.InitLevel(selectedLevel);
		    		NextClickIn = mainScreen.CurrentGame.currentGameTime.TotalGameTime.Add(new TimeSpan(0,0,0,0,400));
				}
				play = (SubTabButton)ScreenButtons[1];				
				if (x >= play.Position.X && x <= play.Position.X + play.Position.Width &&
				    y >= play.Position.Y && y <= play.Position.Y + play.Position.Height)
				{
					windowOpen = false;
		    		NextClickIn = mainScreen.CurrentGame.currentGameTime.TotalGameTime.Add(new TimeSpan(0,0,0,0,400));
					return;
				}
			}
			else
			{
				// The level buttons follow PLAY and CLOSE; the first one hit opens the window.
				foreach(SubTabButton button in ScreenButtons.GetRange(2, ScreenButtons.Count - 2))
				{
					if (x >= button.Position.X && x <= button.Position.X + button.Position.Width &&
					    y >= button.Position.Y && y <= button.Position.Y + button.Position.Height)
					{
						windowOpen = true;
						selectedLevel = button.Index;
    					mainScreen.CurrentGame.soundEngine.AddToPlaylist("Sounds\\menu3", this.mainScreen.currentGameTime.TotalGameTime,this.mainScreen.currentGameTime.TotalGameTime.Add(new TimeSpan(0,0,1)) , false,1f);
		    			NextClickIn = mainScreen.CurrentGame.currentGameTime.TotalGameTime.Add(new TimeSpan(0,0,0,0,400));
						break;
					}
				}
			}
        }
		
	}
}
