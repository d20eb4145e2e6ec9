/*
 * Shows the arena's battle-selection window: battle tiles in two rows, lock overlays and unlock
 * hints for battle indexes 0 to 7 that are not available, tier progress per battle, and the
 * battle-energy counter with its refill countdown. The two-argument Update does first-time setup
 * and must run before the overriding Update, Draw or UpdateMouse, because it is the only place the
 * private mainScreen field is assigned. The overriding Update then rebuilds the clickable tiles
 * from storage.AvailableBattles on each call. A click on a tile hands that battle's index and its
 * stored tier to mainScreen.battleTier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Brarovan.Player;
using Brarovan.Screens.Buttons;
using Brarovan.GameObjects;


namespace Brarovan.Screens
{
	public class ArenaScreen : PartialScreen
	{
	
		MainScreen mainScreen;
		DialogButton btnClose; 
		
		List<SubTabButton> popUpButtons;
		/// <summary>
		/// Indexes of the battles the player may enter, read from storage. Each index picks the
		/// tile's column and row, its texture name and its entry in storage.BattleTiers.
		/// </summary>
		List<int> AvailableBattles;

		/// <summary>
		/// Clickable tiles, one per available battle, each carrying its battle index. Both Update
		/// methods rebuild this list from scratch.
		/// </summary>
		List<ButtonBase> ScreenButtons;
		Texture2D blank;
		/// <summary>
		/// Animated energy icon, created during first-time setup and advanced from Draw on every
		/// visible frame.
		/// </summary>
		public Animation EpicEnergy;
		/// <summary>
		/// First-time setup. The tiles built here all sit on one row at Y = 160, with X = 210 + 253
		/// × index; the overriding Update later replaces them with the two-row layout.
		/// </summary>
		public void Update(SpriteFont f, MainScreen main) {
		
			this.font = f;
			this.mainScreen = main;
			
			popUpButtons = new List<SubTabButton>();		
			popUpButtons.Add(new SubTabButton(new Rectangle(605,410,64,36), "", f, 0));	
			popUpButtons.Add(new SubTabButton(new Rectangle(680,410,64,36), "", f, 1));	

			blank = TextureEngine.GetTexture("GUI\\skillboxsmall");
		
			btnClose = new DialogButton(DialogButtonType.Close);
			btnClose.Rect = new Rectangle(970,633,202,34);
			
			AvailableBattles = mainScreen.CurrentGame.storage.AvailableBattles;
			
			ScreenButtons = new List<ButtonBase>();
			
			if (AvailableBattles != null)
			{
																																		
				if (AvailableBattles.Count > 0)
				{
					int XCoord;
					int YCoord;
					
					foreach (int bat in AvailableBattles)
					{
						XCoord = 180;
						YCoord = 130;
						XCoord = 30 + XCoord + (253 * bat);
						YCoord = YCoord + 30;
						
						ScreenButtons.Add(new SubTabButton(new Rectangle(XCoord,YCoord,190,190),this,"PLAY",f,bat));
					}
				}
			}
			
			EpicEnergy = new Animation(0,0);
			EpicEnergy.Initialize(TextureEngine.GetTexture("GUI2\\epicenergy"),new Vector2(1084,130),42,70,20,Color.White,1,true);
		}
		
		
		/// <summary>
		/// Pads numbers below ten with a leading zero so the countdown seconds keep two digits: 7
		/// gives "07", while 10 stays "10".
		/// </summary>
		string ToDoubleDigit(int value)
		{
			if (value > 9)
			{
				return value.ToString();
			}
			else
			{
				return "0" + value.ToString();
			}
		}
		
		
		/// <summary>
		/// Rebuilds the tile buttons from the current storage list on every call, so newly unlocked
		/// battles become clickable without another first-time setup.
		/// </summary>
		public override void Update (SpriteFont f, Brarovan.Player.Player player, GearPopUp popup, MainScreen main)
		{
		
			base.Update (f, player, popup, main);
			
			
			AvailableBattles = mainScreen.CurrentGame.storage.AvailableBattles;
			
			ScreenButtons = new List<ButtonBase>();
			
			if (AvailableBattles != null)
			{
																																		
				if (AvailableBattles.Count > 0)
				{
					int XCoord;
					int YCoord;
					
					foreach (int bat in AvailableBattles)
					{
						XCoord = 180;
						YCoord = 140;
						XCoord = 30 + XCoord + (253 * bat);
						
						// Indexes 0 to 3 form the top row. From index 4 on, the tile moves back
						// 1012 pixels (four columns of 253) into a second row. For example, index
						// 5 gives 210 + 1265 − 1012 = 463 at Y 435 + 30 = 465, which is directly
						// under index 1.
						if (bat > 3)
						{
							XCoord = XCoord - (1012);
							YCoord=435;
						}
						YCoord = YCoord + 30;
						ScreenButtons.Add(new SubTabButton(new Rectangle(XCoord,YCoord,190,190),this,"PLAY",f,bat));
					}
				}
			}
			
		}
		
		public override void Draw(SpriteBatch spriteBatch)
		{
		
			if (!Visible)
				return;

			
			#region Background	
			// Cleared on every visible frame, so the flag stays false for as long as this screen
			// is drawn.
			mainScreen.drawNewBattle = false;
			spriteBatch.Draw(TextureEngine.GetTexture("GUI2\\window"),new Rectangle(50,20,1265,727),Color.White);

			spriteBatch.Draw(TextureEngine.GetTexture("GUI2\\battleSelect"),new Rectangle(180,170,1008,522),Color.White);
			
			spriteBatch.Draw(TextureEngine.GetTexture("GUI2\\battlestitle"),new Rectangle(180,80,430,70),Color.White);
			
			#endregion
			
			
			if (AvailableBattles != null)
			{
																																		
					int XCoord;
					int YCoord;
					int Tier;
					
					
					foreach (int bat in AvailableBattles)
					{
						XCoord = 180;
						YCoord = 177;
						// Uses the same column and row arithmetic as the overriding Update, so
						// each tile lines up horizontally with its click area.
						XCoord = 30 + XCoord + (253 * bat);
						
						if (bat > 3)
						{
							XCoord = XCoord - (1012);
							YCoord=435;
						}
						YCoord = YCoord + 30;

						spriteBatch.Draw(TextureEngine.GetTexture("GUI2\\battle" + bat),new Rectangle(XCoord,YCoord,190,190),Color.White);
						// storage.BattleTiers is indexed by battle index. A tier of 0 draws no
						// progress strip; any other tier draws the "arenaprog" texture for that
						// tier near the bottom of the tile.
						Tier = mainScreen.CurrentGame.storage.BattleTiers[bat];
						
						if (Tier > 0)
							spriteBatch.Draw(TextureEngine.GetTexture("GUI2\\arenaprog" + Tier),new Rectangle(XCoord + 10,YCoord + 160,170,27),Color.White);

					}
					
					
					// A lock and an unlock hint are drawn at a fixed spot for each index from 0 to
					// 7 that is missing from the list, so an empty list shows all eight. A null
					// list skips this block entirely.
					if (!AvailableBattles.Contains(0))
					{
						spriteBatch.Draw(TextureEngine.GetTexture("GUI2\\lock"),new Rectangle(254,294,102,102),Color.White);
						spriteBatch.DrawString(TextureEngine.GetFont(4),"To Unlock Travel To",new Vector2(215,232),Color.White);
						spriteBatch.DrawString(TextureEngine.GetFont(5),"THE FOREST",new Vector2(252,260),Color.White);
						
					}
					
					if (!AvailableBattles.Contains(1))
					{
						spriteBatch.Draw(TextureEngine.GetTexture("GUI2\\lock"),new Rectangle(505,294,102,102),Color.White);
						spriteBatch.DrawString(TextureEngine.GetFont(4),"To Unlock Travel To",new Vector2(466,232),Color.White);
						spriteBatch.DrawString(TextureEngine.GetFont(5),"THE VILLAGE",new Vector2(495,260),Color.White);

					}
					
					if (!AvailableBattles.Contains(2))
					{
						spriteBatch.Draw(TextureEngine.GetTexture("GUI2\\lock"),new Rectangle(758,294,102,102),Color.White);
						spriteBatch.DrawString(TextureEngine.GetFont(4),"To Unlock Travel To",new Vector2(719,232),Color.White);
						spriteBatch.DrawString(TextureEngine.GetFont(5),"THE MOUNTAINS",new Vector2(734,260),Color.White);

					}

					if (!AvailableBattles.Contains(3))
					{
						spriteBatch.Draw(TextureEngine.GetTexture("GUI2\\lock"),new Rectangle(1007,294,102,102),Color.White);
						spriteBatch.DrawString(TextureEngine.GetFont(4),"To Unlock Travel To",new Vector2(971,232),Color.White);
						spriteBatch.DrawString(TextureEngine.GetFont(5),"THE TOWER",new Vector2(1005,260),Color.White);

					}
					
					if (!AvailableBattles.Contains(4))
					{
						spriteBatch.Draw(TextureEngine.GetTexture("GUI2\\lock"),new Rectangle(254,557,102,102),Color.White);
						spriteBatch.DrawString(TextureEngine.GetFont(4),"To Unlock Travel To",new Vector2(215,495),Color.White);
						spriteBatch.DrawString(TextureEngine.GetFont(5),"THE CLIFFS",new Vector2(255,523),Color.White);
						
					}
					
					if (!AvailableBattles.Contains(5))
					{
						spriteBatch.Draw(TextureEngine.GetTexture("GUI2\\lock"),new Rectangle(505,557,102,102),Color.White);
						spriteBatch.DrawString(TextureEngine.GetFont(4),"To Unlock Travel To",new Vector2(466,495),Color.White);
						spriteBatch.DrawString(TextureEngine.GetFont(5),"THE SHORE",new Vector2(503,523),Color.White);

					}
					
					if (!AvailableBattles.Contains(6))
					{
						spriteBatch.Draw(TextureEngine.GetTexture("GUI2\\lock"),new Rectangle(758,557,102,102),Color.White);
						spriteBatch.DrawString(TextureEngine.GetFont(4),"To Unlock Travel To",new Vector2(719,495),Color.White);
						spriteBatch.DrawString(TextureEngine.GetFont(5),"THE SWAMP",new Vector2(755,523),Color.White);

					}

					if (!AvailableBattles.Contains(7))
					{
						spriteBatch.Draw(TextureEngine.GetTexture("GUI2\\lock"),new Rectangle(1007,557,102,102),Color.White);
						spriteBatch.DrawString(TextureEngine.GetFont(4),"To Unlock Travel To",new Vector2(971,495),Color.White);
						spriteBatch.DrawString(TextureEngine.GetFont(5),"THE CASTLE",new Vector2(995,523),Color.White);

					}
					
				
			
			}
			spriteBatch.Draw(blank,new Rectangle(1050,95,70,70),Color.White);
			// The animation is advanced from Draw using the game's current time, so it only moves
			// while this screen is visible.
			EpicEnergy.Update(mainScreen.CurrentGame.currentGameTime);
			EpicEnergy.Draw(spriteBatch,false);

			spriteBatch.DrawString(TextureEngine.GetFont(5),mainScreen.CurrentGame.storage.BattleEnergy.ToString(),new Vector2(1090,138),Color.White);
			
			if (mainScreen.CurrentGame.storage.BattleEnergy < 10)
			{
				TimeSpan tmp = mainScreen.CurrentGame.nextBattleEnergy;
				// Shown only while energy is below 10. The time left is five minutes minus
				// nextBattleEnergy: 1:20 gives "3:40", and 4:53 gives "0:07".
				TimeSpan tmp2 = (new TimeSpan(0,5,00)).Subtract(tmp);
				
				spriteBatch.DrawString(TextureEngine.GetFont(4),"+1",new Vector2(1133,110),Color.White);
				spriteBatch.DrawString(TextureEngine.GetFont(4),tmp2.Minutes.ToString() + ":" + ToDoubleDigit(tmp2.Seconds),new Vector2(1133,135),Color.White);
			}

		}
		
		/// <summary>
		/// Returns early while the battleTier popup is visible, so clicks reach only that popup.
		/// Edges are inclusive, so a 190-pixel tile accepts 191 columns and 191 rows.
		/// </summary>
		public override void UpdateMouse (int x, int y)
		{
			if (mainScreen.battleTier.Visible)
				return;
			
			foreach (SubTabButton button in ScreenButtons)
			{
					if (x >= button.Position.X && x <= button.Position.X + button.Position.Width)
					{
						if (y >= button.Position.Y && y <= button.Position.Y + button.Position.Height)
						{					

							mainScreen.battleTier.Update(button.Index,mainScreen.CurrentGame.storage.BattleTiers[button.Index]);
						
							// Sets the next allowed click to 400 ms from now and queues the menu
							// sound with a one-second window.
							mainScreen.CurrentGame.NextClickIn = mainScreen.CurrentGame.currentGameTime.TotalGameTime.Add(new TimeSpan(0,0,0,0,400));
							mainScreen.CurrentGame.soundEngine.AddToPlaylist("Sounds\\menu3",
							mainScreen.currentGameTime.TotalGameTime,mainScreen.currentGameTime.TotalGameTime.Add(new TimeSpan(0,0,1)),false,1.0f); 
											
						}
					}
			}
			
		}
		

	}
}
