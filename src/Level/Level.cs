/*
 * Runs one explorable level. The constructor loads textures, walking and boss animations, quests,
 * chests and saved progress, and the game then drives Update, Draw and UpdateMouse every frame.
 * The player moves by shifting a shared Projection offset that every draw call adds to world
 * coordinates, so the map scrolls under a player sprite that stays put. Update watches that offset
 * to reveal the level's boss battle, open chests and start timed random fights, and writes the
 * results to the game's storage. UpdateLevelQuest tracks the first unfinished kill quest for the
 * side panel, and HandleButtonClicks opens the exit dialog from the top-left button.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Brarovan.Screens.Buttons;
using Brarovan.GameObjects;
using Brarovan.Battles;
using Brarovan.Boss;

namespace Brarovan.Level
{
    public class Level
    {
        public int LevelNumber {get;set;}
        public List<Block> LevelBlocks;
        public Player player;
        public Game1 CurrentGame { get; set; }
        private Texture2D levelbg;
        public List<LevelButton> LevelButtons;
        /// <summary>
        /// Scroll offset added to every world coordinate when drawing. Update subtracts the
        /// player's speed from it each frame, so a positive speed moves the map the other way.
        /// </summary>
        Vector2 Projection;
        public Vector2 PlayerStaringPosition { get; set; }
        public Rectangle BossPosition { get; set; }
        public List<LevelQuest> Quests;
        #region animations
        Animation runAnim;
        Animation runAnim1;
        Animation runAnim2;
        Animation runAnim3;
        Animation runAnim4;
        Animation runAnim5;
        Animation runAnim6;
        Animation runAnim7;
        Animation bossAnim1;
        Animation bossAnim2;
        Texture2D stand;
        /// <summary>
        /// Index into walkingAnimations, or -1 when the player is standing and the still texture is
        /// drawn instead.
        /// </summary>
        public int playerDirection;
        List<Animation> walkingAnimations;
        #endregion
        bool playSound;
        Random random;
        public TimeSpan NextClickIn;
        /// <summary>
        /// Game time after which Update starts a random fight. GetNextRandomFightTime moves it
        /// forward.
        /// </summary>
        public TimeSpan NextRandomFight;
        public int playerGold;

        public int playerCurrency;
        public int playerXP;

        /// <summary>
        /// While true, Update skips movement, boss patrol, music and random fights. CheckQuests
        /// sets it when a quest finishes.
        /// </summary>
        public bool WindowOpen;
        public LevelWindowType OpenWindowType;
        public LevelQuest doneQuest;

        public enum LevelWindowType
        {
            None,
            Menu,
            QuestDone,
            OpenQuests
        }

        /// <summary>
        /// Once true, Draw no longer shows the boss sprite or the main-quest panel, and Update
        /// stops running the reveal check.
        /// </summary>
        public bool bossAlreadyFound;
        public LevelListItem levelInfo;

        public Texture2D exit;
        TimeSpan button2LastClick;

        public List<int> FoundChests;
        public List<Chest> levelChests { get; set; }
        public int BossDistance;
        Texture2D coins;

        /// <summary>
        /// Kill ratio of the current kill quest, e.g. 3 kills of a target of 10 gives 0.3.
        /// </summary>
        double prog;
        /// <summary>
        /// Tenths of prog, truncated, set as a side effect of getProgTexture.
        /// </summary>
        int iprogress;
        Texture2D progTexture { get; set; }
        public bool questCompleted;
        public int healthRecovery;
        /// <summary>
        /// False until the first tap in UpdateMouse that moves the player. Until then Update keeps
        /// pushing the random-fight time forward.
        /// </summary>
        bool walkStarted;
        string MainQuestName = "";
        /// <summary>
        /// When false, Draw leaves out the secondary-quest panel.
        /// </summary>
        public bool DrawQuestProgress = true;

        /// <summary>
        /// Builds the level for levelId. It reads game.currentGameTime and game.storage, so both
        /// must be set before construction.
        /// </summary>
        public Level(Game1 game, Vector2 playerPos,Vector2 projection, int levelId)
        {
            CurrentGame = game;
            LevelNumber = levelId;
            LevelBlocks = new List<Block>();
            // The walking speed rises from 1.8 to 2.7 when the stored gear list contains 53.
            float speed = 1.8F;
            if (game.storage.Gear.Contains(53))
                speed = 2.7F;
            player = new Player(playerPos, speed);
            Projection = projection;

            playerDirection = 0;
            walkingAnimations = new List<Animation>();

            stand = TextureEngine.GetTexture("Level\\wait");

            // All eight walking animations use 72 by 72 frames and the same frame-time argument of
            // 50. Only the texture direction differs.
            runAnim = new Animation(0, 0);
            runAnim.Name = "walk";
            runAnim.intID = 900;
            runAnim.Initialize(TextureEngine.GetTexture("Level\\walkingW"), player.Position, 72, 72, 50, Color.White, 1f, true);

            runAnim1 = new Animation(0, 0);
            runAnim1.Name = "walk1";
            runAnim1.intID = 900;
            runAnim1.Initialize(TextureEngine.GetTexture("Level\\walkingE"), player.Position, 72, 72, 50, Color.White, 1f, true);

            runAnim2 = new Animation(0, 0);
            runAnim2.Name = "walk2";
            runAnim2.intID = 900;
            runAnim2.Initialize(TextureEngine.GetTexture("Level\\walkingS"), player.Position, 72, 72, 50, Color.White, 1f, true);

            runAnim3 = new Animation(0, 0);
            runAnim3.Name = "walk3";
            runAnim3.intID = 900;
            runAnim3.Initialize(TextureEngine.GetTexture("Level\\walkingN"), player.Position, 72, 72, 50, Color.White, 1f, true);

            runAnim4 = new Animation(0, 0);
            runAnim4.Name = "walk4";
            runAnim4.intID = 900;
            runAnim4.Initialize(TextureEngine.GetTexture("Level\\walkingNW"), player.Position, 72, 72, 50, Color.White, 1f, true);

            runAnim5 = new Animation(0, 0);
            runAnim5.Name = "walk5";
            runAnim5.intID = 900;
            runAnim5.Initialize(TextureEngine.GetTexture("Level\\walkingSW"), player.Position, 72, 72, 50, Color.White, 1f, true);

            runAnim6 = new Animation(0, 0);
            runAnim6.Name = "walk6";
            runAnim6.intID = 900;
            runAnim6.Initialize(TextureEngine.GetTexture("Level\\walkingSE"), player.Position, 72, 72, 50, Color.White, 1f, true);

            runAnim7 = new Animation(0, 0);
            runAnim7.Name = "walk7";
            runAnim7.intID = 900;
            runAnim7.Initialize(TextureEngine.GetTexture("Level\\walkingNE"), player.Position, 72, 72, 50, Color.White, 1f, true);

            // Boss textures are looked up by level number, e.g. level 3 loads boss3W and boss3E.
            // Update sets the animation positions each frame that it moves the boss.
            bossAnim1 = new Animation(0, 0);
            bossAnim1.Name = "bosswalk1";
            bossAnim1.intID = 900;
            bossAnim1.Initialize(TextureEngine.GetTexture("Level\\boss" + this.LevelNumber + "W") , new Vector2(BossPosition.X, BossPosition.Y), 70, 70, 80, Color.White, 1f, true);

            bossAnim2 = new Animation(0, 0);
            bossAnim2.Name = "bosswalk2";
            bossAnim2.intID = 900;
            bossAnim2.Initialize(TextureEngine.GetTexture("Level\\boss" + this.LevelNumber + "E"), new Vector2(BossPosition.X, BossPosition.Y), 70, 70, 80, Color.White, 1f, true);

            // Every level other than 5 and 6 uses the level1 background.
            levelbg = TextureEngine.GetTexture("Level\\level1bg");

            if (LevelNumber == 5)
                levelbg = TextureEngine.GetTexture("Level\\level5bg");
            else if (LevelNumber == 6)
                levelbg = TextureEngine.GetTexture("Level\\level6bg");

            // By texture suffix, the list order is N, NW, W, SW, S, SE, E, NE, going round
            // counterclockwise. The value from player.GetPlayerDirection indexes straight into
            // this list, so reordering these adds changes which sprite each heading shows.
            walkingAnimations.Add(runAnim3);
            walkingAnimations.Add(runAnim4);
            walkingAnimations.Add(runAnim);
            walkingAnimations.Add(runAnim5);
            walkingAnimations.Add(runAnim2);
            walkingAnimations.Add(runAnim6);
            walkingAnimations.Add(runAnim1);
            walkingAnimations.Add(runAnim7);

            TouchPanel.EnableMouseGestures = true;
            playSound = true;
            random = new Random();

            Quests = LevelQuestData.GetLevelQuests(LevelNumber);
            doneQuest = null;

            // Half a second past the current total game time.
            NextClickIn = game.currentGameTime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 500));

            // The boss counts as found if any stored available battle already has this level's
            // boss. With no stored list it stays unfound, and Update's reveal check stays active.
            List<int> availablebattles = StorageService.GetList(StorageKeys.AvailableBattles);
            levelInfo = LevelData.GetLevel(levelId);
            coins = TextureEngine.GetTexture("GUI2\\rewardCoins");
            // Battle portraits are numbered one below the level, e.g. level 2 uses battle1.
            bossTexture = TextureEngine.GetTexture("GUI2\\battle" + (LevelNumber -1));
            
            if (availablebattles != null)
            {
                foreach (int battleId in availablebattles)
                {
                    Battle b = BattleData.GetBattle(battleId);
                    if (b.BossId == levelInfo.BossId)
                        bossAlreadyFound = true;
                }
            }

            exit = TextureEngine.GetTexture("GUI2\\btnExitLevel");

            // Because the debounce clock starts now, the exit button ignores taps in the first 400
            // ms of the level.
            button2LastClick = CurrentGame.currentGameTime.TotalGameTime;

            levelChests = ChestData.GetLevelChests(levelId);
            
            FoundChests = CurrentGame.storage.FoundChests;

            // Picks the quest shown in the side panel. It may complete that quest at once if the
            // stored kill count already meets the target.
            UpdateLevelQuest();

            // Looked up once. Draw shows this name in the main-quest panel.
            MainQuestName = LevelQuestData.GetLevelMainQuest(LevelNumber).Name;

            walkStarted = false;
        }

        /// <summary>
        /// First kill quest not yet completed, or null when all are done. Data1 holds a boss id and
        /// Data2 the kill target.
        /// </summary>
        LevelQuest CurrentKillQuest { get; set; }
        Brarovan.Boss.Boss LevelBoss { get; set; }
        double LevelBossKillCount { get; set; }

        /// <summary>
        /// Refreshes the side panel from stored kill counts. When the target is met, it marks the
        /// quest completed, pays its gold, saves, reports it online if a connection is available
        /// and queues a QuestShowProgress message three seconds ahead. The completed quest stays
        /// current so Draw can show the reward, and a later call moves on to the next unfinished
        /// quest.
        /// </summary>
        public void UpdateLevelQuest()
        {
            List<int> doneQuests = CurrentGame.storage.CompletedQuests;
            // Only the first unfinished quest is tracked, so the order returned by LevelQuestData
            // decides which one it is.
            List<LevelQuest> quests = LevelQuestData.GetLevelQuests(LevelNumber).
                Where(p => !doneQuests.Contains(p.Id)).ToList();

            if (quests.Count > 0)
            {
                CurrentKillQuest = quests.First();
                LevelBoss = BossData.GetBoss(CurrentKillQuest.Data1);
                LevelBossKillCount = CurrentGame.storage.GetBossKillCount(LevelBoss.Id);
                double totalToKill = CurrentKillQuest.Data2;
                
                // Both operands are doubles, so the ratio keeps its fraction, e.g. 7 kills of 20
                // gives 0.35.
                prog = LevelBossKillCount / totalToKill;
                progTexture = getProgTexture(prog);

                // Completion needs the kill count to reach the target.
                if (LevelBossKillCount >= CurrentKillQuest.Data2)
                {
                    questCompleted = true;

                    //update quests
                    CurrentGame.storage.CompletedQuests.Add(CurrentKillQuest.Id);
                    // The reward goes straight into storage, not into the playerGold field of this
                    // class.
                    CurrentGame.storage.PlayerGold += CurrentKillQuest.RewardGold;
                    CurrentGame.storage.SaveChanges();

                    if (CurrentGame.internetConnectionAvailable)
                        MobileService.Insert(new Action()
                        {
                            playerid = CurrentGame.storage.PlayerName,
                            action = MobileService.PlayerAction.CompleteQuest,
                            data1 = CurrentKillQuest.Id,
                            data2 = 0
                        });

                    //show message
                    CurrentGame.StateMachine.SendMessage(CurrentGame.GameID, CurrentGame.GameID,
                        Brarovan.Message.MessageName.QuestShowProgress, CurrentGame.currentGameTime.TotalGameTime.Add(new TimeSpan(0, 0, 3)), 0);
                }
                else
                {
                    questCompleted = false;
                }
            }
            else
            {
                CurrentKillQuest = null;
            }
        }

        //#0 >#9
        Texture2D getProgTexture(double p)
        {
            // Scales the ratio to tenths and truncates it, e.g. 0.35 becomes 3.5 and then 3, which
            // loads arenaprog3. iprogress keeps the same 3.
            p = 10 * p;
            int a = (int)p;
            iprogress = a;

           return TextureEngine.GetTexture("GUI2\\arenaprog" + a);
        }

        /// <summary>
        /// Schedules the next random fight a whole number of seconds ahead. Random.Next excludes
        /// its upper bound, so levels 1 and 2 wait 7 to 9 seconds, levels 3, 4 and above 5 wait 5
        /// to 9, and level 5 waits 3 or 4.
        /// </summary>
        public void GetNextRandomFightTime()
        {
            int mins = 7;
            int max = 10;
            if (LevelNumber > 2)
            {
                mins = 5;
                max = 10;
            }
            if (LevelNumber == 5)
            {
                mins = 3;
                max = 5;
            }

            Random ra = new Random();
            int nextin = ra.Next(mins, max);
            NextRandomFight = CurrentGame.currentGameTime.TotalGameTime.Add(new TimeSpan(0, 0, nextin));
        }

        /// <summary>
        /// Checks the level's quests against the list kept in StorageService, not game.storage. For
        /// each finished kill quest it opens the quest-done window and saves the list. Item and
        /// find quests are left untouched.
        /// </summary>
        public void CheckQuests()
        {
            // A missing saved list is treated as empty, so every quest is checked.
            List<int> CompletedQuests = StorageService.GetList(StorageKeys.CompletedQuests);
            if (CompletedQuests == null)
                CompletedQuests = new List<int>();

            foreach (LevelQuest q in Quests)
            {
                if (!CompletedQuests.Contains(q.Id))
                    switch (q.Type)
                    {
                        case QuestType.KillQuest:
                            // The kill count is read from the key killcount_ followed by the boss
                            // id in Data1, e.g. killcount_12.
                            int killcount = StorageService.Get("killcount_" + q.Data1);
                            // The test is >= here, as in UpdateLevelQuest. The
                            // list is saved after each quest that completes. If several complete
                            // in one pass, doneQuest ends as the last one.
                            if (killcount >= q.Data2)
                            {
                                OpenWindowType = LevelWindowType.QuestDone;
                                doneQuest = q;
                                WindowOpen = true;
                                CompletedQuests.Add(q.Id);
                                StorageService.Save(CompletedQuests, StorageKeys.CompletedQuests);
                            }
                            break;
                        case QuestType.ItemQuest:
                            break;
                        case QuestType.FindQuest:
                            break;
                        default:
                            break;
                    }
            }
        }
        Texture2D bossTexture { get; set; }

        /// <summary>
        /// Step per frame for the boss patrol. Its sign picks the walking direction, and Update
        /// flips it.
        /// </summary>
        int bossSpeed = 1;
        /// <summary>
        /// Running sum of bossSpeed, which is the boss's offset from the centre of its patrol.
        /// </summary>
        int bossDelta;

        /// <summary>
        /// Draws back to front: background tiles, then ground tiles and the obstacles above the
        /// player, then the player and the boss, then the obstacles lower on screen than the
        /// player, and last the quest panels and exit button.
        /// </summary>
        public void Draw(SpriteBatch spritebatch)
        {
            // Levels 1, 2, 3, 5, 6 and 7 get a tiled background, with each tile stretched to the
            // viewport. Columns start 1366 apart at -500, 866, 2232 and 3598, and rows start 768
            // apart at -500, 268 and 1036. Other level numbers draw no background.
            if(LevelNumber == 1 || LevelNumber == 2 || LevelNumber == 3 || LevelNumber == 5 || LevelNumber == 6 || LevelNumber == 7)
            {
                //row 1
                spritebatch.Draw(levelbg, new Rectangle(-500 + (int)Projection.X, -500 + (int)Projection.Y, spritebatch.GraphicsDevice.Viewport.Width, spritebatch.GraphicsDevice.Viewport.Height), Color.White);
                spritebatch.Draw(levelbg, new Rectangle(-500 + (int)Projection.X, 268 + (int)Projection.Y, spritebatch.GraphicsDevice.Viewport.Width, spritebatch.GraphicsDevice.Viewport.Height), Color.White);
                spritebatch.Draw(levelbg, new Rectangle(-500 + (int)Projection.X, 1036 + (int)Projection.Y, spritebatch.GraphicsDevice.Viewport.Width, spritebatch.GraphicsDevice.Viewport.Height), Color.White);

                //row2
                spritebatch.Draw(levelbg, new Rectangle(866 + (int)Projection.X, -500 + (int)Projection.Y, spritebatch.GraphicsDevice.Viewport.Width, spritebatch.GraphicsDevice.Viewport.Height), Color.White);
                spritebatch.Draw(levelbg, new Rectangle(866 + (int)Projection.X, 268 + (int)Projection.Y, spritebatch.GraphicsDevice.Viewport.Width, spritebatch.GraphicsDevice.Viewport.Height), Color.White);
                spritebatch.Draw(levelbg, new Rectangle(866 + (int)Projection.X, 1036 + (int)Projection.Y, spritebatch.GraphicsDevice.Viewport.Width, spritebatch.GraphicsDevice.Viewport.Height), Color.White);
                //row3
                spritebatch.Draw(levelbg, new Rectangle(2232 + (int)Projection.X, -500 + (int)Projection.Y, spritebatch.GraphicsDevice.Viewport.Width, spritebatch.GraphicsDevice.Viewport.Height), Color.White);
                spritebatch.Draw(levelbg, new Rectangle(2232 + (int)Projection.X, 268 + (int)Projection.Y, spritebatch.GraphicsDevice.Viewport.Width, spritebatch.GraphicsDevice.Viewport.Height), Color.White);
                spritebatch.Draw(levelbg, new Rectangle(2232 + (int)Projection.X, 1036 + (int)Projection.Y, spritebatch.GraphicsDevice.Viewport.Width, spritebatch.GraphicsDevice.Viewport.Height), Color.White);

                spritebatch.Draw(levelbg, new Rectangle(3598 + (int)Projection.X, -500 + (int)Projection.Y, spritebatch.GraphicsDevice.Viewport.Width, spritebatch.GraphicsDevice.Viewport.Height), Color.White);
                spritebatch.Draw(levelbg, new Rectangle(3598 + (int)Projection.X, 268 + (int)Projection.Y, spritebatch.GraphicsDevice.Viewport.Width, spritebatch.GraphicsDevice.Viewport.Height), Color.White);
                spritebatch.Draw(levelbg, new Rectangle(3598 + (int)Projection.X, 1036 + (int)Projection.Y, spritebatch.GraphicsDevice.Viewport.Width, spritebatch.GraphicsDevice.Viewport.Height), Color.White);

                // Level 6 adds two columns to the right, at 4964 and 6330.
                if (LevelNumber == 6)
                {
                    spritebatch.Draw(levelbg, new Rectangle(4964 + (int)Projection.X, -500 + (int)Projection.Y, spritebatch.GraphicsDevice.Viewport.Width, spritebatch.GraphicsDevice.Viewport.Height), Color.White);
                    spritebatch.Draw(levelbg, new Rectangle(4964 + (int)Projection.X, 268 + (int)Projection.Y, spritebatch.GraphicsDevice.Viewport.Width, spritebatch.GraphicsDevice.Viewport.Height), Color.White);
                    spritebatch.Draw(levelbg, new Rectangle(4964 + (int)Projection.X, 1036 + (int)Projection.Y, spritebatch.GraphicsDevice.Viewport.Width, spritebatch.GraphicsDevice.Viewport.Height), Color.White);

                    spritebatch.Draw(levelbg, new Rectangle(6330 + (int)Projection.X, -500 + (int)Projection.Y, spritebatch.GraphicsDevice.Viewport.Width, spritebatch.GraphicsDevice.Viewport.Height), Color.White);
                    spritebatch.Draw(levelbg, new Rectangle(6330 + (int)Projection.X, 268 + (int)Projection.Y, spritebatch.GraphicsDevice.Viewport.Width, spritebatch.GraphicsDevice.Viewport.Height), Color.White);
                    spritebatch.Draw(levelbg, new Rectangle(6330 + (int)Projection.X, 1036 + (int)Projection.Y, spritebatch.GraphicsDevice.Viewport.Width, spritebatch.GraphicsDevice.Viewport.Height), Color.White);
                }
                // Level 7 adds a fourth row at 1804 across the four standard columns.
                if (LevelNumber == 7)
                {
                    spritebatch.Draw(levelbg, new Rectangle(-500 + (int)Projection.X, 1804 + (int)Projection.Y, spritebatch.GraphicsDevice.Viewport.Width, spritebatch.GraphicsDevice.Viewport.Height), Color.White);
                    spritebatch.Draw(levelbg, new Rectangle(866 + (int)Projection.X, 1804 + (int)Projection.Y, spritebatch.GraphicsDevice.Viewport.Width, spritebatch.GraphicsDevice.Viewport.Height), Color.White);

                    spritebatch.Draw(levelbg, new Rectangle(2232 + (int)Projection.X, 1804 + (int)Projection.Y, spritebatch.GraphicsDevice.Viewport.Width, spritebatch.GraphicsDevice.Viewport.Height), Color.White);
                    spritebatch.Draw(levelbg, new Rectangle(3598 + (int)Projection.X, 1804 + (int)Projection.Y, spritebatch.GraphicsDevice.Viewport.Width, spritebatch.GraphicsDevice.Viewport.Height), Color.White);
                }
            }

            List<DrawQueue> delayedObjects = new List<DrawQueue>();

            Texture2D tileset = TextureEngine.GetTexture("Level\\tileset");
            Rectangle tPos;
            Rectangle tObjSource;
            foreach (Block bl in LevelBlocks)
            {
                // Block positions are in world coordinates. Adding Projection turns them into
                // screen coordinates.
                tPos = new Rectangle(bl.Position.X + (int)Projection.X, bl.Position.Y + (int)Projection.Y, bl.Position.Width, bl.Position.Height);

                // A block is skipped entirely when its top-left corner falls outside -32 to 1366
                // horizontally or -30 to 768 vertically.
                if (tPos.X >= -32 && tPos.X <= 1366 && tPos.Y >= -30 && tPos.Y <= 768)
                {
                    // A ground texture of 73 draws no ground tile, but an obstacle on that block
                    // still draws.
                    if (bl.GroundTexture != 73)
                        spritebatch.Draw(tileset, tPos, bl.SourceTextureRect, Color.White);

                    if (bl.hasObstacle)
                    {
                        // Rectangle is a struct, so this local copy lets the chest shift below
                        // leave the block's own source rectangle unchanged.
                        tObjSource = bl.SourceObstacleTextureRect;

                        // Chests are drawn at once. Other obstacles lower on screen than the
                        // player are queued and drawn over the player sprite, while those higher
                        // up are drawn under it.
                        if (bl.blockType == BlockType.Chest)
                        {
                            // The opened look, one 32-pixel row lower in the tileset, is chosen
                            // when the level's first chest is in FoundChests.
                            if ((bl.blockType == BlockType.Chest) && (FoundChests.Contains(levelChests[0].Id)))
                                tObjSource.Y += 32;
                            spritebatch.Draw(tileset, tPos, tObjSource, Color.White);
                        }
                        else if (tPos.Y > player.Position.Y)
                            delayedObjects.Add(new DrawQueue() { rect1 = tPos, rect2 = tObjSource });
                        else
                            spritebatch.Draw(tileset, tPos, tObjSource, Color.White);
                    }
                }
            }

            // The stand texture is placed 32 pixels up and left of the player position, in a 72 by
            // 72 box.
            if (playerDirection > -1)
                walkingAnimations[playerDirection].Draw(spritebatch);
            else
                spritebatch.Draw(stand, new Rectangle((int)player.Position.X - 32, (int)player.Position.Y - 32, 72, 72), Color.White);

            // bossAnim1, with the W texture, is drawn while bossSpeed is zero or positive, which
            // is while the boss's X value is falling. bossAnim2, with the E texture, is drawn
            // otherwise.
            if (!bossAlreadyFound)
            {
                if (bossSpeed >= 0)
                    bossAnim1.Draw(spritebatch);
                else //<0
                    bossAnim2.Draw(spritebatch);
            }
            
            // Drawn after the player and the boss so these obstacles appear in front of them.
            foreach (DrawQueue q1 in delayedObjects)
                spritebatch.Draw(tileset, q1.rect1, q1.rect2, Color.White);

            if (DrawQuestProgress)
            {
                //quest window
                spritebatch.Draw(TextureEngine.GetTexture("GUI2\\windowsmall"),
                new Rectangle(1050, 550, 300, 184), Color.White);

                // Exceptions here are swallowed. For example, once every quest is done, a null
                // CurrentKillQuest stops the panel after its heading instead of ending the frame.
                try
                {
                    //quest name and prog cout
                    if (!questCompleted)
                    {
                        spritebatch.DrawString(TextureEngine.GetFont(5), "SECONDARY QUEST",
                                                    new Vector2(1100, 580), Color.White);

                        spritebatch.DrawString(TextureEngine.GetFont(4), CurrentKillQuest.Name,
                                                     new Vector2(1100, 632), Color.White);

                        spritebatch.Draw(progTexture, new Rectangle(1100, 672, 170, 27), Color.White);
                        spritebatch.DrawString(TextureEngine.GetFont(6), LevelBossKillCount + " / " + CurrentKillQuest.Data2,
                                                       new Vector2(1112, 677), Color.White);
                    }
                    else
                    {
                        //completed text message here
                        spritebatch.DrawString(TextureEngine.GetFont(5), "QUEST COMPLETED!",
                               new Vector2(1100, 580), Color.White);

                        // Rewards under 100 shift the coin icon 20 pixels right, e.g. 50 gold
                        // draws it at 1168 and 150 gold at 1148.
                        if (CurrentKillQuest.RewardGold < 100)
                            spritebatch.Draw(coins, new Rectangle(1168, 630, 70, 70), Color.White);
                        else
                            spritebatch.Draw(coins, new Rectangle(1148, 630, 70, 70), Color.White);

                        spritebatch.DrawString(TextureEngine.GetFont(6), "" + CurrentKillQuest.RewardGold,
                                                      new Vector2(1195, 675), Color.White);
                    }
                }
                catch (Exception)
                {
                }
            }

            // The main-quest panel, with distance and boss portrait, shows only until the boss is
            // revealed.
            if (!bossAlreadyFound)
            {
                //bossDistance and name window
                spritebatch.Draw(TextureEngine.GetTexture("GUI2\\windowsmall"),
                    new Rectangle(16, 550, 300, 184), Color.White);
                
                //quest name and distance
                spritebatch.DrawString(TextureEngine.GetFont(5), "MAIN QUEST",
                                            new Vector2(60, 580), Color.White);

                spritebatch.DrawString(TextureEngine.GetFont(4), MainQuestName,
                                                new Vector2(60, 620), Color.White);

                spritebatch.DrawString(TextureEngine.GetFont(6), "Distance",
                               new Vector2((83), 650), Color.White);

                spritebatch.DrawString(TextureEngine.GetFont(5), "" + BossDistance,
                                new Vector2((98), 675), Color.White);

                // Portraits on levels 5 and 6 move left by 15 and 20 pixels.
                int add = 0;
                if (LevelNumber == 5)
                    add = 15;
                else if (LevelNumber == 6)
                    add = 20;
                spritebatch.Draw(bossTexture, new Rectangle(174 - add, 592, 130, 130), Color.White);
            }

            // Its box roughly matches the tap area tested in HandleButtonClicks, x 10 to 95 and y
            // 20 to 60.
            spritebatch.Draw(exit, new Rectangle(020, 035, 88, 34), Color.White);
        }

        /// <summary>
        /// Per-frame logic, in this order: random-fight timing, the boss reveal, chest pickup,
        /// movement with collision, boss patrol, music and random fights. An open dialog freezes
        /// all of it.
        /// </summary>
        public void Update(GameTime gametime)
        {
            // The fight time is pushed forward every frame while a dialog is open, so a fight
            // cannot start the moment it closes. The new delay counts from the latest frame.
            if (CurrentGame.dialog != null)
            {
                GetNextRandomFightTime();
                return;
            }
            // The same happens before the first walk, so no random fight starts while the player
            // is still standing at the start.
            if (!walkStarted)
                GetNextRandomFightTime();

            if (!bossAlreadyFound)
            {
                // The panel shows the X gap in tenths, e.g. a BossPosition.X of -3000 and a
                // Projection.X of -2000 give 100.
                BossDistance = Math.Abs((int)((BossPosition.X - Projection.X) / 10));

                // Only X is compared, and only by magnitude. With a BossPosition.X of -3000 and a
                // width of 100, the boss is revealed once the scroll offset passes 2950 in either
                // direction.
                if (Math.Abs(Projection.X) > Math.Abs(BossPosition.X) - BossPosition.Width / 2)
                {
                    // The battle id is added once, creating the list if needed, and then the story
                    // page is stored. Both saves happen before ExitLevel, so progress is kept
                    // before the screen changes.
                    if (CurrentGame.storage.AvailableBattles == null)
                    {
                        CurrentGame.storage.AvailableBattles = new List<int>();
                        CurrentGame.storage.AvailableBattles.Add(levelInfo.BattleId);
                    }
                    else
                    {
                        if (!CurrentGame.storage.AvailableBattles.Contains(levelInfo.BattleId))
                            CurrentGame.storage.AvailableBattles.Add(levelInfo.BattleId);
                    }
                    CurrentGame.storage.SaveChanges();
                    bossAlreadyFound = true;

                    CurrentGame.storage.StoryPage = levelInfo.StoryPage;
                    CurrentGame.storage.SaveChanges();
                    CurrentGame.ExitLevel();
                    CurrentGame.mainScreen.drawNewBattle = true;

                    if (CurrentGame.internetConnectionAvailable)
                        MobileService.Insert(new Action()
                        {
                            playerid = CurrentGame.storage.PlayerName,
                            action = MobileService.PlayerAction.FoundBattle,
                            data1 = levelInfo.BattleId,
                            data2 = 0
                        });
                }
            }

            // Only chests not yet found are tested. The filter is evaluated lazily, one chest at a
            // time.
            foreach (Chest c in
                levelChests.Where(p => !FoundChests.Contains(p.Id)))
            {
                // A chest is reached when the scroll offset lies within 50 of its position on both
                // axes, compared by magnitude.
                if ((Math.Abs(Projection.X)) > (Math.Abs(c.Position.X - 50))
                        && (Math.Abs(Projection.X)) < (Math.Abs(c.Position.X + 50))
                        && (Math.Abs(Projection.Y)) > (Math.Abs(c.Position.Y) - 50)
                        && (Math.Abs(Projection.Y)) < (Math.Abs(c.Position.Y) + 50))
                {
                    // Magnitudes alone would also match the mirrored Y position, so Y must have
                    // the same sign on both. A chest or offset with a Y of exactly 0 never passes.
                    if ((c.Position.Y > 0 && Projection.Y > 0) || (c.Position.Y < 0 && Projection.Y < 0))
                    {
                        // The chest is marked found before the dialog opens, so it is not picked
                        // up again on the next frame.
                        FoundChests.Add(c.Id);

                        CurrentGame.soundEngine.AddToPlaylist("Sounds\\Chest", CurrentGame.currentGameTime.TotalGameTime,
                                CurrentGame.currentGameTime.TotalGameTime.Add(new TimeSpan(0, 0, 5)), false, 1);

                        DialogContent d = ChestData.CreateChestContent(c.Id);  //chest window
                        CurrentGame.SetUpDialog(DialogType.Chest, DialogSize.Small, d, c.Id, false);

                        // Stopping the player keeps the offset from drifting while the chest
                        // dialog is shown.
                        player.Speed = new Vector2(0, 0);
                    }
                }
            }

            // Player speed comes from player.Move in UpdateMouse and is applied here to the scroll
            // offset.
            if (!WindowOpen && CurrentGame.dialog == null)
            {
                // CanMove judges the move with the current offset. When it refuses, the offset is
                // pushed one step the other way and the player stops, e.g. a speed of (2, 0)
                // shifts the offset by +2 instead of -2.
                if (player.CanMove(this, Projection))
                {
                    Projection.X -= player.Speed.X;
                    Projection.Y -= player.Speed.Y;
                }
                else
                {
                    Projection.X += player.Speed.X;
                    Projection.Y += player.Speed.Y;
                    player.Speed = new Vector2(0, 0);
                }

                // A value of -1 keeps the standing sprite and leaves the walking animations
                // paused.
                playerDirection = player.GetPlayerDirection();
                if (playerDirection > -1) //PLAYER DIRECTION
                        walkingAnimations[playerDirection].Update(gametime);

                bossAnim1.Update(gametime);
                bossAnim2.Update(gametime);

                // The boss reverses once its offset reaches 50 in either direction. At speed 1 it
                // walks 50 frames one way and then 100 frames each way after that, ranging 50
                // pixels either side of its start.
                if (Math.Abs(bossDelta) >= 50) //check senter of the boss, forward or backwards
                    bossSpeed = -bossSpeed;

                bossDelta += bossSpeed;

                // This changes the boss's world position, so the reveal test and BossDistance
                // follow the patrol.
                BossPosition = new Rectangle((BossPosition.X - bossSpeed), BossPosition.Y, BossPosition.Width, BossPosition.Height);

                // Equals player.Position plus Projection minus BossPosition; the Y value below is
                // built the same way.
                float x = -(BossPosition.X - (Projection.X) - player.Position.X);
                float y = -(BossPosition.Y - (Projection.Y) - player.Position.Y);
                bossAnim1.Position = new Vector2(x, y);
                bossAnim2.Position = new Vector2(x, y);

                // The song is queued once, looped for an hour at volume 0.6. Starting a random
                // fight sets the flag again, so the music is queued anew after the fight.
                if (playSound)
                {
                    CurrentGame.soundEngine.AddToPlaylist("Sounds\\nodens-field-song", gametime.TotalGameTime,
                        gametime.TotalGameTime.Add(new TimeSpan(1,0,0)), true, 0.6F);
                    playSound = false;
                }

                //random fights
                if(CurrentGame.currentGameTime.TotalGameTime > NextRandomFight)
                {
                    // With 51 in the stored gear list, no random fight starts and the timer is
                    // simply reset.
                    if (!CurrentGame.storage.Gear.Contains(51))
                    {
                        playSound = true;
                        player.Speed = new Vector2(0, 0);
                        // NextRandomFight is not moved here. SetUpRandomFight gets only the level
                        // number.
                        CurrentGame.SetUpRandomFight(LevelNumber);
                    }
                    else
                        GetNextRandomFightTime();
                }
            }
        }
        /// <summary>
        /// Handles a tap or click at screen point (x, y). The exit button is checked first, and
        /// taps in the band between y 65 and 685 are passed to player.Move.
        /// </summary>
        public void UpdateMouse(int x, int y)
        {
            HandleButtonClicks(x, y);

            // Taps at or above 65, which includes the exit button row, and taps at or below 685 do
            // not move the player.
            if (y > 65 && y < 685)
            {
                player.Move(x, y);

                //tutorial
                if (!walkStarted)
                {
                    // The first walk advances tutorial step 1 once. It also ends the constant
                    // random-fight rescheduling in Update.
                    CurrentGame.Tutorial.UpdateTutorial(1);
                    walkStarted = true;
                }
            }
        }

        /// <summary>
        /// Opens the exit-level confirmation dialog when the tap falls on the exit button.
        /// </summary>
        void HandleButtonClicks(int x, int y)
        {
            if (x > 10 && x < 95
                && y > 20 && y < 60)
            {
                DialogContent d;
                TimeSpan gt = CurrentGame.currentGameTime.TotalGameTime;

                TimeSpan msDif = gt.Subtract(button2LastClick);

                // Taps within 400 ms of the last accepted one are ignored, and only accepted taps
                // reset the timer.
                if (msDif.TotalMilliseconds > 400) //prevend fast/double click
                {
                    // The sound played depends on whether a level window is open.
                    if(!WindowOpen)
                        CurrentGame.soundEngine.AddToPlaylist("Sounds\\menu3", CurrentGame.currentGameTime.TotalGameTime,
                            CurrentGame.currentGameTime.TotalGameTime.Add(new TimeSpan(0,0,1)), false, 1);
                    else
                        CurrentGame.soundEngine.AddToPlaylist("Sounds\\drop", CurrentGame.currentGameTime.TotalGameTime,
                            CurrentGame.currentGameTime.TotalGameTime.Add(new TimeSpan(0, 0, 1)), false, 1);

                    d = new DialogContent(TextureEngine.GetFont(5));
                    d.Graphics.Add(TextureEngine.GetTexture("GUI2\\exitlevel"));
                    d.GraphicsPositions.Add(new Rectangle(41, 65, 430, 70));

                    d.Texts.Add("Level progress will be lost");
                    d.TextsPositions.Add(new Vector2(120, 180));

                    // The level number is passed to SetUpDialog alongside the dialog content.
                    CurrentGame.SetUpDialog(DialogType.ExitLevel, DialogSize.Small, d, LevelNumber, false);

                    button2LastClick = CurrentGame.currentGameTime.TotalGameTime; //fix double click
                }
                
            }
        }
    }
}
