/*
 * Renders the home tab and routes its clicks. Equipped gear and inventory items become GearButtons
 * in ScreenButtons, and the player's stats are copied into properties and drawn beside them. An
 * embedded TalentScreen, the skill point count and a side panel of news, rating, feedback and
 * credits entries are drawn around them. Update(SpriteFont, MainScreen) must run before Draw or
 * UpdateMouse, because it stores mainScreen and builds the buttons, the talent screen and the news
 * texture those methods read. Clicking a gear button builds a DialogContent describing that gear
 * and its gems, hands it to the game's dialog setup, then sets NextClickIn to hold off the next
 * click.
 */
using Brarovan.GameObjects;
using Brarovan.Gear;
using Brarovan.Player;
using Brarovan.Screens.Buttons;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using Brarovan.Inventory;

namespace Brarovan.Screens
{
    public class HomeScreen : PartialScreen
    {
        List<SubTabButton> popUpButtons;
        /// <summary>
        /// Holds every clickable button on this screen, equipped gear first and then inventory
        /// items; Draw and UpdateMouse walk it in that order.
        /// </summary>
        List<ButtonBase> ScreenButtons;
        DialogButton btnClose;
        ButtonBase gem1;
        private MainScreen mainScreen;

        /// <summary>
        /// Snapshots of the player's stats, filled by UpdatePlayerStats and shown by Draw; they do
        /// not follow later changes until that method runs again.
        /// </summary>
        public int PlayerStrength { get; set; }
        public int PlayerSpeed { get; set; }
        public int PlayerHealth { get; set; }
        public int PlayerSpirit { get; set; }

        /// <summary>
        /// Drawn and given clicks as part of this screen, and rebuilt on every call to
        /// Update(SpriteFont, MainScreen).
        /// </summary>
        public TalentScreen talentScreen;


        /// <summary>
        /// Rebuilds the screen from the current game state. UpdateGearButtons must come before
        /// UpdateInventory because it replaces ScreenButtons while UpdateInventory appends to it;
        /// swapping them would drop the inventory buttons.
        /// </summary>
        public void Update(SpriteFont f, MainScreen main)
        {
            font = f;
            // Stored first because the UpdateGearButtons, UpdateInventory and UpdatePlayerStats
            // calls below read the player through it.
            this.mainScreen = main;
            this.popUpButtons = new List<SubTabButton>();
            this.popUpButtons.Add(new SubTabButton(new Rectangle(605, 410, 64, 36), "", f, 0));
            this.popUpButtons.Add(new SubTabButton(new Rectangle(680, 410, 64, 36), "", f, 1));
            this.btnClose = new DialogButton(DialogButtonType.Close);
            this.btnClose.Rect = new Rectangle(970, 633, 202, 34);
            this.ScreenButtons = new List<ButtonBase>();
            UpdateGearButtons();
            UpdateInventory();
            UpdatePlayerStats();
            talentScreen = new TalentScreen();
            talentScreen.Update(font, main);
            news = TextureEngine.GetTexture(@"GUI2\gamenews");
        }

        /// <summary>
        /// The base-class entry point ignores player and popup; the player is read through main
        /// instead.
        /// </summary>
        public override void Update(SpriteFont f, Player.Player player, GearPopUp popup, MainScreen main)
        {
            Update(f, main);
        }

        /// <summary>
        /// Copies the values as they are at call time, so Draw shows these copies rather than live
        /// values.
        /// </summary>
        public void UpdatePlayerStats()
        {
            PlayerHealth = mainScreen.CurrentGame.player.GetMaxHealth();
            PlayerSpeed = mainScreen.CurrentGame.player.SpeedReadOnce;
            PlayerSpirit = mainScreen.CurrentGame.player.SpiritReadOnce;
            PlayerStrength = mainScreen.CurrentGame.player.StrengthReadOnce;
        }

        private Texture2D news;

        /// <summary>
        /// When true, Draw shows only the full-screen credits image, and the next click in
        /// UpdateMouse clears it.
        /// </summary>
        public bool CreditsVisible;

        public override void Draw(SpriteBatch spriteBatch)
        {
            if (!this.Visible)
                return;

            // Credits cover the whole 1366x768 screen and return early, so nothing else is drawn
            // while they are shown.
            if (CreditsVisible)
            {
                spriteBatch.Draw(TextureEngine.GetTexture(@"GUI2\credits"), new
                    Rectangle(0, 0, 1366, 768), Color.White);
                return;
            }

            // Reset on every frame in which the home screen draws past the credits check.
            mainScreen.drawNewSkill = false;

            spriteBatch.Draw(TextureEngine.GetTexture(@"GUI2\HUD"), new
                    Rectangle(25, 35, 500, 500), Color.White);

            spriteBatch.Draw(TextureEngine.GetTexture(@"GUI2\inventory"), new
                    Rectangle(120, 545, 271, 204), Color.White);

            // Replaces the font stored by Update with font 4, which the stat labels and values
            // below use.
            font = TextureEngine.GetFont(4);

            spriteBatch.DrawString(font, "HP:", new Vector2(250, 143), Color.White);
            spriteBatch.DrawString(font, "STRENGTH:", new Vector2(250, 166), Color.White);
            spriteBatch.DrawString(font, "SPEED:", new Vector2(250, 189), Color.White);
            spriteBatch.DrawString(font, "SPIRIT:", new Vector2(250, 212), Color.White);

            // Values sit in a column at x=370 against labels at x=250, one row every 23 pixels
            // from y=143.
            spriteBatch.DrawString(font,PlayerHealth.ToString(), new
                Vector2(GetXbasedStringLength(PlayerHealth.ToString(),370),143), Color.White);
            spriteBatch.DrawString(font, PlayerStrength.ToString(), new
                Vector2(GetXbasedStringLength(PlayerStrength.ToString(), 370), 166), Color.White);
            spriteBatch.DrawString(font, PlayerSpeed.ToString(), new
                Vector2(GetXbasedStringLength(PlayerSpeed.ToString(), 370), 189), Color.White);
            spriteBatch.DrawString(font, PlayerSpirit.ToString(), new
                Vector2(GetXbasedStringLength(PlayerSpirit.ToString(), 370), 212), Color.White);

            // Draws the equipped gear and inventory buttons over the HUD and inventory backgrounds
            // drawn above.
            foreach (ButtonBase b in ScreenButtons)
                b.Draw(spriteBatch);

            talentScreen.Draw(spriteBatch);

            spriteBatch.DrawString(font, "SKILL POINTS", new Vector2(490, 165), Color.White);
            // The skill point count is read from storage on every frame, unlike the stat
            // snapshots.
            spriteBatch.DrawString(TextureEngine.GetFont(5), mainScreen.CurrentGame.storage.PlayerSkillPoints.ToString(), new Vector2(540, 194), Color.White);

            spriteBatch.Draw(news, new Rectangle(915, 100, 350, 650), Color.White);

            // Latest news
            spriteBatch.DrawString(TextureEngine.GetFont(6), "LATEST NEWS", new Vector2(950, 190), Color.White);
            spriteBatch.DrawString(TextureEngine.GetFont(6), "Read our latest news\nfrom Better Hero Google+ page", new Vector2(950, 220), Color.White);
            // Only images are drawn here; the matching click areas are tested by fixed coordinates
            // in UpdateMouse.
            spriteBatch.Draw(TextureEngine.GetTexture(@"GUI2\btn-readmore"), new Rectangle(950, 290, 141, 34), Color.White);

            // Rate the game
            spriteBatch.DrawString(TextureEngine.GetFont(6), "RATE THE GAME AND EARN CRYSTAL", new Vector2(950, 370), Color.White);
            spriteBatch.DrawString(TextureEngine.GetFont(6), "Now you can earn crystal when you \ngive a rating for Better Hero!", new Vector2(950, 400), Color.White);
            spriteBatch.Draw(TextureEngine.GetTexture(@"GUI2\btn-readmore"), new Rectangle(950, 460, 141, 34), Color.White);

            // Feedback
            spriteBatch.DrawString(TextureEngine.GetFont(6), "GIVE US FEEDBACK", new Vector2(950, 540), Color.White);
            spriteBatch.DrawString(TextureEngine.GetFont(6), "We want to improve Better Hero! \nIf you found a bug or have a great \nidea, please send us email.\n\nfeedback@game-studio.example", new Vector2(950, 570), Color.White);
            // Credits
            spriteBatch.DrawString(TextureEngine.GetFont(6), "Credits", new Vector2(950, 690), Color.White);

        }

        /// <summary>
        /// Returns x unchanged, so each stat value starts at that x whatever the length of str.
        /// </summary>
        private int GetXbasedStringLength(string str,
            int x)
        {
            return x - 0;
        }

        /// <summary>
        /// Finds the first GearButton in ScreenButtons whose linked gear has gearId and describes
        /// it without the sell section. With no match it returns a DialogContent that holds only
        /// font 6.
        /// </summary>
        public DialogContent CreateGearDialogContent(int gearId)
        {
            foreach (ButtonBase b in ScreenButtons)
            {
                if (b.Type == ButtonType.GearButton)
                {
                    GearButton gb = (GearButton)b;
                    if (gb.LinkedGear.Id == gearId)
                    {
                        return CreateGearDialogContent(gb, false);
                    }
                }
            }
            return new DialogContent(TextureEngine.GetFont(6));
        }

        /// <summary>
        /// Builds the dialog layout for one gear item. Texts with TextsPositions, and Graphics with
        /// GraphicsPositions, are parallel lists, so each Add to one is followed at once by the
        /// matching Add to the other; breaking that pairing misplaces every later entry.
        /// </summary>
        public DialogContent CreateGearDialogContent(GearButton gb,
            bool addSellSection = false)
        {
            DialogContent dc = new DialogContent(TextureEngine.GetFont(6));
            dc.Texts.Add(gb.LinkedGear.Name);
            dc.TextsPositions.Add(new Vector2(200, 95));
            dc.Graphics.Add(TextureEngine.GetTexture(gb.LinkedGear.TextureName));
            dc.GraphicsPositions.Add(new Rectangle(120, 95, 70, 70));
            if (addSellSection)
            {
                dc.Texts.Add("- click to sell for -");
                dc.TextsPositions.Add(new Vector2(185, 401));
                dc.Graphics.Add(TextureEngine.GetTexture("GUI\\coins"));
                dc.GraphicsPositions.Add(new Rectangle(235, 430, 25, 25));
                // Integer division: a Price of 100 is offered for 33, and any price below 3 for 0.
                int price = gb.LinkedGear.Price / 3;
                dc.Texts.Add(price.ToString());
                dc.TextsPositions.Add(new Vector2(271, 431));
            }
            dc.Graphics.Add(TextureEngine.GetTexture(@"GUI2\geargems"));
            dc.GraphicsPositions.Add(new Rectangle(130, 319, 280, 47));
            dc.Texts.Add("Gems");
            dc.TextsPositions.Add(new Vector2(134, 297));

            // Gems are looked up in storage by gear id rather than taken from the button, so they
            // reflect what storage holds now.
            List<Gem> gems = mainScreen.CurrentGame.storage.GetGearGems(gb.LinkedGear.Id);
            // Each gem icon sits 44 pixels right of the previous one: the first at 139, the third
            // at 227.
            int gemX = 139;
            int totalstr = 0;
            int totalspeed = 0;
            int totalsspi = 0;
            int totalhealt = 0;
            foreach (Gem gm in gems)
            {
                dc.Graphics.Add(TextureEngine.GetTexture(@"Gems\gem" + gm.Id));
                dc.GraphicsPositions.Add(new Rectangle(gemX, 327, 32, 32));
                // Only Data1 is summed per stat; a gem of any other type still gets an icon but
                // adds to no total.
                switch (gm.Type)
                {
                    case GemType.Health:
                        totalhealt += gm.Data1;
                        break;
                    case GemType.Speed:
                        totalspeed += gm.Data1;
                        break;
                    case GemType.Spirit:
                        totalsspi += gm.Data1;
                        break;
                    case GemType.Strength:
                        totalstr += gm.Data1;
                        break;
                    default:
                        break;
                }
                gemX += 44;
            }

            // Stat rows start at y=185 and move down 25 only for rows actually shown. Example:
            // Health 0 with no health gems but Strength 5 skips the HP row, so Strength is drawn
            // at 185 and the next shown row at 210.
            int textPos = 185;
            int statTotal = gb.LinkedGear.Health + totalhealt;
            // A row appears only when the gear stat plus its gem bonus is positive; it shows base,
            // gem bonus and total under the stats, gems and total headings.
            if (statTotal > 0)
            {
                dc.Texts.Add("HP:");
                dc.TextsPositions.Add(new Vector2(120, textPos));

                dc.Texts.Add("+" + gb.LinkedGear.Health.ToString());
                dc.TextsPositions.Add(new Vector2(245, textPos));
                dc.Texts.Add("+" + totalhealt.ToString());
                dc.TextsPositions.Add(new Vector2(313, textPos));
                dc.Texts.Add(statTotal.ToString());
                dc.TextsPositions.Add(new Vector2(380, textPos));
                textPos += 25;
            }

            statTotal = gb.LinkedGear.Strength + totalstr;
            if (statTotal > 0)
            {
                dc.Texts.Add("Strength:");
                dc.TextsPositions.Add(new Vector2(120, textPos));

                dc.Texts.Add("+" + gb.LinkedGear.Strength.ToString());
                dc.TextsPositions.Add(new Vector2(245, textPos));
                dc.Texts.Add("+" + totalstr.ToString());
                dc.TextsPositions.Add(new Vector2(313, textPos));
                dc.Texts.Add(statTotal.ToString());
                dc.TextsPositions.Add(new Vector2(380, textPos));
                textPos += 25;
            }

            statTotal = gb.LinkedGear.Speed + totalspeed;
            if (statTotal > 0)
            {
                dc.Texts.Add("Speed:");
                dc.TextsPositions.Add(new Vector2(120, textPos));

                dc.Texts.Add("+" + gb.LinkedGear.Speed.ToString());
                dc.TextsPositions.Add(new Vector2(245, textPos));
                dc.Texts.Add("+" + totalspeed.ToString());
                dc.TextsPositions.Add(new Vector2(313, textPos));
                dc.Texts.Add(statTotal.ToString());
                dc.TextsPositions.Add(new Vector2(380, textPos));
                textPos += 25;
            }

            statTotal = gb.LinkedGear.Spirit + totalsspi;
            if (statTotal > 0)
            {
                dc.Texts.Add("Spirit:");
                dc.TextsPositions.Add(new Vector2(120, textPos));

                dc.Texts.Add("+" + gb.LinkedGear.Spirit.ToString());
                dc.TextsPositions.Add(new Vector2(245, textPos));
                dc.Texts.Add("+" + totalsspi.ToString());
                dc.TextsPositions.Add(new Vector2(313, textPos));
                dc.Texts.Add(statTotal.ToString());
                dc.TextsPositions.Add(new Vector2(380, textPos));
                textPos += 25;
            }

            // Column headings for the stat rows, placed above them at y=155.
            dc.Texts.Add("stats");
            dc.TextsPositions.Add(new Vector2(245, 155));

            dc.Texts.Add("gems");
            dc.TextsPositions.Add(new Vector2(310, 155));

            dc.Texts.Add("total");
            dc.TextsPositions.Add(new Vector2(375, 155));

            // Only trinkets get their description, with newline characters stripped out.
            if (gb.LinkedGear.Slot == SlotEnum.Trinket)
            {
                dc.Texts.Add(gb.LinkedGear.Description.Replace("\n", ""));
                dc.TextsPositions.Add(new Vector2(115, 260));
            }

            return dc;
        }

        /// <summary>
        /// Handles a click on the home tab. Side-panel areas are tested first by fixed coordinates.
        /// The credits and rate areas return at once, while the Google+ area falls through, so the
        /// click still reaches the talent screen and gear buttons.
        /// </summary>
        public override void UpdateMouse(int x,
            int y)
        {
            // Any click dismisses the credits, and the same click is then tested against every
            // area below.
            if (CreditsVisible)
                CreditsVisible = false;

            if (x > 950 && x < 1100 && y > 630 && y < 710)
            {
                CreditsVisible = true;
                return;
            }

            if (x > 950 && x < 1100 && y > 480 && y < 540)
            {
                // rate the game
                if (mainScreen.CurrentGame.storage.RateAppDone == 1)
                {
                    mainScreen.CurrentGame.SetUpMessageDialog("You have already given the rating. \nThank you for that!");
                }
                else
                {
                    mainScreen.ShowRateApp = true;
                }
                return;
            }
            if (x > 950 && x < 1100 && y > 310 && y < 370)
            {
                // open google+ page in browser
                mainScreen.CurrentGame.myActivity.OpenGooglePlus();
                // Sets the earliest time the next click is accepted to one second from now.
                mainScreen.CurrentGame.NextClickIn = mainScreen.CurrentGame.currentGameTime.TotalGameTime.Add(new TimeSpan(0, 0, 1));
            }

            talentScreen.UpdateMouse(x, y);

            foreach (ButtonBase b in ScreenButtons)
            {
                // The bounds are inclusive, so a click exactly on the right or bottom edge still
                // counts.
                if (x >= b.Position.X && x <= b.Position.X + b.Position.Width &&
                    y >= b.Position.Y && y <= b.Position.Y + b.Position.Height)
                {
                    // the button is clicked.
                    switch (b.Type)
                    {
                        case ButtonType.GearButton:

                            // The cast relies on Type being GearButton, which the case guards.
                            GearButton gbutton = (GearButton)b;
                            // Inventory items get the sell section and a large Inventory dialog,
                            // while equipped items get a medium Gear dialog without it; both pass
                            // the gear id along.
                            DialogContent dialogContent = CreateGearDialogContent(gbutton, gbutton.Mode == GearButtonMode.Inventory);

                            if (gbutton.Mode == GearButtonMode.Inventory)
                                mainScreen.CurrentGame.SetUpDialog(
                                    DialogType.Inventory,
                                    DialogSize.Large,
                                    dialogContent,
                                    gbutton.LinkedGear.Id,
                                    false);
                            else
                                mainScreen.CurrentGame.SetUpDialog(
                                    DialogType.Gear,
                                    DialogSize.Medium,
                                    dialogContent,
                                    gbutton.LinkedGear.Id,
                                    false);
                             // Holds off the next click for 400 ms.
                             mainScreen.CurrentGame.NextClickIn = mainScreen.CurrentGame.currentGameTime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 400));
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Appends one button per inventory item in a 4-column grid, with x wrapping after 3. Each
        /// item is cast to Gear, so a non-Gear item throws InvalidCastException. Calling this twice
        /// without UpdateGearButtons in between duplicates the inventory buttons.
        /// </summary>
        public void UpdateInventory()
        {
            List<InventoryItemBase> inventory = mainScreen.Player.Inventory;

            int x = 0, 
                y = 0;
            foreach (InventoryItemBase i in inventory)
            {
                GearButton gb = new GearButton((Gear.Gear)i,
                    GearButtonMode.Inventory,
                    getSlotRect(x, y));
                ScreenButtons.Add(gb);
                x++;
                if (x > 3)
                {
                    x = 0;
                    y++;
                }
            }
        }

        /// <summary>
        /// Cells are 70 pixels with a 67x68 pitch from (120,545); for example, column 1, row 1
        /// gives (187,613).
        /// </summary>
        private Rectangle getSlotRect(int x,
            int y)
        {
            return new Rectangle(120 + x * 67, 545 + y * 68, 70, 70);
        }

        /// <summary>
        /// Starts a new ScreenButtons list, discarding any earlier buttons, and adds one Equipped
        /// button per worn gear item at its slot's fixed spot.
        /// </summary>
        public void UpdateGearButtons()
        {
            ScreenButtons = new List<ButtonBase>();
            foreach (Gear.Gear g in mainScreen.Player.PlayerGear)
            {
                GearButton gb = new GearButton(g,
                    GearButtonMode.Equipped,
                    getSlotRectangle(g.Slot));
                ScreenButtons.Add(gb);
            }
        }

        /// <summary>
        /// Fixed 70-pixel cells on a grid of columns 137, 210, 283 and 356 and rows 277, 349 and
        /// 421, with Head and Neck alone on the top row. A slot not listed keeps (0,0).
        /// </summary>
        private Rectangle getSlotRectangle(SlotEnum slot)
        {
            int x = 0, 
                y = 0;
            switch (slot)
            {
                case SlotEnum.Head:
                    x = 137; y = 277;
                    break;
                case SlotEnum.Neck:
                    x = 210; y = 277;
                    break;
                case SlotEnum.Chest:
                    x = 137; y = 349;
                    break;
                case SlotEnum.Bracelets:
                    x = 210; y = 349;
                    break;
                case SlotEnum.Arms:
                    x = 283; y = 349;
                    break;
                case SlotEnum.Belt:
                    x = 356; y = 349;
                    break;
                case SlotEnum.Legs:
                    x = 137; y = 421;
                    break;
                case SlotEnum.Shoes:
                    x = 210; y = 421;
                    break;
                case SlotEnum.Ring:
                    x = 283; y = 421;
                    break;
                case SlotEnum.Trinket:
                    x = 356; y = 421;
                    break;
            }
            return new Rectangle(x, y, 70, 70);
        }

    }
}
