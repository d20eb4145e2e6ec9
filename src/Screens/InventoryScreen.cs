/*
 * Shows the player's inventory as a grid of gear buttons and opens the shared GearPopUp for a
 * clicked item. Update stores the font, player, popup and MainScreen and rebuilds the buttons, so
 * it must run before UpdateMouse or Draw. Draw paints a fixed 9 by 7 grid of slot backgrounds and
 * then each button. UpdateMouse ignores clicks until MainScreen.NextClickIn has passed, then
 * pushes the clicked gear into the popup and delays the next click by 400 ms.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Brarovan.Screens.Buttons;
using Brarovan.Player;
using Brarovan.Inventory;

namespace Brarovan.Screens
{
    public class InventoryScreen : PartialScreen
    {
        Player.Player CurrentPlayer;
        List<ButtonBase> ScreenButtons;
        private GearPopUp gearPopUp;
        MainScreen mainScreen;

        public override void Update(SpriteFont f, Player.Player player, GearPopUp popup, MainScreen main)
        {
            font = f;
            CurrentPlayer = player;
            this.gearPopUp = popup;
            mainScreen = main;
            
            List<InventoryItemBase> inventory = CurrentPlayer.Inventory;

            int x = 0, y = 0;
            ScreenButtons = new List<ButtonBase>();
            foreach (InventoryItemBase i in inventory)
            {
                GearButton gb = new GearButton((Gear.Gear)i, GearButtonMode.Inventory, getSlotRect(x, y));
                ScreenButtons.Add(gb);
                x++;
                // Nine columns: index 9 wraps to x=0, y=1, which gives (350,250).
                if (x > 8)
                {
                    x = 0;
                    y++;
                }
            }
        }

        private Rectangle getSlotRect(int x, int y)
        {
            return new Rectangle(350 + x * 80, 170 + y * 80, 70, 70);
        }

        public override void UpdateMouse(int x, int y)
        {
            // Clicks arriving before NextClickIn are dropped entirely.
            if (mainScreen.NextClickIn > mainScreen.CurrentGame.currentGameTime.TotalGameTime) return;
            // Casting each entry to GearButton holds because Update adds only GearButtons.
            foreach (GearButton gb in ScreenButtons)
            {
                if (x >= gb.Position.X && x <= gb.Position.X + gb.Position.Width &&
                        y >= gb.Position.Y && y <= gb.Position.Y + gb.Position.Height)
                {
                    gearPopUp.Type = GearPopUpType.Inventory;
                    gearPopUp.Update(font, mainScreen, true);
                    mainScreen.CurrentGame.soundEngine.AddToPlaylist("Sounds\\menu3", mainScreen.currentGameTime.TotalGameTime, mainScreen.currentGameTime.TotalGameTime.Add(new TimeSpan(0, 0, 1)), false);
                    // The popup is typed and updated before Clicked runs, and CurrentGear is set
                    // after it.
                    gb.Clicked(gearPopUp);
                    gearPopUp.CurrentGear = gb.LinkedGear;
                    gearPopUp.Visible = true;
                    
                    mainScreen.NextClickIn = mainScreen.CurrentGame.currentGameTime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 400));
                }
            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            if (!this.Visible)
                return;
            Texture2D slot = TextureEngine.GetTexture("GUI\\box75");
            for (int x = 0; x < 9; x++)
            {
                for (int y = 0; y < 7; y++)
                {
                    // Background cells use the same 80-pixel pitch and 70-pixel size as
                    // getSlotRect, so the buttons land on them.
                    spriteBatch.Draw(slot, new Rectangle(350 + x * 80, 170 + y * 80, 70, 70), Color.DarkGray);
                }
            }

            foreach (GearButton gb in ScreenButtons)
            {
                gb.Draw(spriteBatch);
            }
        }

    }
}
