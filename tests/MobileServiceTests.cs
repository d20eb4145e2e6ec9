/*
 * Exercises the leaderboard and online-player backend. Rows are seeded with GameHarness.WriteRows
 * and read back with ReadRows. The board and online-screen tests seed rows, boot to the main
 * screen and read the private lists the screens filled. The upload tests call MobileService's
 * static methods directly and inspect the stored rows. Field reads non-public instance fields by
 * name, so renaming such a field breaks these tests only at run time. MOBILESERVICE_DIR is pointed
 * at a new GUID-named temp directory per upload test, so their rows never mix.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using Brarovan;
using Brarovan.Boss;
using Xunit;

public class MobileServiceTests
{
    // The game past the opening story, on the main screen.
    static void Boot(GameHarness h)
    {
        // StoryPage 3 skips the intro. It is saved before Boot so the booted game reads it, and
        // two frames run before any screen is inspected.
        h.Game.storage.StoryPage = 3;
        h.Game.storage.SaveChanges();
        h.Boot().Frames(2);
    }

    static T Field<T>(object owner, string name)
    {
        // GetField returns null for an unknown name, so a wrong name surfaces here as a
        // NullReferenceException.
        return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
    }

    [Fact]
    public void DamageBoardShowsTopTenOfVersionOne()
    {
        using (var h = new GameHarness())
        {
            // There are twelve version-1 rows with damage 100 to 1200, a version-0 row with the
            // highest damage, and the player's 650.
            var rows = Enumerable.Range(1, 12).Select(i => new Leaderboards0 { id = "d" + i, playerid = "hero" + i + "00000", damage = i * 100, version = 1 }).ToList();
            rows.Add(new Leaderboards0 { id = "old", playerid = "oldhero00000", damage = 99999, version = 0 });
            rows.Add(new Leaderboards0 { id = "me", playerid = "player12345", damage = 650, version = 1 });
            GameHarness.WriteRows(rows.ToArray());
            Boot(h);
            var board = h.Game.mainScreen.leaderboards;

            board.UpdateLeaderboards();
            var shown = Field<List<Leaderboards0>>(board, "damageItems");
            // The version-0 row is left out despite 99999. The player's 650 falls between 700 and
            // 600, and the cap at ten drops 300, 200 and 100.
            Assert.Equal(new[] { 1200, 1100, 1000, 900, 800, 700, 650, 600, 500, 400 }, shown.Select(r => r.damage));
        }
    }

    [Fact]
    public void KillBoardShowsTheBossTopTen()
    {
        using (var h = new GameHarness())
        {
            // Boss 0 gets kills 1 to 12, plus a boss-1 row with 500 and the player's 11 for boss
            // 0.
            var rows = Enumerable.Range(1, 12).Select(i => new KillCount { id = "k" + i, bossid = 0, playerid = "hero" + i + "00000", kills = i }).ToList();
            rows.Add(new KillCount { id = "other", bossid = 1, playerid = "hero000000", kills = 500 });
            rows.Add(new KillCount { id = "me", bossid = 0, playerid = "player12345", kills = 11 });
            GameHarness.WriteRows(rows.ToArray());
            Boot(h);
            var board = h.Game.mainScreen.leaderboards;

            board.UpdateLeaderboards(BossData.GetBoss(0));
            // The boss-1 row is filtered out, the player's 11 sits beside hero11's 11, and ten
            // rows keep 12 down to 4.
            Assert.Equal(new[] { 12, 11, 11, 10, 9, 8, 7, 6, 5, 4 }, Field<List<KillCount>>(board, "items").Select(r => r.kills));
        }
    }

    [Fact]
    public void OnlineScreenListsTopTenByPointsAndOpponentsNearThePlayersLevel()
    {
        using (var h = new GameHarness())
        {
            // Points run 10 to 120 with levels 1 to 12. The player's row has 55 points at level 1
            // and is kept out of Opponents.
            var rows = Enumerable.Range(1, 12).Select(i => new OnlinePlayer { id = "o" + i, playerid = "hero" + i + "00000", points = i * 10, level = i }).ToList();
            rows.Add(new OnlinePlayer { id = "me", playerid = "player12345", points = 55, level = 1 });
            GameHarness.WriteRows(rows.ToArray());
            Boot(h);

            var screen = h.Game.mainScreen.onlineScreen;
            // Sorting by points puts the player's 55 seventh among 120 to 40, and the cap at ten
            // drops 30, 20 and 10.
            Assert.Equal(new[] { 120, 110, 100, 90, 80, 70, 60, 55, 50, 40 }, Field<List<OnlinePlayer>>(screen, "damageItems").Select(p => p.points));
            // Level 1: opponents of levels -1 to 3, never the player.
            Assert.Equal(new[] { "hero100000", "hero200000", "hero300000" }, Field<List<OnlinePlayer>>(screen, "Opponents").Select(p => p.playerid).OrderBy(n => n));
        }
    }

    [Fact]
    public void OfflineTheBackendFailsAndTheOnlineScreenShowsNoCardToStartABattleFrom()
    {
        // The variable is cleared in finally, so later tests in the same process run online again.
        Environment.SetEnvironmentVariable("ANDROID_OFFLINE", "1");
        try
        {
            using (var h = new GameHarness())
            {
                // A usable opponent row exists, so a null Opponents list below comes from the
                // failing backend, not from an empty table.
                GameHarness.WriteRows(new OnlinePlayer { id = "1", playerid = "rival98765", level = 1, health = 5, strength = 6, speed = 10, skills = "0", skilllevels = "1" });
                Boot(h);
                h.Tap(1336, 560);
                Assert.NotEqual("", h.Game.mainScreen.onlineScreen.errorstr);
                Assert.Null(Field<List<OnlinePlayer>>(h.Game.mainScreen.onlineScreen, "Opponents"));
                // The game stays on MainScreen and OnlineEnergy stays at 10, showing no battle
                // started and no energy was spent.
                h.Tap(1000, 280);
                Assert.Equal(Brarovan.StateMachines.GameState.MainScreen, h.Game.StateMachine.State);
                Assert.Equal(10, h.Game.storage.OnlineEnergy);
            }
        }
        finally
        {
            Environment.SetEnvironmentVariable("ANDROID_OFFLINE", null);
        }
    }

    [Fact]
    public void UploadsInsertThePlayersRowsOnceAndThenUpdateThem()
    {
        Environment.SetEnvironmentVariable("MOBILESERVICE_DIR", Path.Combine(Path.GetTempPath(), "betterhero-test-" + Guid.NewGuid().ToString("N")));

        // Two damage uploads leave one row holding the later 800. Two calls without a count leave
        // boss 3 at 2, while the explicit 7 sets boss 4 directly.
        MobileService.UpdateDamageRecord(500, "me");
        MobileService.UpdateDamageRecord(800, "me");
        MobileService.UpdateKillCount(3, "me");
        MobileService.UpdateKillCount(3, "me");
        MobileService.UpdateKillCount(4, "me", 7);

        var damage = Assert.Single(GameHarness.ReadRows<Leaderboards0>());
        Assert.Equal(800, damage.damage);
        // Sorting the "boss:kills" strings makes the check independent of row order.
        Assert.Equal(new[] { "3:2", "4:7" }, GameHarness.ReadRows<KillCount>().Select(k => k.bossid + ":" + k.kills).OrderBy(s => s));
    }

    [Fact]
    public void UpdatePlayerNameRenamesThePlayersRowsOnly()
    {
        Environment.SetEnvironmentVariable("MOBILESERVICE_DIR", Path.Combine(Path.GetTempPath(), "betterhero-test-" + Guid.NewGuid().ToString("N")));
        GameHarness.WriteRows(new[] { new Leaderboards0 { id = "1", playerid = "old", damage = 5, version = 1 }, new Leaderboards0 { id = "2", playerid = "other", damage = 6, version = 1 } });
        GameHarness.WriteRows(new[] { new KillCount { id = "1", bossid = 0, playerid = "old" }, new KillCount { id = "2", bossid = 1, playerid = "old" }, new KillCount { id = "3", bossid = 0, playerid = "other" } });
        GameHarness.WriteRows(new[] { new OnlinePlayer { id = "1", playerid = "old" }, new OnlinePlayer { id = "2", playerid = "other" } });

        // Only rows whose playerid is "old" change, in all three tables. Ids and row order stay as
        // written.
        MobileService.UpdatePlayerName("old", "new");

        Assert.Equal(new[] { "1:new", "2:other" }, GameHarness.ReadRows<Leaderboards0>().Select(r => r.id + ":" + r.playerid));
        Assert.Equal(new[] { "1:new", "2:new", "3:other" }, GameHarness.ReadRows<KillCount>().Select(r => r.id + ":" + r.playerid));
        Assert.Equal(new[] { "1:new", "2:other" }, GameHarness.ReadRows<OnlinePlayer>().Select(r => r.id + ":" + r.playerid));
    }
}
