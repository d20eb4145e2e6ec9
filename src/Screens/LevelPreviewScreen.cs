/*
 * Shows a pre-battle preview dialog for one level and handles clicks on its buttons. Update must
 * run first: it binds the main screen, lays out the buttons, loads textures and picks the level's
 * main quest and its first unfinished kill quest. Draw then renders the preview art, that kill
 * quest's boss animation, gold reward and kill progress, the main quest text and the buttons.
 * UpdateMouse hit-tests the three button rectangles against a click and opens leaderboards, closes
 * the dialog, or starts the level.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using Brarovan.GameObjects;
using Brarovan.Level;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Brarovan.Screens.Buttons;

#endregion

namespace Brarovan.Screens
{
    public class LevelPreviewScreen : PartialScreen
    {
        public int Level { get; set; }

        private MainScreen mainScreen;

        /// <summary>
        /// Screen-space rectangles for these are fixed in Update; UpdateMouse hit-tests against
        /// them with inclusive edges on both sides.
        /// </summary>
        private DialogButton btnClose;
        private DialogButton btnStart;
        private DialogButton btnLeaderboards;

        private List<SubTabButton> popUpButtons;

        private LevelQuest MainQuest;
        private Texture2D KillQuestTexture { get; set; }

        private Texture2D coins;
        private Texture2D blank;
        /// <summary>
        /// Null once every kill quest of the level is in the completed list, which makes Draw skip
        /// the boss, reward and progress block.
        /// </summary>
        private LevelQuest CurrentKillQuest { get; set; }
        private Boss.Boss LevelBoss { get; set; }
        private Animation bossAnim { get; set; }
        private Texture2D progTexture { get; set; }
        private Texture2D bossTexture { get; set; }
        /// <summary>
        /// Ratio of recorded boss kills to the quest's required kills; iprogress holds its tenths
        /// as an integer.
        /// </summary>
        private double prog;
        private int iprogress;
        private double LevelBossKillCount { get; set; }

        /// <summary>
        /// Acts as setup rather than a per-frame update: it rebuilds all state for the given level
        /// and must run before Draw or UpdateMouse, since both dereference mainScreen, the buttons
        /// and MainQuest.
        /// </summary>
        public void Update(SpriteFont f, MainScreen main, int level = 1)
        {
            popUpButtons = new List<SubTabButton>();
            popUpButtons.Add(new SubTabButton(new Rectangle(605, 410, 64, 36), "", f, 0));
            popUpButtons.Add(new SubTabButton(new Rectangle(680, 410, 64, 36), "", f, 1));

            mainScreen = main;
            this.Level = level;

            btnClose = new DialogButton(DialogButtonType.Close);
            btnClose.Rect = new Rectangle(200, 633, 202, 34);
            btnStart = new DialogButton(DialogButtonType.Start);
            btnStart.Rect = new Rectangle(1010, 633, 141, 34);
            btnLeaderboards = new DialogButton(DialogButtonType.Leaderboards);
            btnLeaderboards.Rect = new Rectangle(970, 510, 141, 34);

            coins = TextureEngine.GetTexture(@"GUI2\rewardCoins");
            blank = TextureEngine.GetTexture(@"GUI\skillboxsmall");

            // Battle art is indexed from zero, so level 1 loads battle0 and level 4 loads battle3.
            bossTexture = TextureEngine.GetTexture(@"GUI2\battle" + (level - 1));
            
            var doneQuests = mainScreen.CurrentGame.storage.CompletedQuests;

            // Keeps the level's quests in their listed order, dropping any whose Id is stored as
            // completed; the first survivor becomes the current kill quest.
            var loq = LevelQuestData.GetLevelQuests(Level).Where(p => !doneQuests.Contains(p.Id)).ToList();
            // Defaults the boss to the first listed quest's Data1 so the leaderboards button still
            // has a boss when all quests are done; it is replaced below when an unfinished quest
            // exists.
            LevelBoss = Brarovan.Boss.BossData.GetBoss(LevelQuestData.GetLevelQuests(Level).First().Data1);
            if (loq.Count > 0)
            {
                CurrentKillQuest = loq.First();
                LevelBoss = Brarovan.Boss.BossData.GetBoss(CurrentKillQuest.Data1);
                bossAnim = new Animation(0, 0);
                var bossY = 460;
                // Level 3 draws its boss 20 pixels lower and level 5 animates far faster (90
                // against 1500 per frame); all other levels use the defaults.
                if (level == 3) bossY = 480;
                var frameTime = 1500;
                if (level == 5) frameTime = 90;
                bossAnim.Initialize(TextureEngine.GetTexture(LevelBoss.Name + "\\wait"), new Vector2(705, bossY), 128, 128, frameTime, Color.White, 1f, true);
                LevelBossKillCount = mainScreen.CurrentGame.storage.GetBossKillCount(LevelBoss.Id);
                var need = CurrentKillQuest.Data2;
                // LevelBossKillCount is a double, so this is a real division: 3 kills toward a
                // need of 10 gives 0.3.
                prog = LevelBossKillCount / need;
                progTexture = getProgTexture(prog);
            }
            else
                CurrentKillQuest = null;

            MainQuest = LevelQuestData.GetLevelMainQuest(level);

        }

        /// <summary>
        /// Takes whole tenths of the ratio by truncation, so 0.3 gives 3 and loads arenaprog3,
        /// while 0.39 also gives 3; the index is kept in iprogress as a side effect.
        /// </summary>
        private Texture2D getProgTexture(double p)
        {
            p = 10 * p;
            var i = (int)p;
            iprogress = i;
            return TextureEngine.GetTexture(@"GUI2\arenaprog" + i);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            if (!Visible) return;

            mainScreen.CurrentGame.Tutorial.UpdateTutorial(0);

            spriteBatch.Draw(TextureEngine.GetTexture(@"GUI2\window"), new Rectangle(50, 20, 1265, 727), Color.White);
            spriteBatch.Draw(TextureEngine.GetTexture(@"GUI2\level" + Level + "preview"), new Rectangle(220, 135, 931, 248), Color.White);
            spriteBatch.Draw(TextureEngine.GetTexture(@"Level\level" + Level + @"title"), new Rectangle(468, 75, 430, 70), Color.White);

            // Any exception in the kill-quest block is discarded, so the main quest, leaderboards
            // section and buttons below are still drawn that frame.
            try
            {
                if (CurrentKillQuest != null)
                {
                    // The boss animation is advanced only from Draw, so it progresses only on
                    // frames when the dialog is visible.
                    bossAnim.Update(mainScreen.CurrentGame.currentGameTime);
                    bossAnim.Draw(spriteBatch, false);
                    spriteBatch.DrawString(TextureEngine.GetFont(5), CurrentKillQuest.Name, new Vector2(640, 392), Color.White);
                    spriteBatch.Draw(coins, new Rectangle(670, 545, 70, 70), Color.White);
                    spriteBatch.DrawString(TextureEngine.GetFont(6), CurrentKillQuest.RewardGold.ToString(), new Vector2(695, 587), Color.White);
                    if (progTexture != null)
                    {
                        spriteBatch.Draw(progTexture, new Rectangle(630, 635, 170, 27), Color.White);
                        spriteBatch.DrawString(TextureEngine.GetFont(6), LevelBossKillCount.ToString() + " / " + CurrentKillQuest.Data2.ToString(), new Vector2(640, 640),
                                       Color.White);
                    }
                }
            }
            catch (Exception) { }
                // Drawn whether or not a kill quest remains; MainQuest must have been set by
                // Update because this sits outside the try.
                spriteBatch.DrawString(TextureEngine.GetFont(5), MainQuest.Name, new Vector2(220, 392), Color.White);
                spriteBatch.DrawString(TextureEngine.GetFont(4), MainQuest.Text, new Vector2(320, 440), Color.White);
                spriteBatch.Draw(bossTexture, new Rectangle(180, 420, 130, 130), Color.White);
           
            spriteBatch.DrawString(TextureEngine.GetFont(5), "LEADERBOARDS", new Vector2(970, 392), Color.White);
            spriteBatch.DrawString(TextureEngine.GetFont(4), "Win:", new Vector2(970, 440), Color.White);
            spriteBatch.Draw(TextureEngine.GetTexture(@"GUI\crystal"), new Rectangle(1040, 440, 24, 24), Color.White);
            spriteBatch.Draw(TextureEngine.GetTexture(@"GUI\crystal"), new Rectangle(1070, 440, 24, 24), Color.White);

            btnClose.Draw(spriteBatch);
            btnStart.Draw(spriteBatch);

            btnLeaderboards.Draw(spriteBatch);


        }

        public override void UpdateMouse(int x, int y)
        {
            // Clicks are ignored entirely while the battle tier screen is open over this dialog.
            if (mainScreen.battleTier.Visible) return;

            // Guarded so a click while the leaderboards view is already open does not reload it.
            if (!mainScreen.leaderboards.Visible && x >= btnLeaderboards.Rect.X && x <= btnLeaderboards.Rect.X + btnLeaderboards.Rect.Width)
                if (y >= btnLeaderboards.Rect.Y && y <= btnLeaderboards.Rect.Y + btnLeaderboards.Rect.Height)
                {
                    mainScreen.leaderboards.Visible = true;
                    // LevelBoss is the boss of the level's kill quests, done or not.
                    mainScreen.leaderboards.UpdateLeaderboards(LevelBoss);
                    // Sets the earliest time for the next accepted click to half a second ahead.
                    mainScreen.CurrentGame.NextClickIn = mainScreen.CurrentGame.currentGameTime.TotalGameTime.Add(TimeSpan.FromMilliseconds(500));
                }


            // The three button checks are independent rather than else-if; their rectangles do not
            // overlap, so one click triggers at most one of them.
            if (x >= btnClose.Rect.X && x <= btnClose.Rect.X + btnClose.Rect.Width)
                if (y >= btnClose.Rect.Y && y <= btnClose.Rect.Y + btnClose.Rect.Height)
                {
                    Visible = false;
                    mainScreen.CurrentGame.soundEngine.AddToPlaylist(@"Sounds\drop",
                              mainScreen.currentGameTime.TotalGameTime,
                              mainScreen.currentGameTime.TotalGameTime.Add(new TimeSpan(0, 0, 1)),
                              false, 1.0f);
                    // Close uses a shorter 400 ms click delay than the leaderboards button.
                    mainScreen.CurrentGame.NextClickIn = mainScreen.currentGameTime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 400));

                }


            if (x >= btnStart.Rect.X && x <= btnStart.Rect.X + btnStart.Rect.Width)
                if (y >= btnStart.Rect.Y && y <= btnStart.Rect.Y + btnStart.Rect.Height)
                {
                    Visible = false;
                    // The dialog is hidden first, then the level is initialised and the dialog
                    // destroyed; no further click delay is set on this path.
                    mainScreen.CurrentGame.InitLevel(Level);
                    mainScreen.CurrentGame.DestroyDialog(false);

                    mainScreen.CurrentGame.soundEngine.AddToPlaylist(@"Sounds\menu3",
                             mainScreen.currentGameTime.TotalGameTime,
                             mainScreen.currentGameTime.TotalGameTime.Add(new TimeSpan(0, 0, 1)),
                             false, 1.0f);

                }

        }
    }
}
