/*
 * Lists every battle as a card in a three-column grid. Unlocked battles show their name, boss,
 * completed-challenge count and record time; locked ones show a notice instead. Clicking PLAY on
 * an unlocked card opens a BattlePopUp for that battle, and while the popup is visible it takes
 * over both drawing and mouse input. Update must run before Draw or UpdateMouse, because it loads
 * the battles, builds the buttons and creates the popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Brarovan.Battles;
using Brarovan.Screens.Buttons;

namespace Brarovan.Screens
{
	public class BattleScreen : PartialScreen
	{
	
		List<ButtonBase> ScreenButtons;
		public List<Battle> Battles;
		Texture2D battleTexture;
		
		MainScreen mainScreen;
		
		List<int> completedChallenges;
		BattlePopUp battlePopUp;
		List<int> AvailableBattles;
		
		public BattleScreen()
		{
			// AvailableBattles is assigned only here, so this screen keeps the list it saw when it
			// was constructed.
			AvailableBattles = StorageService.GetList(StorageKeys.AvailableBattles);
				
			
		}
		
		public override void UpdateMouse (int x, int y)
		{
		
			if (battlePopUp.Visible)
			{
				battlePopUp.UpdateMouse(x,y);
				return;
			}
			
			foreach (SubTabButton button in ScreenButtons)
			{
					// Only buttons of unlocked battles respond. The button Index is the battle Id,
					// and it is also used as a position in Battles, so each battle's Id must equal
					// its position in the list.
					if (AvailableBattles.Contains(button.Index) && x >= button.Position.X && x <= button.Position.X + button.Position.Width)
					{
						if (y >= button.Position.Y && y <= button.Position.Y + button.Position.Height)
						{					
							battlePopUp.CurrentBattle = this.Battles[button.Index];
							battlePopUp.Update(font,mainScreen,this.Battles[button.Index]);
							battlePopUp.Visible = true;
							
							mainScreen.CurrentGame.soundEngine.AddToPlaylist("Sounds\\menu3",
							mainScreen.currentGameTime.TotalGameTime,mainScreen.currentGameTime.TotalGameTime.Add(new TimeSpan(0,0,1)),false,1.0f); 

						}
					}
			}
			
		}
		
		public void Update(SpriteFont f, MainScreen main)
		{
			this.font = f;
			this.Battles = ItemService.GetBattles();
			ScreenButtons = new List<ButtonBase>();
			mainScreen = main;
			
			// x counts cards in list order. The switch puts positions 0, 3 and 6 in the left
			// column (40), 1, 4 and 7 in the middle (440), and 2, 5 and 8 on the right (840).
			int x = 0;
			int ycoord = 135;
			
			foreach (Battle battle in this.Battles)
			{
				int xcoord = 40;
				
				switch (x)
				{
					case 1:
					case 4:
					case 7:
						xcoord = 440;
						break;
						
					case 2:
					case 5:
					case 8:
						xcoord = 840;
	
						break;
				}
				
				// The row steps at x == 3 and x == 6.
				if (x == 3 || x == 6)
					ycoord += 260;
				
				// For example, the fifth battle (x = 4) lands in the middle column of the second
				// row: ycoord is 135 + 260 = 395, so its button sits at (720, 550).
				ScreenButtons.Add(new SubTabButton(new Rectangle(280 + xcoord, 155 + ycoord, 80, 50),this,"PLAY",f,battle.Id));
				x += 1;
			}
			
			completedChallenges = main.Player.CompletedChallenges;
			
			// A null list is replaced with an empty one, so the count in Draw comes out as zero.
			if (completedChallenges == null)
				completedChallenges = new List<int>();
			
			battlePopUp = new BattlePopUp();
			// The popup's buttons are computed from this rectangle when a card is clicked.
			battlePopUp.Position = new Rectangle(330,60,700,600);
			
		}
		
		public override void Draw(SpriteBatch spriteBatch)
		{
		
			if (!Visible)
				return;
			
			if (battlePopUp.Visible)
			{
				battlePopUp.Draw(spriteBatch);
				return;
			}
			
			// The card background is loaded on the first draw and then kept.
			if (battleTexture == null)
				battleTexture = TextureEngine.GetTexture("GUI\\BattleListItem");
			
				Texture2D tmpTexture = TextureEngine.GetTexture("GUI\\textBG43");
				int x = 0;
				// Uses the same grid as Update, except rows start at 137, giving rows at 137, 397
				// and 657.
				int ycoord = 137;
				
				foreach (Battle battle in this.Battles)
				{
					int xcoord = 40;
					
					switch (x)
					{
						case 1:
						case 4:
						case 7:
							xcoord = 440;
							break;
							
						case 2:
						case 5:
						case 8:
							xcoord = 840;
		
							break;
					}
					
					if (x == 3 || x == 6)
						ycoord += 260;
					
					spriteBatch.Draw(battleTexture, new Rectangle(30 + xcoord, ycoord, 350, 210), Color.White);
				
					if (AvailableBattles.Contains(battle.Id))
					{	
						spriteBatch.DrawString(font, battle.Name, new Vector2(140 + xcoord, ycoord + 18), Color.White);
						
						spriteBatch.Draw(TextureEngine.GetTexture("GUI\\boss" + (battle.BossId-1)), new Rectangle(30 + xcoord + 5, ycoord + 40,128,128), Color.White);		
						spriteBatch.Draw(tmpTexture,new Rectangle(184 + xcoord, ycoord + 56, 43, 28), Color.White);
						// Challenge Ids are grouped ten per battle: for battle Id 2 the count
						// covers completed Ids 20 through 29, and it is shown against
						// battle.Challenges.Count.
						int tmpNum = completedChallenges.Count(p => p < (10*battle.Id + 10) && p >= (10*battle.Id));
						spriteBatch.DrawString(font, tmpNum.ToString() + "/" + battle.Challenges.Count.ToString(), new Vector2(198 + xcoord, ycoord + 63), Color.White);
						spriteBatch.DrawString(font, "CHALLENGES COMPLETED", new Vector2(232 + xcoord, ycoord + 63), Color.SaddleBrown);
						
						string playerRecord = "";
						decimal currentRecord = (mainScreen.Player.PlayerRecords)[battle.Id];
						
						if (currentRecord < new decimal(100))
						{
							playerRecord = (Math.Round(currentRecord,2)).ToString();
						}
						else
						{
							playerRecord = Convert.ToInt32(currentRecord).ToString();
						}
						
						spriteBatch.Draw(tmpTexture,new Rectangle(184 + xcoord, ycoord + 86, 43, 28), Color.White);
						spriteBatch.DrawString(font, playerRecord + "s", new Vector2(190 + xcoord + 8, ycoord + 93), Color.White);
						spriteBatch.DrawString(font, "RECORD TIME", new Vector2(232 + xcoord, ycoord + 93), Color.SaddleBrown);
						
						spriteBatch.Draw(tmpTexture, new Rectangle(184 + xcoord, ycoord + 116, 43, 28), Color.White);
						spriteBatch.DrawString(font, "-", new Vector2(202 + xcoord, ycoord + 123), Color.White);
						spriteBatch.DrawString(font, "LEADERBOARDS POSITION", new Vector2(232 + xcoord, ycoord + 123), Color.SaddleBrown);
						
						// ScreenButtons was filled in the same order as Battles, so position x
						// picks this card's button. Battles must not change between Update and
						// Draw.
						ScreenButtons[x].Draw(spriteBatch);	
					}
					else
					{
						spriteBatch.Draw(TextureEngine.GetTexture("GUI\\locked"), new Rectangle(30 + xcoord + 37, ycoord + 58,81,105), Color.White);
						
						spriteBatch.DrawString(font, "LOCKED", new Vector2(140 + xcoord + 60, ycoord + 18), Color.White);
						spriteBatch.DrawString(font, "- YOU MUST TRAVEL MORE", new Vector2(232 + xcoord - 27, ycoord + 85), Color.SaddleBrown);
						spriteBatch.DrawString(font, "TO FIND THIS BOSS -", new Vector2(232 + xcoord - 12, ycoord + 105), Color.SaddleBrown);
						
					}
					
				
					
					x += 1;
				}
			
			
		}
	}
}
