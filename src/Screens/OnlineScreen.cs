/*
 * Shows the online battle screen: a top-ten points leaderboard, up to four level-matched
 * opponents, the player's own panel and an online energy counter with a refill timer. Update must
 * run first, since it stores the font and MainScreen, loads textures and starts getLeaderboards,
 * which fills damageItems and Opponents asynchronously. Draw reads both lists every frame, shows a
 * loading text while the leaderboard is null and refetches while errorstr is set. UpdateMouse maps
 * clicks to the same card rows Draw lays out, spends two energy and passes an OnlineOpponentData
 * to the game to start a battle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brarovan.GameObjects;
using Brarovan.Screens.Buttons;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.WindowsAzure.MobileServices;

namespace Brarovan.Screens
{
	public class OnlineScreen : PartialScreen
	{
		private MainScreen mainScreen;
		DialogButton btnClose;
		
		List<SubTabButton> popUpButtons;
		List<int> AvailableBattles;

		List<ButtonBase> ScreenButtons;

		Texture2D blank;

		DialogButton btnStart;
		public Animation EpicEnergy;
		public List<Texture2D> SkillTextures;

		/// <summary>
		/// Up to four randomly picked opponents; null while a fetch is running, so Draw shows no
		/// battle cards and UpdateMouse finds no opponent.
		/// </summary>
		private List<OnlinePlayer> Opponents;
		/// <summary>
		/// Top ten players by points for the leaderboard; null while a fetch is running, which
		/// makes Draw show the loading text.
		/// </summary>
		private List<OnlinePlayer> damageItems;

		/// <summary>
		/// Holds the message of the last failed fetch; a non-empty value makes Draw show it and
		/// schedule retries.
		/// </summary>
		public string errorstr = "";
		/// <summary>
		/// Starts at zero, so the first retry comes on the first Draw after an error.
		/// </summary>
		private TimeSpan nextRetry;

		/// <summary>
		/// Acts as the setup call and must run before Draw or UpdateMouse, which both read
		/// mainScreen; each call rebuilds every button, texture list and animation and starts a new
		/// fetch.
		/// </summary>
		public void Update(SpriteFont f, MainScreen main)
		{			
			font = f;
			mainScreen = main;

			popUpButtons = new List<SubTabButton> { new SubTabButton(new Rectangle(605, 410, 64, 36), "", f, 0),
										new SubTabButton(new Rectangle(680, 410, 64, 36), "", f, 1),
									   };

			blank = TextureEngine.GetTexture("GUI\\skillboxsmall");

			btnClose = new DialogButton(Brarovan.GameObjects.DialogButtonType.Close);
			btnClose.Rect = new Rectangle(970, 633, 202, 34);

			EpicEnergy = new Animation(0, 0);
			EpicEnergy.Initialize(TextureEngine.GetTexture("GUI2\\onlineenergy"), new Vector2(1084, 120), 60, 60,
							 60, Color.White, 0.6f, true);

			btnStart = new DialogButton(Brarovan.GameObjects.DialogButtonType.Start);
			btnStart.Rect = new Rectangle(1012, 630, 141, 34);
			
			var skillIcon1 = TextureEngine.GetTexture("Skills\\skillc0");
			var skillIcon2 = TextureEngine.GetTexture("Skills\\skillc1");
			var skillIcon3 = TextureEngine.GetTexture("Skills\\skillc2");
			var skillIcon4 = TextureEngine.GetTexture("Skills\\skillc3");
			var skillIcon5 = TextureEngine.GetTexture("Skills\\skillc4");
			var skillIcon6 = TextureEngine.GetTexture("Skills\\skillc5");
			var skillIcon7 = TextureEngine.GetTexture("Skills\\skillc6");
			var skillIcon8 = TextureEngine.GetTexture("Skills\\skillc7");
			var skillIcon9 = TextureEngine.GetTexture("Skills\\skillc8");
			var skillIcon10 = TextureEngine.GetTexture("Skills\\skillc9");
			var skillIcon11 = TextureEngine.GetTexture("Skills\\skillc10");
			var skillIcon12 = TextureEngine.GetTexture("Skills\\skillc11");
			var skillIcon13 = TextureEngine.GetTexture("Skills\\skillc12");
			var skillIcon14 = TextureEngine.GetTexture("Skills\\skillc13");

			// The list index is the skill number used in an opponent's skills string, so skillc0
			// is drawn for skill 0 and skillc13 for skill 13.
			SkillTextures = new List<Texture2D>();
			SkillTextures.Add(skillIcon1);
			SkillTextures.Add(skillIcon2);
			SkillTextures.Add(skillIcon3);
			SkillTextures.Add(skillIcon4);
			SkillTextures.Add(skillIcon5);
			SkillTextures.Add(skillIcon6);
			SkillTextures.Add(skillIcon7);
			SkillTextures.Add(skillIcon8);
			SkillTextures.Add(skillIcon9);
			SkillTextures.Add(skillIcon10);
			SkillTextures.Add(skillIcon11);
			SkillTextures.Add(skillIcon12);
			SkillTextures.Add(skillIcon13);
			SkillTextures.Add(skillIcon14);

			getLeaderboards();
		}

		/// <summary>
		/// Pads to two digits for the seconds of the timer: 7 gives "07", 12 gives "12".
		/// </summary>
		private string ToDoubleDigit(int value)
		{
			if (value > 9)
				return (value.ToString());
			return ("0" + value.ToString());
		}

		public async void getLeaderboards(bool sendTileUpdate = false)
		{
			try 
			{
				// Clearing the error first stops the retries in Draw unless this fetch fails
				// again.
				errorstr = "";
				string playername = mainScreen.CurrentGame.storage.PlayerName;
				// Opponents must be strictly within three levels: at level 10, minLevel is 7 and
				// maxLevel 13, so levels 8 to 12 qualify.
				int maxLevel = mainScreen.CurrentGame.storage.PlayerLevel + 3;
				int minLevel = mainScreen.CurrentGame.storage.PlayerLevel - 3;

				// Both lists are reset so Draw shows the loading state until the new results
				// arrive.
				Opponents = null;
				damageItems = null;

				var list = MobileService.GetOnlinePlayers();
				
				// The same query object is run twice with different filters, first for the top ten
				// by points.
				var leaderBoardPlayersTask = list.OrderByDescending(p => p.points).Take(10).ToListAsync();
				
				damageItems = await leaderBoardPlayersTask;
				
				var opponentPlayersTask = list.Where(p => p.playerid != playername && p.level > minLevel && p.level < maxLevel).Take(30).ToListAsync();
				
				// Up to 30 matching players are fetched, shuffled by ordering on fresh GUIDs and
				// cut to four, so each fetch can offer different opponents.
				Opponents = (await opponentPlayersTask).OrderBy(x => Guid.NewGuid()).Take(4).ToList();
			}
			catch (Exception ex) 
			{
				// Any failure in either query ends here and leaves the list that was not yet
				// filled null.
				errorstr = ex.Message;
			}
		}

		public override void Draw(SpriteBatch spriteBatch)
		{
			if (!Visible)
				return;

			spriteBatch.Draw(TextureEngine.GetTexture("GUI2\\window"), new Rectangle(50, 20, 1265, 727), Color.White);
			spriteBatch.Draw(TextureEngine.GetTexture("GUI2\\leaderboards"), new Rectangle(180, 80, 430, 90), Color.White);
			if (!string.IsNullOrEmpty(errorstr))
			{
				spriteBatch.DrawString(TextureEngine.GetFont(5), errorstr, new Vector2(10, 10), Color.White);
				// A failed fetch is retried every 5 seconds while the error is shown.
				if (mainScreen.CurrentGame.currentGameTime.TotalGameTime > nextRetry)
				{
					nextRetry = mainScreen.CurrentGame.currentGameTime.TotalGameTime.Add(TimeSpan.FromSeconds(5));
					getLeaderboards();
				}
			}

			// The energy box, its animation and the energy count share the area near x 1050 to
			// 1120, y 95 to 165.
			spriteBatch.Draw(blank, new Rectangle(1050, 95, 70, 70), Color.White);

			EpicEnergy.Update(mainScreen.CurrentGame.currentGameTime);
		
            EpicEnergy.Draw(spriteBatch, false);

			spriteBatch.DrawString(TextureEngine.GetFont(5), mainScreen.CurrentGame.storage.OnlineEnergy.ToString(), new Vector2(1085, 138), Color.White);
			
			spriteBatch.DrawString(TextureEngine.GetFont(5), "BEST ONLINE PLAYERS", new Vector2(250, 180), Color.White);
			spriteBatch.DrawString(TextureEngine.GetFont(5), "CHOOSE YOUR NEXT ONLINE BATTLE", new Vector2(770, 191), Color.White);
			spriteBatch.DrawString(TextureEngine.GetFont(4), "Requires 2 online energy", new Vector2(770, 217), Color.White);
			
			spriteBatch.Draw(TextureEngine.GetTexture("GUI2\\onlineself"), new Rectangle(250, 580, 400, 90), Color.White);

			// Names are shown without their last five characters; a name containing "player" in
			// any case gets a "You (...)" wrapper.
			if (mainScreen.CurrentGame.storage.PlayerName.ToLower().Contains("player"))
				spriteBatch.DrawString(TextureEngine.GetFont(4), "You (" + mainScreen.CurrentGame.storage.PlayerName.Substring(0, mainScreen.CurrentGame.storage.PlayerName.Length - 5) + ")", new Vector2(352, 590), Color.White);
			else
				spriteBatch.DrawString(TextureEngine.GetFont(4), mainScreen.CurrentGame.storage.PlayerName.Substring(0, mainScreen.CurrentGame.storage.PlayerName.Length - 5), new Vector2(352, 590), Color.White);

            spriteBatch.DrawString(TextureEngine.GetFont(6), "Points: " + mainScreen.CurrentGame.storage.OnlinePoints.ToString(), new Vector2(360, 626), Color.White);

			if (mainScreen.CurrentGame.internetConnectionAvailable)
			{
				spriteBatch.DrawString(TextureEngine.GetFont(5), "Rank", new Vector2(250, 225), Color.White);			
				spriteBatch.DrawString(TextureEngine.GetFont(5), "Points", new Vector2(330, 225), Color.White);
				spriteBatch.DrawString(TextureEngine.GetFont(5), "Player", new Vector2(440, 225), Color.White);

				if (Opponents != null)
				{
					// Cards start at y 245 and are spaced 100 apart, the bands UpdateMouse tests:
					// 245, 345, 445 and 545.
					int opponentYPos = 245;
					foreach (OnlinePlayer Opp in Opponents)
					{
						spriteBatch.Draw(TextureEngine.GetTexture("GUI2\\onlinebattle"), new Rectangle(770, opponentYPos, 400, 90), Color.White);
						 
						spriteBatch.DrawString(TextureEngine.GetFont(4), Opp.playerid.Substring(0, Opp.playerid.Length - 5), new Vector2(872, opponentYPos + 10), Color.White);
						
						spriteBatch.DrawString(TextureEngine.GetFont(6), "Health: " + Opp.health, new Vector2(880, opponentYPos + 41), Color.White);
						spriteBatch.DrawString(TextureEngine.GetFont(6), "Strength:  " + Opp.strength, new Vector2(880, opponentYPos + 62), Color.White);

						int xPos = 1020;
						int yPos = opponentYPos + 7;

						// Entries that do not parse or fall outside 0 to 13 are skipped so a bad
						// skills string cannot index past SkillTextures.
						foreach(string skillstr in Opp.skills.Split(','))
						{
							int skillval;
							if (!int.TryParse(skillstr, out skillval) || skillval < 0 || skillval >= SkillTextures.Count)
								continue;
							
							spriteBatch.Draw(SkillTextures[skillval], new Rectangle(xPos, yPos, 16, 16), Color.White);

							// Icons step 18 px from x 1020 and wrap once x passes 1144, giving
							// seven per row at 1020 through 1128, with rows 20 px apart.
							xPos += 18;
							if (xPos > 1144)
							{
								xPos = 1020;
								yPos += 20;
							}
						}

						opponentYPos += 100;
					}
				}

				if (damageItems != null)
				{
					// Rows start at y 260 and step 30, so ten entries reach y 530.
					int pvpDamagingYPOS = 260;
					int rank = 1;
					foreach (OnlinePlayer pd in damageItems)
					{
						spriteBatch.DrawString(TextureEngine.GetFont(4), rank.ToString() + ".", new Vector2(250, pvpDamagingYPOS), Color.White);
						spriteBatch.DrawString(TextureEngine.GetFont(4), pd.points.ToString(), new Vector2(330, pvpDamagingYPOS), Color.White);
						string playerName = pd.playerid.Substring(0, pd.playerid.Length - 5);
						// When another player's shortened name equals the player's own, two more
						// characters are kept: with the player "Hero12345" and an entry
						// "Hero67890", both shorten to "Hero", so the entry is shown as "Hero67".
						if (!pd.playerid.Equals(mainScreen.CurrentGame.storage.PlayerName) && playerName == mainScreen.CurrentGame.storage.PlayerName.Substring(0, mainScreen.CurrentGame.storage.PlayerName.Length - 5))
						{
							playerName = pd.playerid.Substring(0, pd.playerid.Length - 3);
						}
						spriteBatch.DrawString(TextureEngine.GetFont(4), playerName, new Vector2(440, pvpDamagingYPOS), Color.White);
						pvpDamagingYPOS += 30;
						rank++;
					}
				}
				else
				{
					spriteBatch.DrawString(TextureEngine.GetFont(5), "LOADING LEADERBOARDS...", new Vector2(290, 300), Color.White);
				}
			}
			else
				spriteBatch.DrawString(TextureEngine.GetFont(5), "Available only when online", new Vector2(255, 260), Color.White);

			// The refill timer is shown only below ten energy.
			if (mainScreen.CurrentGame.storage.OnlineEnergy < 10)
			{
				TimeSpan nextEnergy = mainScreen.CurrentGame.NextOnlineEnergy;
				// The countdown is five minutes minus NextOnlineEnergy, shown as m:ss: a
				// NextOnlineEnergy of 1:15 shows "3:45".
				TimeSpan time = new TimeSpan(0, 5, 0).Subtract(nextEnergy);
				spriteBatch.DrawString(TextureEngine.GetFont(4), "+1", new Vector2(1133, 110), Color.White);
				spriteBatch.DrawString(TextureEngine.GetFont(4), time.Minutes.ToString() + ":" + ToDoubleDigit(time.Seconds), new Vector2(1133, 135), Color.White);
			}
		}

		/// <summary>
		/// Entries that are not a number, such as an empty string, are skipped, as Draw skips them.
		/// </summary>
		public List<int> ToIntList(string str)
		{
			int n;
			// Each entry is checked with TryParse and then parsed again; "3,,5,x" gives [3, 5],
			// with no range check as in Draw.
			return str.Split(',').Where(s => int.TryParse(s, out n)).Select(int.Parse).ToList<int>();
		}

		private bool HasOpponent(int index)
		{
			// Guards the card clicks against a list that is still loading or holds fewer than four
			// opponents.
			return Opponents != null && Opponents.Count > index;
		}

		public override void UpdateMouse(int x, int y)
		{
			// NextClickIn blocks all clicks until it passes, which keeps one tap from starting
			// more than one battle.
			if (mainScreen.CurrentGame.NextClickIn > mainScreen.CurrentGame.currentGameTime.TotalGameTime)
				return;

			// This area lies over the player's own panel drawn at 250 to 650, 580 to 670.
			if (x > 490 && x < 650 && y > 610 && y < 670)
			{
				mainScreen.CurrentGame.myActivity.redirectToNamePage ();
				return;
			}

			// Each y band matches one card drawn at opponentYPos with a height of 90.
			if (x > 840 && x < 1170)
			{
				if (y > 245 && y < 335)
				{
					// The one-second lock is set before the opponent check, so a click on an empty
					// slot also blocks clicks for a second.
					mainScreen.CurrentGame.NextClickIn = mainScreen.CurrentGame.currentGameTime.TotalGameTime.Add(TimeSpan.FromSeconds(1));
					if (!HasOpponent(0))
						return;
					// More than one energy means at least the two that a battle costs.
					if (mainScreen.CurrentGame.storage.OnlineEnergy > 1)
					{
						OnlineOpponentData opp1 = new OnlineOpponentData()
						{
							Health = Opponents[0].health,
							Level = Opponents[0].level,
							Speed = Opponents[0].speed,
							Strength = Opponents[0].strength,
							SkillLevels = ToIntList(Opponents[0].skilllevels),
							Skills = ToIntList(Opponents[0].skills)
						};
						mainScreen.CurrentGame.SetUpOnlineBattle(opp1);

						// Energy is taken and saved only after the battle has been set up.
						mainScreen.CurrentGame.storage.OnlineEnergy -= 2;
						mainScreen.CurrentGame.storage.SaveChanges();
					}
					else
					{
						mainScreen.CurrentGame.SetUpMessageDialog("Not enough battle energy!\nYou can get more with crystals.", null);
					}
				}
				else if (y > 345 && y < 435)
				{
					mainScreen.CurrentGame.NextClickIn = mainScreen.CurrentGame.currentGameTime.TotalGameTime.Add(TimeSpan.FromSeconds(1));
					if (!HasOpponent(1))
						return;
					if (mainScreen.CurrentGame.storage.OnlineEnergy > 1)
					{
						OnlineOpponentData opp2 = new OnlineOpponentData() { Health = Opponents[1].health, Level = Opponents[1].level, Speed = Opponents[1].speed, Strength = Opponents[1].strength, SkillLevels = ToIntList(Opponents[1].skilllevels), Skills = ToIntList(Opponents[1].skills) };
						mainScreen.CurrentGame.SetUpOnlineBattle(opp2);

						mainScreen.CurrentGame.storage.OnlineEnergy -= 2;
						mainScreen.CurrentGame.storage.SaveChanges();
					}
					else
					{
						mainScreen.CurrentGame.SetUpMessageDialog("Not enough battle energy!\nYou can get more with crystals.", null);
					}
				}
				else if (y > 445 && y < 535)
				{
					mainScreen.CurrentGame.NextClickIn = mainScreen.CurrentGame.currentGameTime.TotalGameTime.Add(TimeSpan.FromSeconds(1));
					if (!HasOpponent(2))
						return;
					if (mainScreen.CurrentGame.storage.OnlineEnergy > 1)
					{
						OnlineOpponentData opp3 = new OnlineOpponentData() { Health = Opponents[2].health, Level = Opponents[2].level, Speed = Opponents[2].speed, Strength = Opponents[2].strength, SkillLevels = ToIntList(Opponents[2].skilllevels), Skills = ToIntList(Opponents[2].skills) };
						mainScreen.CurrentGame.SetUpOnlineBattle(opp3);

						mainScreen.CurrentGame.storage.OnlineEnergy -= 2;
						mainScreen.CurrentGame.storage.SaveChanges();
					}
					else
					{
						mainScreen.CurrentGame.SetUpMessageDialog("Not enough battle energy!\nYou can get more with crystals.", null);
					}
				}
				else if (y > 545 && y < 635)
				{
					mainScreen.CurrentGame.NextClickIn = mainScreen.CurrentGame.currentGameTime.TotalGameTime.Add(TimeSpan.FromSeconds(1));
					if (!HasOpponent(3))
						return;
					if (mainScreen.CurrentGame.storage.OnlineEnergy > 1)
					{
						OnlineOpponentData opp4 = new OnlineOpponentData() { Health = Opponents[3].health, Level = Opponents[3].level, Speed = Opponents[3].speed, Strength = Opponents[3].strength, SkillLevels = ToIntList(Opponents[3].skilllevels), Skills = ToIntList(Opponents[3].skills) };
						mainScreen.CurrentGame.SetUpOnlineBattle(opp4);

						mainScreen.CurrentGame.storage.OnlineEnergy -= 2;
						mainScreen.CurrentGame.storage.SaveChanges();
					}
					else
					{
						mainScreen.CurrentGame.SetUpMessageDialog("Not enough battle energy!\nYou can get more with crystals.", null);
					}
				}
			}
		}
	}
}
