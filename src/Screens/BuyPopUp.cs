/*
 * A confirm popup, a PartialScreen, for buying or selling one gear item, with its mode fixed at
 * construction. Update(font, main) must run before UpdateMouse or Draw, because it stores the
 * MainScreen and builds the buttons: index 0 is CLOSE and index 1 is BUY or SELL. CurrentGear must
 * be set before Draw or a confirm click. A confirm click either buys at full price when gold
 * suffices or sells for a third of the price. In both cases it writes the gold to storage, changes
 * the inventory, plays a sound and hides the popup through mainScreen.HideSellPopUp.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Brarovan.Screens.Buttons;
using Microsoft.Xna.Framework.Media;


namespace Brarovan.Screens
{
    public class BuyPopUp : PartialScreen
    {
        SpriteFont Font;
        /// <summary>
        /// Anchors the buttons and the price line; the item icon and the prompt are drawn at fixed
        /// screen coordinates instead.
        /// </summary>
        public Rectangle Position;
        public BuyPopUpType Type;
        public List<SubTabButton> buttons;
        MainScreen mainScreen;

        public Gear.Gear CurrentGear
        {
            get;
            set;
        }

        public BuyPopUp(BuyPopUpType type, Rectangle position)
            : base()
        {
            Visible = false;
            Position = position;
            Type = type;
        }



        public void Update(SpriteFont f, MainScreen main)
        {
            Font = f;
            mainScreen = main;
            buttons = new List<SubTabButton>();
            // Both buttons are 75 px wide, and the second starts 70 px after the first, so they
            // overlap by 5 px. A Type other than Sell or Buy leaves the list empty.
            if (Type == BuyPopUpType.Sell)
            {
                buttons.Add(new SubTabButton(new Rectangle(Position.X + 30, Position.Y + 180, 75, 58), this, "CLOSE", f, 0));
                buttons.Add(new SubTabButton(new Rectangle(Position.X + 100, Position.Y + 180, 75, 58), this, "SELL", f, 1));
            }
            else if (Type == BuyPopUpType.Buy)
            {
                buttons.Add(new SubTabButton(new Rectangle(Position.X + 30, Position.Y + 180, 75, 58), this, "CLOSE", f, 0));
                buttons.Add(new SubTabButton(new Rectangle(Position.X + 100, Position.Y + 180, 75, 58), this, "BUY", f, 1));
              
            }
        }

        public override void UpdateMouse(int x, int y)
        {
            
            
            // Only the first button containing the point acts, because of the break at the end;
            // clicks in the 5 px overlap therefore go to CLOSE.
            foreach (SubTabButton b in buttons)
            {
                if (x >= b.Position.X && x <= b.Position.X + b.Position.Width && y >= b.Position.Y && y <= b.Position.Y + b.Position.Height)
                {
                    switch (b.Index)
                    {
                        case 0:
                            Visible = false;
                            //play sound

                            mainScreen.CurrentGame.soundEngine.AddToPlaylist("Sounds\\drop", mainScreen.currentGameTime.TotalGameTime, mainScreen.currentGameTime.TotalGameTime.Add(new TimeSpan(0, 0, 1)), false, 1.0f);
                            mainScreen.NextClickIn = mainScreen.CurrentGame.currentGameTime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 400));
                            break;
                        case 1:
                            // A buy with too little gold does nothing at all: no sound, no delay,
                            // and the popup stays open.
                            if (Type == BuyPopUpType.Buy)
                            {
                                int currentGold = mainScreen.Player.CurrentGold;
                                if (currentGold >= CurrentGear.Price)
                                {
                                    currentGold -= CurrentGear.Price;
                                    mainScreen.CurrentGame.storage.PlayerGold = currentGold;
                                    mainScreen.CurrentGame.storage.SaveChanges();
                                    ItemService.AddItemToInventory(CurrentGear.Id);
                                    //play sound
                                    mainScreen.CurrentGame.soundEngine.AddToPlaylist("Sounds\\coins", mainScreen.currentGameTime.TotalGameTime, mainScreen.currentGameTime.TotalGameTime.Add(new TimeSpan(0, 0, 1)), false, 1.0f);
                                    mainScreen.NextClickIn = mainScreen.CurrentGame.currentGameTime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 400));
                                    mainScreen.HideSellPopUp();
                                    

                                }
                            }
                            else
                            {
                                int currentGold = mainScreen.Player.CurrentGold;
                                // Integer division rounds the sell price down, so a price of 100
                                // pays 33 and a price of 2 pays 0.
                                int sellPrice = CurrentGear.Price / 3;
                                currentGold += sellPrice;
                                mainScreen.CurrentGame.storage.PlayerGold = currentGold;
                                mainScreen.CurrentGame.storage.SaveChanges();
                                ItemService.RemoveItemFromInventory(CurrentGear.Id);
                                //play sound
                                mainScreen.CurrentGame.soundEngine.AddToPlaylist("Sounds\\coins", mainScreen.currentGameTime.TotalGameTime, mainScreen.currentGameTime.TotalGameTime.Add(new TimeSpan(0, 0, 1)), false, 1.0f);
                                mainScreen.HideSellPopUp();
                                mainScreen.NextClickIn = mainScreen.CurrentGame.currentGameTime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 400));
                            }
                            break;

                    }
                    break;
                }
            }
        }


        public override void Draw(SpriteBatch spriteBatch)
        {

            Texture2D coins = TextureEngine.GetTexture("GUI\\coins");
            

            Texture2D WindowTexture = TextureEngine.GetTexture(CurrentGear.TextureName);
            spriteBatch.Draw(WindowTexture, new Rectangle(585, 320, 70, 70), Color.White);

            SpriteFont font = TextureEngine.GetFont();
            string text = "BUY " + CurrentGear.Name + "?";
            string _price = CurrentGear.Price.ToString();
            // Sell mode uses the same Price / 3 as UpdateMouse, so the shown amount equals the
            // amount credited.
            if (Type == BuyPopUpType.Sell)
            {
                text = "SELL ITEM?";
                _price = (CurrentGear.Price / 3).ToString();
            }
            spriteBatch.DrawString(font, text, new Vector2(580, 285), Color.White);
            // In sell mode a "get" label is added, and the coin and price move 10 px lower to make
            // room for it.
            if (Type == BuyPopUpType.Sell)
            {
                spriteBatch.DrawString(font, "get", new Vector2(Position.X + 121, Position.Y + 60), Color.White);
                spriteBatch.Draw(coins, new Rectangle(Position.X + 121, Position.Y + 80, 20, 20), Color.White);
                spriteBatch.DrawString(font, _price, new Vector2(Position.X + 144, Position.Y + 82), Color.White);
            }
            else
            {
                spriteBatch.Draw(coins, new Rectangle(Position.X + 121, Position.Y + 70, 20, 20), Color.White);
                spriteBatch.DrawString(font, _price, new Vector2(Position.X + 144, Position.Y + 72), Color.White);
            }

            foreach (SubTabButton b in buttons)
            {
                b.Draw(spriteBatch);
            }
        }
    }
}
