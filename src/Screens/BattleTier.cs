/*
 * Shows a pre-battle panel for one battle at a chosen tier, with boss stats, tiered gold and item
 * rewards, a progress bar filled by tier, the battle energy count with its refill countdown, and
 * four animated energy sprites. Update(battleId, tier) must run before Draw, UpdateAnimations or
 * UpdateMouse, because it loads the battle data, textures, buttons and animations those methods
 * read, and then sets Visible. UpdateMouse handles clicks. Close hides the panel, the epic gear
 * icon opens a gear prize dialog, and Start either spends 3 battle energy to launch the battle or
 * shows a message when energy is short. Draw does not check Visible, so the caller decides when to
 * draw.
 */
using System;
using Brarovan.Screens.Buttons;
using Brarovan.GameObjects;
using Brarovan.Battles;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using Brarovan.Gear;
using Microsoft.Xna.Framework.Media;

namespace Brarovan.Screens
{
    public class BattleTier
    {
        /// <summary>
        /// Owning screen, used to reach the game's storage, dialog setup, sound engine and the home
        /// screen's gear dialog builder.
        /// </summary>
        MainScreen mainScreen;
        DialogButton btnClose;
        DialogButton btnStart;
        /// <summary>
        /// Set to true at the end of Update and back to false by Close or by a successful Start;
        /// UpdateMouse ignores all input while it is false.
        /// </summary>
        public bool Visible
        {
            get;
            set;
        }
        Battle battle;
        Texture2D enemyTexture;
        Texture2D rewards;
        Texture2D tierBg;
        Texture2D coins;
        Texture2D currency;
        Texture2D epic;
        Texture2D LB;
        Texture2D blank;
        Texture2D potion;
        /// <summary>
        /// Zero-based tier index into BossStrength and BossHealth, shown to the player as Tier + 1.
        /// </summary>
        int Tier;
        SpriteFont font;
        Brarovan.Game1 Game;
        /// <summary>
        /// Epic prize taken from battle.ItemRewards[9]; its texture fills the top reward slot and
        /// gearbutton links to it for the prize dialog.
        /// </summary>
        Brarovan.Gear.Gear EpicGearPrize;
        /// <summary>
        /// Hit area only, never drawn; its rectangle matches the epic icon drawn at (861, 228, 70,
        /// 70), so a click on the icon opens the dialog.
        /// </summary>
        GearButton gearbutton;
        /// <summary>
        /// Four animations share one texture strip, and each is placed near one of the energy
        /// figures that Draw writes last.
        /// </summary>
        public Animation EpicEnergy;
        public Animation EpicEnergy2;
        public Animation EpicEnergy3;
        public Animation EpicEnergy4;

        public BattleTier(MainScreen main)
        {
            mainScreen = main;
            Visible = false;
            Game = main.CurrentGame;
        }

        /// <summary>
        /// Advances the four animations by the current game time; they are created in Update, so
        /// this must not run before the first Update.
        /// </summary>
        public void UpdateAnimations()
        {
            EpicEnergy.Update(Game.currentGameTime);
            EpicEnergy2.Update(Game.currentGameTime);
            EpicEnergy3.Update(Game.currentGameTime);
            EpicEnergy4.Update(Game.currentGameTime);
        }
        /// <summary>
        /// Reloads everything on every call, so the buttons are rebuilt and the animations restart
        /// from new each time the panel opens.
        /// </summary>
        public void Update(int battleId, int tier)
        {
            battle = BattleData.GetBattle(battleId);
            enemyTexture = TextureEngine.GetTexture("GUI2\\battle" + battleId + "preview");
            tierBg = TextureEngine.GetTexture("GUI2\\TierBg");
            rewards = TextureEngine.GetTexture("GUI2\\TierRewards");
            coins = TextureEngine.GetTexture("GUI2\\rewardCoins");
            currency = TextureEngine.GetTexture("GUI2\\rewardCurrency");
            // Slot 9 of ItemRewards is the epic item; Draw likewise reads GoldRewards[9] for the
            // same top row.
            int epicId = battle.ItemRewards[9];
            EpicGearPrize = GearData.getGear(epicId);
            epic = TextureEngine.GetTexture(EpicGearPrize.TextureName);
            // Placed at the same rectangle as the epic icon so that UpdateMouse's hit test lines
            // up with what is drawn.
            gearbutton = new GearButton(EpicGearPrize, GearButtonMode.Equipped, new Rectangle(861, 228, 70, 70));
            LB = TextureEngine.GetTexture("GUI2\\rewardLB");
            blank = TextureEngine.GetTexture("GUI\\skillboxsmall");
            potion = TextureEngine.GetTexture("GUI2\\potion");
            font = TextureEngine.GetFont(4);
            Tier = tier;
            btnClose = new DialogButton(DialogButtonType.Close);
            btnClose.Rect = new Rectangle(230, 630, 141, 34);
            btnStart = new DialogButton(DialogButtonType.Start);
            btnStart.Rect = new Rectangle(1012, 630, 141, 34);

            EpicEnergy = new Animation();
            EpicEnergy.Initialize(TextureEngine.GetTexture("GUI2\\epicenergy"), new Vector2(715, 475), 42, 70, 20, Color.White, 1f, true);
            EpicEnergy2 = new Animation();
            EpicEnergy2.Initialize(TextureEngine.GetTexture("GUI2\\epicenergy"), new Vector2(715, 368), 42, 70, 25, Color.White, 1f, true);
            EpicEnergy3 = new Animation();
            EpicEnergy3.Initialize(TextureEngine.GetTexture("GUI2\\epicenergy"), new Vector2(1084, 150), 42, 70, 20, Color.White, 1f, true);
            EpicEnergy4 = new Animation();
            EpicEnergy4.Initialize(TextureEngine.GetTexture("GUI2\\epicenergy"), new Vector2(1084, 575), 42, 70, 20, Color.White, 1f, true);

            Visible = true;
            Game.Tutorial.UpdateIndex(4);
        }
        /// <summary>
        /// Pads only 0 to 9 with a leading zero, so 7 becomes "07" while 12 stays "12"; it is used
        /// for the seconds of the countdown.
        /// </summary>
        string ToDoubleDigit(int value)
        {
            if( value> 9)
            {
                return value.ToString();
            }
            return "0" + value.ToString();
        }
        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(TextureEngine.GetTexture("GUI2\\window"),new Rectangle(50, 20, 1265, 727), Color.White);


            // The countdown is shown only while energy is below 10. nextBattleEnergy is treated as
            // elapsed time and subtracted from five minutes; for example, 1:40 elapsed gives 3:20
            // left, and 4:55 elapsed gives "0:05", because minutes are not padded and seconds are.
            if (mainScreen.CurrentGame.storage.BattleEnergy < 10)
            {

                TimeSpan energy = mainScreen.CurrentGame.nextBattleEnergy;
                TimeSpan energytime = new TimeSpan(0, 5, 0).Subtract(energy);
                spriteBatch.DrawString(TextureEngine.GetFont(4), "+1", new Vector2(1133, 130), Color.White);
                spriteBatch.DrawString(TextureEngine.GetFont(4), energytime.Minutes.ToString()+":"+ToDoubleDigit(energytime.Seconds), new Vector2(1133, 155), Color.White);
            }

            // The title texture is picked by battle Id, so each battle needs its own battleTitle
            // texture.
            spriteBatch.Draw(TextureEngine.GetTexture("GUI2\\battleTitle" + battle.Id), new Rectangle(150, 100, 430, 70), Color.White);

            spriteBatch.Draw(enemyTexture, new Rectangle(250, 190, 215, 205), Color.White);

           
            // Tier 0 shows "Level 1".
            spriteBatch.DrawString(font, "Level " + (Tier + 1).ToString(), new Vector2(320, 403), Color.White);

            spriteBatch.DrawString(font, "Strength:", new Vector2(260, 445), Color.White);
            spriteBatch.DrawString(font, "Health:", new Vector2(260, 470), Color.White);
            // Tier must be a valid index into both BossStrength and BossHealth.
            spriteBatch.DrawString(font, battle.BossStrength[Tier].ToString(),new Vector2(400,445), Color.White);
            spriteBatch.DrawString(font, battle.BossHealth[Tier].ToString(), new Vector2(400, 470), Color.White);
            btnStart.Draw(spriteBatch);
            
            btnClose.Draw(spriteBatch);

            //rewards.
            //gold
            
                spriteBatch.Draw(coins,new Rectangle(584,443,70,70),Color.White);
                // Gold rows read GoldRewards at indices 2, 5 and 9, drawn from lower to upper
                // slot; the bottom slot below may read index 0.
                spriteBatch.DrawString(TextureEngine.GetFont(6), battle.GoldRewards[2].ToString(), new Vector2(605, 486), Color.White);
           

            spriteBatch.Draw(coins, new Rectangle(584, 336, 70, 70), Color.White);
            spriteBatch.DrawString(TextureEngine.GetFont(6), battle.GoldRewards[5].ToString(), new Vector2(605, 379), Color.White);
            


            spriteBatch.Draw(coins, new Rectangle(584, 228, 70, 70), Color.White);
            // The top row's number starts 5 px further left than the rows below it.
            spriteBatch.DrawString(TextureEngine.GetFont(6), battle.GoldRewards[9].ToString(), new Vector2(600, 270), Color.White);
            spriteBatch.Draw(currency, new Rectangle(676, 228, 70, 70), Color.White);

            // The bottom slot shows the currency icon with no number for battles with Id 0 or 1.
            // From Id 2 on it shows GoldRewards[0], with the text at x 612 for Id 2 and at 605 for
            // higher Ids.
            if (battle.Id < 2)
            {
                spriteBatch.Draw(currency, new Rectangle(584, 546, 70, 70), Color.White);
            }
            else
            {
                int offsetCoin = 612;
                if(battle.Id > 2)
                {
                    offsetCoin = 605;
                 }
                spriteBatch.Draw(coins, new Rectangle(584, 546, 70, 70), Color.White);
                spriteBatch.DrawString(TextureEngine.GetFont(6), battle.GoldRewards[0].ToString(), new Vector2(offsetCoin, 588), Color.White);
            }

            //epic
            spriteBatch.Draw(epic, new Rectangle(861, 228, 70, 70), Color.White);

            // Gem icons and empty skill boxes fill the remaining reward and energy slots.
            spriteBatch.Draw(TextureEngine.GetTexture("Gems\\gem9"), new Rectangle(773, 233, 60, 60), Color.White);
            spriteBatch.Draw(TextureEngine.GetTexture("Gems\\gem8"), new Rectangle(773, 341, 60, 60), Color.White);
            spriteBatch.Draw(blank, new Rectangle(676, 442, 70, 70), Color.White);
            spriteBatch.Draw(blank, new Rectangle(676, 335, 70, 70), Color.White);

            spriteBatch.Draw(blank, new Rectangle(1050, 115, 70, 70), Color.White);
            spriteBatch.Draw(blank, new Rectangle(1050, 540, 70, 70), Color.White);

            // No fill is drawn for Tier 0. Tier 10 and any higher tier use the tallest fill; for
            // example, Tier 3 draws from y 477 with a height of 153.
            if (Tier >0)
            {
                int fillY = 0;
                int fillHeight = 0;
                switch (Tier)
                {
                    case 1:
                        fillY = 578;
                        fillHeight = 52;
                        break;
                    case 2:
                        fillY = 524;
                        fillHeight = 106;
                        break;
                    case 3:
                        fillY = 477;
                        fillHeight = 153;
                        break;
                    case 4:
                        fillY = 439;
                        fillHeight = 191;
                        break;
                    case 5:
                        fillY = 403;
                        fillHeight = 227;
                        break;
                    case 6:
                        fillY = 368;
                        fillHeight = 262;
                        break;
                    case 7:
                        fillY = 342;
                        fillHeight = 288;
                        break;
                    case 8:
                        fillY = 314;
                        fillHeight = 316;
                        break;
                    case 9:
                        fillY = 285;
                        fillHeight = 345;
                        break;
                    case 10:
                        fillY = 219;
                        fillHeight =411;
                        break;
                    default:
                        fillY = 219;
                        fillHeight = 411;
                        break;
                }
                // fillY is the fill's top edge and fillHeight its height. Each row sums to 630 (for
                // example 578 + 52), so the fill always ends at the same bottom edge and grows
                // upward as the tier rises.
                spriteBatch.Draw(tierBg, new Rectangle(530, fillY, 35, fillHeight), Color.White); 
            }
           
            // The reward frame is drawn after the slot icons and the fill bar.
            spriteBatch.Draw(rewards, new Rectangle(450, 150, 500, 542), Color.White);

            // Counts the wins still needed for the next reward. Tier 0 and any tier above 10 keep
            // the starting value of 1, since the switch has no default. Tier 10 gives 0, which
            // hides the message; Tier 5 gives "YOU NEED 5 WINS…".
            int trophies = 1;
            switch (Tier)
            {
                case 1:
                    trophies = 2;
                    break;
                case 2:
                    trophies = 1;
                    break;
                case 3:
                    trophies = 2;
                    break;
                case 4:
                    trophies = 1;
                    break;
                case 5:
                    trophies = 5;
                    break;
                case 6:
                    trophies = 4;
                    break;
                case 7:
                    trophies = 3;
                    break;
                case 8:
                    trophies = 2;
                    break;
                case 9:
                    trophies = 1;
                    break;
                case 10:
                    trophies = 0;
                    break;
            }

            if (trophies > 0)
            {
                // Chooses "WINS" or "WIN" so that a count of 1 reads in the singular.
                if (trophies > 1)
                {
                    spriteBatch.DrawString(TextureEngine.GetFont(4), "YOU NEED " + trophies.ToString() + " WINS TO EARN NEXT REWARD", new Vector2(600, 172), Color.White);
                }
                else
                {
                    spriteBatch.DrawString(TextureEngine.GetFont(4), "YOU NEED " + trophies.ToString() + " WIN TO EARN NEXT REWARD", new Vector2(600, 172), Color.White);
                }
                
           
            }


            // The unlock line appears only for battles with Id below 7.
            if (battle.Id < 7)
            {
                spriteBatch.DrawString(TextureEngine.GetFont(4), "+ UNLOCK NEW LEVEL!", new Vector2(680, 568), Color.White); 
            }

            EpicEnergy.Draw(spriteBatch, false);
            EpicEnergy2.Draw(spriteBatch, false);
            EpicEnergy3.Draw(spriteBatch, false);
            EpicEnergy4.Draw(spriteBatch, false);

            // Current energy is drawn at the top, and the cost "-3" at the bottom. The two "3"s
            // sit over the EpicEnergy and EpicEnergy2 animations. The value 3 matches the energy
            // UpdateMouse deducts on Start.
            spriteBatch.DrawString(TextureEngine.GetFont(5), mainScreen.CurrentGame.storage.BattleEnergy.ToString(), new Vector2(1090, 158), Color.White);
            spriteBatch.DrawString(TextureEngine.GetFont(5), "-"+3.ToString(), new Vector2(1090, 583), Color.White);
            spriteBatch.DrawString(TextureEngine.GetFont(5), 3.ToString(), new Vector2(723, 480), Color.White);
            spriteBatch.DrawString(TextureEngine.GetFont(5), 3.ToString(), new Vector2(723, 373), Color.White);
        }

        /// <summary>
        /// Each hit test is inclusive on all four edges. The three checks run independently, with
        /// no early return, but their rectangles do not overlap. Close moves NextClickIn 500 ms
        /// past the current game time, the gear icon 400 ms and Start 1 s.
        /// </summary>
        public void UpdateMouse(int x, int y)
        {
            if (!Visible)
            {
                return;
            }
           
            if (x >= this.btnClose.Rect.X && x <= this.btnClose.Rect.X + this.btnClose.Rect.Width && y >= this.btnClose.Rect.Y && y <= this.btnClose.Rect.Y + this.btnClose.Rect.Height)
            {
                Game.NextClickIn = Game.currentGameTime.TotalGameTime.Add(TimeSpan.FromMilliseconds(500));
                Visible = false;
            }
           
            
            if (x >= gearbutton.Position.X && x <= gearbutton.Position.X + gearbutton.Position.Width && y >= gearbutton.Position.Y && y <= gearbutton.Position.Y + gearbutton.Position.Height)
            {
                // Builds the gear dialog through the home screen and opens it as a GearPrize
                // dialog keyed by the linked gear's Id, then plays a menu sound.
                DialogContent dc = this.mainScreen.homeScreen.CreateGearDialogContent(gearbutton, false);
                mainScreen.CurrentGame.SetUpDialog(DialogType.GearPrize, DialogSize.Medium, dc, gearbutton.LinkedGear.Id, false);
                mainScreen.CurrentGame.soundEngine.AddToPlaylist("Sounds\\menu3", mainScreen.currentGameTime.TotalGameTime, mainScreen.currentGameTime.TotalGameTime.Add(new TimeSpan(0, 0, 1)), false, 1.0f);
                mainScreen.CurrentGame.NextClickIn = mainScreen.CurrentGame.currentGameTime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 400));
            }
            if (x >= this.btnStart.Rect.X && x <= this.btnStart.Rect.X + this.btnStart.Rect.Width && y >= this.btnStart.Rect.Y && y <= this.btnStart.Rect.Y + this.btnStart.Rect.Height)
            {
                // NextClickIn and the tutorial step are updated before the energy check, so both
                // happen even when the battle does not start.
                Game.NextClickIn = Game.currentGameTime.TotalGameTime.Add(TimeSpan.FromSeconds(1));
                    Game.Tutorial.UpdateTutorial(4);
                    // Needs at least 3 energy. On success the battle is set up first, then 3
                    // energy is taken (5 becomes 2), LastBattleEnergy is stamped with wall-clock
                    // time instead of game time, storage is saved and the panel hides. With 2 or
                    // less, only the message shows and the panel stays open.
                    if (Game.storage.BattleEnergy >= 3)
                    {
                        Game.SetUpBattle(battle.Id, Tier);
                        Game.storage.BattleEnergy -= 3;
                        Game.storage.LastBattleEnergy = DateTime.Now;
                        Game.storage.SaveChanges();
                        Visible = false;
                    }
                    else
                    {
                        Game.SetUpMessageDialog("Not enough battle energy!\nYou can get more with crystals.", null);
                    }
            }


        }
    }
}
