/*
 * Shows one battle's details in a dialog: the boss picture, the player's record time, and the
 * battle's challenges, each with its reward or a check mark, plus CLOSE and PLAY buttons. Position
 * must be set before Update, because both buttons are laid out relative to it. Update must also
 * run before Draw or UpdateMouse, which rely on the font, mainScreen, challenges and buttons it
 * stores. CLOSE hides the dialog; PLAY passes CurrentBattle to the game's SetUpBattle.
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
	public class BattlePopUp : PartialScreen
	{
	
	
		public Battle CurrentBattle;
		SpriteFont Font;
		/// <summary>
		/// Screen rectangle of the dialog. Every drawn element and both buttons are placed as
		/// offsets from its corner.
		/// </summary>
		public Rectangle Position;
		
		public List<SubTabButton> buttons;
		MainScreen mainScreen;

		List<Challenge> challenges;
		List<int> UserCompletedChallenges;
		
		public void Update(SpriteFont f, MainScreen main, Battle battle)
		{
			this.Font = f;
			mainScreen = main;
			CurrentBattle = battle;

			buttons = new List<SubTabButton>();
			
			// A button Index of 0 means CLOSE and 1 means PLAY; UpdateMouse switches on these
			// values.
			buttons.Add(new SubTabButton(new Rectangle(Position.X + 520, Position.Y + 520, 75, 58),this,"CLOSE",f,0));
			buttons.Add(new SubTabButton(new Rectangle(Position.X + 590, Position.Y + 520, 75, 58),this,"PLAY",f,1));

			UserCompletedChallenges = main.Player.CompletedChallenges;
			challenges = ChallengeData.GetBattleChallenges(CurrentBattle.Id);
		}
	
		public override void Draw(SpriteBatch spriteBatch)
		{
		
			if (!Visible)
				return;
			
			Texture2D texture = TextureEngine.GetTexture("GUI\\battleStart");
			Texture2D coin = TextureEngine.GetTexture("GUI\\coins");
			Texture2D box = TextureEngine.GetTexture("GUI\\textBG43");
				
			spriteBatch.Draw(texture, Position, Color.White);
			
			//header
			spriteBatch.DrawString(Font, CurrentBattle.Name, new Vector2(Position.X + 270, Position.Y + 39), Color.White);
			
			//boss picture
			spriteBatch.Draw(TextureEngine.GetTexture("GUI\\boss" + (CurrentBattle.BossId-1)), new Rectangle(Position.X + 35, Position.Y + 60,128,128), Color.White);		
			
			//highscore
			spriteBatch.Draw(TextureEngine.GetTexture("GUI\\textBG43"), new Rectangle(Position.X + 600, Position.Y + 80, 43, 28), Color.White);
			spriteBatch.Draw(TextureEngine.GetTexture("GUI\\textBG43"), new Rectangle(Position.X + 600, Position.Y + 120, 43, 28), Color.White);

			string playerRecord = "";
			// PlayerRecords is indexed by battle Id. A record below 100 seconds is rounded to two
			// decimals (42.567 shows as "42.57"); from 100 up it is converted to a whole number
			// (123.6 shows as "124").
			decimal currentRecord = (mainScreen.Player.PlayerRecords)[CurrentBattle.Id];
			
			if (currentRecord < new decimal(100))
			{
				playerRecord = (Math.Round(currentRecord,2)).ToString();
			}
			else
			{
				playerRecord = Convert.ToInt32(currentRecord).ToString();
			}
			
			
			spriteBatch.DrawString(Font, playerRecord + "s", new Vector2(Position.X + 606, Position.Y + 87), Color.White);
			spriteBatch.DrawString(Font, "-", new Vector2(Position.X + 618, Position.Y + 127), Color.White);

			spriteBatch.DrawString(Font, "RECORD TIME", new Vector2(Position.X + 537, Position.Y + 89), Color.SaddleBrown);
			spriteBatch.DrawString(Font, "LEADERBOARDS POSITION", new Vector2(Position.X + 485, Position.Y + 127), Color.SaddleBrown);
			
			//challenges
			spriteBatch.DrawString(TextureEngine.GetFont(2), "CHALLENGES", new Vector2(Position.X + 70, Position.Y + 230), Color.SaddleBrown);
			
			// Challenge rows start 280 pixels below the dialog's top edge and are 40 pixels apart,
			// so the third row sits at Position.Y + 360.
			int ccoord = Position.Y + 280;
			List<int> finished = mainScreen.Player.CompletedChallenges;
			
			foreach (Challenge challenge in challenges)
			{
				spriteBatch.DrawString(Font, challenge.Name, new Vector2(Position.X + 120, ccoord+2), Color.SaddleBrown);
				
				// An unfinished challenge shows a coin and its reward amount; a finished one shows
				// only a check mark.
				if (!finished.Contains(challenge.Id))
				{
					spriteBatch.Draw(box, new Rectangle(Position.X + 70, ccoord - 5,43,28), Color.White);
			
					spriteBatch.Draw(coin, new Rectangle(Position.X + 75, ccoord + 3,13,13), Color.White);
					spriteBatch.DrawString(Font, challenge.Reward.ToString(), new Vector2(Position.X + 90, ccoord+2), Color.White);
			
				}
				else
				{
					spriteBatch.Draw(TextureEngine.GetTexture("GUI\\checked"), new Rectangle(Position.X + 83, ccoord - 5, 26, 24), Color.White);
				}
				
				ccoord += 40;
			}
			
			//leaderboard
			
			spriteBatch.DrawString(Font, "ONLINE LEADERBOARDS", new Vector2(Position.X + 440, Position.Y + 230), Color.SaddleBrown);
			

			foreach (SubTabButton button in buttons)
			{
				button.Draw(spriteBatch);
			}
			
		}
		
		public override void UpdateMouse (int x, int y)
		{
			
			// Edges are inclusive, and the loop does not stop after a hit, so every button
			// containing the point is handled in list order.
			foreach (SubTabButton button in buttons)
			{
					if (x >= button.Position.X && x <= button.Position.X + button.Position.Width)
					{
						if (y >= button.Position.Y && y <= button.Position.Y + button.Position.Height)
						{					
							
							switch(button.Index){
							
							case 0:
								Visible = false;
								mainScreen.CurrentGame.soundEngine.AddToPlaylist("Sounds\\drop",
								mainScreen.currentGameTime.TotalGameTime,mainScreen.currentGameTime.TotalGameTime.Add(new TimeSpan(0,0,1)),false,1.0f); 

								break;
							case 1:
								// PLAY passes the battle with a second argument of -1 and leaves
								// the dialog's Visible flag unchanged.
								mainScreen.CurrentGame.SetUpBattle(CurrentBattle,-1);							
								break;
							default:
								break;
							}
							
						}
					}
			}
			
		}

	}
}
