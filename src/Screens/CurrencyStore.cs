/*
 * Shows the items returned by CurrencyStoreData as a grid of purchase cards, three per row, and
 * opens a purchase dialog when a card is clicked. Update must run before UpdateMouse, because it
 * reloads the items and builds ScreenButtons, which stays null until then. Draw walks the same
 * items from the same origin with the same 325 step, so each card lines up with its button without
 * sharing any layout state. Each button carries its item's Id, and UpdateMouse looks the item up
 * again by that Id. Clicks are ignored while mainScreen.NextClickIn lies in the future or a game
 * dialog is open.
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
using Brarovan.Currency;

namespace Brarovan.Screens
{
	public class CurrencyStore : PartialScreen
	{
		////The actual screen
		List<CurrencyStoreItem> items = new List<CurrencyStoreItem>();
		////List of Buttons for each category

		MainScreen mainScreen;
		List<SubTabButton> ScreenButtons;

		public CurrencyStore(MainScreen main)
		{
			mainScreen = main;
		}

		public void Update(SpriteFont f)
		{
		    // The list is replaced on every Update and sorted by Id, so the card order stays the
		    // same whatever order GetAllItems returns.
		    items = CurrencyStoreData.GetAllItems().OrderBy(p => p.Id).ToList();

			ScreenButtons = new List<SubTabButton>();
			int x = 200;
			int y = 105;
			int i = 0;
			
			foreach (CurrencyStoreItem gear in items)
			{
				// Each button covers a whole 310x256 card. Its index is the item Id, not the list
				// position, and UpdateMouse resolves it with Single, which throws unless exactly
				// one item has that Id.
				SubTabButton gearbutton = new SubTabButton(new Rectangle(x, y, 310, 256), "BUY", f, gear.Id);
				ScreenButtons.Add(gearbutton);

				x = x + 325;

				// Buttons wrap past 1100 while Draw wraps past 860, both with a 270 step. From
				// 200 the buttons reach 525, 850, 1175 before wrapping, so three fit per row, as
				// Draw places them.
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
			foreach (CurrencyStoreItem item in items)
			{
				Texture2D textur = TextureEngine.GetTexture(item.TextureName);
				// The background is drawn 11 px left of and 8 px above the button rectangle, at
				// the same 310x256 size.
				spriteBatch.Draw(skillbackground, new Rectangle(x-11, y-8, 310, 256), Color.White);
				spriteBatch.Draw(textur, new Rectangle(x+24, y+30, 70, 70), Color.White);
				spriteBatch.DrawString(TextureEngine.GetFont(3), item.Name, new Vector2(x + 101, y + 32), Color.White);
				
			    // Items with a moneyPrice above zero show only their description. All others also
			    // show a crystal icon with CurrencyPrice beside it.
			    if (item.moneyPrice > 0)
			    {
			        spriteBatch.DrawString(TextureEngine.GetFont(4), item.Description.ToString(), new Vector2(x + 30, y + 130), Color.White);
			    }
			    else
			    {
			        spriteBatch.Draw(TextureEngine.GetTexture("GUI\\crystal"), new Rectangle(x + 110, y + 65, 20, 20), Color.White);
			        spriteBatch.DrawString(TextureEngine.GetFont(3), item.CurrencyPrice.ToString(), new Vector2(x + 135, y + 69), Color.White);
			        spriteBatch.DrawString(TextureEngine.GetFont(4), item.Description.ToString(), new Vector2(x + 30, y + 130), Color.White);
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
		    // NextClickIn is pushed 400 ms ahead when a dialog opens, so the click that opened it
		    // cannot trigger a card again right away.
		    if (mainScreen.NextClickIn > mainScreen.CurrentGame.currentGameTime.TotalGameTime)
		    {
		        return;
		    }

		    if (mainScreen.CurrentGame.dialog != null)
		    {
                return;
		    }

			foreach (SubTabButton gearButton in ScreenButtons)
			{
				// The bounds are inclusive, so a click on the right or bottom edge pixel still
				// counts as a hit.
				if (x >= gearButton.Position.X && x <= gearButton.Position.X + gearButton.Position.Width && y >= gearButton.Position.Y && y <= gearButton.Position.Y + gearButton.Position.Height)
				{
					var clickedArmor = items.Single(p => p.Id == gearButton.Index);

					DialogContent content = new DialogContent(TextureEngine.GetFont(5));

					content.Texts.Add(clickedArmor.Name);
					content.TextsPositions.Add(new Vector2(200, 95));
					
					content.Graphics.Add(TextureEngine.GetTexture(clickedArmor.TextureName));
					content.GraphicsPositions.Add(new Rectangle(120, 95, 70, 70));

			        // Unlike Draw, this tests CurrencyPrice. A positive value opens a
			        // consumable-buy dialog for this item's Id. Otherwise the crystal purchase
			        // dialog opens and NextClickIn is left unchanged.
			        if (clickedArmor.CurrencyPrice > 0)
			        {
			            content.Graphics.Add(TextureEngine.GetTexture("GUI\\crystal"));
			            content.GraphicsPositions.Add(new Rectangle(205, 130, 25, 25));

                        content.Texts.Add(clickedArmor.CurrencyPrice.ToString());
                        content.TextsPositions.Add(new Vector2(241, 131));

			            content.Texts.Add(clickedArmor.Description);
                        content.TextsPositions.Add(new Vector2(120, 200));

                        mainScreen.CurrentGame.SetUpDialog(DialogType.BuyConsumeable, DialogSize.Small, content, gearButton.Index);
                        // TimeSpan(days, hours, minutes, seconds, milliseconds), so this is 400
                        // ms.
                        mainScreen.NextClickIn = mainScreen.CurrentGame.currentGameTime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 400));
			        }
			        else
			        {
			            mainScreen.CurrentGame.SetUpCrystalBuyDialog();
			        }

				}
			}
		}
	}
}
