/*
 * Runs the game's top-level loop on a touch or mouse device: the framework calls Initialize,
 * LoadContent, then Update and Draw each frame, and each of these dispatches on StateMachine.State
 * to whichever story, main screen, level or battlefield object is active. Startup is spread over
 * frames: InitializeGame sets the Unlaunched state, Draw then loads one texture per frame behind a
 * progress screen, and LoadObjects builds the screens and switches to MainScreen. Update also
 * advances the message router, regrows hero health outside battle and refills two energy counters
 * in storage on a five-minute clock. One dialog at a time overlays any state and takes the clicks
 * routed through UpdateMouse; the dialog, battle, level, XP and purchase helpers below build
 * DialogContent, switch state and persist changes through storage.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using Brarovan;
using Brarovan.Player;
using Brarovan.Battles;
using Brarovan.GameObjects;
using Brarovan.Screens;
using System.Diagnostics;
using BetterHeroAndroid;
using System.IO.Compression;
using Android.Net;
using Microsoft.WindowsAzure.MobileServices;
using Android.App;
using System.Linq.Expressions;
using Brarovan.Gear;
using Brarovan.Text;
using Brarovan.StateMachines;
using System.IO.Compression;
using Android.Net;
using Brarovan.Inventory;
using Brarovan.Level;
using Brarovan.ResolutionIndependence;
using Brarovan.Skills;

#endregion

namespace Brarovan
{
	/// <summary>
	/// Owns the shared objects (storage, message router, sound engine, screens, battlefield, level)
	/// and hands itself as `this` to most of them, so its public fields and helpers form the state
	/// those objects share.
	/// </summary>
	public class Game1 : Microsoft.Xna.Framework.Game
	{
		/// <summary>
		/// Created in the constructor with full screen on; its viewport size feeds the resolution
		/// mapping in LoadContent.
		/// </summary>
		GraphicsDeviceManager _graphics;
		/// <summary>
		/// Created in LoadContent; Draw opens and closes one batch on it per frame, and every
		/// screen draws into that batch.
		/// </summary>
		SpriteBatch _spriteBatch;
                /// <summary>
                /// Holds the current GameState that Update, Draw and UpdateMouse switch on; it also
                /// schedules router messages such as GiveXP with a due time through SendMessage.
                /// </summary>
                public GameStateMachine StateMachine;

        /// <summary>
        /// Persistent player save: health, energy counters and their timestamps, XP, gold,
        /// crystals, gear, story and tutorial pages. Changes reach the save only when SaveChanges
        /// is called.
        /// </summary>
        public Storage storage;

                public Screens.MainScreen mainScreen;
 

                public Animation PlayerAnimation;

            public System.Guid GameID;

            public Player.Player player;

           
            /// <summary>
            /// Built over the same gameObjects list and this game; Update advances it before the
            /// state updates, and LoadObjects gives it the string machine's ID.
            /// </summary>
            public Message.MessageRouter messageRouter;

            /// <summary>
            /// Shared list handed to the router, the main screen and battle setup; the hero, main
            /// screen, battlefield and string machine are added to it, and each new battle swaps
            /// out the battlefield entry.
            /// </summary>
            public List<GameObject> gameObjects;

           


            public List<Texture2D> GearTextures;

            /// <summary>
            /// Replaced by each Update's GameTime; dialogs, sound scheduling, click cooldowns and
            /// XP messages read TotalGameTime from it, so before the first Update after loading it
            /// holds the empty GameTime made in InitializeGame.
            /// </summary>
            public GameTime currentGameTime;

            /// <summary>
            /// Regeneration accumulator used by Update; a health point is granted each time it
            /// passes the threshold. Nothing in this class writes it to storage, so partial
            /// progress is kept only in memory.
            /// </summary>
            public long healthRecovery;

                SpriteFont myFont;
                SpriteFont myAndroidFont;

                StringMachine stringMachine;

                /// <summary>
                /// Replaced by a new Battlefield for each battle and set to null by ReturnToLevel;
                /// after a main-screen battle it still holds the finished battle.
                /// </summary>
                public Battlefield battleField;
                /// <summary>
                /// When false, Update skips all input handling, both gesture handlers and
                /// UpdateMouse, while the rest of the frame still runs.
                /// </summary>
                public bool trackClicks = true;

                public Story Story { get; set; }
                public Tutorial Tutorial { get; set; }

                public string InAppBillingLog = "";

                /// <summary>
                /// Click cooldown: UpdateMouse ignores all input until TotalGameTime reaches this.
                /// DestroyDialog moves it 500 ms ahead and EndStory one second ahead.
                /// </summary>
                public TimeSpan NextClickIn;

                public SoundEngine soundEngine;

           
                /// <summary>
                /// Set by InitLevel and cleared by ExitLevel; Update, UpdateMouse and Draw use it
                /// without a null check in Level state, so Level state must only be entered with a
                /// level loaded.
                /// </summary>
                public Level.Level level;
                /// <summary>
                /// Set true only by SetUpRandomFight; every other battle setup clears it.
                /// </summary>
                public bool ReturnToLevelAfterRandomFight;

               /// <summary>
               /// The single open dialog, or null. While set, UpdateMouse sends clicks only to it,
               /// battlefield updates pause, and in Level state health regeneration pauses;
               /// SetUpDialog replaces it and DestroyDialog clears it.
               /// </summary>
               public Dialog dialog;

               /// <summary>
               /// Created in LoadObjects at 597,12; updated every frame from CurrentXP and Level,
               /// and animated while GiveXP messages are being handled.
               /// </summary>
               public XPbar xbbar;


               /// <summary>
               /// Refreshed every Update from the energy helpers: zero when a counter is full or
               /// was just topped up, otherwise the time elapsed since its last recorded change,
               /// under five minutes.
               /// </summary>
               public TimeSpan NextOnlineEnergy;
               public TimeSpan nextBattleEnergy;
               public TimeSpan nextEnergy;

               public Animation EpicEnergy;
               public Animation PortraitHightlight;

               /// <summary>
               /// Game-level drag width, reset to 1 by EndBattle; the live drag is tracked on the
               /// battlefield's own field of the same name.
               /// </summary>
               public int CurrentDraggingWidth = 1;

               public float MaxDamage = 50;


               /// <summary>
               /// Update stores the message of any exception it catches here, so the last frame
               /// failure's text is kept.
               /// </summary>
               public string gestureText = "";
               /// <summary>
               /// Crit threshold in percent: a finished drag whose |StartPos.Y / endY - 1| times
               /// 100 is below 1.75 marks the gesture as a crit.
               /// </summary>
               public float critTolerance = 1.75f;

            /// <summary>
            /// Last mouse state read; UpdateMouse keeps the previous copy to find the frame a
            /// button goes down, and HandleGestureInput overwrites it as well.
            /// </summary>
            private MouseState mouseState;


            /// <summary>
            /// Seeded in the constructor and set by OnNetworkStatusChange; every
            /// MobileService.Insert in this class runs only while it is true.
            /// </summary>
            public bool internetConnectionAvailable;
            public bool registeredNetworkStatusNotif;

            /// <summary>
            /// Story page textures in page order, built in LoadObjects and passed whole to each
            /// Story together with its starting page.
            /// </summary>
            public List<Texture2D> storydrawings;

            /// <summary>
            /// Set by LevelUp to show the new-skill panel in Draw; cleared when a SkillsAvailable
            /// message arrives.
            /// </summary>
            public bool DrawNewSkillInfo;

            public string debugState = "";

            /// <summary>
            /// storage.StoryPage values at which Update opens the story screen; filled in
            /// LoadObjects.
            /// </summary>
            public List<int> StoryPageLaunch = new List<int>();

            /// <summary>
            /// Read once in the constructor; in battle Update uses it to choose HandleTouchInput
            /// over the mouse-driven HandleGestureInput, and passes it to UpdateMouse as testTouch.
            /// </summary>
            bool userHasTouchScreen;


            InputHelper _inputHelper;


            // A virtual coordinate system to allow the game to work at many
            // different screen resolutions.
            ResolutionIndependentRenderer _resolutionIndependence;

            // A camera to scale around the center of the picture.  You wouldn't
            // normally need this in a game, but the test code uses it to ensure
            // that the resolution independence is working to spec.
            Camera2D _camera;

            /// <summary>
            /// Set by BuyConsumable to the product whose purchase was started.
            /// </summary>
            public string purchasingProductId = "";
            /// <summary>
            /// Background of the loading screen Draw shows while textures load; loaded in
            /// InitializeGame before TextureEngine is initialized.
            /// </summary>
            private Texture2D androidLoad;
            

        /// <summary>
        /// Host activity used by BuyConsumable to start a store purchase; assigned outside this
        /// class.
        /// </summary>
        public Activity1 myActivity;
        public AndroidContentManager AndroidContent;

        /// <summary>
        /// Game-level drag flag and start X, reset by EndBattle; the drag in progress lives on the
        /// battlefield's fields of the same names.
        /// </summary>
        public bool gDraggingActive;
        public int dragStart;

        /// <summary>
        /// Written by HandleGestureInput as the raw fraction |StartPos.Y / endY - 1|, not
        /// multiplied by 100 as the touch path does on the battlefield's own field.
        /// </summary>
        public float generatedDamage;

        /// <summary>
        /// Last raw touch position, before scaling, that UpdateMouse read in the Pressed state.
        /// </summary>
        public int debugX;
        public int debugY;

        /// <summary>
        /// Index of the next texture Draw loads while Unlaunched; once it passes the last index of
        /// TextureEngine.TextureNames loading ends.
        /// </summary>
        private int CurrentLoadingIndex;

            #region Xbox360 Game code

            /// <summary>
            /// Creates the framework objects and shared services in dependency order: the router
            /// needs the gameObjects list and the state machine needs the router. An exception ends
            /// construction where it was thrown, and the fields after that point stay null.
            /// </summary>
            public Game1()
            {
                try
                {
                    // Both content managers share the framework's service provider and the
                    // "Content" root; fonts load through Content, textures through AndroidContent.
                    AndroidContent = new AndroidContentManager(Content.ServiceProvider);
                    Content.RootDirectory = "Content";
                    AndroidContent.RootDirectory = "Content";

                    _graphics = new GraphicsDeviceManager(this);
                    _graphics.IsFullScreen = true;

                    _resolutionIndependence = new ResolutionIndependentRenderer(this);

                    _inputHelper = new InputHelper();

                    // New for each run; used as both sender and receiver of the XP and quest
                    // messages this class schedules.
                    GameID = Guid.NewGuid();

                    storage = new Storage();
                    gameObjects = new List<GameObject>();

                    messageRouter = new Message.MessageRouter(gameObjects, this);

                    StateMachine = new GameStateMachine(messageRouter);

                    GearTextures = new List<Texture2D>();

                    soundEngine = new SoundEngine();

                    userHasTouchScreen = TouchPanel.GetCapabilities().IsConnected;

                    // Null is passed because the handler ignores its sender; this seeds the
                    // connection flag before InitializeGame and LoadObjects read it.
                    OnNetworkStatusChange(null);

                    IsMouseVisible = true;
                }
                catch (System.Exception)
                {
                    
                    
                }

            }

            /// <summary>
            /// Called from Initialize. Loads fonts, creates and initializes the player with the
            /// stored or first-run health, registers the hero as a game object and enters the
            /// Unlaunched state, in which Update returns at once. TextureEngine.Init comes last,
            /// and the loading loop in Draw depends on it. An exception ends setup where it was
            /// thrown; only its message is kept in a local.
            /// </summary>
            public void InitializeGame()
            {
                try
                {

                    #region "Setup"


                    currentGameTime = new GameTime();


                    // The 16-point font serves the string machine and battle setup; the 48-point
                    // one below draws only the loading percentage.
                    myFont = Content.Load<SpriteFont>("Fonts\\Gungsuh16");

                    // Load player with hero speed and Spirit
                    player = new Player.Player(messageRouter, this, getHeroHealth());

 

                    myAndroidFont = Content.Load<SpriteFont>("Fonts\\Gungsuh48");

                    // initialize player
                    player.Initialize(AndroidContent, getHeroHealth());

                    androidLoad = AndroidContent.Load<Texture2D>("GUI2\\AndroidLoading");

                    gameObjects.Add(player.Hero);

                    base.Initialize();

                    // Unlaunched makes Draw load the textures behind the loading screen, then
                    // build the main screen with LoadObjects.
                    StateMachine.State = GameState.Unlaunched;

                    TextureEngine.Init(AndroidContent);

                    #endregion
                }
                catch (System.Exception e)
                {
                    
                    string test = e.Message;
                }
            }


            /// <summary>
            /// Second stage of startup, called from Draw once every texture is loaded. Restarts the
            /// sound engine, creates the main screen, battlefield and string machine (all added to
            /// gameObjects) and the XP bar, sets up the hero's skills and health from storage,
            /// resets the energy timers, builds story and tutorial data and ends in MainScreen
            /// state. Draw has already set MainScreen before calling this, so the final assignment
            /// repeats it.
            /// </summary>
            public void LoadObjects()
            {
                try
                {
                    #region "Setup"


                    if (soundEngine != null)
                    {
                        soundEngine.StopAll(true);
                    }

                    soundEngine.Init(Content);



                    mainScreen = new MainScreen(messageRouter, AndroidContent, player, gameObjects,this);
                    gameObjects.Add(mainScreen);

                    battleField = new Battlefield(messageRouter,this);
                    gameObjects.Add(battleField);

                    stringMachine = new StringMachine(myFont);
                    gameObjects.Add(stringMachine);

                    // Lets the router address the string machine by ID, so this must follow the
                    // machine's creation.
                    messageRouter.StringMachineID = stringMachine.ID;

                    xbbar = new XPbar(597,12,this);

                    // Skills are built from storage by SkillFactory before SetUpHero applies the
                    // stored or first-run health.
                    player.Hero.Initialize(SkillFactory.GetPlayerSkills(storage));

                    player.SetUpHero(getHeroHealth());
                    #endregion
                    // Reset Energies
                    nextBattleEnergy = new TimeSpan();
                    NextOnlineEnergy = new TimeSpan();
                    nextEnergy = new TimeSpan();

                    // Check in online
                    if (internetConnectionAvailable)
                    {
                        // Records a login entry keyed by the stored player name.
                        MobileService.Insert<Login>(new Login { playerid = storage.PlayerName });
                    }
                
                    // Builds 22 pages: story1 to story8 at indices 0 to 7, five fixed entries at 8
                    // to 12, then story12 to story20 at 13 to 21, so story11 sits at both 8 and 9
                    // and story12 at both 12 and 13.
                    storydrawings = new List<Texture2D>();

                    for (int i = 1; i < 9; i++)
                    {
                        storydrawings.Add(TextureEngine.GetTexture("Story\\story" + i.ToString()));
                    }

                    storydrawings.Add(TextureEngine.GetTexture("Story\\story11")); // 9 empty page
                    storydrawings.Add(TextureEngine.GetTexture("Story\\story11")); // 10 
                     storydrawings.Add(TextureEngine.GetTexture("Story\\story9")); // 11 
                     storydrawings.Add(TextureEngine.GetTexture("Story\\story10")); // 12 
                     storydrawings.Add(TextureEngine.GetTexture("Story\\story12")); // 13 


                    for (int i = 12; i < 21; i++)
                    {
                        storydrawings.Add(TextureEngine.GetTexture("Story\\story" + i.ToString()));
                    }


                    // Every second page from 0 to 20 opens the story screen; Update increments
                    // StoryPage as it opens one, so each value triggers once.
                    StoryPageLaunch = new List<int>();
                    StoryPageLaunch.Add(0); 
                    StoryPageLaunch.Add(4); 
                    StoryPageLaunch.Add(6); 
                    StoryPageLaunch.Add(8); 
                    StoryPageLaunch.Add(10); 
                    StoryPageLaunch.Add(12); 
                    StoryPageLaunch.Add(14); 
                    StoryPageLaunch.Add(16); 
                    StoryPageLaunch.Add(18);
                    StoryPageLaunch.Add(20);
                

                    // The tutorial starts from the larger of the two stored pages; the flag is
                    // true when that value equals LastSeenTutorialPage. Example: TutorialPage 2,
                    // LastSeen 3 gives page 3 and true; TutorialPage 4, LastSeen 3 gives page 4
                    // and false.
                    int TutorialPageToday = storage.TutorialPage;
                    if (storage.LastSeenTutorialPage > TutorialPageToday)
                    {
                        TutorialPageToday = storage.LastSeenTutorialPage;
                    }


                    Tutorial = new Tutorial(TutorialPageToday,(TutorialPageToday == storage.LastSeenTutorialPage),this);

                    StateMachine.State = GameState.MainScreen;
                }
                catch (System.Exception e)
                {
                    
                    string test = e.Message;
                }
            }


            /// <summary>
            /// A LastEnergy of DateTime.MinValue marks a save that has never recorded health:
            /// health is then seeded with BaseHealth and the clock with now. Otherwise the stored
            /// PlayerHealth is returned unchanged; regeneration for time away is applied later by
            /// Update.
            /// </summary>
            private int getHeroHealth()
            {
                // Need to calc players current health 
                if (storage.LastEnergy == DateTime.MinValue)
                {
                    storage.PlayerHealth = storage.BaseHealth;
                    storage.LastEnergy = DateTime.Now;
                    return storage.BaseHealth;
                }
                else
                {
                    return storage.PlayerHealth;
                }
            }

            /// <summary>
            /// Allows the game to perform any initialization it needs to before starting to run.
            /// This is where it can query for any required services and load any non-graphic
            /// related content.  Calling base.Initialize will enumerate through any components
            /// and initialize them as well.
            /// </summary>
            protected override void Initialize()
            {
                
                // In XNA-style frameworks base.Initialize calls LoadContent, so the camera,
                // resolution mapping and sprite batch exist before InitializeGame runs.
                base.Initialize();

                InitializeGame();

               
                
            }

            /// <summary>
            /// LoadContent will be called once per game and is the place to load
            /// all of your content.
            /// </summary>
            protected override void LoadContent()
            {
                // The camera is placed at the middle of the renderer's virtual area at zoom 1;
                // InitializeResolutionIndependence then sets the sizes and recomputes the camera
                // matrices.
                _camera = new Camera2D(_resolutionIndependence);
                _camera.Zoom = 1.0f;
                _camera.Position = new Vector2(_resolutionIndependence.VirtualWidth / 2,
                                               _resolutionIndependence.VirtualHeight / 2);
                InitializeResolutionIndependence(
                    _graphics.GraphicsDevice.Viewport.Width,
                    _graphics.GraphicsDevice.Viewport.Height);

                _spriteBatch = new SpriteBatch(GraphicsDevice);
             
            }

            /// <summary>
            /// Every hard-coded position in this class, such as the loading text at 610,340, the
            /// strike zone at X 1080 to 1200 and the dialog and currency layouts, is in this fixed
            /// 1366 by 768 virtual space; the real size only sets the scaling. Runs at load and
            /// again from ScreenSizeChanged, and the camera, built on this renderer, has its
            /// matrices recomputed after each change.
            /// </summary>
            private void InitializeResolutionIndependence(int realScreenWidth, int realScreenHeight)
            {


                _resolutionIndependence.VirtualWidth = 1366;
                _resolutionIndependence.VirtualHeight = 768;

                _resolutionIndependence.ScreenWidth = realScreenWidth;
                _resolutionIndependence.ScreenHeight = realScreenHeight;

                _resolutionIndependence.Initialize();

                _camera.RecalculateTransformationMatrices();
                
            }


            /// <summary>
            /// UnloadContent will be called once per game and is the place to unload
            /// all content.
            /// </summary>
            protected override void UnloadContent()
            {
            }

            /// <summary>
            /// Allows the game to run logic such as updating the world,
            /// checking for collisions, gathering input, and playing audio.
            /// </summary>
            /// <param name="gameTime">Provides a snapshot of timing values.</param>
            protected override void Update(GameTime gameTime)
            {
                    // Nothing updates while Unlaunched; Draw drives that phase alone. Each later
                    // frame records the game time, opens a due story page, routes input, advances
                    // router and sound, refreshes energy timers, updates the active state's
                    // object, regrows health outside battle, clamps health and refreshes the bars
                    // and dialog. An exception skips the rest of the frame and its message goes to
                    // gestureText.
                    if ((StateMachine.State == GameState.Unlaunched))
                        {
                        return;
                    }

                try
                {           
                    #region Check For State Changing Messages

                      currentGameTime = gameTime;
                    

                    // StoryPage is incremented as the story opens, so the same page does not
                    // reopen next frame; EndStory later writes the page the story finished on.
                    // Music stops before the story runs.
                    if (StoryPageLaunch.Contains(storage.StoryPage))
                    {

                        Story = new Story(messageRouter, storydrawings, storage.StoryPage, this, 1);
                        storage.StoryPage++;
                        StateMachine.State = GameState.Story;


                        soundEngine.StopAll(true);
                      
                    }


                    // In battle with a pending gesture, input goes only to a gesture handler and
                    // UpdateMouse is not called, so dialog and battlefield clicks wait; every
                    // other case, including battle without a gesture, goes through UpdateMouse.
                    if (trackClicks)
                    {
                        // Check for gesture control
                        if (StateMachine.State == GameState.Battle)
                        {
                            if (battleField != null)
                            {
                                if (battleField.gest != null)
                                {

                                    if (userHasTouchScreen)
                                    {

                                        HandleTouchInput();


                                    }
                                    else
                                    {
                                        HandleGestureInput(battleField);
                                    }
                                }
                                else
                                {
                                    UpdateMouse(userHasTouchScreen);
                                }

                            }
                            else
                            {
                                UpdateMouse(userHasTouchScreen);
                            }
                        }
                      

                        

                       
                        else
                        {
                            UpdateMouse(userHasTouchScreen);
                        }
                    }


                    // Update message router just before updating everything. This will make sure the game calls
                    // messages in the correct order
                    messageRouter.Update(gameTime);
                    soundEngine.Update(gameTime);

                    // Get next energy time
                    nextBattleEnergy = NextBattleEnergyIn();
                    // Both helpers also refill and save the energy counters as a side effect, so
                    // the refill happens every frame in every state.
                    NextOnlineEnergy = NextOnlineEnergyIn();
                    #endregion


                    #region State Driven Updates


                    // Update gameobjects based on current state
                    // Battle Sequence
                    switch (StateMachine.State)
                    {
                        // The battlefield freezes while a dialog is open. States with no case
                        // here, such as ChallengeScreen, update no state object.
                        case GameState.Battle:

                            
                            if (dialog == null)
                            {
                                battleField.Update(gameTime);
                            }

                            break;
                        case GameState.MainScreen:
                            mainScreen.Update(gameTime);
                            break;
                        case GameState.Level:
                            level.Update(gameTime);
                            break;
                        case GameState.Story:
                            Story.Update(currentGameTime);
                            break;

                            

                    }

                    #endregion

                    stringMachine.Update(gameTime);

                    // Regrow health
                    if (StateMachine.State != GameState.Battle && player.Hero.Health < player.Hero.MaxHealth)
                    {
                            // Energy to generate 1 point * speed health growth
                            // Every hour =    96 per damage * (Spirit + 50 / 16)
                            // 1 hero with p = 50 would recover in 57,6 hours (96*3,5 112 * 57,6 = 6451,2)
                            // 5.75*96 = 552
                            // (96*(30+50/16)) * 30 = 171.000



                            int DamageBeforeRecovery = 200000;  //200000 for Max HP 170; 150000 for Max HP 120

                            // Heroes with MaxHealth below 100 use the lower threshold.
                            if (player.Hero.MaxHealth < 100)
                            {
                                DamageBeforeRecovery = 150000;
                            }

                            // Regeneration runs except in Level state with a dialog open; Battle
                            // never gets here because of the outer condition.
                            if (StateMachine.State != GameState.Level || dialog == null)
                            {
                                // Catch-up branch for gaps over five seconds since LastEnergy,
                                // such as time with the game closed. Because the per-frame branch
                                // below moves LastEnergy only when it grants a point, a gap past
                                // five seconds also lands here while the game keeps running.
                                if (System.DateTime.Now.Subtract(storage.LastEnergy).TotalSeconds > 5)
                                {
                                    // Give Recovery after closing game
                                    int sinceLastState = (int)System.DateTime.Now.Subtract(storage.LastEnergy).TotalSeconds;
                                    // Worked example with Spirit 10: 96 × 60 / 16 = 360, times 30
                                    // per second; after 60 seconds away that is 360 × 1800 =
                                    // 648000. From an empty accumulator the loop takes three
                                    // 200000 steps, adding 3 health, leaving 48000.
                                    float gEnergy = (96 * (player.Spirit + 50) / 16) * (30f * sinceLastState);
                                    healthRecovery += (long)gEnergy;

                                    while (healthRecovery > DamageBeforeRecovery)
                                    {
                                        healthRecovery -= DamageBeforeRecovery;
                                        player.Hero.Health += 1;
                                        // When storage.Gear contains id 52, each step adds a
                                        // second point; the clamp below keeps the total within
                                        // GetMaxHealth.
                                        if (storage.Gear.Contains(52))
                                        {
                                            player.Hero.Health += 1;
                                        }

                                    }
                                    if (player.Hero.Health > player.GetMaxHealth())
                                    {
                                        player.Hero.Health = player.GetMaxHealth();
                                    }
                                    // Moving LastEnergy to now and saving keeps the seconds just
                                    // credited from being counted again.
                                    storage.LastEnergy = DateTime.Now;
                                    storage.PlayerHealth = player.Hero.Health;
                                    storage.SaveChanges();
                                }
                                else
                                {
                                    // CalculateRRecovery depending on hero stats
                                    float gEnergy = (96 * (player.Spirit + 50) / 16);
                                    // Per-frame branch: the same base amount is added once per
                                    // Update with no time factor. At Spirit 10 that is 360 per
                                    // call, so a point needs 556 calls, since 555 × 360 = 199800
                                    // is not over 200000. On a point the accumulator is zeroed
                                    // rather than reduced, and the clock and health are saved.
                                    healthRecovery += (int)gEnergy;

                                    if (healthRecovery > DamageBeforeRecovery)
                                    {
                                        healthRecovery = 0;
                                        player.Hero.Health += 1;
                                        storage.LastEnergy = System.DateTime.Now;
                                        storage.PlayerHealth = player.Hero.Health;
                                        storage.SaveChanges();
                                    }
                                }

                            }
                    }
                    else
                    {
                        // In battle or at full health the clock is held at now, so that time is
                        // never credited as catch-up regeneration later.
                        storage.LastEnergy = DateTime.Now;
                    }

                    // Final clamp for every state, whatever raised health this frame.
                    if (player.Hero.Health > player.Hero.MaxHealth)
                    {
                        player.Hero.Health = player.Hero.MaxHealth;
                    }


                    // Bars are refreshed every frame from the hero and player values, in battle
                    // too.
                    player.Hero.healtbar.Update(player.Hero.Health, player.Hero.MaxHealth);
                    xbbar.Update(player.CurrentXP, player.Level);

                    // The dialog updates last, so a dialog opened by this frame's state update is
                    // updated in the same frame.
                    if (dialog != null)
                    {
                        dialog.Update(gameTime);
                    }

                    base.Update(gameTime);

                }
                catch (System.Exception e)
                {
                    gestureText = e.Message;
                }

            }


            // Touch test
            private void HandleTouchInput()
            {


                // Touch version of the battle drag gesture. Input is ignored during a running
                // battle while the opponent hero attacks, strikes or returns, and while the
                // player's hero has no skill available. A drag starts when a touch lands in the
                // strike zone (X 1080 to 1200, Y within 50 of the gesture's start height), widens
                // with the finger's X, and completes once it is more than 200 virtual pixels wide.
                try
                {

                    if (StateMachine.State == GameState.Battle)
                    {
                        if (battleField != null)
                        {
                            if (battleField.StateMachine.State == BattleFieldState.BattleRunning)
                            {

                                if (battleField.opponent.Hero.StateMachine.State == HeroStateMachine.HeroState.Attacking ||
                                   battleField.opponent.Hero.StateMachine.State == HeroStateMachine.HeroState.Striking ||
                                   battleField.opponent.Hero.StateMachine.State == HeroStateMachine.HeroState.ReturningToPosition
                                    )
                                {
                                    return;
                                }
                            }
                        }
                    }

                    if (battleField.player.Hero.SkillAvailable() == false)
                    {
                        return;
                    }

                    
                    TouchCollection touch = TouchPanel.GetState();

                    if (touch.Count > 0)
                    {


                        foreach (TouchLocation tc in touch)
                        {

                            // Touch positions are real screen pixels and are mapped into the 1366
                            // by 768 space before the zone test. Every touch in the collection is
                            // processed in turn against the same drag state.
                            Vector2 tsScaled = _resolutionIndependence.ScaleMouseToScreenCoordinates(tc.Position);






                            if (battleField.gDraggingActive)
                            {
                                battleField.CurrentDraggingWidth = (int)tsScaled.X - battleField.dragStart;

                                if (battleField.CurrentDraggingWidth > 200)
                                {
                                    // The damage value is how far the end height strays from the
                                    // start height. Start 400, end 404: 400 / 404 = 0.9901,
                                    // |0.9901 - 1| = 0.0099, times 100 = 0.99, below 1.75, so a
                                    // crit. End 440: 0.0909, or 9.09 percent, no crit. The
                                    // battlefield keeps the percentage form.
                                    battleField.generatedDamage = Math.Abs((battleField.gest.StartPos.Y / tsScaled.Y) - 1);

                                    if ((battleField.generatedDamage * 100) < critTolerance)
                                    {
                                        battleField.gest.crit = true;
                                    }

                                    battleField.generatedDamage = battleField.generatedDamage * 100;



                                    // The width is fixed just past the gesture's full width and
                                    // dragging stops, so later frames neither extend nor recompute
                                    // the result.
                                    battleField.CurrentDraggingWidth = battleField.gest.Width + 4;
                                    battleField.gDraggingActive = false;
                                }
                            }
                            else
                            {
                                if (tsScaled.X > 1080 && tsScaled.X < 1200 && tsScaled.Y > battleField.gest.StartPos.Y - 50 && tsScaled.Y < battleField.gest.StartPos.Y + 50)
                                {


                                    battleField.gDraggingActive = true;
                                    battleField.dragStart = (int)tsScaled.X;
                                    battleField.CurrentDraggingWidth = 1;
                                }
                            }
                        }
                    }
                    else
                    {

                        // With no finger down the drag is cancelled and its width zeroed, so a
                        // drag must be finished in one continuous touch.
                        battleField.dragStart = 0;
                        battleField.CurrentDraggingWidth = 0;
                        battleField.gDraggingActive = false;
                    }

                }
                catch (System.Exception)
                {
                }


            }




            /// <summary>
            /// Routes at most one click per frame to the open dialog or to the active state's
            /// object. testTouch defaults to true; Update passes userHasTouchScreen. The cooldown
            /// check comes first, so nothing, not even the back button, is read before NextClickIn.
            /// </summary>
            public void UpdateMouse(bool testTouch = true)
            {

                if (NextClickIn > currentGameTime.TotalGameTime)
                {
                    return;
                }


                // During a running battle's opponent attack, strike and return animations, clicks
                // are dropped rather than queued.
                if (StateMachine.State == GameState.Battle)
                {
                    if (battleField != null)
                    {
                        if (battleField.StateMachine.State == BattleFieldState.BattleRunning)
                        {

                            if (battleField.opponent.Hero.StateMachine.State == HeroStateMachine.HeroState.Attacking ||
                               battleField.opponent.Hero.StateMachine.State == HeroStateMachine.HeroState.Striking ||
                               battleField.opponent.Hero.StateMachine.State == HeroStateMachine.HeroState.ReturningToPosition
                                )
                            {
                                return;
                            }
                        }
                    }
                }

                // -1 marks no click; if neither touch nor mouse sets a point, the guard after
                // scaling skips routing.
                int mouseX = -1;
                int mouseY = -1;

                // Back button exit
                
                    if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
                    {
                      
                            // Ends the game from any state once the cooldown and opponent-turn
                            // checks above have passed.
                            this.Exit();
                        
                        
                    }

               

                #region Mouse emulation with touch

                #region touch

                // Touch test
                if (testTouch)
                {
                    // Only touches in the Pressed state count, which is the first frame of
                    // contact, so a held finger gives one click; if several touches start in the
                    // same frame the last one wins.
                    TouchCollection tc = TouchPanel.GetState();
                    debugState = "touchCount=" + tc.Count.ToString();
                    foreach (TouchLocation tl in tc)
                    {

                        if (tl.State == TouchLocationState.Pressed)
                        {
                            mouseX = (int)tl.Position.X;
                            debugX = mouseX;
                            mouseY = (int)tl.Position.Y;
                            debugY = mouseY;
                        }

                    }
                }
                #endregion

                #region mouse
                try
                {
                    // A mouse button going down this frame overrides any touch read above; held, it gives one click.
                    MouseState previousMouseState = mouseState;
                    mouseState = Mouse.GetState();

                    // Check for Pointing Device Input
                
                        if (mouseState.LeftButton == ButtonState.Pressed && previousMouseState.LeftButton == ButtonState.Released)
                        {
                            mouseX = mouseState.X;
                            mouseY = mouseState.Y;

                        }


                }
                catch (System.Exception)
                {
                  
                }
                #endregion

                #endregion

                // Raw pixels become virtual coordinates so every screen compares against the same
                // 1366 by 768 layout. The -1 sentinel is scaled too, and the guard below treats
                // any point with neither coordinate above zero as no click.
                Vector2 tsScaled = _resolutionIndependence.ScaleMouseToScreenCoordinates(
                   new Vector2(mouseX,mouseY));
                   
                 mouseX = (int)tsScaled.X;
                 mouseY = (int)tsScaled.Y;

                
                   
                        if (mouseX > 0 || mouseY > 0)
                        {

                            // Process dialog
                            if (dialog != null)
                            {
                                // An open dialog takes the click, and the state object gets none.
                                dialog.UpdateMouse(mouseX, mouseY);
                                return;
                            }



                            // Unlaunched and ChallengeScreen clicks are consumed with no effect.
                            switch (StateMachine.State)
                            {

                                case GameState.Unlaunched:
                                    
                                    break;
                                case GameState.ChallengeScreen:

                                    break;
                                case GameState.Battle:
                                   
                                    battleField.UpdateMouse(mouseX, mouseY);

                                    break;
                                case GameState.MainScreen:
                                  
                                    mainScreen.UpdateMouse(mouseX, mouseY);
                                    break;
                                case GameState.Level:
                                  
                                    level.UpdateMouse(mouseX, mouseY);

                                    break;
                                case GameState.Story:

                                    Story.UpdateMouse(mouseX, mouseY);
                                    break;

                                default:
                                    break;
                            }

                        }


            }

            /// <summary>
            /// Mouse version of the battle drag, used when no touch panel is present. It runs while
            /// the left button is held or a drag is active, so releasing the button mid-drag does
            /// not cancel it. Unlike the touch path it stores the result as a fraction, on
            /// gest.DamagePercentage and on this game's generatedDamage, and it has no
            /// opponent-turn or skill check. Start 400, end 404 gives 0.0099, a crit since 0.99 is
            /// below 1.75.
            /// </summary>
            private void HandleGestureInput(Battlefield btlf)
            {

                mouseState = Mouse.GetState();
                if (mouseState.LeftButton == ButtonState.Pressed || btlf.gDraggingActive)
                {
                    Vector2 tsScaled = _resolutionIndependence.ScaleMouseToScreenCoordinates(
                new Vector2(mouseState.X, mouseState.Y));



                    if (btlf.gDraggingActive)
                    {
                        btlf.CurrentDraggingWidth = (int)tsScaled.X - btlf.dragStart;

                        if (btlf.CurrentDraggingWidth > 200)
                        {
                            btlf.gDraggingActive = false;
                            btlf.CurrentDraggingWidth = btlf.gest.Width + 4;

                            btlf.gest.DamagePercentage = Math.Abs((btlf.gest.StartPos.Y / tsScaled.Y) - 1);


                            // Calculate generatedDamage
                            generatedDamage = Math.Abs((battleField.gest.StartPos.Y / tsScaled.Y) - 1);

                            if ((generatedDamage * 100) < critTolerance)
                            {
                                btlf.gest.crit = true;
                            }


                        }


                    }
                    else
                    {
                        if (tsScaled.X > 1080 && tsScaled.X < 1200 && tsScaled.Y > btlf.gest.StartPos.Y - 50 && tsScaled.Y < btlf.gest.StartPos.Y + 50)
                        {


                            btlf.gDraggingActive = true;
                            btlf.dragStart = (int)tsScaled.X;
                            btlf.CurrentDraggingWidth = 1;
                        }
                    }

                }




            }

            // Called from native
            public void ScreenSizeChanged(int w, int h)
            {
                InitializeResolutionIndependence(w, h);
            }

             /// <summary>
             /// Loads the texture at this index of the engine's list; Draw calls it once per frame
             /// while loading.
             /// </summary>
             void LoadNextContent(int index)
            {
                

                TextureEngine.LoadNext(index, AndroidContent);

            }

            /// <summary>
            /// This is called when the game should draw itself.
            /// </summary>
            /// <param name="gameTime">Provides a snapshot of timing values.</param>
            protected override void Draw(GameTime gameTime)
            {
                // Everything is drawn in virtual coordinates through the camera's view matrix in a
                // single deferred batch, so items appear in call order with alpha blending and
                // wrapped linear sampling.
                _resolutionIndependence.BeginDraw();
                GraphicsDevice.Clear(Color.Black);



                _spriteBatch.Begin(SpriteSortMode.Deferred,
                                 BlendState.AlphaBlend,
                                 SamplerState.LinearWrap,
                                 DepthStencilState.None,
                                 RasterizerState.CullNone,
                                 null,
                                 _camera.GetViewTransformationMatrix());



                try
                {
                    
                    // Loading phase: each frame loads one texture and shows progress, so loading
                    // is spread over frames and the screen keeps refreshing. Once the index passes
                    // the last texture, MainScreen is set and LoadObjects builds the screens. The
                    // batch is ended before each return here because those returns skip the End at
                    // the bottom.
                    if ((StateMachine.State == GameState.Unlaunched))
                    {

                     
                        
                        if (CurrentLoadingIndex > TextureEngine.TextureNames.Count - 1)
                        {
                            StateMachine.State = GameState.MainScreen;
                            LoadObjects();
                            _spriteBatch.End();
                            return;
                        }


                        // A texture that fails to load is skipped and the index still advances, so
                        // one failing asset does not stop loading.
                        try
                        {
                            LoadNextContent(CurrentLoadingIndex);
                        }
                        catch (System.Exception e)
                        {
                            string f = e.Message;
                        }


                        CurrentLoadingIndex++;

                        // The percentage counts textures already loaded: with 50 textures, after
                        // the tenth the index is 10 and 10 / 50 × 100 = 20. The cast truncates, so
                        // 1 of 3 shows 33.
                        double p = CurrentLoadingIndex;
                        double d = TextureEngine.TextureNames.Count;
                        double r = (p / d) * 100;
                        int i = (int)r;

                        _spriteBatch.Draw(androidLoad, new Rectangle(0, 0, 1366, 768), Color.White);


                         _spriteBatch.DrawString(myAndroidFont, "LOADING " + i.ToString() + "%", new Vector2(610, 340), Color.White);
                        _spriteBatch.End();

                        base.Draw(gameTime);
                        return;
                    }



                    // The currency bar needs partial screen 1 hidden and a state other than Story;
                    // the rate-app prompt, event page, online screen or credits each hide it.
                    bool DrawCurrencyBar = false;



                    if (!mainScreen.PartialScreens[1].Visible)
                    {
                        if (StateMachine.State != GameState.Story)
                        {
                            DrawCurrencyBar = true;
                        }
                    
                    }

                    if (mainScreen.ShowRateApp == true || mainScreen.ShowEventPage == true)
                    {
                        DrawCurrencyBar = false;
                    }

                    if (mainScreen.onlineScreen.Visible)
                    {
                        DrawCurrencyBar = false;
                    }

                    if (mainScreen.homeScreen.CreditsVisible)
                    {
                        DrawCurrencyBar = false;
                    }

                    // With the currency bar hidden, the XP bar alone still shows while any GiveXP
                    // message is waiting in the router, so queued XP stays visible as it is handed
                    // out.
                    bool DrawXPBar = false;

                    if (!DrawCurrencyBar)
                    {
                        if (messageRouter.Messages.Any(p => p.Name == Message.MessageName.GiveXP && p.Status == Message.MessageStatus.Waiting))
                        {
                            DrawXPBar = true;
                        }
                    }



                    switch (StateMachine.State)
                    {
                        #region "Story Draw"

                        case GameState.Story:
                            Story.Draw(_spriteBatch);
                            break;
                        #endregion

                        #region "Battle Sequence"

                        // Battle Sequence
                        case GameState.Battle:

                            // The label sits 12 pixels right of the bar's StringX and 12 below its
                            // Y, reading "current / max".
                            battleField.Draw(_spriteBatch);

                            player.Hero.healtbar.Draw(_spriteBatch);

                             _spriteBatch.DrawString(TextureEngine.GetFont(4), player.Hero.Health.ToString() + " / " + player.Hero.MaxHealth,
                             new Vector2(player.Hero.healtbar.StringX + 12, player.Hero.healtbar.Position.Y + 12), Color.White);

                            break;
                        #endregion

                        #region "Main Screen"


                        // Main Screen
                        case GameState.MainScreen:

                            // The full bar set needs both the screen's DrawHealthBar and the
                            // currency-bar flag; otherwise only the waiting-XP bar can appear.
                            mainScreen.Draw(_spriteBatch);
                            if(mainScreen.DrawHealthBar()  && DrawCurrencyBar != false)
                            {
                                #region XP BAR
                                // Draw xbbar with golds and currencies

                                xbbar.Draw(_spriteBatch,currentGameTime);

                                 player.Hero.healtbar.Draw(_spriteBatch);


                                _spriteBatch.DrawString(TextureEngine.GetFont(4), player.Hero.Health.ToString() + " / " + player.Hero.MaxHealth,
                                    new Vector2(player.Hero.healtbar.StringX + 12, player.Hero.healtbar.Position.Y + 12), Color.White);



                                #endregion

                            }
                            else if (DrawCurrencyBar == false)
                            {
                                if (DrawXPBar)
                                {
                                    xbbar.Draw(_spriteBatch, currentGameTime);
                                }
                            }

                            break;
                        #endregion

                        #region "Level"

                        // Level
                        case GameState.Level:

                            // A level always shows the XP and health bars over its own drawing.
                            level.Draw(_spriteBatch);


                            xbbar.Draw(_spriteBatch, currentGameTime);

                            player.Hero.healtbar.Draw(_spriteBatch);

                              _spriteBatch.DrawString(TextureEngine.GetFont(4), player.Hero.Health.ToString() + " / " + player.Hero.MaxHealth,
                                new Vector2(player.Hero.healtbar.StringX + 12, player.Hero.healtbar.Position.Y + 12), Color.White);
                            
                            break;

                            
                            #endregion

                    }


                    // Draw gold and crystals
                    if (StateMachine.State != GameState.Battle && StateMachine.State != GameState.Story && !mainScreen.PartialScreens[1].Visible && !mainScreen.PartialScreens[4].Visible)
                    {

                      
                        // Gold and crystals are read from storage every frame, so rewards and
                        // purchases show as soon as storage changes; they are hidden in battle, in
                        // story and while partial screen 1 or 4 is visible.
                        _spriteBatch.Draw(TextureEngine.GetTexture("GUI\\coins"), new Rectangle(1100, 30, 30, 30), Color.White);
                        _spriteBatch.DrawString(TextureEngine.GetFont(5), storage.PlayerGold.ToString(),
                        new Vector2(1135, 30), Color.White);

                        _spriteBatch.Draw(TextureEngine.GetTexture("GUI\\crystal"), new Rectangle(1200, 30, 30, 30), Color.White);
                        _spriteBatch.DrawString(TextureEngine.GetFont(5), storage.PlayerCurrency.ToString(),
                    new Vector2(1235, 30), Color.White);
                    }


                    // Drawn after the state's content so they lie on top: string machine, dialog,
                    // new-skill panel, then tutorial, in call order.
                    stringMachine.Draw(_spriteBatch, gameTime);



                    if (dialog != null)
                    {
                        dialog.Draw(_spriteBatch);
                    }


                    // New Skill draw
                    if (DrawNewSkillInfo)
                    {
                        _spriteBatch.Draw(TextureEngine.GetTexture("GUI2\\windowsmall"),new Rectangle(1050,350,300,184),Color.White);
                        _spriteBatch.DrawString(TextureEngine.GetFont(5),"NEW SKILL AVAILABLE",new Vector2(1090,380),Color.White);
                        _spriteBatch.DrawString(TextureEngine.GetFont(4), "You'll earn a skill point \nwhen you level up."
                            + " \nUse skill points to"
                            + " \nlearn new skills.", new Vector2(1090, 420), Color.White);
                    }
                    

                    // Outside story the tutorial draws every frame; on tutorial page 0 it waits
                    // until no partial screen is open.
                    if (StateMachine.State != GameState.Story)
                    {
                        if (storage.TutorialPage == 0)
                        {
                            if (!mainScreen.PartialOpen())
                            {
                                Tutorial.Draw(_spriteBatch);
                            }
                        }
                        else
                        {
                            Tutorial.Draw(_spriteBatch);
                        }
                    }


                  

                    base.Draw(gameTime);

                }
                catch (System.Exception e)
                {
                    
                    string test = e.Message;
                }



                
                
               

                // Non-loading frames, including those that threw, end the batch here.
                _spriteBatch.End();
            }
            #endregion


            #region Dialogs


            /// <summary>
            /// Plain text message, or, when graphigname is given, a header graphic with the text
            /// plus a fixed crystal-to-coin rate line. An open dialog is destroyed first, which
            /// starts the 500 ms cooldown, and this one closes itself: autoClose passes an expiry
            /// five seconds ahead.
            /// </summary>
            public void SetUpMessageDialog(string msg, string graphigname = null)
            {

                if (dialog != null)
                {
                    DestroyDialog();
                }

                var Text = new DialogContent(TextureEngine.GetFont(4));

                if (graphigname == null)
                {
                    Text.Texts.Add(msg);
                    Text.TextsPositions.Add(new Vector2(90, 150));
                }
                else
                {
                    Text.Graphics.Add(TextureEngine.GetTexture(graphigname));
                    Text.GraphicsPositions.Add(new Rectangle(40, 70, 430, 70));

                    Text.Texts.Add(msg);
                    Text.TextsPositions.Add(new Vector2(125, 180));
                    Text.Texts.Add("1 Crystal = 250 Coins");
                    Text.TextsPositions.Add(new Vector2(155, 220));
                }


                
                SetUpDialog(DialogType.Message, DialogSize.Small, Text,0, true);
            }

            /// <summary>
            /// The skill id becomes the dialog data. Any open dialog is replaced directly by
            /// SetUpDialog, so only its 400 ms cooldown applies, not the 500 ms one from
            /// DestroyDialog.
            /// </summary>
            public void ShowUpgradeConfirm(int skillId)
            {
                var Text = SkillData.CreateSkillUpgradeContent(skillId); ;
                SetUpDialog(DialogType.SkillUpgradeConfirm, DialogSize.Small, Text, skillId, false);
            }


            public void SetUpPurchaseGemAttachDialog(Gear.Gear gear, int gemId)
            {

                if (dialog != null)
                {
                    DestroyDialog();
                }

                // The new gem goes in slot existing gems + 1, and the price is slot squared times
                // the gem's crystal factor plus one. With two gems already on the gear and gemId 7
                // (factor 3): slot 3 costs 3 × 3 × 3 + 1 = 28. Ids outside 5 to 10 keep factor 1.
                int GemsAttacched = storage.GetGearGems(gear.Id).Count + 1;

                int CrystalCost = 1;

                if (gemId == 5 || gemId == 6)
                {
                    CrystalCost = 2;
                }

                if (gemId == 7 || gemId == 8)
                {
                    CrystalCost = 3;
                }

                if (gemId == 9 || gemId == 10)
                {
                    CrystalCost = 4;
                }
                int gPrice = ((GemsAttacched * GemsAttacched) * CrystalCost) +1;

                var Text = new DialogContent(TextureEngine.GetFont(4));

                Text.Graphics.Add(TextureEngine.GetTexture("GUI2\\attach"));
                Text.GraphicsPositions.Add(new Rectangle(50, 65, 430, 70));

                var gem = Gear.GemData.GetGem(gemId);

                Text.Texts.Add("Attaching " + gem.Name);
                Text.TextsPositions.Add(new Vector2(140, 141));

                Text.Texts.Add(" in slot " + GemsAttacched.ToString() + " costs");
                Text.TextsPositions.Add(new Vector2(180, 168));

                Text.Graphics.Add(TextureEngine.GetTexture("GUI2\\rewardCoins"));
                Text.GraphicsPositions.Add(new Rectangle(227, 210, 70, 70));

                // Moves the price text left as it gains digits: 28 is drawn at 223 + 28 = 251, a
                // single digit at 255, three digits at 246.
                int mx = 227;
                if(gPrice >10)
                {
                    mx = 223;
                }
                if (gPrice > 100)
                {
                    mx = 218;
                }

                Text.Texts.Add(gPrice.ToString());
                Text.TextsPositions.Add(new Vector2(mx + 28, 255));


                SetUpDialog(DialogType.PurchaseGem, DialogSize.Small, Text, gemId, false);

                // Set after SetUpDialog because that call creates the dialog they belong to; the
                // gem id travels as the dialog's data.
                dialog.CurrentGear = gear;

                dialog.AttachCost = gPrice;

            }




            /// <summary>
            /// The item's Id becomes the dialog's data value, so the equip choice refers to that
            /// item.
            /// </summary>
            public void ShowEquipNow(InventoryItemBase item)
            {
                if (dialog != null)
                {
                    DestroyDialog();
                }

                var Text = new DialogContent(TextureEngine.GetFont(4));

                Text.Graphics.Add(TextureEngine.GetTexture("GUI2\\equip"));
                Text.GraphicsPositions.Add(new Rectangle(45, 65, 430, 70));

                Text.Texts.Add("Equip now?");
                Text.TextsPositions.Add(new Vector2(210, 200));

                SetUpDialog(DialogType.EquipNow, DialogSize.Small, Text, item.Id, false);
            }

            /// <summary>
            /// Single entry point for opening dialogs: it replaces any open dialog, plays the menu
            /// sound for one second, and blocks main-screen clicks for 400 ms, copying that time to
            /// mainScreen.CurrentGame, so the tap that opened the dialog is not taken as a click on
            /// it. With autoClose the dialog gets an expiry five seconds after the current game
            /// time, otherwise null. It reads mainScreen, so it needs LoadObjects to have run.
            /// </summary>
            public void SetUpDialog(DialogType type, DialogSize size, DialogContent content, int data, bool autoClose = false)
            {
                if (!autoClose)
                {
                    dialog = new Dialog(size, type, content, this, data, null);
                }
                else
                {
                    dialog = new Dialog(size, type, content, this, data, currentGameTime.TotalGameTime.Add(new TimeSpan(0, 0, 5)));
                }
                soundEngine.AddToPlaylist("Sounds\\menu3", currentGameTime.TotalGameTime, currentGameTime.TotalGameTime.Add(new TimeSpan(0, 0, 1)), false, 1);
                mainScreen.NextClickIn = mainScreen.currentGameTime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 400));
                mainScreen.CurrentGame.NextClickIn = mainScreen.NextClickIn;

            }

            /// <summary>
            /// Clears the dialog and starts a 500 ms click cooldown here and on the main screen, so
            /// the closing tap does not reach the screen below. The optional drop sound is timed
            /// from the main screen's game time.
            /// </summary>
            public void DestroyDialog(bool playSound = false)
            {
                dialog = null;

                if (playSound)
                {
                    soundEngine.AddToPlaylist("Sounds\\drop", mainScreen.currentGameTime.TotalGameTime, mainScreen.currentGameTime.TotalGameTime.Add(new TimeSpan(0, 0, 1)), false, 1);
                }

                NextClickIn = currentGameTime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 500));
                mainScreen.NextClickIn = NextClickIn;
            }



            #endregion

            /// <summary>
            /// Hero health saved at battle setup; EndBattle restores it only for battles ended from
            /// the main screen.
            /// </summary>
            public int healthBeforeBattle { get; set; }

            #region "Battle Utility"

            /// <summary>
            /// Battles start at full health; the saved value lets EndBattle put the main-screen
            /// health back afterwards. The hero waits for input, the entry is recorded when online,
            /// and InitBattle builds a fresh battlefield against battle.BossId. A tier of -1 is
            /// what callers without a tier pass.
            /// </summary>
            public void SetUpBattle(Battle battle, int tier=-1)
            {

                ReturnToLevelAfterRandomFight = false;

                // Store health before battle
                healthBeforeBattle = player.Hero.Health;

                // Start battle with max life
                player.Hero.Health = player.Hero.MaxHealth;

                player.Hero.StateMachine.State = HeroStateMachine.HeroState.WaitingForInput;


                if (internetConnectionAvailable)
                {
                    MobileService.Insert<Action>(new Action { playerid = storage.PlayerName, action = MobileService.PlayerAction.EnterBattle, data1 = battle.Id, data2 = tier });
                }

                InitBattle(battle.BossId, tier);

             

            }

            /// <summary>
            /// Same preparation as SetUpBattle, but the battlefield is built from the opponent data
            /// and the record carries zero data fields.
            /// </summary>
            public void SetUpOnlineBattle(OnlineOpponentData odata)
            {

                ReturnToLevelAfterRandomFight = false;

                // Store health before battle
                healthBeforeBattle = player.Hero.Health;

                // Start battle with max life
                player.Hero.Health = player.Hero.MaxHealth;

                player.Hero.StateMachine.State = HeroStateMachine.HeroState.WaitingForInput;


                if (internetConnectionAvailable)
                {
                    MobileService.Insert<Action>(new Action { playerid = storage.PlayerName, action = MobileService.PlayerAction.OnlineBattle, data1 = 0, data2 = 0 });
                }

                InitOnlineBattle(odata);

            }

            /// <summary>
            /// Both id overloads look the Battle up and share SetUpBattle; this one passes tier -1.
            /// </summary>
            public void SetUpBattle(int battleId)
            {


                ReturnToLevelAfterRandomFight = false;

                // Launch gladiator battle

                Battle battle = BattleData.GetBattle(battleId);
                SetUpBattle(battle, -1);

            }

            public void SetUpBattle(int battleId, int tier)
            {

                ReturnToLevelAfterRandomFight = false;

                // Launch gladiator battle
                Battle battle = BattleData.GetBattle(battleId);


                SetUpBattle(battle, tier);
            }



             
            #endregion

            

            #region "Story Utility"

            /// <summary>
            /// Stores the page the story ended on; ending at page 3 restarts the tutorial at page
            /// 0. The one-second cooldown keeps the tap that closed the story from clicking the
            /// main screen.
            /// </summary>
            public void EndStory(int storyphase)
            {

                storage.StoryPage = storyphase;
                if (storyphase == 3)
                {
                    storage.TutorialPage = 0;
                    Tutorial.UpdateIndex(0);
                  

                    

                }

                storage.SaveChanges();
               

                NextClickIn = currentGameTime.TotalGameTime.Add(TimeSpan.FromSeconds(1));
                StateMachine.State = GameState.MainScreen;

            }

            #endregion

           

             

            #region Energy


            /// <summary>
            /// Refills online energy by one per full five minutes, up to 10, and returns the time
            /// since the last change, or zero when full or just topped up. Example: energy 7, last
            /// change 17 minutes ago. The loop adds at -17, -12 and -7 minutes, stops at -2, and
            /// reaches 10. The timestamp then jumps to now, so the two minutes left over are not
            /// carried forward.
            /// </summary>
            TimeSpan NextOnlineEnergyIn()
            {

                DateTime changeDate = storage.LastOnlineEnergy;

                // A full counter keeps its timestamp at now, so the five-minute clock starts from
                // about the moment energy drops below 10.
                if (storage.OnlineEnergy == 10)
                {
                    storage.LastOnlineEnergy = DateTime.Now;

                }
                else
                {
                    // A never-set timestamp marks a new save, and energy starts full.
                    if (changeDate == DateTime.MinValue)
                    {
                        storage.OnlineEnergy = 10;
                        storage.LastOnlineEnergy = DateTime.Now;
                        storage.SaveChanges();
                    }
                    else
                    {


                        // Check for Cap
                        DateTime testTime = DateTime.Now;

                        // Exactly five minutes does not count; the loop re-reads the clock on each
                        // pass and stops at 10.
                        if (testTime.Subtract(changeDate).TotalMinutes > 5)
                        {

                            // Storage Lastchecked is not 5 mins old. Must Count E
                            for (; changeDate < System.DateTime.Now.AddMinutes(-5); changeDate = changeDate.AddMinutes(5))
                            {

                                if (storage.OnlineEnergy >= 10)
                                {
                                    break;
                                }
                                else
                                {
                                    storage.OnlineEnergy += 1;
                                }
                            }

                            storage.LastOnlineEnergy = DateTime.Now;
                            storage.SaveChanges();
                        }
                        else
                        {
                            // Under five minutes since the last change: returns the elapsed time,
                            // from zero to five minutes, and leaves storage untouched.
                            return DateTime.Now.Subtract(changeDate);
                        }

                    }
                }

                return new TimeSpan(0);
            }


            /// <summary>
            /// Same refill rule as NextOnlineEnergyIn, applied to battle energy. GrantProduct can
            /// push this counter above 10; then neither refill branch adds anything, and the
            /// timestamp still moves to now once five minutes pass.
            /// </summary>
            TimeSpan NextBattleEnergyIn()
            {

                DateTime changeDate = storage.LastBattleEnergy;

                if (storage.BattleEnergy == 10)
                {
                    storage.LastBattleEnergy = DateTime.Now;

                }
                else
                {
                    if (changeDate == DateTime.MinValue)
                    {
                        storage.BattleEnergy = 10;
                        storage.LastBattleEnergy = DateTime.Now;
                        storage.SaveChanges();
                    }
                    else
                    {


                        // Check for Cap
                        DateTime testTime = System.DateTime.Now;

                        if (testTime.Subtract(changeDate).TotalMinutes > 5)
                        {

                            // Storage Lastchecked is not 5 mins old. Must Count E
                            for (; changeDate < System.DateTime.Now.AddMinutes(-5); changeDate = changeDate.AddMinutes(5))
                            {

                                if (storage.BattleEnergy >= 10)
                                {
                                    break;
                                }
                                else
                                {
                                    storage.BattleEnergy += 1;
                                }
                            }

                            storage.LastBattleEnergy = DateTime.Now;
                            storage.SaveChanges();
                        }
                        else
                        {
                            return DateTime.Now.Subtract(changeDate);
                        }

                    }
                }

                return new TimeSpan(0);
            }


            #endregion

            #region "Battle"


            /// <summary>
            /// The old battlefield leaves gameObjects and a new one is added, so a battle never
            /// inherits gesture or battle state from the last. Battle music loops with an end time
            /// 1 h 1 min 1 s ahead, and the new battlefield starts in its Initializing state.
            /// </summary>
            void InitOnlineBattle(OnlineOpponentData odata)
            {
                gameObjects.Remove(battleField);

                battleField = null;

                battleField = new Battlefield(messageRouter,this);
                gameObjects.Add(battleField);

                soundEngine.StopAll(true);
                soundEngine.AddToPlaylist("Sounds\\heroism", this.currentGameTime.TotalGameTime, this.currentGameTime.TotalGameTime.Add(new TimeSpan(1, 1, 1)), true, 1);

                battleField.InitializeOnlineBattle(player, messageRouter, gameObjects, odata, myFont);
                StateMachine.State = GameState.Battle;
                battleField.StateMachine.State = BattleFieldState.Initializing;
           
            }

            /// <summary>
            /// Same battlefield replacement as InitOnlineBattle, for an enemy id, plus moving the
            /// tutorial to index 2.
            /// </summary>
            void InitBattle(int enemyId, int tier = -1)
            {
                gameObjects.Remove(battleField);

                battleField = null;

                battleField = new Battlefield(messageRouter,this);
                gameObjects.Add(battleField);

                soundEngine.StopAll(true);
                soundEngine.AddToPlaylist("Sounds\\heroism", this.currentGameTime.TotalGameTime, this.currentGameTime.TotalGameTime.Add(new TimeSpan(1, 1, 1)), true, 1);

                battleField.InitializeBattle(player, messageRouter, gameObjects, enemyId, myFont, tier);
                StateMachine.State = GameState.Battle;
                battleField.StateMachine.State = BattleFieldState.Initializing;

                Tutorial.UpdateIndex(2);
            }

            /// <summary>
            /// Maps a level id to the enemy its random fights use; ids not listed keep 0, the same
            /// as level 1. Unlike SetUpBattle it neither saves nor refills health, so the fight
            /// starts at the hero's current health and healthBeforeBattle keeps the last value
            /// SetUpBattle stored.
            /// </summary>
            public void SetUpRandomFight(int levelId)
            {

                int bossId = 0;


                switch (levelId)
                {
                    case 1:
                        bossId = 0;
                        break;
                    case 2:
                        bossId = 11;
                        break;
                    case 3:
                        bossId = 1;
                        break;
                    case 4:
                        bossId = 9;
                        break;
                    case 5:
                        bossId = 12;
                        break;
                    case 6:
                        bossId = 13;
                        break;
                    case 7:
                        bossId = 15;
                        break;
                    case 8:
                        bossId = 6;
                        break;

                }

                player.Hero.StateMachine.State = HeroStateMachine.HeroState.WaitingForInput;


               


                ReturnToLevelAfterRandomFight = true;

                if (internetConnectionAvailable)
                {
                    MobileService.Insert<Action>(new Action { playerid = storage.PlayerName, action = MobileService.PlayerAction.RandomFight, data1 = bossId, data2 = levelId });
                }
                InitBattle(bossId);


            }


            #endregion


            #region "Level Utility"

            /// <summary>
            /// Drops the battlefield reference, schedules the level's next random fight, copies
            /// current gold into it, stops the level player, blocks level clicks for 500 ms,
            /// re-checks quests and switches to Level state. EndBattle calls it after a loss (-1)
            /// or a positive XP result.
            /// </summary>
            public void ReturnToLevel()
            {
                battleField = null;


                level.GetNextRandomFightTime();
                level.playerGold = player.CurrentGold;

                level.player.Speed = new Vector2(0, 0);

                // Reset
                level.NextClickIn = currentGameTime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 500));
                level.CheckQuests();
                StateMachine.State = GameState.Level;

            }

            /// <summary>
            /// Drops the level, refreshes the main screen's values from the player, shows tab 0
            /// with background sound reset, and records leaving the level when online.
            /// </summary>
            public void ExitLevel()
            {
                level = null;

                // Reset Mainscreen here. Player has been saved but UI is not aware of changes in player currencies etc
                RefreshGame();


                StateMachine.State = GameState.MainScreen;
                mainScreen.SelectedTab = 0;

                mainScreen.backgroundSoundOn = false;

                if (internetConnectionAvailable)
                {
                    MobileService.Insert<Action>(new Action { playerid = storage.PlayerName, action = MobileService.PlayerAction.LeaveLevel, data1 = 0, data2 = 0 });
                }

            }

            /// <summary>
            /// Refreshes the player, then copies its currency, gold and skill points into the main
            /// screen's display fields and selects tab 0.
            /// </summary>
            public void RefreshGame()
            {
                // Update main screen with changed values

                player.RefreshState();

                mainScreen.currentCurrency = player.CurrentCurrency;
                mainScreen.currentGold = player.CurrentGold;
                mainScreen.SelectedTab = 0;
                mainScreen.currentSkillPoints = player.CurrentSkillPoints;



            }

            /// <summary>
            /// Stops all sound, loads the level by id through LevelLoader, seeds its gold and
            /// currency display from the player, schedules its first random fight, moves the
            /// tutorial to index 1 and enters Level state.
            /// </summary>
            public void InitLevel(int id)
            {


                soundEngine.StopAll(true);

                LevelLoader loader = new LevelLoader();

                level = loader.Load(id, this);

                level.playerGold = player.CurrentGold;
                level.playerCurrency = player.CurrentCurrency;
                level.GetNextRandomFightTime();

                



                Tutorial.UpdateIndex(1);

                StateMachine.State = GameState.Level;

                


                if (internetConnectionAvailable)
                {
                    MobileService.Insert<Action>(new Action { playerid = storage.PlayerName, action = MobileService.PlayerAction.EnterLevel, data1 = id, data2 = 0 });
                }

            }


            #endregion



            #region "XP Utility"

            /// <summary>
            /// Hands XP out one point per message so the XP bar counts up. The first GiveXP is due
            /// 300 ms ahead, then one every 120 ms, or 80, 40 or 25 ms for larger totals. Example:
            /// 120 XP uses 40 ms, so GiveXP messages fall at 300 to 5060 ms and the final SaveXP at
            /// 5100 ms. With 0 or less only SaveXP is sent.
            /// </summary>
            public void CreateXPMessages(int xp)
            {

                TimeSpan ToAdd = new TimeSpan(0, 0, 0, 0, 300);

                // Default xp per update 120ms = 
                int mscount = 120;

                if (xp > 30 && xp <= 100)
                {
                    mscount = 80;
                }
                else if (xp > 100 && xp <= 150)
                {
                    mscount = 40;
                }
                else if (xp > 150)
                {
                    mscount = 25;
                }



                for (int i = 0; i < xp; i++)
                {

                    StateMachine.SendMessage(GameID, GameID, Message.MessageName.GiveXP, currentGameTime.TotalGameTime.Add(ToAdd), 1);
                    ToAdd = ToAdd.Add(new TimeSpan(0, 0, 0, 0, mscount));

                }



                StateMachine.SendMessage(GameID, GameID, Message.MessageName.SaveXP, currentGameTime.TotalGameTime.Add(ToAdd), 1);

            }

            // _data onlinewin, win, draw, lose
            public void EndBattle(int _data)
            {

                // Three outcomes: -1 is a loss on a level and offers rebirth; a positive value is
                // a level win giving that much XP; zero and other negatives are main-screen
                // battles, where -30 grants 30 XP and 0 grants none, health returns to its
                // pre-battle value and an open online screen reloads its leaderboards. Level
                // outcomes keep the health the battle left.
                DestroyDialog();
                soundEngine.StopAll(true);

                if (_data == -1)
                {
                    // Player has zero health
                    // If battle was launched by random monster you are already on level map
                    // Let player re-continue his level
                    ReturnToLevel();
                    // Rebirth offer shown over the level after the loss, with a cost of 1 crystal
                    // in its layout.
                    var content = new DialogContent(TextureEngine.GetFont(4));

                    content.Graphics.Add(TextureEngine.GetTexture("GUI2\\Rebirth"));  // draw
                    content.GraphicsPositions.Add(new Rectangle(44, 67, 430, 70));

                   
                    content.Texts.Add("You can use crystal to rebirth \nand continue your progress \nin this level.");
                    content.TextsPositions.Add(new Vector2(115, 150));

                    content.Texts.Add("Otherwise you must wait your \nenergy to fill up and start \nover.");
                    content.TextsPositions.Add(new Vector2(115, 240));


                    content.Graphics.Add(TextureEngine.GetTexture("GUI2\\rewardCurrency"));
                    content.GraphicsPositions.Add(new Rectangle(227, 305, 70, 70));
                    content.Texts.Add("1");
                    content.TextsPositions.Add(new Vector2(260, 350));


                    SetUpDialog(DialogType.RebirthLevel, DialogSize.Medium, content,0,false);
                    
                }
                else if(_data>0)
                {
                    // Player has won
                    // If battle was launched by random monster you are already on level map
                    // Let player re-continue his level
                    ReturnToLevel();
                    // Quest progress shows now and hides four seconds later, both through router
                    // messages that handleMessage applies to the level.
                    StateMachine.SendMessage(GameID, GameID, Message.MessageName.QuestShowProgress, currentGameTime.TotalGameTime, 0);
                    StateMachine.SendMessage(GameID, GameID, Message.MessageName.QuestHideProgress, currentGameTime.TotalGameTime.Add(new TimeSpan(0, 0, 4)), 0);
                    
                    // Close window if open
                    level.WindowOpen = false;
                    // CreateXPBar messages
                    CreateXPMessages(_data);
                   
                }
                else
                {

                    
                    // MainScreen Battle. This XP recieving is also done online here
                    CreateXPMessages( -_data); // XP is stored in _data 
                    // Return to main screen
                    StateMachine.State = GameState.MainScreen;
                    mainScreen.backgroundSoundOn = false;

                    // Player should loose health when not in level
                    player.Hero.Health = healthBeforeBattle;

                    // Refresh online fight
                    if (mainScreen.onlineScreen.Visible)
                    {
                        mainScreen.onlineScreen.getLeaderboards(true);
                    }
                }

                // Drag state is cleared on the game, and on the battlefield's gesture when one
                // remains, so the next battle starts without a half-finished drag. After a level
                // outcome battleField is already null from ReturnToLevel, so only the main-screen
                // path reaches the gesture reset.
                gDraggingActive = false;
                dragStart = 0;
                CurrentDraggingWidth = 1;

                if (battleField != null)
                {
                    battleField.gest = null;
                }
            }

            /// <summary>
            /// Handles router messages addressed to the game. Each GiveXP adds its Data to PlayerXP
            /// and animates the XP bar, and when RefreshState reports a level up the LevelUp dialog
            /// opens. Storage is saved only on the trailing SaveXP, which also stops the animation.
            /// NewItemsAvailable and names not listed do nothing.
            /// </summary>
            public void handleMessage(Message.MessageBase msg)
            {

                switch (msg.Name)
                {
                    
                     
                    case Message.MessageName.GiveReward:

                        GiveReward(msg.Data);

                        break;

                    case Message.MessageName.SkillsAvailable:

                        
                        // Remove new skill message
                        DrawNewSkillInfo = false;

                        break;

                    case Message.MessageName.BattlefieldClose:
                        EndBattle(msg.Data);

                        break;

                    case Message.MessageName.QuestShowProgress:

                        if (level != null)
                        {

                          
                            level.questCompleted = false;

                            level.UpdateLevelQuest();

                            level.DrawQuestProgress = true;
                        }

                        break;

                    case Message.MessageName.QuestHideProgress:

                        if (level != null)
                        {
                            level.DrawQuestProgress = false;
                          
                        }

                        break;


                    case Message.MessageName.GiveXP:
                        xbbar.animate = true;
                        storage.PlayerXP += msg.Data;



                        // Levelup depending on Xp
                        if (player.RefreshState())
                        {
                            LevelUp();
                        }

                        break;

                    case Message.MessageName.SaveXP:

                        xbbar.animate = false;
                        storage.SaveChanges();

                        break;

                    case Message.MessageName.NewItemsAvailable:

                        break;
                }
            }

            /// <summary>
            /// Builds the level-up dialog for display only: the before and after columns come from
            /// current values, health as current minus 10 to current and the other three stats as
            /// current to current plus 2; no stat changes here. It also records the new level when
            /// online, refreshes the home screen stats, shows the new-skill panel and plays
            /// applause for six seconds.
            /// </summary>
            public void LevelUp()
            {


                var Text = new DialogContent(TextureEngine.GetFont(4));

                // Draw levelup on top
                Text.Graphics.Add(TextureEngine.GetTexture("GUI2\\levelup"));
                Text.GraphicsPositions.Add(new Rectangle(44, 67, 430, 70));

                // draw box to draw your texts
                Text.Graphics.Add(TextureEngine.GetTexture("GUI2\\leveluptextbg"));
                Text.GraphicsPositions.Add(new Rectangle(120, 160, 287, 214));

                Text.Texts.Add("STATS IMPROVE");
                Text.TextsPositions.Add(new Vector2(185, 180));

                Text.Texts.Add("Health:");
                Text.TextsPositions.Add(new Vector2(150, 230));

                Text.Texts.Add("Strength:");
                Text.TextsPositions.Add(new Vector2(150, 260));

                Text.Texts.Add("Speed:");
                Text.TextsPositions.Add(new Vector2(150, 290));

                Text.Texts.Add("Spirit:");
                Text.TextsPositions.Add(new Vector2(150, 320));



                Text.Texts.Add((player.Hero.Health - 10).ToString());
                Text.TextsPositions.Add(new Vector2(260, 230));
                Text.Graphics.Add(TextureEngine.GetTexture("GUI2\\levelupArror"));
                Text.GraphicsPositions.Add(new Rectangle(293, 232, 38, 17));
                Text.Texts.Add(player.Hero.Health.ToString());
                Text.TextsPositions.Add(new Vector2(340, 230));

                Text.Texts.Add(player.Hero.Strength.ToString());
                Text.TextsPositions.Add(new Vector2(260, 260));
                Text.Graphics.Add(TextureEngine.GetTexture("GUI2\\levelupArror"));
                Text.GraphicsPositions.Add(new Rectangle(293, 262, 38, 17));
                Text.Texts.Add((player.Hero.Strength + 2).ToString());
                Text.TextsPositions.Add(new Vector2(340, 260));

                Text.Texts.Add(player.Hero.Speed.ToString());
                Text.TextsPositions.Add(new Vector2(260, 290));
                Text.Graphics.Add(TextureEngine.GetTexture("GUI2\\levelupArror"));
                Text.GraphicsPositions.Add(new Rectangle(293, 292, 38, 17));
                Text.Texts.Add((player.Hero.Speed + 2).ToString());
                Text.TextsPositions.Add(new Vector2(340, 290));

                Text.Texts.Add(player.Hero.Spirit.ToString());
                Text.TextsPositions.Add(new Vector2(260, 320));
                Text.Graphics.Add(TextureEngine.GetTexture("GUI2\\levelupArror"));
                Text.GraphicsPositions.Add(new Rectangle(293, 322, 38, 17));
                Text.Texts.Add((player.Hero.Spirit + 2).ToString());
                Text.TextsPositions.Add(new Vector2(340, 320));

                if (internetConnectionAvailable)
                {
                    MobileService.Insert<Action>(new Action { playerid = storage.PlayerName, action = MobileService.PlayerAction.LevelUp, data1 = player.Level + 1, data2 = 0 });
                }

                SetUpDialog(DialogType.LevelUp, DialogSize.Medium, Text,0);

                // Encourage player to spend skill points
                mainScreen.homeScreen.UpdatePlayerStats();

                DrawNewSkillInfo = true;


                soundEngine.AddToPlaylist("Sounds\\Applause", currentGameTime.TotalGameTime, currentGameTime.TotalGameTime.Add(new TimeSpan(0, 0, 6)), false, 1);
            }

            #endregion



            #region "Network Helpers"

            /// <summary>
            /// Online means an active network that is connected or connecting; any exception counts
            /// as offline.
            /// </summary>
            public void OnNetworkStatusChange(object sender)
            {
                try
                {
                    // Get cuurent state
                    var cm = ConnectivityManager.FromContext(Android.App.Application.Context);

                    internetConnectionAvailable = cm.ActiveNetworkInfo != null && cm.ActiveNetworkInfo.IsConnectedOrConnecting;    
                }
                catch (System.Exception)
                {
                    internetConnectionAvailable = false;
                    
                }
                

            }

            #endregion



            #region "In app billing"

            public void UpdateLeaderboards()
            {
                if (!internetConnectionAvailable)
                {
                    return;
                }
                
            }



            #endregion


            /// <summary>
            /// Four crystal packs in rows 90 pixels apart (icons at Y 160, 250, 340 and 430), each
            /// with amount, price text and buy button. The first-time bonus lines show only while
            /// CurrencyPurchaseCount is 0, matching GrantProduct, which doubles a pack on the first
            /// purchase.
            /// </summary>
            public void SetUpCrystalBuyDialog()
            {

                DestroyDialog();
                var Text = new DialogContent(TextureEngine.GetFont(4));



                Text.Graphics.Add(TextureEngine.GetTexture("GUI2\\getcrystals"));
                Text.GraphicsPositions.Add(new Rectangle(44, 58, 430, 70));


                Text.Graphics.Add(TextureEngine.GetTexture("GUI2\\rewardCurrency"));
                Text.GraphicsPositions.Add(new Rectangle(124, 160, 70, 70));


                Text.Texts.Add("Price");
                Text.TextsPositions.Add(new Vector2(205, 160));


                Text.Texts.Add("1");
                Text.TextsPositions.Add(new Vector2(157, 205));

                Text.Texts.Add("0.99");
                Text.TextsPositions.Add(new Vector2(205, 200));

                Text.Graphics.Add(TextureEngine.GetTexture("GUI2\\btn-buy"));
                Text.GraphicsPositions.Add(new Rectangle(280, 195, 141, 34));


                Text.Graphics.Add(TextureEngine.GetTexture("GUI2\\rewardCurrency"));
                Text.GraphicsPositions.Add(new Rectangle(124, 250, 70, 70));

                Text.Texts.Add("5");
                Text.TextsPositions.Add(new Vector2(157, 295));

                Text.Texts.Add("3.90");
                Text.TextsPositions.Add(new Vector2(205, 290));

                Text.Graphics.Add(TextureEngine.GetTexture("GUI2\\btn-buy"));
                Text.GraphicsPositions.Add(new Rectangle(280, 285, 141, 34));





                Text.Graphics.Add(TextureEngine.GetTexture("GUI2\\rewardCurrency"));
                Text.GraphicsPositions.Add(new Rectangle(124, 340, 70, 70));

                Text.Texts.Add("10");
                Text.TextsPositions.Add(new Vector2(150, 385));

                Text.Texts.Add("4.90");
                Text.TextsPositions.Add(new Vector2(205, 380));

                Text.Graphics.Add(TextureEngine.GetTexture("GUI2\\btn-buy"));
                Text.GraphicsPositions.Add(new Rectangle(280, 375, 141, 34));




                Text.Graphics.Add(TextureEngine.GetTexture("GUI2\\rewardCurrency"));
                Text.GraphicsPositions.Add(new Rectangle(124, 430, 70, 70));

                Text.Texts.Add("50");
                Text.TextsPositions.Add(new Vector2(150, 475));

                Text.Texts.Add("19.90");
                Text.TextsPositions.Add(new Vector2(205, 470));

                Text.Graphics.Add(TextureEngine.GetTexture("GUI2\\btn-buy"));
                Text.GraphicsPositions.Add(new Rectangle(280, 465, 141, 34));


                Text.Texts.Add("Click Buy to see price in your currency");
                Text.TextsPositions.Add(new Vector2(82, 125));

                if (storage.CurrencyPurchaseCount == 0)
                {
                    Text.Texts.Add("+1 first time bonus");
                    Text.TextsPositions.Add(new Vector2(205, 165));

                    Text.Texts.Add("+5 first time bonus");
                    Text.TextsPositions.Add(new Vector2(205, 255));

                    Text.Texts.Add("+10 first time bonus");
                    Text.TextsPositions.Add(new Vector2(205, 345));

                    Text.Texts.Add("+50 first time  bonus");
                    Text.TextsPositions.Add(new Vector2(205, 435));
                }


                SetUpDialog(DialogType.GetCrystals, DialogSize.Large, Text, 0);

            }




            /// <summary>
            /// Adds rewardCount crystals, sets RateAppDone, saves, hides the main screen's rate
            /// prompt and shows the reward dialog.
            /// </summary>
            public void GiveReward(int rewardCount)
            {



                storage.PlayerCurrency += rewardCount;
                storage.RateAppDone = 1;
                storage.SaveChanges();

                mainScreen.ShowRateApp = false;


                var Text = new DialogContent(TextureEngine.GetFont(4));

                Text.Graphics.Add(TextureEngine.GetTexture("GUI2\\rewardtitle"));
                Text.GraphicsPositions.Add(new Rectangle(44, 60, 430, 70));




                Text.Graphics.Add(TextureEngine.GetTexture("GUI2\\rewardCurrency"));
                Text.GraphicsPositions.Add(new Rectangle(224, 160, 70, 70));

                Text.Texts.Add(rewardCount.ToString());
                Text.TextsPositions.Add(new Vector2(255, 205));

                SetUpDialog(DialogType.PurchaseGranted, DialogSize.Small, Text,0);
            }


            /// <summary>
            /// Applies a product by id and shows what was granted. Crystal packs add their amount,
            /// doubled on the very first pack: a first Crystal3 gives 10 + 10 = 20. Energy packs
            /// add on top of the current counter, so BattleEnergy can exceed 10. CrystalCategory
            /// only labels the online record. An unknown id grants nothing but still opens the
            /// dialog with its header graphic.
            /// </summary>
            public void GrantProduct(string productId)
            {
                var Text = new DialogContent(TextureEngine.GetFont(4));
                Text.Graphics.Add(TextureEngine.GetTexture("GUI2\\purchasedone"));
                Text.GraphicsPositions.Add(new Rectangle(44, 60, 430, 70));


                int CrystalCategory = 0;

                switch (productId)
                {

                    case "Crystal1":
                        storage.PlayerCurrency += 1;

                        if (storage.CurrencyPurchaseCount == 0)
                        {
                            storage.PlayerCurrency += 1;
                            
                            Text.Texts.Add("+1 bonus crystal");
                            Text.TextsPositions.Add(new Vector2(175, 245));

                        }

                        // The count rises with every crystal pack, so the bonus applies once
                        // across all pack sizes.
                        storage.CurrencyPurchaseCount++;

                        storage.SaveChanges();

                        Text.Graphics.Add(TextureEngine.GetTexture("GUI2\\rewardCurrency"));
                        Text.GraphicsPositions.Add(new Rectangle(224, 160, 70, 70));

                        Text.Texts.Add("1");
                        Text.TextsPositions.Add(new Vector2(255, 205));

                    
                        CrystalCategory = 1;
                        if (internetConnectionAvailable)
                        {
                            MobileService.Insert<Action>(new Action { playerid = storage.PlayerName, action = MobileService.PlayerAction.InAppPurchase, data1 = CrystalCategory, data2 = 0 });
                        }

                        break;

                    case "Crystal2":
                        storage.PlayerCurrency += 5;


                        if (storage.CurrencyPurchaseCount == 0)
                        {
                            storage.PlayerCurrency += 5;

                            Text.Texts.Add("+5 bonus crystal");
                            Text.TextsPositions.Add(new Vector2(175, 245));
                        }

                        storage.CurrencyPurchaseCount++;

                        storage.SaveChanges();


                        Text.Graphics.Add(TextureEngine.GetTexture("GUI2\\rewardCurrency"));
                        Text.GraphicsPositions.Add(new Rectangle(224, 160, 70, 70));

                        Text.Texts.Add("5");
                        Text.TextsPositions.Add(new Vector2(255, 205));

                        
                        CrystalCategory = 5;

                        if (internetConnectionAvailable)
                        {
                            MobileService.Insert<Action>(new Action { playerid = storage.PlayerName, action = MobileService.PlayerAction.InAppPurchase, data1 = CrystalCategory, data2 = 0 });
                        }

                        break;

                    case "Crystal3":
                        storage.PlayerCurrency += 10;
                       

                        if (storage.CurrencyPurchaseCount == 0)
                        {
                            storage.PlayerCurrency += 10;

                            Text.Texts.Add("+10 bonus crystal");
                            Text.TextsPositions.Add(new Vector2(175, 245));
                        }

                        storage.CurrencyPurchaseCount++;

                        storage.SaveChanges();

                        Text.Graphics.Add(TextureEngine.GetTexture("GUI2\\rewardCurrency"));
                        Text.GraphicsPositions.Add(new Rectangle(224, 160, 70, 70));

                        Text.Texts.Add("10");
                        Text.TextsPositions.Add(new Vector2(250, 205));

                       
                        CrystalCategory = 10;
                        if (internetConnectionAvailable)
                        {
                            MobileService.Insert<Action>(new Action { playerid = storage.PlayerName, action = MobileService.PlayerAction.InAppPurchase, data1 = CrystalCategory, data2 = 0 });
                        }

                        break;

                    case "Crystal4":
                        storage.PlayerCurrency += 50;
                      

                        if (storage.CurrencyPurchaseCount == 0)
                        {
                            storage.PlayerCurrency += 50;

                            Text.Texts.Add("+50 bonus crystal");
                            Text.TextsPositions.Add(new Vector2(175, 245));
                        }

                        storage.CurrencyPurchaseCount++;

                        storage.SaveChanges();



                        Text.Graphics.Add(TextureEngine.GetTexture("GUI2\\rewardCurrency"));
                        Text.GraphicsPositions.Add(new Rectangle(224, 160, 70, 70));

                        Text.Texts.Add("50");
                        Text.TextsPositions.Add(new Vector2(250, 205));


                        CrystalCategory = 50;
                        if (internetConnectionAvailable)
                        {
                            MobileService.Insert<Action>(new Action { playerid = storage.PlayerName, action = MobileService.PlayerAction.InAppPurchase, data1 = CrystalCategory, data2 = 0 });
                        }


                        break;

                    // Energy, potion and coin products are recorded as UseCrystal, not
                    // InAppPurchase.
                    case "BattleEnergy10":

                        storage.BattleEnergy += 10;
                        storage.SaveChanges();

                        Text.Graphics.Add(TextureEngine.GetTexture("GUI2\\epicenergy1"));
                        Text.GraphicsPositions.Add(new Rectangle(224, 160, 70, 70));

                        Text.Texts.Add("10");
                        Text.TextsPositions.Add(new Vector2(250, 235));

                        CrystalCategory = 110;
                        if (internetConnectionAvailable)
                        {
                            MobileService.Insert<Action>(new Action { playerid = storage.PlayerName, action = MobileService.PlayerAction.UseCrystal, data1 = CrystalCategory, data2 = 0 });
                        }


                        break;

                    case "BattleEnergy50":

                        storage.BattleEnergy += 50;
                        storage.SaveChanges();


                        Text.Graphics.Add(TextureEngine.GetTexture("GUI2\\epicenergy1"));
                        Text.GraphicsPositions.Add(new Rectangle(224, 160, 70, 70));

                        Text.Texts.Add("50");
                        Text.TextsPositions.Add(new Vector2(250, 235));

                        CrystalCategory = 150;
                        if (internetConnectionAvailable)
                        {
                            MobileService.Insert<Action>(new Action { playerid = storage.PlayerName, action = MobileService.PlayerAction.UseCrystal, data1 = CrystalCategory, data2 = 0 });
                        }


                        break;

                    case "fullhealth":

                        // The refilled health is saved at once, so it is still there after a
                        // restart.
                        player.Hero.Health = player.Hero.MaxHealth;
                        storage.PlayerHealth = player.Hero.Health;
                        storage.SaveChanges();

                        Text.Graphics.Add(TextureEngine.GetTexture("GUI2\\potion"));
                        Text.GraphicsPositions.Add(new Rectangle(224, 160, 70, 70));

                        CrystalCategory = 999;
                        if (internetConnectionAvailable)
                        {
                            MobileService.Insert<Action>(new Action { playerid = storage.PlayerName, action = MobileService.PlayerAction.UseCrystal, data1 = CrystalCategory, data2 = 0 });
                        }


                        break;

                    case "coins250":

                        storage.PlayerGold += 250;
                        storage.SaveChanges();

                        Text.Graphics.Add(TextureEngine.GetTexture("GUI2\\rewardCoins"));
                        Text.GraphicsPositions.Add(new Rectangle(224, 160, 70, 70));

                        Text.Texts.Add("250");
                        Text.TextsPositions.Add(new Vector2(245, 203));


                        CrystalCategory = 250;
                        if (internetConnectionAvailable)
                        {
                            MobileService.Insert<Action>(new Action { playerid = storage.PlayerName, action = MobileService.PlayerAction.UseCrystal, data1 = CrystalCategory, data2 = 0 });
                        }


                        break;
                }

                

                SetUpDialog(DialogType.PurchaseGranted, DialogSize.Small, Text,0);
            }





            /// <summary>
            /// Remembers the product id and asks the host activity to start the store purchase;
            /// this method grants nothing itself. If starting the purchase throws, an open dialog
            /// is closed.
            /// </summary>
            public async void BuyConsumable(string productId)
            {
                bool success = true;
                try
                {
                    purchasingProductId = productId;
                    myActivity.PurchaseGooglePlayStoreProduct(productId);
                }
                catch (Exception)
                {
                    if (dialog != null)
                    {
                        DestroyDialog();
                    }
                }
            }
	}
}
