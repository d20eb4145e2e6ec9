/*
 * Builds and runs the map hub screen. The constructor loads textures, fonts and looping
 * animations, builds the sub-screens, pop-ups, portraits, tab buttons and map level buttons, and
 * copies the player's gold, currency and skill points. Update starts the background music once and
 * advances battle tier animations. Draw paints either a full-screen rate or event page, or the map
 * with flags, level ribbons, portraits, visible sub-screens, pop-ups and "new" badges. UpdateMouse
 * routes each tap through a fixed priority order, and several methods reach sub-screens by list
 * position, so the order in which the constructor adds them matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Brarovan.GameObjects;
using Brarovan.Player;
using Brarovan.Gear;
using Brarovan.Message;
using Brarovan.Screens.Buttons;

namespace Brarovan.Screens
{
    public class MainScreen : GameObject
    {
        public Texture2D BackgroundTexture, HUD, ActionArea, PopUp, CoinsTexture, CurrencyTexture,blackBg,trophy,gems;
        public Player.Player Player;
        SpriteFont font, font14;
        /// <summary>
        /// Copies of the player's counters, refreshed by updateGoldCurrency; they do not follow the
        /// Player on their own.
        /// </summary>
        public int currentGold { get; set; }
        public int currentCurrency { get; set; }
        public int currentSkillPoints { get; set; }
        MouseState mouseState;
        List<ButtonBase> MainTabs;
        public Game1 CurrentGame;
        List<ButtonBase> ScreenButtons;
        /// <summary>
        /// Position matters: 0 home, 1 arena, 2 vendor, 3 currency store, 4 online, 5 level
        /// preview, as added by the constructor. Tab i refreshes entry i - 1, and entry 2 decides
        /// whether the left-side icons and portrait 4 show.
        /// </summary>
        public List<PartialScreen> PartialScreens;
        /// <summary>
        /// Set by tab clicks and OpenBattleScreen; only tab 0 lets a gear button open the gear
        /// pop-up.
        /// </summary>
        public int SelectedTab;
        public GearPopUp gearPopUp;
        public BuyPopUp buyPopUp;
        /// <summary>
        /// Earliest game time at which UpdateMouse accepts another tap; taps before it are dropped.
        /// </summary>
        public TimeSpan NextClickIn;
        public GameTime currentGameTime { get; set; }
        /// <summary>
        /// Filled in index order 0 to 5, so a portrait's list position equals its Index and the tab
        /// index it sits behind. Unselected ones rest at x 1295 (index 4 at x -30), and the
        /// selected one is shifted 20 pixels inward.
        /// </summary>
        public List<Portrait> Portraits;
        public Animation newskill,newgear,newbattle,newlevel;
        public List<SubTabButton> GameLevelButtons;
        public HomeScreen homeScreen;
        public BattleTier battleTier;
        public Animation flag1, flag2, flag3, flag4, ribbon1, waterwall;
        public LevelPreviewScreen levelPreviewScreen;
        /// <summary>
        /// Level whose ribbon is animated on the map; CreateLevels raises it to the highest
        /// available level from 2 to 8.
        /// </summary>
        public int ActiveLevel = 1;
        /// <summary>
        /// Each flag shows its "new" badge animation in Draw; tab 0 clears drawNewLevel, and the
        /// others are only read here.
        /// </summary>
        public bool drawNewSkill,drawNewGear = false,drawNewBattle = false,drawNewLevel = false;
        public GemStore gemstore;
        public Leaderboards leaderboards;
        /// <summary>
        /// Each flag replaces the whole screen in Draw and captures taps in UpdateMouse;
        /// ShowRateApp is checked first.
        /// </summary>
        public bool ShowRateApp,ShowEventPage;
        public OnlineScreen onlineScreen;
        /// <summary>
        /// Starts false so the first Update queues the background track, then stays true so it is
        /// queued only once.
        /// </summary>
        public bool backgroundSoundOn { get; set; }
        //initiate main tabs.
        public MainScreen(MessageRouter messageRouter, ContentManager contentManager, Player.Player player, List<GameObject> gameObjects,Game1 game)
        {
            // Must be set before CreateLevels, which reads the game's storage for the unlocked
            // levels.
            this.CurrentGame = game;
            var anims = new List<Texture2D>();
            BackgroundTexture = contentManager.Load<Texture2D>("GUI\\GuiBg");
            HUD = contentManager.Load<Texture2D>("GUI\\HUD");
            ActionArea = contentManager.Load<Texture2D>("GUI\\winBig2");
            PopUp = contentManager.Load<Texture2D>("GUI\\messageBig");
            CoinsTexture = contentManager.Load<Texture2D>("GUI\\coins");
            CurrencyTexture = contentManager.Load<Texture2D>("GUI\\coins");
            blackBg = contentManager.Load<Texture2D>("GUI\\bossbg");
            trophy = contentManager.Load<Texture2D>("GUI2\\portraittrophy");
            gems = contentManager.Load<Texture2D>("GUI2\\portraitgems");
            // The four badge animations sit in one column at x 1182, spaced 105 pixels apart; the
            // level badge is the top one at y 149.
            newskill = new Animation(0, 0);
            newgear = new Animation(0, 0);
            newbattle = new Animation(0, 0);
            newlevel = new Animation(0, 0);
            flag1 = new Animation(0, 0);
            flag1.Initialize(TextureEngine.GetTexture("Map\\flag"), new Vector2(470, 520), 54, 55, 40, Color.White, 1f, true);
            flag2 = new Animation(0, 0);
            flag2.Initialize(TextureEngine.GetTexture("Map\\flag"), new Vector2(1100, 310), 54, 55, 40, Color.White, 1f, true);
            flag3 = new Animation(0, 0);
            flag3.Initialize(TextureEngine.GetTexture("Map\\flag"), new Vector2(1020, 310), 54, 55, 40, Color.White, 1f, true);
            flag4 = new Animation(0, 0);
            flag4.Initialize(TextureEngine.GetTexture("Map\\flag"), new Vector2(660, 565), 54, 55, 40, Color.White, 1f, true);
            ribbon1 = new Animation(0, 0);
            ribbon1.Initialize(TextureEngine.GetTexture("GUI2\\ribbonanim"), new Vector2(252, 600), 280, 75, 40, Color.White, 1f, true);
            waterwall = new Animation(0, 0);
            waterwall.Initialize(TextureEngine.GetTexture("GUI2\\waterwall"), new Vector2(290, 210), 36, 120, 50, Color.White, 1f, true);
            newskill.Initialize(TextureEngine.GetTexture("GUI2\\newskill"),new Vector2(1182,254), 276, 70, 80, Color.White, 0.9f, true);
            newgear.Initialize(TextureEngine.GetTexture("GUI2\\newgear"), new Vector2(1182, 359), 276, 70, 80, Color.White, 0.9f, true);
            newbattle.Initialize(TextureEngine.GetTexture("GUI2\\newbattle"), new Vector2(1182, 464), 276, 70, 80, Color.White, 0.9f, true);
            newlevel.Initialize(TextureEngine.GetTexture("GUI2\\newlevel"), new Vector2(1182, 149), 276, 70, 80, Color.White, 0.9f, true);
            font = contentManager.Load<SpriteFont>("Fonts\\Practique11");
            font14 = contentManager.Load<SpriteFont>("Fonts\\Gungsuh14");
            this.Player = player;
            PartialScreens = new List<PartialScreen>();
            gearPopUp = new GearPopUp(GearPopUpType.Equipped, new Rectangle(530, 260, 297, 223));
            // Pop-up refreshes pass this screen and the loaded font, so the fonts above must be
            // loaded first.
            gearPopUp.Update(font, this,true);
            buyPopUp = new BuyPopUp(BuyPopUpType.Buy, new Rectangle(550, 270, 205, 240));
            buyPopUp.Update(font, this);
            // The home screen starts hidden, so the map is what shows after construction.
            homeScreen = new HomeScreen();
            homeScreen.Visible = false;
            homeScreen.Update(font, this);
            PartialScreens.Add(homeScreen);
            var arenaScreen = new ArenaScreen();
            arenaScreen.Update(font, this);
            PartialScreens.Add(arenaScreen);
            var vendor = new Vendor(this);
            vendor.Update(font);
            PartialScreens.Add(vendor);
            var cs = new CurrencyStore(this);
            cs.Update(font);
            PartialScreens.Add(cs);
            onlineScreen = new OnlineScreen();
            onlineScreen.Update(font, this);
            PartialScreens.Add(onlineScreen);
            leaderboards = new Leaderboards(this);
            // Reads the counters from the Player, so Player must already be assigned above.
            updateGoldCurrency();
            backgroundSoundOn = false;
            currentGold = this.Player.CurrentGold;
            currentCurrency = this.Player.CurrentCurrency;
            currentSkillPoints = this.Player.CurrentSkillPoints;
            // Tab 0 is the map, matching portrait 0 being the only one placed at x 1275 below.
            SelectedTab = 0;
            Portraits = new List<Portrait>();
            Portraits.Add(new Portrait(new Rectangle(1275, 95, 99, 100), 0));
            Portraits.Add(new Portrait(new Rectangle(1295, 200, 99, 100), 1));
            Portraits.Add(new Portrait(new Rectangle(1295, 410, 99, 100), 2));
            Portraits.Add(new Portrait(new Rectangle(1295, 305, 99, 100), 3));
            // Portrait 4 sits at the left edge, partly off-screen at x -30, beside the ONLINE tab
            // at x 0.
            Portraits.Add(new Portrait(new Rectangle(-30, 315, 99, 100), 4));
            Portraits.Add(new Portrait(new Rectangle(1295, 515, 99, 100), 5));
            // Needs the font and CurrentGame set above, since each level button is built with the
            // font.
            CreateLevels();
            MainTabs = new List<ButtonBase>();
            MainTabs.Add(new MainTabButton(new Rectangle(1286, 95, 100, 90), "MAP", font, 0,true));
            MainTabs.Add(new MainTabButton(new Rectangle(1286, 200, 100, 90), "HOME", font, 1,true));
            MainTabs.Add(new MainTabButton(new Rectangle(1286, 410, 100, 90), "BATTLES", font, 2,true));
            MainTabs.Add(new MainTabButton(new Rectangle(1286, 305, 100, 90), "MERCHANT", font, 3,true));
            MainTabs.Add(new MainTabButton(new Rectangle(0, 315, 100, 90), "ONLINE", font, 4,true));
            MainTabs.Add(new MainTabButton(new Rectangle(1286, 515, 100, 90), "ONLINEBATTLES", font, 5,true));
            ScreenButtons = new List<ButtonBase>();
            // Tap handling walks this list, so its first entry is also where visible sub-screens
            // receive taps.
            ScreenButtons.AddRange(MainTabs);
            battleTier = new BattleTier(this);
            levelPreviewScreen = new LevelPreviewScreen();
            levelPreviewScreen.Update(font,this,1);
            // Added last, so it is entry 5 and no tab index reaches it through the tab index minus
            // one mapping.
            PartialScreens.Add(levelPreviewScreen);
            gemstore = new GemStore(this);
            gemstore.Update(TextureEngine.GetFont(4));
        }
        /// <summary>
        /// Rebuilds the map's level buttons from the unlocked level numbers 1 to 8, each at a fixed
        /// map spot, in ascending order. Each unlocked level from 2 up overwrites ActiveLevel, so
        /// the highest wins; for example, levels {1, 2, 5} give three buttons and ActiveLevel 5. If
        /// only level 1 or nothing is unlocked, ActiveLevel keeps its previous value, which starts
        /// at 1. The list is replaced, not appended to, so calling this again does not duplicate
        /// buttons.
        /// </summary>
        public void CreateLevels()
        {
            var currentlyAvailableLevels = CurrentGame.storage.AvailableLevels;
            GameLevelButtons = new List<SubTabButton>();
            if (currentlyAvailableLevels.Contains(1)) //available
                GameLevelButtons.Add(new SubTabButton(new Rectangle(113, 564, 280, 80), " ", font, 1));        
            if (currentlyAvailableLevels.Contains(2)) //available
            {
                GameLevelButtons.Add(new SubTabButton(new Rectangle(308, 371, 280, 80), " ", font, 2));
                ActiveLevel = 2;
            }
            if (currentlyAvailableLevels.Contains(3)) //available
            {
                GameLevelButtons.Add(new SubTabButton(new Rectangle(192, 203, 280, 80), " ", font, 3));
                ActiveLevel = 3;
            }
            if (currentlyAvailableLevels.Contains(4)) //available
            {
                GameLevelButtons.Add(new SubTabButton(new Rectangle(561, 250, 280, 80), " ", font, 4));
                ActiveLevel = 4;
            }
            if (currentlyAvailableLevels.Contains(5)) //available
            {
                GameLevelButtons.Add(new SubTabButton(new Rectangle(580, 380, 280, 80), " ", font, 5));
                ActiveLevel = 5;
            }
            if (currentlyAvailableLevels.Contains(6)) //available
            {
                GameLevelButtons.Add(new SubTabButton(new Rectangle(700, 500, 280, 80), " ", font, 6));
                ActiveLevel = 6;
            }
            if (currentlyAvailableLevels.Contains(7)) //available
            {
                GameLevelButtons.Add(new SubTabButton(new Rectangle(950, 370, 280, 80), " ", font, 7));
                ActiveLevel = 7;
            }
            if (currentlyAvailableLevels.Contains(8)) //available
            {
                GameLevelButtons.Add(new SubTabButton(new Rectangle(880, 250, 280, 80), " ", font, 8));
                ActiveLevel = 8;
            }
        }
        /// <summary>
        /// Has no checks and returns true on every call.
        /// </summary>
        public bool DrawHealthBar()
        {
            return true;
        }
        /// <summary>
        /// Re-reads gold, currency and skill points from the Player into this screen's copies; call
        /// it after any change to the player's funds.
        /// </summary>
        public void updateGoldCurrency()
        {
            currentGold = this.Player.CurrentGold;
            currentCurrency = this.Player.CurrentCurrency;
            currentSkillPoints = this.Player.CurrentSkillPoints;
            
        }
        /// <summary>
        /// Paints one frame. The rate page and then the event page each return early and cover the
        /// whole 1366 by 768 area, so nothing else draws or animates while either is set. The flag,
        /// ribbon, waterfall and badge animations are advanced here rather than in Update, so they
        /// only move while drawn. Later draws sit on top, so pop-ups cover sub-screens and the
        /// battle tier, leaderboards, gem store and badges come last.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            int bgX = spriteBatch.GraphicsDevice.Viewport.Width;
            int bgY = spriteBatch.GraphicsDevice.Viewport.Height;
            if (ShowRateApp)
            {
                spriteBatch.Draw(TextureEngine.GetTexture("GUI2\\ratepage"), new Rectangle(0, 0, 1366, 768), Color.White);
                return;
            }
            if (ShowEventPage)
            {
                spriteBatch.Draw(TextureEngine.GetTexture("GUI2\\damagedonepage"), new Rectangle(0, 0, 1366, 768), Color.White);
                return;
            }
            spriteBatch.Draw(TextureEngine.GetTexture("Map\\mapj"), new Rectangle(0, 0, 1366, 768), Color.White);
            flag1.Update(CurrentGame.currentGameTime);
            flag2.Update(CurrentGame.currentGameTime);
            flag3.Update(CurrentGame.currentGameTime);
            flag4.Update(CurrentGame.currentGameTime);
            flag1.Draw(spriteBatch, false);
            flag2.Draw(spriteBatch, false);
            flag3.Draw(spriteBatch, false);
            flag4.Draw(spriteBatch, false);
            // The active level gets the animated ribbon moved to its button, offset by (140, 35);
            // the others get a still ribbon. Each level also gets its name image, for example
            // "GUI2\\ribbonname3" for level 3.
            foreach (var level in GameLevelButtons)
            {
                if (ActiveLevel == level.Index)
                {
                    ribbon1.Position = new Vector2(level.Position.X + 140, level.Position.Y + 35);
                    ribbon1.Update(CurrentGame.currentGameTime);
                    ribbon1.Draw(spriteBatch, false);
                }
                else
                {
                    spriteBatch.Draw(TextureEngine.GetTexture("GUI2\\ribbon"), level.Position, Color.White);
                }
                spriteBatch.Draw(TextureEngine.GetTexture("GUI2\\ribbonname" + level.Index), level.Position, Color.White);
            }
            waterwall.Update(CurrentGame.currentGameTime);
            waterwall.Draw(spriteBatch, false);
            foreach (var portrait in Portraits)
            {
                // Portrait 4 and the trophy and gem icons are hidden while the vendor sub-screen
                // (entry 2) is visible.
                if (portrait.Index == 4)
                {
                    if (!PartialScreens[2].Visible)
                    {
                        portrait.Draw(spriteBatch);
                    }
                }
                else
                {
                    portrait.Draw(spriteBatch);
                }
            }
            if (!PartialScreens[2].Visible) {
                spriteBatch.Draw(trophy, new Rectangle(-30,95, 99, 100), Color.White);
                int gemX = -30;
                // The gem icon shifts 20 pixels right while the gem store is open, as a selected
                // portrait does.
                if (this.gemstore.Visible)
                {
                    gemX = -10;
                }
                spriteBatch.Draw(gems, new Rectangle(gemX, 205, 99, 100), Color.White);
            }
            // Sub-screens are skipped whenever the battle tier is visible, so it is not drawn over
            // them.
            foreach (var ps in PartialScreens)
            {
                if (ps.Visible && !battleTier.Visible)
                {
                    ps.Draw(spriteBatch);
                }
            }
            if (gearPopUp.Visible)
            {
                gearPopUp.Draw(spriteBatch);
            }
            if (buyPopUp.Visible)
            {
                buyPopUp.Draw(spriteBatch);
            }
            if (battleTier.Visible)
            {
                battleTier.Draw(spriteBatch);
            }
            // Called on every frame with no visibility check here.
            leaderboards.Draw(spriteBatch);
            gemstore.Draw(spriteBatch);
            //new item animations
            if (drawNewSkill)
            {
                newskill.Update(CurrentGame.currentGameTime);
                newskill.Draw(spriteBatch, false);
            }
            if (drawNewGear)
            {
                newgear.Update(CurrentGame.currentGameTime);
                newgear.Draw(spriteBatch, false);
            }
            if (drawNewBattle)
            {
                newbattle.Update(CurrentGame.currentGameTime);
                newbattle.Draw(spriteBatch, false);
            }
            if (drawNewLevel)
            {
                newlevel.Update(CurrentGame.currentGameTime);
                newlevel.Draw(spriteBatch, false);
            }
        }
        public void UpdateHomeScreen()
        {
            homeScreen.Update(font, this);
        }
        //check if a subscreen is opened (both use this function so no screen loads twice).
        public bool PartialOpen()
        {
            // Returns true if any sub-screen is visible, the level preview included. UpdateMouse
            // uses it to ignore map level taps while one is open.
            for (int i = 0; i < PartialScreens.Count; i++)
            {
                if (PartialScreens[i].Visible)
                {
                    return true;
                }
            }
            return false; 
        }
        /// <summary>
        /// Example: "HOME" (4 characters) with x 100 gives 100 - 20 = 80.
        /// </summary>
        private int GetXbasedStringLength(string str, int x)//only for strings under 40 characters
        {
            return (x-((str.Length*5)));
        }
        /// <summary>
        /// Stores the frame time that ShowBuyPopUp and the tap handlers read, so at least one
        /// Update must run before they are used.
        /// </summary>
        public void Update(GameTime gametime)
        {
            currentGameTime = gametime;
            if (battleTier.Visible)
            {
                battleTier.UpdateAnimations();
            }
            if (!this.backgroundSoundOn)
            {
                 
                // Queued from the current game time with an end three days later, and volume 0.9.
                CurrentGame.soundEngine.AddToPlaylist("Sounds\\market", currentGameTime.TotalGameTime, currentGameTime.TotalGameTime.Add(new TimeSpan(3,0,0,0)), true,0.9f);
                this.backgroundSoundOn = true;
            }
     
        }
        /// <summary>
        /// Gear and type are set before the refresh so the pop-up builds its sell view for this
        /// item. The gear pop-up is hidden so the buy pop-up is the one that gets taps.
        /// </summary>
        public void ShowSellPopUp(Gear.Gear gear)
        {
            buyPopUp.CurrentGear = gear;
            buyPopUp.Type = BuyPopUpType.Sell;
            buyPopUp.Visible = true;
            buyPopUp.Update(font, this);
            gearPopUp.Visible = false;
        }
        /// <summary>
        /// Plays the menu sound for one second, then sets up the pop-up as in ShowSellPopUp but in
        /// buy mode.
        /// </summary>
        public void ShowBuyPopUp(Gear.Gear gear)
        {
            CurrentGame.soundEngine.AddToPlaylist("Sounds\\menu3", currentGameTime.TotalGameTime, currentGameTime.TotalGameTime.Add(new TimeSpan(0, 0, 1)),false,1f);
            buyPopUp.CurrentGear = gear;
            buyPopUp.Type = BuyPopUpType.Buy;
            buyPopUp.Visible = true;
            buyPopUp.Update(font,this);
            gearPopUp.Visible = false;
        }
        /// <summary>
        /// After closing the pop-up, refreshes the home sub-screen (entry 0) and the counters so a
        /// sale shows up in both.
        /// </summary>
        public void HideSellPopUp()
        {   
            buyPopUp.Visible = false;
            PartialScreens[0].Update(font, this.Player, gearPopUp,this);
            updateGoldCurrency();
        }
        /// <summary>
        /// Selects tab 2 and shows the arena sub-screen (entry 1) after refreshing it. It pushes
        /// every portrait to x 1295, then pulls the BATTLES portrait in to x 1275 as the selected
        /// one.
        /// </summary>
        public void OpenBattleScreen()
        {
            SelectedTab = 2;
            PartialScreens[1].Update(font, this.Player, gearPopUp,this); //update battle screen
            PartialScreens[1].Visible = true; //update battle screen
            foreach (var portrait in Portraits)
            {
                portrait.Position = new Rectangle(1295,portrait.Position.Y,99,100);
            }
            Portraits[2].Position = new Rectangle(1275, Portraits[2].Position.Y, 99, 100);
        }
        public void UpdateStoreRating()//link to app store
        {
            // Sends a GiveReward message from the game to itself, timed 15 seconds after the
            // current game time, with value 1.
            CurrentGame.myActivity.OpenGooglePlay();
            CurrentGame.StateMachine.SendMessage(CurrentGame.GameID, CurrentGame.GameID, MessageName.GiveReward, CurrentGame.currentGameTime.TotalGameTime.Add(TimeSpan.FromSeconds(15)),1, false);
        }
        /// <summary>
        /// Routes one tap at (x, y) in priority order: cooldown, rate page, event page,
        /// leaderboards, gem store, map levels, battle tier, left-side icons, then pop-ups,
        /// sub-screens and tabs. A return ends routing, so each early return takes the tap from
        /// everything after it.
        /// </summary>
        public void UpdateMouse(int x, int y)
        {
            // Only this screen's NextClickIn is checked; the game's own NextClickIn, set by some
            // branches below, is a separate value.
            if (this.NextClickIn > CurrentGame.currentGameTime.TotalGameTime)
                return;
            // Negative coordinates, such as (-1, -1), are ignored entirely.
            if (x > -1 && y > -1)
            {
                //handle late updates for update prompts
                if (ShowRateApp)
                {
                    // Close area is x 23 to 199, y 678 to 759, and the rate button is x 571 to
                    // 769, y 401 to 549. Any other tap on this page is swallowed.
                    if (x > 22 && x < 200 && y > 677 && y < 760)
                    {
                        ShowRateApp = false;
                        return;
                    }else if (x > 570 && x < 770 && y > 400 && y < 550)
                    {
                        UpdateStoreRating();
                        return;
                    }
                    return;
                }
                if (ShowEventPage)
                {
                    // A tap in the lower-right corner closes the page, and the same tap then
                    // carries on through the checks below.
                    if (x > 1000 && y > 600)
                    {
                        ShowEventPage = false;
                    }
                }
                    // A tap the leaderboards handle is consumed and sets a 500 ms cooldown on the
                    // game.
                    if (leaderboards.UpdateMouse(x, y))
                    {
                        CurrentGame.NextClickIn = (CurrentGame.currentGameTime.TotalGameTime.Add(TimeSpan.FromMilliseconds(500)));
                        return;
                    }
                if (this.gemstore.Visible)
                {
                    // The gem store gets the tap but does not consume it.
                    gemstore.UpdateMouse(x, y);
                }
                if (!PartialOpen() && !this.gemstore.Visible)
                {
                    foreach (var level in GameLevelButtons)
                    {
                        // The hit box reaches 50 pixels above the button's top. For the level 1
                        // button at (113, 564, 280, 80), that is x 113 to 393 and y 514 to 644.
                        if (x >= level.Position.X && x <= level.Position.X + level.Position.Width)
                        {
                            if (y >= level.Position.Y - 50 && y <= level.Position.Y + level.Position.Height)
                            {
                                gemstore.Visible = false;
                                levelPreviewScreen.Update(font, this, level.Index);
                                levelPreviewScreen.Visible = true;
                                // A 200 ms cooldown stops the same tap from also hitting the
                                // preview that has just opened.
                                NextClickIn = currentGameTime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 200));
                                return;
                            }
                        }
                    }
                }
                if (this.battleTier.Visible)
                {
                    // While the battle tier is open, it alone gets the tap.
                    battleTier.UpdateMouse(x, y);
                    return;
                }
                if (!PartialScreens[2].Visible)
                {
                    // These areas match the trophy (y 95) and gem (y 205) icons drawn at the left
                    // edge. Neither returns, so the tap still reaches the tab buttons.
                    if (x < 100 && y > 100 && y < 200)
                    {
                        leaderboards.Visible = true;
                        CurrentGame.NextClickIn = CurrentGame.currentGameTime.TotalGameTime.Add(TimeSpan.FromMilliseconds(500));
                        leaderboards.UpdateLeaderboards();
                    }
                    if (x < 100 && y > 215 && y < 315)
                    {
                        // Toggles the gem store and closes every sub-screen, so the store is not
                        // drawn over one.
                        gemstore.Visible = !gemstore.Visible;
                        CurrentGame.NextClickIn = CurrentGame.currentGameTime.TotalGameTime.Add(TimeSpan.FromMilliseconds(500));
                        foreach (var ps in PartialScreens)
                        {
                            ps.Visible = false;
                        }
                    }
                }
                foreach (var button in ScreenButtons)
                {
                    // These checks run on the first loop pass, so an open gear pop-up, then buy
                    // pop-up, takes the tap and stops it from reaching any sub-screen or tab.
                    if (gearPopUp.Visible)
                    {
                        gearPopUp.UpdateMouse(x, y);
                        return;
                    }
                    if (buyPopUp.Visible)
                    {
                        buyPopUp.UpdateMouse(x, y);
                        return;
                    }
                    // The visible partial screen gets the tap once, on the first button.
                    foreach (var ps in PartialScreens)
                    {
                        if (ps.Visible && button == ScreenButtons[0])
                        {
                            ps.UpdateMouse(x, y);
                        }
                    }
                    if (x >= button.Position.X && x <= button.Position.X + button.Position.Width)
                    {
                        if (y >= button.Position.Y && y <= button.Position.Y + button.Position.Height)
                        {
                            //Update button clicks below.
                            switch (button.Type)
                            {
                                case ButtonType.GearButton:
                                    // Only on the map tab: the pop-up is set to Equipped and
                                    // refreshed before the button links its gear, then it is shown
                                    // with a 400 ms cooldown.
                                    if (this.SelectedTab == 0)
                                    {
                                        gearPopUp.Type = GearPopUpType.Equipped;
                                        gearPopUp.Update(font, this,true);
                                        var lgr = (GearButton)button;
                                        gearPopUp.CurrentGear = lgr.LinkedGear;
                                        button.Clicked(gearPopUp);
                                        CurrentGame.soundEngine.AddToPlaylist("Sounds\\menu3", currentGameTime.TotalGameTime, currentGameTime.TotalGameTime.Add(new TimeSpan(0, 0, 1)), false, 1f);
                                        this.NextClickIn = CurrentGame.currentGameTime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 400));
                                        gearPopUp.Visible = true;
                                    }
                                    break;
                                case ButtonType.MainTabButton:

                                    // A negative index skips the portrait and sub-screen changes
                                    // but still reaches Clicked, the sound and the cooldown below.
                                    var tabIndex = button.getIndex();
                                    if (tabIndex > -1)
                                    {
                                        this.battleTier.Visible = false;
                                        // Resets every portrait to its resting spot before the
                                        // selected one is shifted.
                                        foreach (var portrait in Portraits)
                                        {
                                            if (portrait.Index == 4)
                                            {
                                                portrait.Position = new Rectangle(-30, portrait.Position.Y, 99, 100);
                                            }else
                                            {
                                                portrait.Position = new Rectangle(1295, portrait.Position.Y, 99, 100);
                                            }
                                        }
                                        SelectedTab = tabIndex;
                                        if (tabIndex > 0)
                                        {
                                            // The online tab does not refresh its sub-screen while
                                            // the vendor sub-screen is visible.
                                            if (tabIndex == 4)
                                            {
                                                if (!PartialScreens[2].Visible)
                                                {
                                                    PartialScreens[tabIndex - 1].Update(font, this.Player, gearPopUp,this);
                                                }
                                            }
                                            else
                                            {
                                                // Tab index minus one picks the sub-screen; for
                                                // example, MERCHANT (3) refreshes entry 2, the
                                                // vendor.
                                                PartialScreens[tabIndex - 1].Update(font, this.Player, gearPopUp,this);
                                            }
                                            
                                        }
                                        else
                                        {
                                            // Returning to the map tab clears the "new level"
                                            // badge.
                                            this.drawNewLevel = false;
                                        }// update partial screen if not map
                                        if (tabIndex != 4)
                                        {
                                            // The selected portrait moves 20 pixels inward: to x
                                            // 1275 on the right side, or to x -10 for the
                                            // left-side portrait 4.
                                            Portraits[tabIndex].Position = new Rectangle(1275, Portraits[tabIndex].Position.Y, 99, 100);
                                        }
                                        else
                                        {
                                            Portraits[tabIndex].Position = new Rectangle(-10, Portraits[tabIndex].Position.Y, 99, 100);
                                        }
                                    }
                                    //check if online tab clicked
                                    if (tabIndex == 4)
                                    {
                                        if (!PartialScreens[2].Visible)
                                        {
                                            // With the vendor visible, the online tab click is
                                            // ignored, as its refresh was above.
                                            button.Clicked(PartialScreens);
                                        }
                                    }
                                    else {
                                        button.Clicked(PartialScreens);
                                    }
                                   
                                    // Every tab click closes the gem store, plays the menu sound
                                    // and sets a 400 ms cooldown.
                                    this.gemstore.Visible = false;
                                    CurrentGame.soundEngine.AddToPlaylist("Sounds\\menu3", currentGameTime.TotalGameTime, currentGameTime.TotalGameTime.Add(new TimeSpan(0, 0, 1)), false, 1f);
                                    this.NextClickIn = CurrentGame.currentGameTime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 400));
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
}
