/*
 * Sells a fixed set of six gems, Ids 5 to 10, as a grid of cards, three per row. Update builds one
 * button per gem with the gem Id as its index, and must run before UpdateMouse. Draw lays out the
 * cards independently using the same origin and step. Each card shows the price in gold or
 * crystals, a stat bonus line, and any level requirement. A click, once NextClickIn has passed,
 * rejects gems above the player's level. Otherwise it builds dialog content, opens a gem-buy
 * dialog, and records the price in the dialog's AttachCost.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Brarovan;
using Brarovan.Screens.Buttons;
using Brarovan.Gear;
using Brarovan.GameObjects;

namespace Brarovan.Screens
{
	public class GemStore : PartialScreen
	{
		////The actual screen
		List<Gem> items = new List<Gem>();
		////List of Buttons for each category
		
		MainScreen mainScreen;
		List<SubTabButton> ScreenButtons;

		public GemStore(MainScreen main)
		{
            // The Ids must stay distinct, because UpdateMouse finds the clicked gem with Single.
            items.Add(GemData.GetGem(5));
            items.Add(GemData.GetGem(6));
            items.Add(GemData.GetGem(7));
            items.Add(GemData.GetGem(8));
            items.Add(GemData.GetGem(9));
            items.Add(GemData.GetGem(10));

			mainScreen = main;
		}
		
		public void Update(SpriteFont f)
		{
			ScreenButtons = new List<SubTabButton>();
			int x = 200;
			int y = 105;
			int i = 0;
			
			foreach (Gem gear in items)
			{
				// The button index is the gem Id, which is also used to build the gem's texture
				// name.
				SubTabButton gearbutton = new SubTabButton(new Rectangle(x, y, 310, 256), "BUY", f, gear.Id);
				ScreenButtons.Add(gearbutton);

				x = x + 325;

				// Buttons wrap past 1100 and Draw wraps past 860, both with a 270 step, so both
				// give three per row.
				if (x > 1100)
				{
					x = 200;
					y += 270;
				}
				i++;
			}
		}

		public override void Draw(SpriteBatch spriteBatch)
		{
			if (Visible == false)
				return;
			int x = 200;
			int y = 105;
            Texture2D currencyTexture = TextureEngine.GetTexture("GUI\\coins");
            Texture2D skillbackground = TextureEngine.GetTexture("GUI2\\buygearbg");
			foreach (Gem item in items)
			{
				// The texture name comes from the Id, so gem 7 loads "Gems\\gem7".
				Texture2D textur = TextureEngine.GetTexture("Gems\\gem" + item.Id.ToString());
				spriteBatch.Draw(skillbackground, new Rectangle(x-11, y-8, 310, 256), Color.White);
				// The 64x64 gem image is inset 3 px inside a 70x70 slot box.
				spriteBatch.Draw(TextureEngine.GetTexture("GUI\\skillboxsmall"), new Rectangle(x + 24, y + 30, 70, 70), Color.White);
				spriteBatch.Draw(textur, new Rectangle(x+27, y+33, 64, 64), Color.White);
				spriteBatch.DrawString(TextureEngine.GetFont(3), item.Name, new Vector2(x + 101, y + 32), Color.White);
				
                String description = "";
				// The description is a stat prefix plus Data1. For example, a Strength gem with
				// Data1 5 reads "Strength +5", and a type outside these four shows only the
				// number.
				switch (item.Type)
				{
					case GemType.Strength:
						description = "Strength +";
						break;
					case GemType.Spirit:
						description = "Spirit +";
						break;
					case GemType.Speed:
						description = "Speed +";
						break;
					case GemType.Health:
						description = "Health +";
						break;
                    default:
                        description = "";
                        break;
                }

				description += item.Data1.ToString();

				// A positive GoldPrice takes precedence. Otherwise the crystal icon and
				// CurrencyPrice are shown, even when that price is zero.
				if (item.GoldPrice > 0)
				{
                    spriteBatch.Draw(currencyTexture, new Rectangle(x + 110, y + 65, 25, 25), Color.White);
					spriteBatch.DrawString(TextureEngine.GetFont(3), item.GoldPrice.ToString(), new Vector2(x + 146, y + 66), Color.White);
                    spriteBatch.DrawString(TextureEngine.GetFont(4), description, new Vector2(x + 30, y + 130), Color.White);
				}
				else
				{
					spriteBatch.Draw(TextureEngine.GetTexture("GUI\\crystal"), new Rectangle(x + 110, y + 65, 20, 20), Color.White);
					spriteBatch.DrawString(TextureEngine.GetFont(3), item.CurrencyPrice.ToString(), new Vector2(x + 135, y + 69), Color.White);
					spriteBatch.DrawString(TextureEngine.GetFont(4), description, new Vector2(x + 30, y + 130), Color.White);
				}
				// A requirement of 1 or less draws no level line.
				if (item.LevelRequirement > 1)
				{                    
					spriteBatch.DrawString(TextureEngine.GetFont(5), "REQUIRES LEVEL " + item.LevelRequirement.ToString(), new Vector2(x + 58, y + 187), Color.White);
				}			

				x += 325;
				if (x > 860)
				{
					x = 200;
					y += 270;
				}
			}
		}

		public override void UpdateMouse(int x, int y)
		{
			// This drops clicks made within 400 ms of the last dialog being opened.
			if (mainScreen.NextClickIn > mainScreen.CurrentGame.currentGameTime.TotalGameTime)
			{
				return;
			}
			
			foreach (SubTabButton gearButton in ScreenButtons)
			{
				if (x >= gearButton.Position.X && x <= gearButton.Position.X + gearButton.Position.Width && y >= gearButton.Position.Y && y <= gearButton.Position.Y + gearButton.Position.Height)
				{
					var clickedArmor = items.Single(p => p.Id == gearButton.Index);

                    // This returns without opening a dialog or moving NextClickIn, and it also
                    // skips the remaining buttons.
                    if (clickedArmor.LevelRequirement > mainScreen.Player.Level)
                    {
                        return;
                    }

                    DialogContent content = new DialogContent(TextureEngine.GetFont(5));

                    content.Texts.Add(clickedArmor.Name);
                    content.TextsPositions.Add(new Vector2(200, 95));

                    content.Graphics.Add(TextureEngine.GetTexture("GUI\\skillboxsmall"));
			        content.GraphicsPositions.Add(new Rectangle(117, 92, 70, 70));

			        content.Graphics.Add(TextureEngine.GetTexture("Gems\\gem" + gearButton.Index.ToString()));
			        content.GraphicsPositions.Add(new Rectangle(120, 95, 64, 64));
					
					String description = "";
					// With no default case, any other type keeps the empty prefix, so only Data1
					// shows, as in Draw.
					switch (clickedArmor.Type)
					{
						case GemType.Strength:
							description = "Strength +";
							break;
						case GemType.Spirit:
							description = "Spirit +";
							break;
						case GemType.Speed:
							description = "Speed +";
							break;
						case GemType.Health:
							description = "Health +";
							break;
					}

					description += clickedArmor.Data1.ToString();
			        // Here CurrencyPrice decides the branch, while Draw checks GoldPrice first. A
			        // gem with both prices above zero is drawn with gold but offered here for
			        // crystals.
			        if (clickedArmor.CurrencyPrice > 0)
			        {
			            content.Graphics.Add(TextureEngine.GetTexture("GUI\\crystal"));
			            content.GraphicsPositions.Add(new Rectangle(205, 130, 25, 25));

                        content.Texts.Add(clickedArmor.CurrencyPrice.ToString());
                        content.TextsPositions.Add(new Vector2(241, 131));

			            content.Texts.Add(description);
                        content.TextsPositions.Add(new Vector2(120, 200));

                        mainScreen.CurrentGame.SetUpDialog(DialogType.BuyGem, DialogSize.Small, content, clickedArmor.Id);
                        mainScreen.NextClickIn = mainScreen.CurrentGame.currentGameTime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 400));
                        // AttachCost is written on CurrentGame.dialog after SetUpDialog. Crystal
                        // purchases record 1.
                        mainScreen.CurrentGame.dialog.AttachCost = 1;
			        }
			        else
			        {
			            content.Graphics.Add(TextureEngine.GetTexture("GUI\\coins"));
			            content.GraphicsPositions.Add(new Rectangle(205, 130, 25, 25));

			            content.Texts.Add(clickedArmor.GoldPrice.ToString());
			            content.TextsPositions.Add(new Vector2(241, 131));

			            content.Texts.Add(description);
			            content.TextsPositions.Add(new Vector2(120, 200));

			            mainScreen.CurrentGame.SetUpDialog(DialogType.BuyGem, DialogSize.Small, content, clickedArmor.Id);
			            mainScreen.NextClickIn = mainScreen.CurrentGame.currentGameTime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 400));
			            // Gold purchases record the gem's GoldPrice as AttachCost.
			            mainScreen.CurrentGame.dialog.AttachCost = clickedArmor.GoldPrice;
			        }

				}
			}
		}
	}
}
