/*
 * Shows a popup for one gear item: its image, its upper-cased name on a header, its four stats,
 * and action buttons. Update must run before UpdateMouse, since it stores the font and mainScreen
 * and builds the buttons. CurrentGear must be set before Draw. Button indexes select the action: 0
 * closes the popup, 1 sells (inventory only), and 2 equips or takes off through ItemService,
 * depending on Type. Every button hit sets NextClickIn 400 ms ahead, and every action except
 * selling from a popup not of type Inventory queues a sound.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Brarovan.Screens.Buttons;
using Brarovan.Gear;

namespace Brarovan.Screens
{
	public class GearPopUp : PartialScreen
	{
		public string Title;
		public List<SubTabButton> buttons;
		SpriteFont Font;
		public Rectangle Position;
		public GearPopUpType Type;
		private Gear.Gear _currentGear;
        public MainScreen mainScreen;

	    public bool ShowButtons = true;

	    public Gear.Gear CurrentGear
		{
			get { return _currentGear; }
			set { _currentGear = value; }
		}

		public GearPopUp(GearPopUpType type, Rectangle position)
		{
			Visible = false;
			Position = position;
			Type = type;
		}

        /// <summary>
        /// With showButtons false the button list stays empty, so UpdateMouse finds no hit and Draw
        /// draws no buttons.
        /// </summary>
        public void Update(SpriteFont f, MainScreen main, bool showButtons=true)
		{
			Font = f;
            mainScreen = main;
		    ShowButtons = showButtons;

			buttons = new List<SubTabButton>();

            
			if (Type == GearPopUpType.Equipped)
			{
			    if (showButtons)
			    {
			        // Equipped buttons use font 1 rather than the passed font. TAKE OFF shares
			        // index 2 with EQUIP, and Type decides which action runs.
			        buttons.Add(new SubTabButton(new Rectangle(Position.X + 190, Position.Y + 185, 80, 45), this, "CLOSE",
			                                     TextureEngine.GetFont(1), 0));
			        buttons.Add(new SubTabButton(new Rectangle(Position.X + 90, Position.Y + 185, 90, 45), this, "TAKE OFF",
			                                     TextureEngine.GetFont(1), 2));
			    }
			}
			else if (Type == GearPopUpType.Inventory)
			{
			    if (showButtons)
			    {
			        buttons.Add(new SubTabButton(new Rectangle(Position.X + 200, Position.Y + 185, 80, 45), this, "CLOSE",
			                                     f, 0));
			        buttons.Add(new SubTabButton(new Rectangle(Position.X + 20, Position.Y + 185, 70, 45), this, "SELL", f,
			                                     1));
			        buttons.Add(new SubTabButton(new Rectangle(Position.X + 130, Position.Y + 185, 70, 45), this, "EQUIP",
			                                     f, 2));
			    }
			}

		}

		public override void UpdateMouse(int x, int y)
		{
		    foreach (var b in buttons)
                if (x >= b.Position.X && x <= b.Position.X + b.Position.Width && y >= b.Position.Y && y <= b.Position.Y + b.Position.Height)
			    {
                    // This is set for any hit button, including SELL on an Equipped popup, which
                    // otherwise does nothing.
                    mainScreen.NextClickIn = mainScreen.CurrentGame.currentGameTime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 400));

				    if (b.Index == 0)
				    {
				        this.Visible = false;
                        // The drop sound is queued from the current game time to one second later.
                        mainScreen.CurrentGame.soundEngine.AddToPlaylist(@"Sounds\drop", mainScreen.currentGameTime.TotalGameTime, mainScreen.currentGameTime.TotalGameTime.Add(new TimeSpan(0, 0, 1)), false, 1);
				    }
					else if (b.Index == 1)
					{
						//Sell
					    if (Type == GearPopUpType.Inventory)
						{
							mainScreen.ShowSellPopUp(CurrentGear);
                            mainScreen.CurrentGame.soundEngine.AddToPlaylist(@"Sounds\menu3", mainScreen.currentGameTime.TotalGameTime, mainScreen.currentGameTime.TotalGameTime.Add(new TimeSpan(0, 0, 1)), false, 1);
							continue;
						}
					}
					else if (b.Index == 2)
				    {
                        if (Type == GearPopUpType.Inventory)
					    {
						    // EQUIP passes the gear Id to ItemService and closes the popup. The
						    // equip sound below plays for index 2 whatever the Type.
						    ItemService.AddItemToGear(CurrentGear.Id);
						    this.Visible = false;
					    }
					    else if (Type == GearPopUpType.Equipped)
                        {
							ItemService.RemoveItemToGear(CurrentGear.Id);
						    this.Visible = false; 
						}

                        mainScreen.CurrentGame.soundEngine.AddToPlaylist(@"Sounds\equip", mainScreen.currentGameTime.TotalGameTime, mainScreen.currentGameTime.TotalGameTime.Add(new TimeSpan(0, 0, 1)), false, 1);
				    }
			    }
		}

		public override void Draw(SpriteBatch spriteBatch)
		{
			Texture2D texture = TextureEngine.GetTexture("GUI\\BattlePopUp");
			spriteBatch.Draw(texture,
			                 Position,
			                 Color.White);

            // The gear image and the stat block use fixed screen coordinates. Only the background,
            // header, name and buttons follow Position.
            Texture2D texture3 = TextureEngine.GetTexture(CurrentGear.TextureName);
            spriteBatch.Draw(texture3,
                             new Rectangle(555, 300, 70, 70),
                             Color.White);

			spriteBatch.Draw(TextureEngine.GetTexture("GUI\\header"),
			                 new Rectangle(Position.X + 3, Position.Y - 75 + 50, 289, 61),
			                 Color.White);

            // The default font is used for the stat numbers, and font 1 for their labels.
            SpriteFont font = TextureEngine.GetFont();

            spriteBatch.DrawString(TextureEngine.GetFont(3), CurrentGear.Name.ToUpper(),
			                       new Vector2(Position.X + 51, Position.Y -60 + 50), Color.White);

            if (this.ShowButtons)
            {
                foreach (SubTabButton b in buttons)
                {
                    b.Draw(spriteBatch);
                }
            }

			// The stats form a 2x2 block: health and speed in the column at x 555, strength and
			// spirit at x 670, in rows 380 and 410. Each number sits on a 32x21 background, with
			// its label in brown to the right.
			spriteBatch.Draw(TextureEngine.GetTexture("GUI\\textBG32"), new Rectangle(555, 380, 32, 21), Color.White);
			spriteBatch.DrawString(font, CurrentGear.Health.ToString(), new Vector2(566, 384), Color.White);
			spriteBatch.DrawString(TextureEngine.GetFont(1), "HEALTH", new Vector2(592, 384), Color.SaddleBrown);

			spriteBatch.Draw(TextureEngine.GetTexture("GUI\\textBG32"), new Rectangle(555, 410, 32, 21), Color.White);
			spriteBatch.DrawString(font, CurrentGear.Speed.ToString(), new Vector2(566, 414), Color.White);
			spriteBatch.DrawString(TextureEngine.GetFont(1), "SPEED", new Vector2(592, 414), Color.SaddleBrown);

			spriteBatch.Draw(TextureEngine.GetTexture("GUI\\textBG32"), new Rectangle(670, 380, 32, 21), Color.White);
			spriteBatch.DrawString(font, CurrentGear.Strength.ToString(), new Vector2(681, 384), Color.White);
			spriteBatch.DrawString(TextureEngine.GetFont(1), "STRENGTH", new Vector2(707, 384), Color.SaddleBrown);

			spriteBatch.Draw(TextureEngine.GetTexture("GUI\\textBG32"), new Rectangle(670, 410, 32, 21), Color.White);
			spriteBatch.DrawString(font, CurrentGear.Spirit.ToString(), new Vector2(681, 414), Color.White);
			spriteBatch.DrawString(TextureEngine.GetFont(1), "SPIRIT", new Vector2(707, 414), Color.SaddleBrown);
		}
	}
}
