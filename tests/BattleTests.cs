/*
 * Battles (issue 12): a random fight won by tapping the skill bar, a boss battle from the BATTLES
 * tab and its energy, the last battle's first win, an online battle against another player's
 * stored row, XP and level up, the leaderboard rewards, and health and energy that regrow while
 * the game is closed. Each is played through the game and checked in storage.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Brarovan;
using Brarovan.GameObjects;
using Brarovan.StateMachines;
using Microsoft.Xna.Framework.Media;
using Xunit;

/// <summary>
/// Each test builds its own harness and disposes it through using. Restart disposes the running
/// game and starts another on the same folder, so only what was saved to disk carries over.
/// </summary>
public class BattleTests
{
    /// <summary>
    /// A new game past the opening story, changed by the test (saved data, backend rows) before it
    /// boots.
    /// </summary>
    static GameHarness Start(Action<GameHarness> setUp = null)
    {
        var h = new GameHarness();
        // Storage is set and saved before Boot, so the loading frames that Boot runs read the
        // changed values.
        h.Game.storage.StoryPage = 3;
        setUp?.Invoke(h);
        // Saving here also covers whatever setUp wrote to storage, so it is on disk before the
        // game boots.
        h.Game.storage.SaveChanges();
        return h.Boot().Frames(1);
    }

    /// <summary>
    /// Taps the battle start, then the first skill, until the opponent is down (two minutes of game
    /// time at most).
    /// </summary>
    static void Fight(GameHarness h)
    {
        Battlefield field = h.Game.battleField;
        // The limit counts game time, which advances only as frames run. A stalled fight ends the
        // loop, and the Assert below then fails.
        TimeSpan end = h.Game.currentGameTime.TotalGameTime + TimeSpan.FromMinutes(2);
        while (field.StateMachine.State != BattleFieldState.OpponentDied && h.Game.currentGameTime.TotalGameTime < end)
        {
            bool running = field.StateMachine.State == BattleFieldState.BattleRunning;
            // While the battle runs, (115, 644) is the first skill on the bar; in any other state,
            // (600, 300) starts the fight. The five frames let each strike play out, and Tap waits
            // for the click debounce before pressing.
            h.Tap(running ? 115 : 600, running ? 644 : 300).Frames(5);
        }
        Assert.Equal(BattleFieldState.OpponentDied, field.StateMachine.State);
    }

    /// <summary>
    /// Another player's hero at level 1, weak enough to fall to one strike, with no skill levels
    /// stored.
    /// </summary>
    static readonly OnlinePlayer Rival = new OnlinePlayer { id = "1", playerid = "rival98765", level = 1, points = 40, health = 5, strength = 6, speed = 10, skills = "0", skilllevels = "" };

    [Fact]
    public void ALevelOneHeroWinsTheFirstRandomFightWithTheSkillBar()
    {
        using (var h = Start())
        {
            h.Tap(200, 590);
            h.Tap(1080, 650);
            h.Tap(1000, 352);
            // Reaching the fight takes many frames, so the bound is raised from the default 5000.
            h.RunUntil(() => h.Game.StateMachine.State == GameState.Battle, 100000);
            Assert.Equal(0, h.Game.battleField.BossId);

            Fight(h);
            Assert.True(h.Game.player.Hero.Health > 0);
            // The strike sounds that have played out are gone from the playlist.
            Assert.DoesNotContain(SoundEngine.Playlist, p => p.EndTime < h.Game.currentGameTime.TotalGameTime);
            int record = h.Game.storage.DamageRecord;
            Assert.True(record > 0);
            // The backend row is looked up by player12345, the name the harness gives a new game.
            Assert.Equal(record, GameHarness.ReadRows<Leaderboards0>().Single(r => r.playerid == "player12345").damage);
            Assert.Equal(1, h.Game.storage.GetBossKillCount(0));

            h.RunUntil(() => h.Game.StateMachine.State == GameState.Level, 100000);
            // XP reaches storage only as its messages run, so two seconds of game time pass before
            // the 5 XP is checked.
            h.Wait(TimeSpan.FromSeconds(2));
            Assert.Equal(5, h.Game.storage.PlayerXP);
            // The restart reads from disk, so this passes only if the record was saved and not
            // just held in memory.
            using (var later = h.Restart())
                Assert.Equal(record, later.Game.storage.DamageRecord);
        }
    }

    [Fact]
    public void ABossBattleCostsThreeEnergyAdvancesItsTierAndUnlocksALevel()
    {
        // Battle 0 is made available. Strength 100 ends the fight quickly, and health 200 is the
        // full health the battle is fought with.
        using (var h = Start(g => { g.Game.storage.AvailableBattles = new List<int> { 0 }; g.Game.storage.BaseStrength = 100; g.Game.storage.BaseHealth = 200; }))
        {
            // Health is lowered after boot so the checks below can tell the pre-battle health from
            // the battle's full 200.
            h.Game.player.Hero.Health = 50;
            h.Tap(1336, 455);
            h.Tap(300, 260);
            Assert.True(h.Game.mainScreen.battleTier.Visible);
            h.Tap(1080, 647);
            Assert.Equal(GameState.Battle, h.Game.StateMachine.State);
            // A new game's battle energy less the three this battle costs leaves 7.
            Assert.Equal(7, h.Game.storage.BattleEnergy);
            int before = h.Game.healthBeforeBattle;
            // The range allows for health regrown while the taps wait out the debounce.
            Assert.InRange(before, 50, 60);
            Assert.Equal(200, h.Game.player.Hero.Health);
            // Songs 2 and 3: the battle music "heroism" and the main screen's "market".
            Assert.Same(SoundEngine.Songs[2], MediaPlayer.Queue.ActiveSong);

            Fight(h);
            // Only the first of the eight tiers, belonging to battle 0, advances.
            Assert.Equal(new[] { 1, 0, 0, 0, 0, 0, 0, 0 }, h.Game.storage.BattleTiers);
            Assert.Contains(2, h.Game.storage.AvailableLevels);
            Assert.Equal(1, h.Game.storage.PlayerCurrency);
            // The two extra frames let the main screen restore the health and switch the song
            // before the checks.
            h.RunUntil(() => h.Game.StateMachine.State == GameState.MainScreen, 100000).Frames(2);
            // Health returns to its value from before the battle, plus at most one regrown point,
            // instead of staying at 200.
            Assert.InRange(h.Game.player.Hero.Health, before, before + 1);
            Assert.Same(SoundEngine.Songs[3], MediaPlayer.Queue.ActiveSong);
            h.Wait(TimeSpan.FromSeconds(4));
            Assert.InRange(h.Game.storage.PlayerXP, 18, 24);

            // Too little energy left (after closing the level-up): the battle does not start.
            h.Tap(770, 530);
            // Two is one short of the three the battle costs.
            h.Game.storage.BattleEnergy = 2;
            h.Tap(300, 260);
            h.Tap(1080, 647);
            Assert.Equal(GameState.MainScreen, h.Game.StateMachine.State);
            Assert.Equal("Not enough battle energy!\nYou can get more with crystals.", h.Game.dialog._content.Texts.Single());
            // The refused start takes no energy.
            Assert.Equal(2, h.Game.storage.BattleEnergy);
        }
    }

    [Fact]
    public void TheFirstWinOfTheLastBattleEndsTheBattleBeforeTheEndingStory()
    {
        // Battle 7 is the last of the eight. Strength 100000 makes one strike enough, and level 10
        // with 12500 XP sets the base for the XP check below.
        using (var h = Start(g => { g.Game.storage.AvailableBattles = new List<int> { 7 }; g.Game.storage.BaseStrength = 100000; g.Game.storage.BaseHealth = 1000; g.Game.storage.PlayerLevel = 10; g.Game.storage.PlayerXP = 12500; }))
        {
            h.Game.player.Hero.Health = 300;
            h.Tap(1336, 455);
            h.Tap(1060, 560);
            h.Tap(1080, 647);
            int before = h.Game.healthBeforeBattle;
            Fight(h);
            // After this win the game goes to the story, not the main screen.
            h.RunUntil(() => h.Game.StateMachine.State == GameState.Story);
            Assert.InRange(h.Game.player.Hero.Health, before, before + 1);
            h.Wait(TimeSpan.FromSeconds(7));
            // Seven seconds of game time let the ending story reach page 21.
            Assert.Equal(21, h.Game.storage.StoryPage);
            Assert.InRange(h.Game.storage.PlayerXP, 12500 + 127, 12500 + 133);
        }
    }

    [Fact]
    public void AnOnlineWinGivesPointsAWinAndTheRivalsStrengthAsXPOnce()
    {
        // The rival's row is written before boot so the online list contains it.
        using (var h = Start(g => GameHarness.WriteRows(Rival)))
        {
            h.Tap(1336, 560);
            h.Tap(1000, 280);
            Assert.Equal(GameState.Battle, h.Game.StateMachine.State);
            // Starting the online battle used online energy, leaving 8.
            Assert.Equal(8, h.Game.storage.OnlineEnergy);

            Fight(h);
            Assert.Equal(11, h.Game.storage.OnlinePoints);
            Assert.Equal(1, h.Game.storage.OnlineWins);
            h.RunUntil(() => h.Game.StateMachine.State == GameState.MainScreen, 100000);
            h.Wait(TimeSpan.FromSeconds(2));
            // The XP gained equals the rival's strength: 0 + 6 = 6.
            Assert.Equal(6, h.Game.storage.PlayerXP);
            // The new point total is also written to the player's own row in the backend table.
            Assert.Equal(11, GameHarness.ReadRows<OnlinePlayer>().Single(r => r.playerid == "player12345").points);
        }
    }

    [Fact]
    public void AFailedOnlineListIsFetchedAgainAndItsErrorCleared()
    {
        // WriteRows with no rows returns the table's file path, and overwriting that file with
        // text that is not JSON makes the first fetch fail.
        using (var h = Start(g => File.WriteAllText(GameHarness.WriteRows<OnlinePlayer>(), "not a table")))
        {
            h.Tap(1336, 560);
            Assert.NotEqual("", h.Game.mainScreen.onlineScreen.errorstr);

            GameHarness.WriteRows(Rival);
            // Within six seconds the online screen fetches again, now reading the valid row, and
            // clears its error.
            h.Wait(TimeSpan.FromSeconds(6));
            Assert.Equal("", h.Game.mainScreen.onlineScreen.errorstr);
            h.Tap(1000, 280);
            Assert.Equal(GameState.Battle, h.Game.StateMachine.State);
        }
    }

    [Fact]
    public void XPPastTheNextLevelRaisesTheLevelStatsAndHealth()
    {
        using (var h = Start())
        {
            h.Game.player.Hero.Health = 20;
            // 12 XP passes the threshold for level 2, which brings one skill point and the new
            // base stats.
            h.Game.CreateXPMessages(12);
            h.Wait(TimeSpan.FromSeconds(3));
            Assert.Equal(12, h.Game.storage.PlayerXP);
            Assert.Equal(2, h.Game.storage.PlayerLevel);
            Assert.Equal(1, h.Game.storage.PlayerSkillPoints);
            Assert.Equal(new[] { 90, 12, 12, 12 }, new[] { h.Game.storage.BaseHealth, h.Game.storage.BaseStrength, h.Game.storage.BaseSpeed, h.Game.storage.BaseSpirit });
            // Health rises to the new maximum of 90 instead of staying at 20.
            Assert.Equal(90, h.Game.player.Hero.Health);
            Assert.Equal("LevelUp", h.DialogType);
            Assert.Contains("STATS IMPROVE", h.Game.dialog._content.Texts);
            using (var later = h.Restart())
                Assert.Equal(12, later.Game.storage.PlayerXP);
        }
    }

    [Fact]
    public void EachLeaderboardGrantsItsTwoCrystalsOnceAndShowsThemFromItsOwnSlot()
    {
        using (var h = Start())
        {
            // The player's damage row and another player's kill row give both boards some content.
            GameHarness.WriteRows(new Leaderboards0 { id = "1", playerid = "player12345", damage = 50, version = 1 });
            GameHarness.WriteRows(new KillCount { id = "1", playerid = "rival98765", bossid = 0, kills = 3 });
            for (int open = 0; open < 3; open++)
            {
                h.Tap(50, 150);
                // Each of the first two opens claims one crystal, so the reward shown is 0, then
                // 1, and it stays at 2 on the third open.
                Assert.Equal(Math.Min(open, 2), h.Game.mainScreen.leaderboards.CurrentReward);
                if (open < 2)
                    h.Tap(770, 460);
                h.Tap(600, 400);
            }
            Assert.Equal(2, h.Game.storage.PlayerCurrency);
            // The damage board keeps its rewards in the last of the nine slots; its two claims
            // give the 2 crystals.
            Assert.Equal(new[] { 0, 0, 0, 0, 0, 0, 0, 0, 2 }, h.Game.storage.LeaderboardRewards);

            // The wolf's kill board (level 1) has its own slot 0, still open.
            h.Tap(200, 590);
            h.Tap(1040, 527);
            Assert.Equal(0, h.Game.mainScreen.leaderboards.CurrentReward);
            // Without a row of the player's own on the wolf's board, no reward dialog opens.
            Assert.Null(h.Game.dialog);
            GameHarness.WriteRows(new KillCount { id = "1", playerid = "rival98765", bossid = 0, kills = 3 }, new KillCount { id = "2", playerid = "player12345", bossid = 0, kills = 1 });
            h.Tap(600, 400);
            h.Tap(1040, 527);
            // Once the player has a kill row, reopening the board grants slot 0 its first crystal:
            // 2 + 1 = 3.
            Assert.Equal(new[] { 1, 0, 0, 0, 0, 0, 0, 0, 2 }, h.Game.storage.LeaderboardRewards);
            Assert.Equal(3, h.Game.storage.PlayerCurrency);
            h.Tap(770, 460);
            h.Tap(600, 400);
            h.Tap(1040, 527);
            Assert.Equal(1, h.Game.mainScreen.leaderboards.CurrentReward);
        }
    }

    [Fact]
    public void ALevelWithEveryQuestDoneStillOpensItsBossBoard()
    {
        // Both of the level's quests are done, and slot 0 has already given one reward.
        using (var h = Start(g => { g.Game.storage.CompletedQuests.AddRange(new[] { 11, 12 }); g.Game.storage.LeaderboardRewards[0] = 1; }))
        {
            h.Tap(200, 590);
            h.Tap(1040, 527);
            Assert.True(h.Game.mainScreen.leaderboards.Visible);
            Assert.Equal(1, h.Game.mainScreen.leaderboards.CurrentReward);
        }
    }

    [Fact]
    public void HealthAndBothEnergiesRegrowForTheTimeTheGameWasClosed()
    {
        using (var first = Start())
        {
            // Starting from health 10, the 600 s away add 6480000 / 150000 = 43.2 points, which
            // gives the 53 to 54 checked below.
            first.Game.storage.PlayerHealth = 10;
            first.Game.storage.LastEnergy = DateTime.Now.AddMinutes(-10);
            first.Game.storage.BattleEnergy = 1;
            first.Game.storage.LastBattleEnergy = DateTime.Now.AddMinutes(-16);
            first.Game.storage.OnlineEnergy = 0;
            first.Game.storage.LastOnlineEnergy = DateTime.Now.AddMinutes(-16);
            first.Game.storage.SaveChanges();
            // Restart only constructs the game on the saved folder; Boot runs the loading frames
            // that apply the regrowth.
            using (var h = first.Restart().Boot().Frames(2))
            {
                // Spirit 10: 96 * 60 / 16 * 30 points a second, 150000 a health point, for 600 s.
                Assert.InRange(h.Game.player.Hero.Health, 53, 54);
                // Sixteen minutes added three to each energy: 1 becomes 4 and 0 becomes 3.
                Assert.Equal(4, h.Game.storage.BattleEnergy);
                Assert.Equal(3, h.Game.storage.OnlineEnergy);
                using (var later = h.Restart())
                {
                    // This restart does not boot, so the values it reads are the ones saved after
                    // the regrowth.
                    Assert.Equal(new[] { 4, 3 }, new[] { later.Game.storage.BattleEnergy, later.Game.storage.OnlineEnergy });
                    // Three days away: all the health is back.
                    later.Game.storage.PlayerHealth = 10;
                    // Three days is long enough to refill any health, so the check compares with
                    // the maximum.
                    later.Game.storage.LastEnergy = DateTime.Now.AddDays(-3);
                    later.Game.storage.SaveChanges();
                    using (var away = later.Restart().Boot().Frames(2))
                        Assert.Equal(away.Game.player.GetMaxHealth(), away.Game.player.Hero.Health);
                }
            }
        }
    }
}
