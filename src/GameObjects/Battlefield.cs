/*
 * Runs one battle between the player's hero and an opponent hero. It sets both heroes up for a
 * campaign boss, a random fight or an online opponent, draws the arena and skill bar, turns clicks
 * on skill boxes into Attack or BattlePuff messages, and pays out rewards when one side dies. The
 * BattlefieldStateMachine holds the current state. Update advances that state by ticking both
 * sides and, once a hero lies down, sending a died message to the battlefield's own ID, due 500 ms
 * later. One of the Initialize methods must run before Draw, Update or UpdateMouse, because those
 * read player, opponent and the textures it loads. Rewards are written to CurrentGame.storage and
 * shown through CurrentGame.SetUpDialog, guarded by RewardsCalculated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Brarovan.Message;
using Brarovan.Player;
using Brarovan.StateMachines;
using Brarovan.Opponent;
using Brarovan.Battles;
using Microsoft.Xna.Framework.Input;
using Brarovan.Screens.Buttons;
using Brarovan.Gear;
namespace Brarovan.GameObjects
{
    /// <summary>
    /// Everything from the battle is managed within the battle field.
    /// </summary>
    public class Battlefield : GameObject
    {

        /// <summary>
        /// Candidate Y positions for the gesture line in the lower-right gesture area. setUpGesture
        /// indexes this array with r.Next(0, 7), which yields 0 to 6.
        /// </summary>
        private int[] energyYpos = new int[] { 559, 584, 608, 632, 656, 681, 705, 729 };

        public Texture2D BackgroundTexture;
        public Texture2D RockTexture;
        public Texture2D box140;
        public Texture2D skillbox;
        public Texture2D skillboxempty;
        public Texture2D messageBox;
        public Texture2D overlay;
        public Texture2D coins;
        public Texture2D gesturearea;
        /// <summary>
        /// Colored skill icons, indexed by a skill's intID. InitializeCommon fills the list with 11
        /// entries, so intIDs 0 to 10 have an icon.
        /// </summary>
        public List<Texture2D> SkillTextures;
        /// <summary>
        /// Gray icons with the same indexing as SkillTextures. Draw uses them while a skill can't
        /// be used.
        /// </summary>
        public List<Texture2D> SkillTexturesBlack;
        public List<Texture2D> GearTextures;
        public Texture2D bossbg;
        /// <summary>
        /// Set by either Initialize method. Its hero and the player's hero point at each other
        /// through their Opponent fields.
        /// </summary>
        public Opponent.Opponent opponent;
        public Player.Player player;
        public SpriteFont font;
        /// <summary>
        /// Created in the constructor and bound to this battlefield. ReceiveMessage forwards every
        /// message to it, and Update reads and sets its State.
        /// </summary>
        public StateMachines.BattlefieldStateMachine StateMachine;
        public Texture2D RewardBackground;

        /// <summary>
        /// Gold from the last random-fight win: the level number × 2, doubled when gear 54 is
        /// owned.
        /// </summary>
        public int LootGold;

        /// <summary>
        /// Boss id passed to InitializeBattle. It picks the background and is used for kill counts,
        /// logged actions and the battle-data lookup on a win.
        /// </summary>
        public int BossId;
        /// <summary>
        /// Kill count for BossId after the win just handled has been added.
        /// </summary>
        public int NewKillCount;

        /// <summary>
        /// Passed to gest.Draw. setUpGesture and InitGesture reset it to 1.
        /// </summary>
        public int CurrentDraggingWidth = 1;

        /// <summary>
        /// Reset to 50 each time setUpGesture creates a new gesture.
        /// </summary>
        public float MaxDamage = 50;

        #region StateDefinitions
        //The current state.
        private KeyboardState currentKeyboardState;
        //The previous state
        private KeyboardState previousKeyboardState;
        private GamePadState currentGamePadState;
        private GamePadState previousGamePadState;

        /// <summary>
        /// Earliest game time at which a click may start the battle. Update sets it one second
        /// after the Initializing tick.
        /// </summary>
        private TimeSpan gamestart;
        /// <summary>
        /// Game time of the click that started the battle. battleTimer is measured from it while
        /// the battle runs.
        /// </summary>
        private TimeSpan BattleStartTime;

        //timer
        private TimeSpan battleTimer;
        /// <summary>
        /// Keeps the win handling in Update from granting rewards on every later tick. It is set
        /// once rewards are handed out, and ReplayBattle clears it.
        /// </summary>
        public bool RewardsCalculated;
        private bool newRecord;
        /// <summary>
        /// Added to stored gold on a campaign win. ReplayBattle resets it to 0.
        /// </summary>
        private int RewardGold;
        /// <summary>
        /// XP shown in the win dialog. It is passed to SetUpDialog or EndBattle: negated for online
        /// and campaign wins, positive for random fights.
        /// </summary>
        private int XP;
        #endregion

        /// <summary>
        /// intID of each skill box the player hit, in click order. A new list is made per
        /// initialization and per replay.
        /// </summary>
        private List<int> playerActions;

        /// <summary>
        /// Replaced with an empty list by ReplayBattle.
        /// </summary>
        private List<Challenge> completedChallenges;
        
        /// <summary>
        /// Shared list of message-handling objects. Both Initialize methods append the opponent and
        /// its hero to it.
        /// </summary>
        List<GameObject> gameObjects;

        /// <summary>
        /// Holds the REPLAY and CLOSE buttons built in InitializeCommon.
        /// </summary>
        List<SubTabButton> buttons;
        List<SubTabButton> skillButtons;
        /// <summary>
        /// Kept from InitializeOnlineBattle so an online win can compute PVP points from the
        /// opponent's Level and XP from its Strength.
        /// </summary>
        OnlineOpponentData onlineOpponentData;
        
        /// <summary>
        /// Only binds the state machine and the game. Textures, heroes and buttons come later from
        /// InitializeBattle or InitializeOnlineBattle, which must run before Draw, Update or
        /// UpdateMouse.
        /// </summary>
        public Battlefield(MessageRouter messageRouter, Game1 game)
        {
            StateMachine = new BattlefieldStateMachine(messageRouter, this);
            CurrentGame = game;
        }


        public Game1 CurrentGame;
        /// <summary>
        /// Set to true by InitializeCommon and cleared on the first Update after it.
        /// </summary>
        bool playSound;

        /// <summary>
        /// Snapshot of the player's gold taken when a battle is initialized.
        /// </summary>
        public int playerGold;
        /// <summary>
        /// Snapshot of the player's currency taken when a battle is initialized.
        /// </summary>
        public int playerCurrency;
       
        /// <summary>
        /// The active gesture, or null when there is none. setUpGesture creates it after an attack
        /// click, Draw draws it, and InitGesture clears it.
        /// </summary>
        public MyGesture gest;
        private Texture2D gestBg;
        private Texture2D gestFg;
        private Texture2D record;
        public bool showRecord;

        public int chainedAttacks;
        /// <summary>
        /// Compared with the stored DamageRecord when a non-online battle is won, and saved as the
        /// new record if higher.
        /// </summary>
        public int totalDamage;

        public int gestureY;
        public int gestureX;
        public int gestureDeltaY;
        public int gestureDeltaX;

        public Vector2 gesturePos1;

        /// <summary>
        /// True while the player's hero is returning and is still within 310 px of the opponent. It
        /// grays the skill icons in Draw and makes UpdateMouse ignore clicks.
        /// </summary>
        public bool disableButtons;

        /// <summary>
        /// Loads the textures and buttons shared by every kind of battle.
        /// </summary>
        private void InitializeCommon(SpriteFont f)
        {
            // Needs CurrentGame to be set already, as the constructor does, because the CLOSE
            // button's position below depends on CurrentGame.ReturnToLevelAfterRandomFight.
            RockTexture = TextureEngine.GetTexture("Battleground\\rock1");
            box140 = TextureEngine.GetTexture("GUI\\box75");
            skillbox = TextureEngine.GetTexture("GUI\\skillbox2");
            skillboxempty = TextureEngine.GetTexture("GUI\\emptyskillbox");
            messageBox = TextureEngine.GetTexture("GUI\\messageBig");
            overlay = TextureEngine.GetTexture("GUI\\overlay");
            coins = TextureEngine.GetTexture("GUI\\coins");
            this.font = f;
            bossbg = TextureEngine.GetTexture("GUI\\bossbg");
            RewardBackground = TextureEngine.GetTexture("GUI\\battleStart");
            skillButtons = new List<SubTabButton>();
            
            gestBg = TextureEngine.GetTexture("Battlefield\\followLine");
            gestFg = TextureEngine.GetTexture("GUI2\\gestureFg");
            gesturearea = TextureEngine.GetTexture("Battlefield\\gesturearea");
            record = TextureEngine.GetTexture("GUI2\\record");

            // Icons are loaded by file name. The two lists below map skill intID to icon by list
            // position, so the order of the Add calls is the lookup table.
            Texture2D s1strike = TextureEngine.GetTexture("Skills\\skillc0");
            Texture2D s1strike10 = TextureEngine.GetTexture("Skills\\skillc1");
            Texture2D s2strike = TextureEngine.GetTexture("Skills\\skillc2");
            Texture2D s3strike = TextureEngine.GetTexture("Skills\\skillc3");
            Texture2D s6strike = TextureEngine.GetTexture("Skills\\skillc6");
            Texture2D s9strike = TextureEngine.GetTexture("Skills\\skillc8");
            Texture2D s11strike = TextureEngine.GetTexture("Skills\\skillc10");

            Texture2D s1strikeb = TextureEngine.GetTexture("Skills\\skillb0");
            Texture2D s1strike10b = TextureEngine.GetTexture("Skills\\skillb1");
            Texture2D s2strikeb = TextureEngine.GetTexture("Skills\\skillb2");
            Texture2D s3strikeb = TextureEngine.GetTexture("Skills\\skillb3");
            Texture2D s6strikeb = TextureEngine.GetTexture("Skills\\skillb6");
            Texture2D s9strikeb = TextureEngine.GetTexture("Skills\\skillb8");
            Texture2D s11strikeb = TextureEngine.GetTexture("Skills\\skillb10");

            // List index equals skill intID: 0→c0, 1→c1, 2→c2, 3, 4 and 5→c3, 6, 7 and 9→c6, 8→c8,
            // 10→c10. Inserting or reordering entries changes which icon each skill shows in Draw.
            SkillTextures = new List<Texture2D>();
            SkillTextures.Add(s1strike);
            SkillTextures.Add(s1strike10);
            SkillTextures.Add(s2strike);
            SkillTextures.Add(s3strike);
            SkillTextures.Add(s3strike);
            SkillTextures.Add(s3strike);
            SkillTextures.Add(s6strike);
            SkillTextures.Add(s6strike);
            SkillTextures.Add(s9strike);
            SkillTextures.Add(s6strike);
            SkillTextures.Add(s11strike);

            // Same order as SkillTextures, so a skill's colored and gray icons share one index.
            SkillTexturesBlack = new List<Texture2D>();
            SkillTexturesBlack.Add(s1strikeb);
            SkillTexturesBlack.Add(s1strike10b);
            SkillTexturesBlack.Add(s2strikeb);
            SkillTexturesBlack.Add(s3strikeb);
            SkillTexturesBlack.Add(s3strikeb);
            SkillTexturesBlack.Add(s3strikeb);
            SkillTexturesBlack.Add(s6strikeb);
            SkillTexturesBlack.Add(s6strikeb);
            SkillTexturesBlack.Add(s9strikeb);
            SkillTexturesBlack.Add(s6strikeb);
            SkillTexturesBlack.Add(s11strikeb);

            // Default background. InitializeBattle replaces it for some bosses.
            BackgroundTexture = TextureEngine.GetTexture("Battlefield\\battlebg1");
            playerActions = new List<int>();
            buttons = new List<SubTabButton>();
            SubTabButton restart = new SubTabButton(new Rectangle(700, 600, 70, 30), "REPLAY", font, 0);
            SubTabButton end = new SubTabButton(new Rectangle(790, 600, 70, 30), "CLOSE", font, 1);

            // In a random fight started from a level, the CLOSE button is moved to (785, 420) and
            // resized to 73×51.
            if (CurrentGame.ReturnToLevelAfterRandomFight == true)
            {
                end.Position = new Rectangle(785, 420, 73, 51);
            }

            buttons.Add(restart);
            buttons.Add(end);
            playSound = true;

            // With gest cleared, no gesture is drawn until a skill click creates one.
            gest = null;

        }


        /// <summary>
        /// Sets up a fight against another player's hero from OnlineOpponentData. The opponent's
        /// skills are built at level 1 from its received skill ids, and the local hero is prepared
        /// as in InitializeBattle. Both heroes are then linked to each other and to this
        /// battlefield, and the local profile is uploaded with SyncOnlinePlayer.
        /// </summary>
        public void InitializeOnlineBattle(Player.Player player, MessageRouter messageRouter, List<GameObject> gameObjects, OnlineOpponentData opponentData, SpriteFont f)
        {
            this.gameObjects = gameObjects;

            InitializeCommon(f);
            onlineOpponentData = opponentData;
            
            opponent = new Opponent.Opponent(messageRouter, opponentData);
            List<Skill> s = new List<Skill>();
            foreach (int i in opponentData.Skills)
            {
                // Skill ids 2, 4, 5, 7 and 10 are dropped from the opponent's list. Every other id
                // becomes a level 1 skill using the strike1 sound; for example, Skills {0, 2, 3,
                // 8} gives the opponent skills 0, 3 and 8.
                if (i == 2 || i == 4 || i == 5 || i == 7 || i == 10)
                {
                    continue;
                }
                else
                {
                    Skill skill = SkillFactory.GetSkill(i, 1);
                    skill.SoundEffectName = "strike1";
                    s.Add(skill);
                }
            }
            opponent.Hero.Initialize(s);
            
            // Appending the opponent and its hero adds both to the shared list of message
            // handlers.
            gameObjects.Add(opponent);
            gameObjects.Add(opponent.Hero);
            
            // The player's hero is initialized only the first time. Later battles reuse its skills
            // and health setup and only reset its position and recalculate its stats.
            if (!player.Hero.Initialized)
            {
                player.Hero.Initialize(SkillFactory.GetPlayerSkills(CurrentGame.storage));
                player.SetUpHero(CurrentGame.storage.PlayerHealth);
            }
            // The position goes back to InitialPosition every time, so a new battle never starts
            // from where the last one ended.
            player.Hero.Position = player.Hero.InitialPosition;
            player.ReCalcStats();
            opponent.Hero.Opponent = player.Hero;
            player.Hero.Opponent = opponent.Hero;

            opponent.Hero.battlefield = this;
            // The OnlineOpponent hero type later selects the online branch when this opponent
            // dies, and dialog type 1 when the player dies.
            opponent.Hero.heroType = HeroBaseType.OnlineOpponent;
            player.Hero.battlefield = this;
            player.Hero.heroType = HeroBaseType.Player;
            this.player = player;
            playerGold = player.CurrentGold;
            playerCurrency = player.CurrentCurrency;

            // Runs after this.player is assigned, because SyncOnlinePlayer passes that field.
            SyncOnlinePlayer();
        }

        /// <summary>
        /// Sends the local player's name, hero, online points, level, skills, skill levels, wins
        /// and losses to MobileService. Skills and levels are joined with commas, so PlayerSkills
        /// {0, 3, 8} becomes "0,3,8". Any exception is caught and discarded, so a failed upload
        /// doesn't interrupt the battle setup or the win handling that calls it.
        /// </summary>
        public void SyncOnlinePlayer()
        {
            try
            {
                string skillstr = string.Join(",", CurrentGame.storage.PlayerSkills);
                string levelstr = string.Join(",", CurrentGame.storage.SkillLevels);
                MobileService.SynchronizeOnlinePlayer(CurrentGame.storage.PlayerName, player, CurrentGame.storage.OnlinePoints, CurrentGame.storage.PlayerLevel, skillstr, levelstr, CurrentGame.storage.OnlineWins, CurrentGame.storage.OnlineLosses);
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Initializes the battle fields.
        /// </summary>
        /// <param name="player">the player</param>
        /// <param name="messageRouter">the message router</param>
        /// <param name="gameObjects">a list that contains all objects that can handle messages.</param>
        public void InitializeBattle(Player.Player player, MessageRouter messageRouter, List<GameObject> gameObjects, int bossId, SpriteFont f, int tier = -1)
        {
            // Sets up a campaign or random fight against boss bossId. tier is handed to the
            // Opponent constructor and defaults to -1. The background, the opponent's skills and a
            // tutorial step all depend on bossId.
            this.gameObjects = gameObjects;
            this.BossId = bossId;

            InitializeCommon(f);
            // Bosses 9, 6 and 4 use the inside background; every other boss uses battlebg1.
            if (bossId == 9 || bossId == 6 || bossId == 4)
            {
                BackgroundTexture = TextureEngine.GetTexture("Battlefield\\inside");
            }
            else
            {
                BackgroundTexture = TextureEngine.GetTexture("Battlefield\\battlebg1");
            }
        
            opponent = new Opponent.Opponent(messageRouter, bossId, tier);
            // Opponent skills come from SkillFactory by boss id, unlike the online path, which
            // builds them from received ids.
            opponent.Hero.Initialize(SkillFactory.GetOpponentSkills(bossId));
            gameObjects.Add(opponent);
            gameObjects.Add(opponent.Hero);
            if (!player.Hero.Initialized)
            {
                player.Hero.Initialize(SkillFactory.GetPlayerSkills(CurrentGame.storage));
                player.SetUpHero(CurrentGame.storage.PlayerHealth);
            }
            player.Hero.Position = player.Hero.InitialPosition;
            player.ReCalcStats();
            opponent.Hero.Opponent = player.Hero;
            player.Hero.Opponent = opponent.Hero;
            opponent.Hero.battlefield = this;
            // The Opponent hero type makes a win against this boss upload its kill count when a
            // connection is available.
            opponent.Hero.heroType = HeroBaseType.Opponent;
            player.Hero.battlefield = this;
            player.Hero.heroType = HeroBaseType.Player;

            playerGold = player.CurrentGold;
            playerCurrency = player.CurrentCurrency;

            this.player = player;
            // At tutorial step 2, boss 0 advances the tutorial to step 3 and pushes NextClickIn
            // four seconds ahead. Draw hides the begin banner until that time has passed.
            if (CurrentGame.Tutorial.tutorialIndex == 2 && bossId == 0)
            {
                CurrentGame.Tutorial.UpdateIndex(3);
                CurrentGame.NextClickIn = CurrentGame.currentGameTime.TotalGameTime.Add(TimeSpan.FromSeconds(4));
            }
        }

        /// <summary>
        /// Resets the battle for another round against the same opponent without reloading textures
        /// or heroes. Rewards can be calculated again, the field waits for a start click, the
        /// opponent replays, and the player's hero waits for input. gamestart keeps its old value,
        /// so the first accepted click after a replay starts the fight at once.
        /// </summary>
        public void ReplayBattle()
        {
            playerActions = new List<int>();
            completedChallenges = new List<Challenge>();
            RewardsCalculated = false;
            newRecord = false;
            RewardGold = 0;
            StateMachine.State = BattleFieldState.WaitingForStartSignal;
            opponent.Replay();
            player.Hero.StateMachine.State = HeroStateMachine.HeroState.WaitingForInput;
        }


         /// <summary>
         /// Every message addressed to the battlefield, including the died messages Update sends to
         /// its own ID, goes to the state machine, which changes State.
         /// </summary>
         public override void ReceiveMessage(MessageBase msg)
        {
            StateMachine.HandleMessage(msg);
        }

         /// <summary>
         /// Draws in painter's order: background and rocks, seven empty skill boxes, the gesture
         /// area, skill icons with cooldown overlays, the two sides, the begin banner and finally
         /// the gesture. Each item covers the ones drawn before it.
         /// </summary>
         public void Draw(SpriteBatch spriteBatch)
         {
             
             spriteBatch.Draw(BackgroundTexture, new Rectangle(0, -90, 1366, 600), Color.White);
             //ROCKS on the ground
             spriteBatch.Draw(RockTexture, new Rectangle(-30, 500, 760, 320), Color.White);
             spriteBatch.Draw(RockTexture, new Rectangle(700, 500, 760, 320), Color.White);
             //EMPTY SKILL BOXES
             spriteBatch.Draw(skillboxempty, new Rectangle(70, 600, 90, 88), Color.White);
             spriteBatch.Draw(skillboxempty, new Rectangle(190, 600, 90, 88), Color.White);
             spriteBatch.Draw(skillboxempty, new Rectangle(310, 600, 90, 88), Color.White);
             spriteBatch.Draw(skillboxempty, new Rectangle(430, 600, 90, 88), Color.White);
             spriteBatch.Draw(skillboxempty, new Rectangle(550, 600, 90, 88), Color.White);
             spriteBatch.Draw(skillboxempty, new Rectangle(670, 600, 90, 88), Color.White);
             spriteBatch.Draw(skillboxempty, new Rectangle(790, 600, 90, 88), Color.White);

             spriteBatch.Draw(gesturearea,new Rectangle(955,536,350,215),Color.White);

             #region drawskills

             int x = 0;
             // Only skills with SkillPosition 0 or more are drawn. Positions 1 to 8 map to x = 83
             // + 120 × (position − 1); for example, position 3 gives 323, which centers the 64 px
             // icon in the 90 px box that starts at 310.
             foreach (var buttonSkill in player.Hero.HeroSkills.Where(p => p.SkillPosition >= 0).ToList())
             {
                 switch (buttonSkill.SkillPosition)
                 {
                     case 1:
                         x = 83;
                         break;
                     case 2:
                         x = 203;
                         break;
                     case 3:
                         x = 323;
                         break;
                     case 4:
                         x = 443;
                         break;
                     case 5:
                         x = 563;
                         break;
                     case 6:
                         x = 683;
                         break;
                     case 7:
                         x = 803;
                         break;
                     case 8:
                         x = 923;
                         break;
                 }

                 // CooldownLeft is in milliseconds. Dividing as decimal gives seconds with the
                 // fraction kept, for example 12480 → 12.48.
                 decimal cooldownSeconds = (decimal)buttonSkill.CooldownLeft / 1000;

                 // The gray icon marks a skill that can't be used now: it is on cooldown, buttons
                 // are disabled, or the opponent is Attacking, ReturningToPosition or Striking.
                 // UpdateMouse ignores clicks during the same opponent states.
                 if (cooldownSeconds > 0 || disableButtons || opponent.Hero.StateMachine.State == HeroStateMachine.HeroState.Attacking || opponent.Hero.StateMachine.State == HeroStateMachine.HeroState.ReturningToPosition || opponent.Hero.StateMachine.State == HeroStateMachine.HeroState.Striking)
                 {
                     spriteBatch.Draw(SkillTexturesBlack[buttonSkill.intID], new Rectangle(x, 612, 64, 64), Color.White);
                 }
                 else
                 {
                     spriteBatch.Draw(SkillTextures[buttonSkill.intID], new Rectangle(x, 612, 64, 64), Color.White);
                 }
                 // The dark overlay uses a partly different test, with opponent LayDown instead of
                 // the attack states. Remaining seconds above 10 start 7 px into the icon instead
                 // of 13 to make room for the extra digit; for example, 12.48 is drawn at x + 7
                 // and 3.5 at x + 13.
                 if (cooldownSeconds > 0 || disableButtons || opponent.Hero.StateMachine.State == HeroStateMachine.HeroState.LayDown)
                 {
                     spriteBatch.Draw(TextureEngine.GetTexture("GUI\\overlay"), new Rectangle(x, 612, 64, 64), Color.White);
                     int textPos = 0;
                     if (cooldownSeconds > 10)
                     {
                         textPos = x + 7;
                     }
                     else
                     {
                         textPos = x + 13;
                     }
                     // Seconds are written only while the cooldown is positive. Math.Round on a
                     // decimal with two digits rounds midpoints to even, so 2.345 shows as 2.34.
                     if (cooldownSeconds > 0)
                     spriteBatch.DrawString(TextureEngine.GetFont(4), Math.Round(cooldownSeconds,2).ToString(), new Vector2(textPos, 630), Color.White);
                 }


                 x += 20;
             }

             #endregion

             // While the opponent is Striking, the player is drawn first so the opponent appears
             // on top. Otherwise the player is drawn over the opponent.
             if (opponent.Hero.StateMachine.State == HeroStateMachine.HeroState.Striking)
             {
                 player.Draw(spriteBatch, true);
                 opponent.Draw(spriteBatch);
             }
             else
             {
                 opponent.Draw(spriteBatch);
                 player.Draw(spriteBatch, true);
             }


             // The begin banner appears only while the field waits for the start click, and only
             // after the tutorial delay in NextClickIn has passed.
             if (StateMachine.State == BattleFieldState.WaitingForStartSignal)
             {
                 if (CurrentGame.NextClickIn < CurrentGame.currentGameTime.TotalGameTime)
                 {
                     spriteBatch.Draw(TextureEngine.GetTexture("GUI2\\begin2"), new Rectangle(454, 290, 477, 65), Color.White);
                 }
             }

             
             // gest is non-null only from an attack click until InitGesture. It is drawn with
             // CurrentDraggingWidth and the current game time.
             if (gest != null)
             {
                 gest.Draw(spriteBatch, CurrentDraggingWidth, CurrentGame.currentGameTime);
             }
        }


        /// <summary>
         /// Handles a click at the given position: starts the battle or
         /// fires the skill whose button was hit.
         /// </summary>
        public void UpdateMouse(int x, int y)
        {
            // The tutorial is updated on every click, before any check. After that, clicks are
            // ignored while buttons are disabled, while either hero is mid attack (opponent
            // Attacking, ReturningToPosition or Striking; player Attacking, Striking or Hit), when
            // the player's health is 0 or less, or while the opponent lies down.
            CurrentGame.Tutorial.UpdateTutorial(3);
            if (disableButtons)
            {
                return;
            }
            if (opponent.Hero.StateMachine.State == HeroStateMachine.HeroState.Attacking || opponent.Hero.StateMachine.State == HeroStateMachine.HeroState.ReturningToPosition || opponent.Hero.StateMachine.State == HeroStateMachine.HeroState.Striking)
                return;
             if (player.Hero.StateMachine.State == HeroStateMachine.HeroState.Attacking || player.Hero.StateMachine.State == HeroStateMachine.HeroState.Striking || player.Hero.StateMachine.State == HeroStateMachine.HeroState.Hit)
                 return;
                       if (player.Hero.Health <= 0)
                return;

            if (opponent.Hero.StateMachine.State == HeroStateMachine.HeroState.LayDown)
                return;

            // Uses the same 310 px gap that Update uses for disableButtons. It is checked again
            // here because disableButtons is recalculated only while the player is returning.
            if (player.Hero.StateMachine.State == HeroStateMachine.HeroState.ReturningToPosition && opponent.Hero.Position.X - player.Hero.Position.X < 310)
            {
                return;
            }

            // While waiting, the first click after gamestart records the start time, zeroes
            // battleTimer and switches to BattleRunning. That click fires no skill, and a click
            // before gamestart does nothing. In any other state the click is tested against the
            // skill boxes.
            if (StateMachine.State == BattleFieldState.WaitingForStartSignal && CurrentGame.currentGameTime != null)
            {
                if (gamestart < CurrentGame.currentGameTime.TotalGameTime)
                {
                    BattleStartTime = CurrentGame.currentGameTime.TotalGameTime;
                    battleTimer = new TimeSpan(0, 0, 0);
                    StateMachine.State = BattleFieldState.BattleRunning;
                    return;
                }
            }
            else
            {
              
                // Skills on cooldown are skipped, so a click on their box does nothing. Positions
                // 1 to 8 give the box's left edge in x1.
                int x1 = 0;
                foreach (var buttonSkill in player.Hero.HeroSkills.ToList())
                 {
                     if (buttonSkill.CooldownLeft > 0)
                         continue;
                     switch (buttonSkill.SkillPosition)
                     {
                         case 1:
                             x1 = 83;
                             break;
                         case 2:
                             x1 = 203;
                             break;
                         case 3:
                             x1 = 322;
                             break;
                         case 4:
                             x1 = 442;
                             break;
                         case 5:
                             x1 = 562;
                             break;
                         case 6:
                             x1 = 682;
                             break;
                         case 7:
                             x1 = 802;
                             break;
                         case 8:
                             x1 = 922;
                             break;
                     }

                    

                     // The hit area runs from x1 − 5 to x1 + 69 across and from 592 to 696 down,
                     // the 74×84 rectangle extended by 10 px above and below. For position 1 (x1 =
                     // 83), a click at (100, 650) hits.
                     var rect = new Rectangle(x1 - 5, 602, 74, 84);
                     if (x >= rect.X && x <= rect.X + rect.Width && y >= rect.Y - 10 && y <= rect.Y + rect.Height + 10)
                     {
                         // Skill ids 0, 1, 3, 6 and 8 send Attack to the player's hero and set up
                         // a gesture; ids 3 and 8 also start their cooldown here. Ids 2 and 10
                         // send BattlePuff and start their cooldown, with no gesture. Each message
                         // is due at the current game time and carries the skill id in Data.
                         switch (buttonSkill.intID)
                         {
                             case 0:
                                 // Only skill 0 advances the tutorial, with step 2.
                                 CurrentGame.Tutorial.UpdateTutorial(2);
                                 StateMachine.messageRouter.SendMessage(new MessageBase()
                                         {
                                             Name = MessageName.Attack,
                                             DeliveryTime = CurrentGame.currentGameTime.TotalGameTime,
                                             Target = player.Hero.ID,
                                             Status = MessageStatus.Waiting,
                                             Data = buttonSkill.intID,
                                             Source = ID
                                         }, false);
                                 // setUpGesture does nothing while a gesture is active, so a
                                 // second attack click keeps the existing gesture and its drag
                                 // state.
                                 setUpGesture();
                                 break;
                             case 1:
                                 StateMachine.messageRouter.SendMessage(new MessageBase()
                                         {
                                             Name = MessageName.Attack,
                                             DeliveryTime = CurrentGame.currentGameTime.TotalGameTime,
                                             Target = player.Hero.ID,
                                             Status = MessageStatus.Waiting,
                                             Data = buttonSkill.intID,
                                             Source = ID
                                         }, false);
                                 setUpGesture();
                                 break;
                             case 2:
                                 StateMachine.messageRouter.SendMessage(new MessageBase()
                                         {
                                             Name = MessageName.BattlePuff,
                                             DeliveryTime = CurrentGame.currentGameTime.TotalGameTime,
                                             Target = player.Hero.ID,
                                             Status = MessageStatus.Waiting,
                                             Data = buttonSkill.intID,
                                             Source = ID
                                         }, false);
                                 buttonSkill.CooldownLeft = buttonSkill.Cooldown;
                                 break;
                             case 3:
                                 StateMachine.messageRouter.SendMessage(new MessageBase()
                                         {
                                             Name = MessageName.Attack,
                                             DeliveryTime = CurrentGame.currentGameTime.TotalGameTime,
                                             Target = player.Hero.ID,
                                             Status = MessageStatus.Waiting,
                                             Data = buttonSkill.intID,
                                             Source = ID
                                         }, false);
                                 buttonSkill.CooldownLeft = buttonSkill.Cooldown;
                                 setUpGesture();
                                 break;
                             case 6:
                                 StateMachine.messageRouter.SendMessage(new MessageBase()
                                         {
                                             Name = MessageName.Attack,
                                             DeliveryTime = CurrentGame.currentGameTime.TotalGameTime,
                                             Target = player.Hero.ID,
                                             Status = MessageStatus.Waiting,
                                             Data = buttonSkill.intID,
                                             Source = ID
                                         }, false);
                                 setUpGesture();
                                 break; 
                             case 8:
                                 StateMachine.messageRouter.SendMessage(new MessageBase()
                                         {
                                             Name = MessageName.Attack,
                                             DeliveryTime = CurrentGame.currentGameTime.TotalGameTime,
                                             Target = player.Hero.ID,
                                             Status = MessageStatus.Waiting,
                                             Data = buttonSkill.intID,
                                             Source = ID
                                         }, false);
                                 buttonSkill.CooldownLeft = buttonSkill.Cooldown;
                                 setUpGesture();
                                 break; 
                             case 10:
                                 StateMachine.messageRouter.SendMessage(new MessageBase()
                                         {
                                             Name = MessageName.BattlePuff,
                                             DeliveryTime = CurrentGame.currentGameTime.TotalGameTime,
                                             Target = player.Hero.ID,
                                             Status = MessageStatus.Waiting,
                                             Data = buttonSkill.intID,
                                             Source = ID
                                         }, false);
                                 buttonSkill.CooldownLeft = buttonSkill.Cooldown;
                                 break;
                         }

                         // Every hit box is recorded, including ids with no case above, which send
                         // no message.
                         playerActions.Add(buttonSkill.intID);
                     }
                 }

            }
        }

        /// <summary>
        /// Clears the active gesture and its drag state. The next attack click builds a fresh
        /// gesture in setUpGesture.
        /// </summary>
        public void InitGesture()
        {

            gest = null;
            gDraggingActive = false;
            dragStart = 0;
            CurrentDraggingWidth = 1;
        }

        /// <summary>
        /// Drag state of the current gesture. setUpGesture resets all three fields; InitGesture
        /// resets gDraggingActive and dragStart but leaves generatedDamage as it is.
        /// </summary>
        public bool gDraggingActive;
        public int dragStart;
        public float generatedDamage;

        /// <summary>
        /// Creates a gesture only if none exists, resetting the drag fields, MaxDamage and
        /// generatedDamage first. The random generator is seeded with the millisecond part (0–999)
        /// of total game time, so clicks at the same millisecond within different seconds pick the
        /// same row. The line starts at x 1130 on the chosen energyYpos row and is 326 px wide.
        /// </summary>
        private void setUpGesture()
        {
            if (gest == null)
            {
                gDraggingActive = false;
                dragStart = 0;
                CurrentDraggingWidth = 1;
                MaxDamage = 50;
                generatedDamage = 0;
                Random r = new Random(CurrentGame.currentGameTime.TotalGameTime.Milliseconds);
                int y = r.Next(0, 7);
                gest = new MyGesture(gestBg, gestFg, new Vector2(1130, energyYpos[y]));
                gest.Width = 326;
                CurrentDraggingWidth = 1;
            }
        }

       

        /// <summary>
         /// Updates the battle according to the current battlefield state.
         /// </summary>
         public void Update(GameTime gametime)
         {
             // playSound is only cleared here, on the first tick after initialization.
             if (playSound)
             {
                 playSound = false;
             }

             // disableButtons is recalculated only while the player's hero returns: it is true
             // when the opponent is less than 310 px to the right. In any other hero state it
             // keeps its last value.
             if (player.Hero.StateMachine.State == HeroStateMachine.HeroState.ReturningToPosition)
             {
                 if (opponent.Hero.Position.X - player.Hero.Position.X < 310)
                 {
                     disableButtons = true;
                 }
                 else
                 {
                     disableButtons = false;
                 }
             }

             // Initializing ticks both sides once, sets gamestart one second ahead and moves to
             // WaitingForStartSignal; while waiting, neither side is updated. BattleRunning ticks
             // both sides and measures battleTimer from the start click.
             switch (StateMachine.State)
             {
                 case BattleFieldState.Initializing:
                     player.Update(gametime);
                     opponent.Update(gametime,this);
                     gamestart = gametime.TotalGameTime.Add(new TimeSpan(0, 0, 1));
                     
                     StateMachine.State = BattleFieldState.WaitingForStartSignal;
                     break;
                 case BattleFieldState.BattleRunning:
                     player.Update(gametime);
                     opponent.Update(gametime,this);
                     battleTimer = gametime.TotalGameTime.Subtract(BattleStartTime);
                     break;
                 // Outside a random fight from a level, a defeat shows the rebirth dialog offering
                 // to continue for one crystal, logs LoseBattle when online, and passes type 1 for
                 // online opponents or 0 otherwise. In a random fight from a level it shows a
                 // defeat dialog with a random tip, logs LoseRandomFight when online, and sets
                 // RewardsCalculated.
                 case BattleFieldState.PlayerDied:
                     //calculate rewards.
                     if (!RewardsCalculated)
                     {
                         if(CurrentGame.ReturnToLevelAfterRandomFight == false){
                         DialogContent c = new DialogContent(TextureEngine.GetFont(4));
                         c.Graphics.Add(TextureEngine.GetTexture("GUI2\\Rebirth"));
                         c.GraphicsPositions.Add(new Rectangle(44, 67, 430, 70));
                         c.Texts.Add("You can use crystal to rebirth \nand continue battle.");
                         c.TextsPositions.Add(new Vector2(115, 150));
                         c.Graphics.Add(TextureEngine.GetTexture("GUI2\\rewardCurrency"));
                         c.GraphicsPositions.Add(new Rectangle(227, 275, 70, 70));
                         c.Texts.Add("1");
                         c.TextsPositions.Add(new Vector2(260, 320));
                         if (CurrentGame.internetConnectionAvailable)
                         {
                             MobileService.Insert(new Action() { playerid = CurrentGame.storage.PlayerName, action = MobileService.PlayerAction.LoseBattle, data1 = BossId, data2 = 0 });
                         }
                         int type = 0;
                         if (this.opponent.Hero.heroType == HeroBaseType.OnlineOpponent)
                         {
                             type = 1;
                         }
                         CurrentGame.SetUpDialog(DialogType.RebirthBattle, DialogSize.Medium, c, type, false);
                         }
                         else
                         {
                             DialogContent c = new DialogContent(TextureEngine.GetFont(4));
                             c.Graphics.Add(TextureEngine.GetTexture("GUI2\\defeated"));
                             c.GraphicsPositions.Add(new Rectangle(44, 67, 430, 70));
                             c.Texts.Add("Tip:");
                             c.TextsPositions.Add(new Vector2(240, 180));
                             Random r = new Random();
                             // r.Next(1, 4) returns 1, 2 or 3, one value per tip case below.
                             var v = r.Next(1, 4);
                             switch(v)
                             {
                                 case 1: c.Texts.Add("Empower your gear with gems!"); c.TextsPositions.Add(new Vector2(120, 215)); break;
                                 case 2: c.Texts.Add("Upgrade your skills!"); c.TextsPositions.Add(new Vector2(165, 215)); break;
                                 case 3: c.Texts.Add("Complete kill quests to get gold"); c.TextsPositions.Add(new Vector2(110, 215)); break;
                             }
                             if (CurrentGame.internetConnectionAvailable)
                             {
                                 MobileService.Insert(new Action() { playerid = CurrentGame.storage.PlayerName, action = MobileService.PlayerAction.LoseRandomFight, data1 = BossId, data2 = 0 });
                             }
                             CurrentGame.SetUpDialog(DialogType.BattleLose, DialogSize.Small, c, 0, true);
                             RewardsCalculated = true;
                         }
                     }
                     break;
                 // Win handling runs behind RewardsCalculated. Online wins grant PVP points and XP
                 // from the opponent's data. Other wins check the damage record and play the
                 // fanfare, then split into campaign rewards and random-fight loot.
                 case BattleFieldState.OpponentDied:
                     
                     if (!RewardsCalculated)
                     {
                         if (this.opponent.Hero.heroType == HeroBaseType.OnlineOpponent)
                         {
                             DialogContent c = new DialogContent(TextureEngine.GetFont(4));
                             c.Graphics.Add(TextureEngine.GetTexture("GUI2\\victory"));

                             c.GraphicsPositions.Add(new Rectangle(44, 67, 430, 70));
                             c.Texts.Add("REWARDS");
                             c.TextsPositions.Add(new Vector2(215, 170));
                             // PVP points are the opponent's level + 10, or + 5 when its level is
                             // below the player's. Opponent level 8 against player level 12 gives
                             // 13; against player level 6 it gives 18.
                             int pvpPoints = 10;
                             if (onlineOpponentData.Level < CurrentGame.storage.PlayerLevel)
                             {
                                 pvpPoints = 5;
                             }
                             pvpPoints += onlineOpponentData.Level;
                             c.Graphics.Add(TextureEngine.GetTexture("GUI\\skillboxsmall"));
                             c.GraphicsPositions.Add(new Rectangle(292, 230, 70, 70));
                             c.Texts.Add("PVP");
                             c.TextsPositions.Add(new Vector2(309, 245));
                             c.Texts.Add(pvpPoints.ToString());
                             c.TextsPositions.Add(new Vector2(320, 275));

                             // XP equals the opponent's Strength. Values of 100 or more start 5 px
                             // further left in the dialog.
                             int xp = onlineOpponentData.Strength;
                             c.Graphics.Add(TextureEngine.GetTexture("GUI2\\rewardXP"));
                             c.GraphicsPositions.Add(new Rectangle(165, 230, 70, 70));
                             XP = xp;
                             c.Texts.Add(XP.ToString());
                             if (XP < 100)
                             {
                                 c.TextsPositions.Add(new Vector2(193, 275));
                             }
                             else
                             {
                                 c.TextsPositions.Add(new Vector2(188, 275));
                             }

                             // Points and wins are saved before SyncOnlinePlayer, so the upload
                             // carries the new totals.
                             CurrentGame.storage.OnlinePoints = CurrentGame.storage.OnlinePoints + pvpPoints;
                             CurrentGame.storage.OnlineWins += 1;
                             CurrentGame.storage.SaveChanges();
                             RewardsCalculated = true;
                             SyncOnlinePlayer();
                             CurrentGame.SetUpDialog(DialogType.BattleWin, DialogSize.Small, c, -XP, true);
                         }
                         else
                         {
                             // Only damage strictly above the stored record is saved and uploaded.
                             if (totalDamage > CurrentGame.storage.DamageRecord)
                             {
                                 CurrentGame.storage.DamageRecord = totalDamage;
                                 CurrentGame.storage.SaveChanges();
                                 MobileService.UpdateDamageRecord(totalDamage, CurrentGame.storage.PlayerName);
                             }
                             
                             // Queues the fanfare from now, with a time eight seconds later and a
                             // volume argument of 0.75.
                             CurrentGame.soundEngine.AddToPlaylist("Sounds\\fanfare", gametime.TotalGameTime, gametime.TotalGameTime.Add(new TimeSpan(0, 0, 8)), false, 0.75f);
                              // Kill counts are uploaded only for standard opponents and only when
                              // a connection is available.
                              if (this.opponent.Hero.heroType == HeroBaseType.Opponent && CurrentGame.internetConnectionAvailable)
                                     {
                                         MobileService.UpdateKillCount(opponent.CurrentBoss.Id, CurrentGame.storage.PlayerName);
                                     }
                              if (CurrentGame.ReturnToLevelAfterRandomFight == false)
                              {
                                  //grant rewards.
                                  CurrentGame.storage.PlayerGold += RewardGold;
                                  //update stats on opponent
                                  int kills = CurrentGame.storage.GetBossKillCount(BossId);
                                  // A negative stored count is treated as 0 before this kill is
                                  // added, so it becomes 1.
                                  if (kills < 0)
                                  {
                                      kills = 0;
                                  }
                                  kills++;
                                  CurrentGame.storage.SetBossKillCount(BossId, kills);
                                  NewKillCount = kills;


                                  // The battle is looked up by boss id. Its Id indexes
                                  // storage.BattleTiers, which counts wins of this battle and
                                  // selects the reward row.
                                  Battle currentBattle = BattleData.GetBattleDataWithBossId(BossId);
                                  DialogContent c = new DialogContent(TextureEngine.GetFont(4));
                                  c.Graphics.Add(TextureEngine.GetTexture("GUI2\\victory"));

                                  c.GraphicsPositions.Add(new Rectangle(44, 67, 430, 70));
                                  c.Texts.Add("REWARDS");
                                  c.TextsPositions.Add(new Vector2(215, 170));
                                  DialogSize d = DialogSize.Medium;

                                  // Tier 0 means the first win. It grants XP, adds the boss's
                                  // UnlockLevelId to AvailableLevels, and gives one crystal for
                                  // battle ids below 2 or GoldRewards[0] gold otherwise. These are
                                  // shown in the Medium dialog with an unlock ribbon.
                                  if (CurrentGame.storage.BattleTiers[currentBattle.Id] == 0)
                                  {
                                      //set up first kill gratification
                                      XP = opponent.CurrentBoss.GetXP();
                                      List<int> avl = CurrentGame.storage.AvailableLevels;
                                      avl.Add(opponent.CurrentBoss.UnlockLevelId);
                                      CurrentGame.storage.AvailableLevels = avl;
                                      c.Graphics.Add(TextureEngine.GetTexture("GUI2\\rewardXP"));
                                      c.GraphicsPositions.Add(new Rectangle(165, 230, 70, 70));

                                      
                                      c.Texts.Add(XP.ToString());
                                      if(XP < 100){
                                      c.TextsPositions.Add(new Vector2(193, 275));
                                      }
                                      else{
                                      c.TextsPositions.Add(new Vector2(188, 275));
                                      }
                                      if (currentBattle.Id < 2)
                                      {
                                          CurrentGame.storage.PlayerCurrency += 1;
                                          if (CurrentGame.internetConnectionAvailable)
                                          {
                                              MobileService.Insert(new Action() { playerid = CurrentGame.storage.PlayerName, action = MobileService.PlayerAction.RewardCrystal, data1 = 0, data2 = 0 });
                                          }
                                          c.Graphics.Add(TextureEngine.GetTexture("GUI2\\rewardCurrency"));
                                          c.GraphicsPositions.Add(new Rectangle(282, 230, 70, 70));
                                          c.Texts.Add("1");
                                          c.TextsPositions.Add(new Vector2(310, 275));
                                      
                                      }
                                      else
                                      {
                                          c.Graphics.Add(TextureEngine.GetTexture("GUI2\\rewardCoins"));
                                          c.GraphicsPositions.Add(new Rectangle(282, 230, 70, 70));
                                          c.Texts.Add("" + currentBattle.GoldRewards[0]);
                                          c.TextsPositions.Add(new Vector2(310, 275));
                                          CurrentGame.storage.PlayerGold += currentBattle.GoldRewards[0];
                                      }

                                      c.Texts.Add("YOU UNLOCKED");
                                      c.TextsPositions.Add(new Vector2(200, 321));
                                      c.Graphics.Add(TextureEngine.GetTexture("GUI2\\ribbon"));
                                      c.GraphicsPositions.Add(new Rectangle(125, 350, 280, 80));
                                      c.Graphics.Add(TextureEngine.GetTexture("GUI2\\ribbonname" + opponent.CurrentBoss.UnlockLevelId));
                                      c.GraphicsPositions.Add(new Rectangle(125, 350, 280, 80));
                                      // Tells the main screen to show the newly unlocked level.
                                      CurrentGame.mainScreen.drawNewLevel = true;
                                      
                                  }
                                  else
                                  {
                                      // Repeat wins read this tier's entries from the battle's
                                      // gold, item, currency and energy arrays; tier 5 also grants
                                      // gem 8 and tier 9 gem 9. Everything is added to storage
                                      // before the dialog is built.
                                      d = DialogSize.Small;
                                      XP = opponent.CurrentBoss.GetXP();
                                      int battleTier = CurrentGame.storage.BattleTiers[currentBattle.Id];
                                      int golds = currentBattle.GoldRewards[battleTier];
                                      int items = currentBattle.ItemRewards[battleTier];
                                      int currency = currentBattle.CurrencyRewards[battleTier];
                                      int energy = currentBattle.EnergyRewards[battleTier];
                                      int gem = 0;
                                      if (battleTier == 5)
                                      {
                                          gem = 8;
                                      }
                                      else if (battleTier == 9)
                                      {
                                          gem = 9;
                                      }
                                      if(gem > 0)
                                      {
                                          CurrentGame.storage.PlayerGems.Add(gem);
                                      }

                                      if (items > 0)
                                      {
                                          CurrentGame.storage.Inventory.Add(items);
                                          CurrentGame.mainScreen.UpdateHomeScreen();
                                      }
                                      CurrentGame.storage.PlayerGold += golds;
                                      CurrentGame.storage.PlayerCurrency += currency;
                                      // A crystal reward is logged only when currency is positive
                                      // and a connection is available.
                                      if (currency > 0 && CurrentGame.internetConnectionAvailable)
                                      {
                                          MobileService.Insert(new Action() { playerid = CurrentGame.storage.PlayerName, action = MobileService.PlayerAction.RewardCrystal, data1 = 0, data2 = 1 });
                                      }
                                      CurrentGame.storage.BattleEnergy += energy;

                                      // entries counts the gold, currency, item and energy rewards
                                      // for the icon layout; gems are not counted. With one entry
                                      // the icon is centered at 232. Otherwise the first icon
                                      // drawn goes to 172 and each later one to 292; for example,
                                      // gold and energy put gold at 172 and energy at 292.
                                      int entries = 0;
                                      if (golds > 0)
                                          entries++;
                                      if (currency > 0)
                                          entries++;
                                      if (items > 0)
                                          entries++;
                                      if (energy > 0)
                                          entries++;
                                      bool drawn = false;

                                      if (currency > 0)
                                      {
                                          int x = 0;

                                          if (entries == 1)
                                              x = 232;
                                          else
                                              x = 172;
                                          c.Graphics.Add(TextureEngine.GetTexture("GUI2\\rewardCurrency"));
                                          c.GraphicsPositions.Add(new Rectangle(x, 200, 70, 70));
                                          c.Texts.Add(currency.ToString());
                                          c.TextsPositions.Add(new Vector2(x + 28, 245));
                                          drawn = true;
                                      }

                                      // The gold icon is shown only for tiers below 10.
                                      if (golds > 0 && battleTier < 10)
                                      {
                                          int x = 0;
                                          if (entries == 1)
                                              x = 232;
                                          else if (false == drawn)
                                              x = 172;
                                          else
                                              x = 292;

                                          c.Graphics.Add(TextureEngine.GetTexture("GUI2\\rewardCoins"));
                                          c.GraphicsPositions.Add(new Rectangle(x, 200, 70, 70));
                                          c.Texts.Add(golds.ToString());
                                          // Amounts of 100 or more start 13 px further left in
                                          // their icon.
                                          if (golds < 100)
                                          {
                                              c.TextsPositions.Add(new Vector2(x + 28, 245));
                                          }
                                          else
                                          {
                                              c.TextsPositions.Add(new Vector2(x + 15, 245));
                                          }
                                          drawn = true;
                                      }

                                      if (energy > 0)
                                      {
                                          int x = 0;
                                          if (entries == 1)
                                              x = 232;
                                          else if (false == drawn)
                                              x = 172;
                                          else
                                              x = 292;
                                          c.Graphics.Add(TextureEngine.GetTexture("GUI\\skillboxsmall"));
                                          c.GraphicsPositions.Add(new Rectangle(x, 200, 70, 70));
                                          c.Graphics.Add(TextureEngine.GetTexture("GUI2\\epicenergy1"));
                                          c.GraphicsPositions.Add(new Rectangle(x + 3, 203, 64, 64));
                                          c.Texts.Add(energy.ToString());
                                          c.TextsPositions.Add(new Vector2(x + 47, 245));
                                          drawn = true;
                                      }

                                      if (items > 0)
                                      {
                                          int x = 0;
                                          if (entries == 1)
                                              x = 232;
                                          else if (false == drawn)
                                              x = 172;
                                          else
                                              x = 292;

                                          // items is a gear id, and GearData supplies that gear's
                                          // texture name.
                                          Gear.Gear gear = GearData.getGear(items);
                                          c.Graphics.Add(TextureEngine.GetTexture(gear.TextureName));
                                          c.GraphicsPositions.Add(new Rectangle(x, 200, 70, 70));
                                          drawn = true;

                                      }
                                      if (gem > 0)
                                      {
                                          int x = 0;
                                          if (entries == 1)
                                              x = 232;
                                          else if (false == drawn)
                                              x = 172;
                                          else
                                              x = 292;
                                          c.Graphics.Add(TextureEngine.GetTexture("Gems\\gem" + gem));
                                          c.GraphicsPositions.Add(new Rectangle(x, 200, 70, 70));
                                          drawn = true;

                                      }

                                      // When no counted reward exists, the dialog says how many
                                      // more wins reach the next reward. Tiers 3 and 7 give 2,
                                      // tier 6 gives 3, and every other tier gives 1, which uses
                                      // the singular WIN.
                                      if (entries == 0)
                                      {
                                          int ribbonId = 1;
                                          switch (battleTier)
                                          {
                                              case 1: ribbonId = 1; break;
                                              case 3: ribbonId = 2; break;
                                              case 4: ribbonId = 1; break;
                                              case 5: ribbonId = 1; break;
                                              case 6: ribbonId = 3; break;
                                              case 7: ribbonId = 2; break;
                                              case 8: ribbonId = 1; break;
                                          }

                                          if (ribbonId > 1)
                                          {
                                              c.Texts.Add("YOU NEED " + ribbonId.ToString() + " MORE WINS");
                                          }
                                          else
                                          {
                                              c.Texts.Add("YOU NEED " + ribbonId.ToString() + " MORE WIN");
                                          }
                                          c.TextsPositions.Add(new Vector2(150, 220));
                                          c.Texts.Add("TO EARN NEXT REWARDS");
                                          c.TextsPositions.Add(new Vector2(150, 253));
                                      }
                                    
                                  }

                                  // The tier advances after every campaign win, first or not, so
                                  // the next win reads the next reward row. Storage is saved, then
                                  // the level list is rebuilt and the main screen updated.
                                  CurrentGame.storage.BattleTiers[currentBattle.Id] = CurrentGame.storage.BattleTiers[currentBattle.Id] + 1;
                                  CurrentGame.storage.SaveChanges();
                                  CurrentGame.mainScreen.CreateLevels();
                                  CurrentGame.mainScreen.Update(CurrentGame.currentGameTime);

                                  // Campaign wins pass negated XP to either EndBattle or
                                  // SetUpDialog.
                                  int negatedXP = -XP;

                                  if (CurrentGame.internetConnectionAvailable)
                                  {
                                      MobileService.Insert(new Action() { playerid = CurrentGame.storage.PlayerName, action = MobileService.PlayerAction.WinBattle, data1 = BossId, data2 = 0 });
                                  }

                                  // Set before the battle-7 check, so neither ending path hands
                                  // out rewards twice.
                                  RewardsCalculated = true;

                                  // Winning battle 7 the first time (tier just became 1) ends the
                                  // battle without the win dialog and opens story page 20.
                                  if (currentBattle.Id == 7 && CurrentGame.storage.BattleTiers[currentBattle.Id] == 1)
                                  {
                                      CurrentGame.EndBattle(negatedXP);
                                      CurrentGame.storage.StoryPage = 20;
                                      CurrentGame.storage.SaveChanges();
                                      CurrentGame.StateMachine.State = GameState.Story;
                                  }
                                  else
                                  {
                                      CurrentGame.SetUpDialog(DialogType.BattleWin, d, c, negatedXP, true);
                                  }
                              }
                              else
                              {
                                  // Random-fight loot. rnd.Next(2, 3) always returns 2 because the
                                  // upper bound is exclusive. gemfind is drawn from 1 to 10, or
                                  // from 1 to 6 when gear 55 is owned, and only 5 yields a gem, so
                                  // the chance is 1 in 10 or 1 in 6.
                                  Random rnd = new Random();
                                  int goldAdd = rnd.Next(2, 3);
                                  int s = 11;
                                  if (CurrentGame.storage.Gear.Contains(55))
                                  {
                                      s = 7;
                                  }

                                  int gemfind = rnd.Next(1, s);
                                  int foundgem = 1;

                                  // Levels below 5 give gem 1, 2 or 3. Later levels call
                                  // rnd.Next(5, 6), which always returns 5.
                                  if (gemfind == 5)
                                  {
                                      if (CurrentGame.level.LevelNumber < 5)
                                      {
                                          foundgem = rnd.Next(1, 4);
                                          CurrentGame.storage.PlayerGems.Add(foundgem);
                                      }
                                      else
                                      {
                                          foundgem = rnd.Next(5, 6);
                                          CurrentGame.storage.PlayerGems.Add(foundgem);
                                      }
                                  }
                                  else
                                  {
                                      // Otherwise gold is the level number × 2, doubled with gear
                                      // 54; level 4 gives 8, or 16. Stored gold is set to the
                                      // player's CurrentGold plus this loot, not added to the
                                      // stored value.
                                      LootGold = (CurrentGame.level.LevelNumber) * goldAdd;
                                      if (CurrentGame.storage.Gear.Contains(54))
                                      {
                                          LootGold = LootGold * 2;
                                      }
                                      CurrentGame.storage.PlayerGold = player.CurrentGold + LootGold;
                                  }

                                  //update stats on opponent
                                  int kills = CurrentGame.storage.GetBossKillCount(BossId);
                                  // Same kill counting as the campaign path, followed by an
                                  // immediate save.
                                  if (kills < 0)
                                  {
                                      kills = 0;
                                  }
                                  kills++;
                                  CurrentGame.storage.SetBossKillCount(BossId, kills);
                                  NewKillCount = kills;
                                  CurrentGame.storage.SaveChanges();
                                  DialogContent c = new DialogContent(TextureEngine.GetFont(4));
                                  c.Graphics.Add(TextureEngine.GetTexture("GUI2\\victory"));

                                  c.GraphicsPositions.Add(new Rectangle(44, 67, 430, 70));
                                  c.Texts.Add("REWARDS");
                                  c.TextsPositions.Add(new Vector2(215, 180));
                                  c.Graphics.Add(TextureEngine.GetTexture("GUI2\\rewardXP"));
                                  c.GraphicsPositions.Add(new Rectangle(165, 230, 70, 70));
                                  // XP is the boss's XP, doubled when gear 50 is owned, and is
                                  // passed to SetUpDialog positive.
                                  XP = opponent.CurrentBoss.GetXP();
                                  if (CurrentGame.storage.Gear.Contains(50))
                                  {
                                      XP *= 2;
                                  }

                                  c.Texts.Add(XP.ToString());
                                  c.TextsPositions.Add(new Vector2(193, 275));
                                  // The second icon shows either the found gem or the loot gold,
                                  // never both.
                                  if (gemfind == 5)
                                  {
                                      c.Graphics.Add(TextureEngine.GetTexture("GUI\\skillboxsmall"));
                                      c.GraphicsPositions.Add(new Rectangle(282, 230, 70, 70));
                                      c.Graphics.Add(TextureEngine.GetTexture("Gems\\gem" + foundgem));
                                      c.GraphicsPositions.Add(new Rectangle(285, 233, 64, 64));
                                      c.Texts.Add("You found a Gem");
                                      c.TextsPositions.Add(new Vector2(200, 310));
                                      c.Texts.Add("Use gems to empower your gear!");
                                      c.TextsPositions.Add(new Vector2(115, 335));
                                  }
                                  else
                                  {
                                      c.Graphics.Add(TextureEngine.GetTexture("GUI2\\rewardCoins"));
                                      c.GraphicsPositions.Add(new Rectangle(282, 230, 70, 70));
                                      c.Texts.Add(LootGold.ToString());
                                      if (LootGold < 100)
                                      {
                                          c.TextsPositions.Add(new Vector2(310, 275));
                                      }
                                      else
                                      {
                                          c.TextsPositions.Add(new Vector2(302, 275));
                                      }
                                  }
                                  if (CurrentGame.internetConnectionAvailable)
                                  {
                                      MobileService.Insert(new Action() { playerid = CurrentGame.storage.PlayerName, action = MobileService.PlayerAction.WinRandomFight, data1 = BossId, data2 = 0 });
                                  }

                                  CurrentGame.SetUpDialog(DialogType.BattleWin, DialogSize.Small, c, XP, true);
                                  }
                             
                              // Set for every non-online win, after whichever branch ran, so later
                              // Update calls skip reward handling.
                              RewardsCalculated = true;
                         
                     }
               
                     }
                     break;
             }
             // Checked after the state switch on every Update. A lying-down player sends
             // BattlefieldPlauerDied to the battlefield's own ID, due 500 ms later; otherwise a
             // lying-down opponent sends BattlefieldOpponentDied. The player is checked first, so
             // if both lie down only the player's message is sent in that tick.
             if (player.Hero.StateMachine.State == HeroStateMachine.HeroState.LayDown)
             {
                 StateMachine.SendMessage(ID, ID, MessageName.BattlefieldPlauerDied, gametime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 500)), 0, false);
             }
             else if(opponent.Hero.StateMachine.State == HeroStateMachine.HeroState.LayDown)
             {
                 StateMachine.SendMessage(ID, ID, MessageName.BattlefieldOpponentDied, gametime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 500)), 0, false);
             }
            
         }
    }
}
