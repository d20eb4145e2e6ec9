/*
 * Runs the gear shop. The constructor selects tab 0 and the gear in player slot 0. Update loads
 * all gear, rebuilds the ten slot tabs, filters the gear to the active tab and adds a BUY button
 * for each item the player's level allows. UpdateMouse, gated by MainScreen.NextClickIn, switches
 * tabs by rerunning Update or opens a purchase dialog for an unowned item. Draw lays the same
 * filtered list out as cards, so Update must run before either of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brarovan.Screens.Buttons;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Brarovan.Gear;
using Brarovan.GameObjects;

namespace Brarovan.Screens
{
	public class Vendor :  PartialScreen
	{
		/// <summary>
		/// Every gear returned by GearService; the buy handler looks the clicked item up here by
		/// Id.
		/// </summary>
		private List<Gear.Gear> gear;
		
   		private List<MainTabButton> subTabs;
		public int ActiveSubTab;
		
		private List<SubTabButton> ScreenButtons;
		/// <summary>
		/// Gear whose VendorPageIndex matches ActiveSubTab; the button grid and Draw walk it in the
		/// same order, so cards and buttons line up.
		/// </summary>
		private List<Gear.Gear> selectedGear;
		
    	private MainScreen mainScreen;	
		public Gear.Gear currentActiveGear;
		private DialogButton btnClose;
		
		public Vendor(MainScreen main)
      	{
			gear = new List<Gear.Gear>();
			ActiveSubTab = 0;
			mainScreen = main;
			currentActiveGear = main.Player.GetSlotGear(0);
      	}
		
        public void Update(SpriteFont f)
        {
			gear = GearService.GetAvailableGear();
            font = f;
            subTabs = new List<MainTabButton>();
            // Tabs stack 50 px apart from Y 130; each Index serves both as the vendor page and as
            // the player slot read in UpdateMouse.
            subTabs.Add(new MainTabButton(new Rectangle(-20,130,100,38), "Head", f, 0, false));
            subTabs.Add(new MainTabButton(new Rectangle(-20,180,100,38), "Neck", f, 1, false));
            subTabs.Add(new MainTabButton(new Rectangle(-20,230,100,38), "Chest", f, 2, false));
            subTabs.Add(new MainTabButton(new Rectangle(-20,280,100,38), "Bracelets", f, 3, false));
            subTabs.Add(new MainTabButton(new Rectangle(-20,330,100,38), "Arms", f, 4, false));
            subTabs.Add(new MainTabButton(new Rectangle(-20,380,100,38), "Belt", f, 5, false));
            subTabs.Add(new MainTabButton(new Rectangle(-20,430,100,38), "Legs", f, 6, false));
            subTabs.Add(new MainTabButton(new Rectangle(-20,480,100,38), "Shoes", f, 7, false));
            subTabs.Add(new MainTabButton(new Rectangle(-20,530,100,38), "Ring", f, 8, false));
            subTabs.Add(new MainTabButton(new Rectangle(-20,580,100,38), "Trinket", f, 9, false));
			
			btnClose = new DialogButton(DialogButtonType.Close);
			btnClose.Rect = new Rectangle(970,633,202,34);
			
			ScreenButtons = new List<SubTabButton>();
			selectedGear = gear.Where(p => p.VendorPageIndex == ActiveSubTab).ToList();
			
			var X = 200;
			var Y = 105;
			var k = 0;			
			foreach(var g in selectedGear)
			{
				// Items above the player's level still take a grid cell, so they are drawn, but
				// they get no button and cannot be clicked.
				if (g.LevelRequired <= mainScreen.Player.Level)
				{
					// The button sits 11 px right of and 8 px below the 310x256 card that Draw
					// paints at x-11, y-8.
					var btn = new SubTabButton(new Rectangle(X,Y,310,256), "BUY", f, g.Id);
					ScreenButtons.Add(btn);
				}
				// The grid is 325 px per column and wraps past X 1100: 200, 525, 850 fit, then
				// 1175 wraps, giving three columns. Rows are 270 px apart, as Draw places them.
				X+=325;
				if (X > 1100)
				{
					X = 200;
					Y += 270;
				}
				k++;
			}
        }

        /// <summary>
        /// Only the font is used; the other arguments are ignored in favor of the MainScreen given
        /// to the constructor.
        /// </summary>
        public override void Update(SpriteFont f, Player.Player player, GearPopUp popup, MainScreen main)
        {
            Update(f);
        }
		
        public override void UpdateMouse(int x, int y)
        {
			// Each handled click pushes NextClickIn 400 ms ahead, and clicks before then are
			// dropped.
			if (mainScreen.NextClickIn > mainScreen.CurrentGame.currentGameTime.TotalGameTime)
			{
				return;
			}
			foreach(MainTabButton subTab in subTabs)
			{
				if (x >= subTab.Position.X && x <= subTab.Position.X+subTab.Position.Width &&
					y >= subTab.Position.Y && y <= subTab.Position.Y+subTab.Position.Height)
				{
					ActiveSubTab = subTab.Index;
					currentActiveGear = mainScreen.Player.GetSlotGear(subTab.Index);
					// Update assigns new subTabs and ScreenButtons lists rather than changing the
					// list being walked, so this loop continues over the old tabs while the button
					// loop below sees the new page.
					Update(font);
    				mainScreen.CurrentGame.soundEngine.AddToPlaylist("Sounds\\menu3", this.mainScreen.currentGameTime.TotalGameTime,this.mainScreen.currentGameTime.TotalGameTime.Add(new TimeSpan(0,0,1)) , false,1f);
					mainScreen.NextClickIn = mainScreen.CurrentGame.currentGameTime.TotalGameTime.Add(new TimeSpan(0,0,0,0,400));
				}
			}
			
			foreach(var gearButton in ScreenButtons)
			{
				// Gear already in storage.Gear gets no purchase dialog, even though its button
				// exists.
				if (!mainScreen.CurrentGame.storage.Gear.Contains(gearButton.Index))
				{
					if (x >= gearButton.Position.X && x <= gearButton.Position.X+gearButton.Position.Width &&
					    y >= gearButton.Position.Y && y <= gearButton.Position.Y+gearButton.Position.Height)
					{
						// Single throws unless exactly one gear in the list has this Id.
						var gear = this.gear.Single(p => p.Id == gearButton.Index);
						DialogContent dialog = new DialogContent(TextureEngine.GetFont(5));
						dialog.Texts.Add(gear.Name);                  
	                    dialog.TextsPositions.Add(new Vector2(200, 95));
	                    dialog.Graphics.Add(TextureEngine.GetTexture(gear.TextureName));                  
	                    dialog.GraphicsPositions.Add(new Rectangle(120, 95, 70, 70));
	                    
						// Items with a positive coin Price show coins; any other item shows its
						// PriceCrystal in the same spot.
						if (gear.Price > 0)
					    {
							dialog.Graphics.Add(TextureEngine.GetTexture("GUI\\coins"));                  
		                    dialog.GraphicsPositions.Add(new Rectangle(205, 130, 25, 25));
							
							dialog.Texts.Add(gear.Price.ToString());
		                    dialog.TextsPositions.Add(new Vector2(241, 131));													
							
					    }
					    else
					    {
							dialog.Graphics.Add(TextureEngine.GetTexture("GUI\\crystal"));                  
		                    dialog.GraphicsPositions.Add(new Rectangle(205, 130, 25, 25));		
							
							dialog.Texts.Add(gear.PriceCrystal.ToString());
		                    dialog.TextsPositions.Add(new Vector2(241, 131));													                              					    	
					    }
						// Stat rows start at Y 185 and step 25 px, one for each positive stat;
						// gear with only Health and Spirit gets HP at 185 and Spirit at 210.
						var y3 = 185;
					    
					    if (gear.Health > 0)
					    {
							dialog.Texts.Add("HP:");                  
		                    dialog.TextsPositions.Add(new Vector2(120, y3));							
							dialog.Texts.Add("+" + gear.Health.ToString());                  
		                    dialog.TextsPositions.Add(new Vector2(245, y3));					                                        
						    y3 += 25;
					    }
					    if (gear.Strength > 0)
					    {
							dialog.Texts.Add("Strength:");                  
		                    dialog.TextsPositions.Add(new Vector2(120, y3));							
							dialog.Texts.Add("+" + gear.Strength.ToString());                  
		                    dialog.TextsPositions.Add(new Vector2(245, y3));
						    y3 += 25;			
					    }
					    if (gear.Speed > 0)
					    {
							dialog.Texts.Add("Speed:");                  
		                    dialog.TextsPositions.Add(new Vector2(120, y3));							
							dialog.Texts.Add("+" + gear.Speed.ToString());                  
		                    dialog.TextsPositions.Add(new Vector2(245, y3));
						    y3 += 25;			
					    }
					    if (gear.Spirit > 0)
					    {
							dialog.Texts.Add("Spirit:");                  
		                    dialog.TextsPositions.Add(new Vector2(120, y3));							
							dialog.Texts.Add("+" + gear.Spirit.ToString());                  
		                    dialog.TextsPositions.Add(new Vector2(245, y3));
						    y3 += 25;			
					    }
						// Buttons step 325 px across and 270 px down, more than their 310x256
						// size, so a click can hit only one of them.
						mainScreen.CurrentGame.SetUpDialog(DialogType.BuyItem, DialogSize.Small, dialog, gearButton.Index,false);
		    			mainScreen.NextClickIn = mainScreen.CurrentGame.currentGameTime.TotalGameTime.Add(new TimeSpan(0,0,0,0,400));
					}
				}
			}
        }
		
		
		public override void Draw(SpriteBatch spriteBatch)
		{
			if (Visible)
			{
				mainScreen.drawNewGear = false;
				var x = 200;
				var y = 105;
				var coin = TextureEngine.GetTexture("GUI\\coins");
				var cardBackground = TextureEngine.GetTexture("GUI2\\buygearbg");
				foreach(var g1 in selectedGear)
				{
					var texture = TextureEngine.GetTexture(g1.TextureName);
					// Every item on the page is drawn, locked or not, in the same walk order as
					// Update's buttons.
					spriteBatch.Draw(cardBackground, new Rectangle(x-11,y-8,310,256),Color.White);
					spriteBatch.Draw(texture, new Rectangle(x+24,y+30,70,70),Color.White);
					spriteBatch.DrawString(TextureEngine.GetFont(3),g1.Name, new Vector2(x+101,y+32), Color.White);
					if (mainScreen.CurrentGame.storage.Gear.Contains(g1.Id))
					{
						spriteBatch.DrawString(TextureEngine.GetFont(5),
						                       "CURRENTLY EQUIPPED",
						                       new Vector2(x+40,y+130), Color.White);
					}
					else
					{
						if (g1.Price > 0)
						{														
							spriteBatch.Draw(coin, new Rectangle(x+110, y+65, 25, 25), Color.White);
							spriteBatch.DrawString(TextureEngine.GetFont(3), g1.Price.ToString(),
							                       new Vector2(x+146,y+66),Color.White);
							// Stats start 115 px below the card origin and step 23 px, in a
							// different order and spacing from the purchase dialog.
							var y2 = y + 115;
							
							if (g1.Health > 0)
							{
								spriteBatch.DrawString(TextureEngine.GetFont(4),"HEALTH: +" + g1.Health.ToString(), new Vector2(x+29,y2), Color.White);
							    y2+=23;
							}
							if (g1.Speed  > 0)
							{
								spriteBatch.DrawString(TextureEngine.GetFont(4),"SPEED: +" + g1.Speed.ToString(), new Vector2(x+29,y2), Color.White);
								y2+=23;
							}
							if (g1.Spirit > 0)
							{
								spriteBatch.DrawString(TextureEngine.GetFont(4),"SPIRIT: +" + g1.Spirit.ToString(), new Vector2(x+29,y2), Color.White);
								y2+=23;
							}
							if (g1.Strength > 0)
							{
								spriteBatch.DrawString(TextureEngine.GetFont(4),"STRENGTH: +" + g1.Strength.ToString(), new Vector2(x+29,y2), Color.White);
								y2+=23;
							}
							// Only coin items get the level overlay; a crystal item above the
							// player's level shows none, though Update still gives it no button.
							if (g1.LevelRequired > mainScreen.Player.Level)
							{
								spriteBatch.Draw(TextureEngine.GetTexture("GUI2\\vendorlayer"),new Rectangle(x+9,y+20, 275, 200),Color.White);
								spriteBatch.DrawString(TextureEngine.GetFont(5),"REQUIRES LEVEL " + g1.LevelRequired.ToString(),new Vector2(x+58,y+187), Color.White);
							}
						}
						else
						{
							spriteBatch.Draw(TextureEngine.GetTexture("GUI\\crystal"), new Rectangle(x+110, y+65, 20, 20), Color.White);
							spriteBatch.DrawString(TextureEngine.GetFont(3), g1.PriceCrystal.ToString(), new Vector2(x+135, y+69), Color.White);	
							
							spriteBatch.DrawString(TextureEngine.GetFont(4), g1.Description.ToString(), new Vector2(x + 30, y + 130), Color.White);
						}
					}
					x += 325;
					// Draw wraps past 860 and Update past 1100; both give three columns from x 200
					// and a 270 px row step.
					if (x > 860)
					{
						x = 200;
						y += 270;
					}
				}
					
				// Tabs are drawn after the cards, so they sit on top, and each is passed
				// ActiveSubTab.
				foreach (MainTabButton subTab in subTabs)
                {
                    subTab.DrawWithIndex(spriteBatch, ActiveSubTab);                  
                }
			}
		}
		
	}
}
