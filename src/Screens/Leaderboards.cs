/*
 * Shows a top-ten leaderboard panel, either kill counts for one boss or overall damage, read from
 * a mobile service table, and grants one crystal when the local player is listed. A caller picks a
 * board with one of the two UpdateLeaderboards overloads. Each clears the cached lists, reads that
 * board's reward state from storage and, when online, starts an asynchronous fetch that fills
 * items or damageItems. A board's reward slot moves from 0 to 1 (top ten) to 2 (top three), saving
 * and showing a dialog at each step. Draw renders whichever list is filled each frame, and
 * UpdateMouse hides the panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Brarovan.GameObjects;
using Brarovan.Boss;

using Brarovan.Screens;
using Microsoft.Xna.Framework.Media;
using Microsoft.WindowsAzure.MobileServices;

namespace Brarovan.Screens
{
    public class Leaderboards
    {
        /// <summary>
        /// Starts false; Draw renders nothing and UpdateMouse returns false while this is false.
        /// </summary>
        public bool Visible { get; set; }
       
        /// <summary>
        /// A null value here is what makes Draw load window, LBloading and Title on its first
        /// visible frame.
        /// </summary>
        public Texture2D window { get; set; }
        private Texture2D LB { get; set; }
        private Texture2D LBloading { get; set; }
        private Texture2D LBoffline { get; set; }
        private Texture2D Title { get; set; }
        /// <summary>
        /// Kill-count rows for the selected boss, at most ten, highest first; null while loading or
        /// when the damage board is selected. Draw checks this list before damageItems.
        /// </summary>
        private List<KillCount> items;
        /// <summary>
        /// Damage rows, at most ten, highest first; null while loading or when a boss board is
        /// selected.
        /// </summary>
        private List<Leaderboards0> damageItems;
        public MainScreen mainScreen { get; set; }
        /// <summary>
        /// Set only by the boss overload and used by Draw for the boss name in the header.
        /// </summary>
        private Boss.Boss CurrentBoss { get; set; }
        /// <summary>
        /// Copy of the selected board's reward slot, taken when the board is chosen: 0 means
        /// nothing claimed, 1 means the top-ten reward was claimed, 2 means both were. The fetch
        /// writes the storage slot, not this field, so the rewards Draw lists change only on the
        /// next UpdateLeaderboards call.
        /// </summary>
        public int CurrentReward = 0;

        public Leaderboards(MainScreen main) 
        {
            Visible = false;
            mainScreen = main;
        }

        /// <summary>
        /// Boss ids map to reward slots 0 to 7 in a fixed order, for example boss 9 reads slot 3
        /// and boss 6 reads slot 7. Ids 7, 8, 10, 14 and any id without a case leave CurrentReward
        /// at 0.
        /// </summary>
        public void UpdateLeaderboards(Boss.Boss boss)
        {
            // Both lists are cleared so Draw shows the loading text instead of the rows of the
            // previously selected board.
            items = null;
            damageItems = null;
            CurrentBoss = boss;
            CurrentReward = 0;
            // This id-to-slot mapping has to match the one in getLeaderboards(int), which writes
            // to the same slots.
            switch (boss.Id)
            {
                case 0: CurrentReward = mainScreen.CurrentGame.storage.LeaderboardRewards[0]; break;
                case 11: CurrentReward = mainScreen.CurrentGame.storage.LeaderboardRewards[1]; break;
                case 1: CurrentReward = mainScreen.CurrentGame.storage.LeaderboardRewards[2]; break;
                case 9: CurrentReward = mainScreen.CurrentGame.storage.LeaderboardRewards[3]; break;
                case 12: CurrentReward = mainScreen.CurrentGame.storage.LeaderboardRewards[4]; break;
                case 13: CurrentReward = mainScreen.CurrentGame.storage.LeaderboardRewards[5]; break;
                case 15: CurrentReward = mainScreen.CurrentGame.storage.LeaderboardRewards[6]; break;
                case 6: CurrentReward = mainScreen.CurrentGame.storage.LeaderboardRewards[7]; break;
                case 7: break; // not existing yet!
                case 8: break; // not existing yet!
                case 10: break; // not existing yet!
                case 14: break; // not existing yet!
            }
            // When offline, no fetch starts and Draw shows the offline message instead of rows.
            if (mainScreen.CurrentGame.internetConnectionAvailable)
            {
                getLeaderboards(boss.Id);
            }
        }

        /// <summary>
        /// Overall damage board. Its reward state is read from slot 8 of LeaderboardRewards.
        /// </summary>
        public void UpdateLeaderboards()
        {
            // items must be cleared here because Draw checks items before damageItems and would
            // otherwise keep showing the last boss board.
            items = null;
            damageItems = null;
            CurrentReward = mainScreen.CurrentGame.storage.LeaderboardRewards[8];
            if (mainScreen.CurrentGame.internetConnectionAvailable)
            {
                getLeaderboards();
            }
        }

        /// <summary>
        /// Runs as async void, so the caller does not wait for it. If the query throws, the catch
        /// swallows it and items stays null, so Draw keeps showing the loading text.
        /// </summary>
        private async void getLeaderboards(int bossId)
        {
            try
            {
                items = null;
                var killcountTable = MobileService.GetKillcountTable();
                // The query filters by boss, sorts by kills descending and takes ten rows, so a
                // row's position in the list is its rank.
                items = await killcountTable.Where(p => p.bossid == bossId).OrderByDescending(p => p.kills).Take(10).ToListAsync();
                // Boss ids without a case keep index 0, so they read and write the same slot as
                // boss 0.
                int rewardTypeIndex = 0;
                switch (bossId)
                {
                    case 0: rewardTypeIndex = 0; break;
                    case 11: rewardTypeIndex = 1; break;
                    case 1: rewardTypeIndex = 2; break;
                    case 9: rewardTypeIndex = 3; break;
                    case 12: rewardTypeIndex = 4; break;
                    case 13: rewardTypeIndex = 5; break;
                    case 15: rewardTypeIndex = 6; break;
                    case 6: rewardTypeIndex = 7; break;
                    case 7: break; // not existing yet!
                    case 8: break; // not existing yet!
                    case 10: break; // not existing yet!
                    case 14: break; // not existing yet!
                }
                

                // Rank starts at 1 for the first row and follows list order.
                int rank = 1;
                foreach (KillCount killCount in items)
                {
                    // Only rows whose playerid equals the stored PlayerName exactly are
                    // considered, and only while the slot is below 2, so a fully claimed board
                    // grants nothing.
                    if (killCount.playerid == mainScreen.CurrentGame.storage.PlayerName && mainScreen.CurrentGame.storage.LeaderboardRewards[rewardTypeIndex] < 2)
                    {
                        // The top-three reward requires state 1, so both rewards never come from
                        // one fetch. For example, a player at rank 2 with state 0 goes to the else
                        // branch and gets the top-ten crystal (state 1); the next fetch at rank 2
                        // grants the top-three crystal (state 2).
                        if (rank < 4 && mainScreen.CurrentGame.storage.LeaderboardRewards[rewardTypeIndex] == 1)
                        {
                            // The currency and the new slot state are saved together, so a restart
                            // cannot grant the same step again.
                            mainScreen.CurrentGame.storage.PlayerCurrency += 1;
                            mainScreen.CurrentGame.storage.LeaderboardRewards[rewardTypeIndex] = 2;
                            mainScreen.CurrentGame.storage.SaveChanges();
                            DialogContent dialog = new DialogContent(TextureEngine.GetFont(4));
                            dialog.Graphics.Add(TextureEngine.GetTexture("GUI2\\rewardtitle"));
                            dialog.GraphicsPositions.Add(new Rectangle(40, 65, 430, 70));
                            dialog.Texts.Add("You reached TOP 3");
                            dialog.TextsPositions.Add(new Vector2(170, 150));
                            dialog.Texts.Add("Reward 1 Crystals");
                            dialog.TextsPositions.Add(new Vector2(170, 180));
                            // The dialog is queued as a small reward dialog; the coin sound plays
                            // from the current game time for one second.
                            mainScreen.CurrentGame.SetUpDialog(DialogType.Reward, DialogSize.Small, dialog, 0, false);
                            mainScreen.CurrentGame.soundEngine.AddToPlaylist("Sounds\\coins", mainScreen.CurrentGame.currentGameTime.TotalGameTime, mainScreen.CurrentGame.currentGameTime.TotalGameTime.Add(new TimeSpan(0, 0, 1)), false, 1f);
                            // Records the reward online. data2 tells the four cases apart: 0 boss
                            // top three, 1 boss top ten, 2 damage top three, 3 damage top ten.
                            if (mainScreen.CurrentGame.internetConnectionAvailable)
                            {
                                //insert online only if internet connection available
                                MobileService.Insert<Action>(new Action { playerid = mainScreen.CurrentGame.storage.PlayerName, action = MobileService.PlayerAction.RewardCrystal, data1 = 1, data2 = 0 });
                            }
                        }
                        else if (mainScreen.CurrentGame.storage.LeaderboardRewards[rewardTypeIndex] == 0)
                        {
                            mainScreen.CurrentGame.storage.PlayerCurrency += 1;
                            mainScreen.CurrentGame.storage.LeaderboardRewards[rewardTypeIndex] = 1;
                            mainScreen.CurrentGame.storage.SaveChanges();
                            DialogContent dialog = new DialogContent(TextureEngine.GetFont(4));
                            dialog.Graphics.Add(TextureEngine.GetTexture("GUI2\\rewardtitle"));
                            dialog.GraphicsPositions.Add(new Rectangle(40, 65, 430, 70));
                            dialog.Texts.Add("You reached TOP 10");
                            dialog.TextsPositions.Add(new Vector2(170, 150));
                            dialog.Texts.Add("Reward 1 Crystals");
                            dialog.TextsPositions.Add(new Vector2(170, 180));
                            mainScreen.CurrentGame.SetUpDialog(DialogType.Reward, DialogSize.Small, dialog, 0, false);
                            mainScreen.CurrentGame.soundEngine.AddToPlaylist("Sounds\\coins", mainScreen.CurrentGame.currentGameTime.TotalGameTime, mainScreen.CurrentGame.currentGameTime.TotalGameTime.Add(new TimeSpan(0, 0, 1)), false, 1f);
                            if (mainScreen.CurrentGame.internetConnectionAvailable)
                            {
                                //insert online only if internet connection available
                                MobileService.Insert<Action>(new Action { playerid = mainScreen.CurrentGame.storage.PlayerName, action = MobileService.PlayerAction.RewardCrystal, data1 = 1, data2 = 1 });
                            }
                        }
                    }
                    // Rank advances for every row, not only for matching ones.
                    rank++;
                }
            }
            catch (Exception e)
            {
            }

        }
        /// <summary>
        /// Uses the same reward flow as the boss board, but on reward slot 8 and without the coin
        /// sound. Like the other overload it is async void with exceptions swallowed, so a failed
        /// query leaves damageItems null.
        /// </summary>
        private async void getLeaderboards()
        {
            try
            {
                damageItems = null;
                var damageTable = MobileService.GetDamageTable();
                // Only rows with version 1 are ranked; the query sorts by damage descending and
                // takes ten rows.
                damageItems = await damageTable.Where(p => p.version == 1).OrderByDescending(p => p.damage).Take(10).ToListAsync();

                int rank = 1;
                foreach (Leaderboards0 damage in damageItems)
                {
                    if (damage.playerid == mainScreen.CurrentGame.storage.PlayerName && mainScreen.CurrentGame.storage.LeaderboardRewards[8] < 2)
                    {
                        // As on the boss board, reaching the top three pays only after the top-ten
                        // step has been saved as state 1.
                        if (rank < 4 && mainScreen.CurrentGame.storage.LeaderboardRewards[8] == 1)
                        {
                            mainScreen.CurrentGame.storage.PlayerCurrency += 1;
                            mainScreen.CurrentGame.storage.LeaderboardRewards[8] = 2;
                            mainScreen.CurrentGame.storage.SaveChanges();
                            DialogContent dialog = new DialogContent(TextureEngine.GetFont(4));
                            dialog.Graphics.Add(TextureEngine.GetTexture("GUI2\\rewardtitle"));
                            dialog.GraphicsPositions.Add(new Rectangle(40, 70, 430, 70));
                            dialog.Texts.Add("You reached TOP 3");
                            dialog.TextsPositions.Add(new Vector2(150, 180));
                            dialog.Texts.Add("Reward 1 Crystal");
                            dialog.TextsPositions.Add(new Vector2(150, 210));
                            mainScreen.CurrentGame.SetUpDialog(DialogType.Reward, DialogSize.Small, dialog, 0, false);
                            //Insert new online record
                            if (mainScreen.CurrentGame.internetConnectionAvailable)
                                MobileService.Insert<Action>(new Action { playerid = mainScreen.CurrentGame.storage.PlayerName, action = MobileService.PlayerAction.RewardCrystal, data1 = 1, data2 = 2 });
                        }
                        else if (mainScreen.CurrentGame.storage.LeaderboardRewards[8] == 0)
                        {
                            mainScreen.CurrentGame.storage.PlayerCurrency += 1;
                            mainScreen.CurrentGame.storage.LeaderboardRewards[8] = 1;
                            mainScreen.CurrentGame.storage.SaveChanges();
                            DialogContent dialog = new DialogContent(TextureEngine.GetFont(4));
                            dialog.Graphics.Add(TextureEngine.GetTexture("GUI2\\rewardtitle"));
                            dialog.GraphicsPositions.Add(new Rectangle(40, 70, 430, 70));
                            dialog.Texts.Add("You reached TOP 10");
                            dialog.TextsPositions.Add(new Vector2(150, 180));
                            dialog.Texts.Add("Reward 1 Crystal");
                            dialog.TextsPositions.Add(new Vector2(150, 210));
                            mainScreen.CurrentGame.SetUpDialog(DialogType.Reward, DialogSize.Small, dialog, 0, false);
                            //Insert new online record
                            if (mainScreen.CurrentGame.internetConnectionAvailable)
                                MobileService.Insert<Action>(new Action { playerid = mainScreen.CurrentGame.storage.PlayerName, action = MobileService.PlayerAction.RewardCrystal, data1 = 1, data2 = 3 });
                        }
                    }

                    rank++;
                }
            }
            catch (Exception e)
            {
            }

        }

        
        /// <summary>
        /// Returns at once when hidden. The whole body sits in a try/catch, so any failure skips
        /// the rest of the panel for that frame without stopping the game loop.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            if (!Visible) return;
            try
            {
                // The textures load on the first visible frame and are then kept for later frames.
                if (window == null)
                {
                    window = TextureEngine.GetTexture("GUI2\\window");
                    LBloading = TextureEngine.GetTexture("GUI2\\killcountloading");
                    Title = TextureEngine.GetTexture("GUI2\\leaderboards");
                }

                // WINDOW
                spriteBatch.Draw(window, new Rectangle(-700, 20, 1265, 727), Color.White);
                spriteBatch.Draw(Title, new Rectangle(10, 100, 430, 70), Color.White);

                

                // ITEMS
                if (mainScreen.CurrentGame.internetConnectionAvailable)
                {
                    // The header depends on which list is set. While both lists are null after a
                    // boss was chosen, the boss header shows above the loading text.
                    if (CurrentBoss != null && damageItems == null)
                    {
                        spriteBatch.DrawString(TextureEngine.GetFont(5), CurrentBoss.Name + " Kills ", new Vector2(280, 200), Color.White);
                        spriteBatch.DrawString(TextureEngine.GetFont(5), "#  Hero Name", new Vector2(50, 200), Color.White);
                    }
                    else if (damageItems != null)
                    {
                        spriteBatch.DrawString(TextureEngine.GetFont(5), "Damage Done", new Vector2(280, 200), Color.White);
                        spriteBatch.DrawString(TextureEngine.GetFont(5), "#  Hero Name", new Vector2(50, 200), Color.White);
                    }


                    // A kill list wins over a damage list. Each UpdateLeaderboards call clears
                    // both, so only one is normally set.
                    if (items != null)
                    {
                        int y = 242;
                        int rank = 1;
                        foreach (KillCount killCount in items)
                        {
                            // Rank, kill count and name are drawn at fixed x positions 50, 300 and
                            // 80.
                            spriteBatch.DrawString(TextureEngine.GetFont(4), rank.ToString() + ".", new Vector2(50, y), Color.White);
                            spriteBatch.DrawString(TextureEngine.GetFont(4), killCount.kills.ToString(), new Vector2(300, y), Color.White);
                            string name = "";
                            try
                            {
                                // The display name drops the last five characters of playerid. If
                                // another player's shortened name equals the local player's
                                // shortened name, only three characters are dropped so the two can
                                // be told apart. For example, with PlayerName "Hero12345", a row
                                // "Hero98765" would show as "Hero98". An id shorter than five
                                // characters throws here, and name stays empty.
                                name = killCount.playerid.Substring(0, killCount.playerid.Length - 5);
                                if (!killCount.playerid.Equals(mainScreen.CurrentGame.storage.PlayerName) && name == mainScreen.CurrentGame.storage.PlayerName.Substring(0, mainScreen.CurrentGame.storage.PlayerName.Length - 5))
                                    name = killCount.playerid.Substring(0, killCount.playerid.Length - 3);

                            }
                            catch (Exception e)
                            {
                            }
                            // An empty name, or one that failed to shorten, is shown as "-".
                            if (String.IsNullOrEmpty(name))
                                name = "-";
                            spriteBatch.DrawString(TextureEngine.GetFont(4), name, new Vector2(80, y), Color.White);
                            // Rows are 30 pixels apart from y 242, so ten rows end at y 512, above
                            // the REWARDS heading at 550.
                            y += 30;
                            rank++;
                        }
                    }
                    else
                    {
                        if (damageItems != null)
                        {
                            // Uses the same row layout and name shortening as the kill list, with
                            // the damage value in the score column.
                            int y = 242;
                            int rank = 1;
                            foreach (Leaderboards0 damage in damageItems)
                            {
                                spriteBatch.DrawString(TextureEngine.GetFont(4), rank.ToString() + ".", new Vector2(50, y), Color.White);
                                spriteBatch.DrawString(TextureEngine.GetFont(4), damage.damage.ToString(), new Vector2(300, y), Color.White);
                                string name = "";
                                try
                                {
                                    name = damage.playerid.Substring(0, damage.playerid.Length - 5);
                                    if (!damage.playerid.Equals(mainScreen.CurrentGame.storage.PlayerName) && name == mainScreen.CurrentGame.storage.PlayerName.Substring(0, mainScreen.CurrentGame.storage.PlayerName.Length - 5))
                                        name = damage.playerid.Substring(0, damage.playerid.Length - 3);

                                }
                                catch (Exception e)
                                {
                                }
                                if (String.IsNullOrEmpty(name))
                                    name = "-";
                                spriteBatch.DrawString(TextureEngine.GetFont(4), name, new Vector2(80, y), Color.White);
                                y += 30;
                                rank++;
                            }
                        }
                        else
                            spriteBatch.DrawString(TextureEngine.GetFont(5), "LOADING LEADERBOARDS...", new Vector2(90, 282), Color.White);
                    }
                    // The rewards listed below are the ones still unclaimed for the selected
                    // board, based on CurrentReward.
                    spriteBatch.DrawString(TextureEngine.GetFont(5), "REWARDS", new Vector2(50, 550), Color.White);
                    // State 0 lists both crystals, state 1 lists only the top-three crystal, and
                    // state 2 or any other value lists none.
                    if (CurrentReward == 0)
                    {
                        spriteBatch.Draw(TextureEngine.GetTexture("GUI\\crystal"), new Rectangle(50, 586, 24, 24), Color.White);
                        spriteBatch.DrawString(TextureEngine.GetFont(4), "x 1  When you reach TOP 3", new Vector2(90, 590), Color.White);
                        spriteBatch.Draw(TextureEngine.GetTexture("GUI\\crystal"), new Rectangle(50, 626, 24, 24), Color.White);
                        spriteBatch.DrawString(TextureEngine.GetFont(4), "x 1  When you reach TOP 10", new Vector2(90, 630), Color.White);
                    }
                    else if (CurrentReward == 1)
                    {
                        spriteBatch.Draw(TextureEngine.GetTexture("GUI\\crystal"), new Rectangle(50, 586, 24, 24), Color.White);
                        spriteBatch.DrawString(TextureEngine.GetFont(4), "x 1  When you reach TOP 3", new Vector2(90, 590), Color.White);
                    }

                }
                else
                {
                    // Shown whenever the game reports no internet connection, whether or not any
                    // lists were loaded before.
                    spriteBatch.DrawString(TextureEngine.GetFont(5), "Available only when online", new Vector2(90, 200), Color.White);
                }
            }
            catch (Exception e) 
            {
            }
        }

        /// <summary>
        /// The coordinates are ignored. Any call while the panel is visible hides it and returns
        /// true to report the input as handled; otherwise it returns false.
        /// </summary>
        public bool UpdateMouse(int x, int y)
        {
            if (Visible)
            {
                Visible = false;
                return true;
            }
            return false;
        }

    }
}
