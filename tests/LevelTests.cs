/*
 * The levels (issue 10): the preview and Start, walking by taps and stopping at the map's border,
 * a chest, a kill quest finished by won random fights, and the boss found, each played through the
 * game and checked in storage.
 */
using System.Linq;
using System.Reflection;
using Brarovan.GameObjects;
using Brarovan.Level;
using Brarovan.StateMachines;
using Microsoft.Xna.Framework;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// A new game past the opening story; with the trinket "no random fights" unless a test wants them.
    /// </summary>
    static GameHarness Start(bool fights = false, int strength = 10)
    {
        var h = new GameHarness();
        h.Game.storage.StoryPage = 3;
        h.Game.storage.BaseStrength = strength;
        if (!fights)
            h.Game.storage.Gear.Add(51);
        h.Game.storage.SaveChanges();
        return h.Boot();
    }

    /// <summary>
    /// Taps a point and runs until the hero stands again (or the level is left).
    /// </summary>
    static GameHarness Walk(GameHarness h, int x, int y)
    {
        h.Tap(x, y);
        return h.RunUntil(() => h.Game.level == null || h.Game.level.player.Speed == Vector2.Zero, 100000);
    }

    static Vector2 Projection(GameHarness h)
    {
        return (Vector2)typeof(Level).GetField("Projection", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(h.Game.level);
    }

    /// <summary>
    /// Waits for the next random fight, taps the first skill until it is won and runs until the
    /// victory dialog has closed itself and the level is back.
    /// </summary>
    static void WinRandomFight(GameHarness h)
    {
        h.RunUntil(() => h.Game.StateMachine.State == GameState.Battle, 100000);
        System.TimeSpan end = h.Game.currentGameTime.TotalGameTime + System.TimeSpan.FromMinutes(2);
        while (h.DialogType != "BattleWin" && h.Game.currentGameTime.TotalGameTime < end)
            h.Tap(115, 644).Frames(5);
        h.RunUntil(() => h.Game.StateMachine.State == GameState.Level, 100000);
    }

    [Fact]
    public void PreviewStartWalkStopAtTheBorderAndLeave()
    {
        using (var h = Start())
        {
            h.Tap(200, 590);
            Assert.True(h.Game.mainScreen.levelPreviewScreen.Visible);
            h.Tap(1080, 650);
            Assert.Equal(GameState.Level, h.Game.StateMachine.State);
            Assert.Equal(115 * 32, h.Game.level.LevelBlocks.Count);
            Vector2 start = Projection(h);

            Walk(h, 1000, 352);
            Assert.InRange(start.X - Projection(h).X, 345, 349);

            // 900 px west from map x 830 would end beyond the map; the border column stops the hero.
            Walk(h, 51, 352);
            Walk(h, 351, 352);
            float mapX = h.Game.level.player.Position.X - Projection(h).X;
            Assert.InRange(mapX, 32, 40);
            Assert.Equal(start.Y, Projection(h).Y);

            h.Tap(50, 40);
            Assert.Equal("ExitLevel", h.DialogType);
            h.Tap(775, 462);
            Assert.Equal(GameState.MainScreen, h.Game.StateMachine.State);
            Assert.Null(h.Game.level);
        }
    }

    [Fact]
    public void ChestPaysGoldAndItemAndIsSaved()
    {
        using (var h = Start())
        {
            int gold = h.Game.storage.PlayerGold;
            h.Game.InitLevel(1);
            Chest chest = ChestData.GetLevelChests(1).Single();
            Walk(h, 1351, 352);
            Vector2 p = Projection(h), at = h.Game.level.player.Position;
            h.Tap((int)(at.X + p.X + chest.Position.X), (int)(at.Y + p.Y - chest.Position.Y));
            h.RunUntil(() => h.Game.dialog != null);
            Assert.Equal("Chest", h.DialogType);

            h.Tap(775, 462);
            Assert.Null(h.Game.dialog);
            using (var later = h.Restart())
            {
                Assert.Equal(gold + chest.Gold, later.Game.storage.PlayerGold);
                Assert.Contains(chest.ItemId, later.Game.storage.Inventory);
                Assert.Contains(chest.Id, later.Game.storage.FoundChests);
            }
        }
    }

    [Fact]
    public void WinningTheQuestMonsterCompletesTheKillQuest()
    {
        using (var h = Start(fights: true))
        {
            int gold = h.Game.storage.PlayerGold;
            LevelQuest quest = LevelQuestData.GetLevelQuests(1).First();
            h.Game.storage.SetBossKillCount(quest.Data1, quest.Data2 - 1);
            h.Game.InitLevel(1);
            h.Tap(1000, 352);
            WinRandomFight(h);

            h.RunUntil(() => h.Game.level.questCompleted);
            Assert.Equal(quest.Data2, h.Game.storage.GetBossKillCount(quest.Data1));
            Assert.True(h.Game.storage.PlayerGold >= gold + quest.RewardGold);
            using (var later = h.Restart())
                Assert.Contains(quest.Id, later.Game.storage.CompletedQuests);
        }
    }

    [Fact]
    public void KillsPastTheTargetBeforeTheQuestCameUpCompleteItOnEntry()
    {
        using (var h = Start())
        {
            int gold = h.Game.storage.PlayerGold;
            LevelQuest quest = LevelQuestData.GetLevelQuests(1).First();
            h.Game.storage.SetBossKillCount(quest.Data1, quest.Data2 + 2);
            h.Game.InitLevel(1);
            Assert.Contains(quest.Id, h.Game.storage.CompletedQuests);
            Assert.Equal(gold + quest.RewardGold, h.Game.storage.PlayerGold);
        }
    }

    [Fact]
    public void AWinLeavesTheNextLevelsQuestsOpen()
    {
        // Knights come in level 8's random fights, but the player has beaten the knight of
        // battle 3 before; a win in level 7 must not close level 8's "KILL 3 KNIGHTS".
        using (var h = Start(fights: true, strength: 500))
        {
            h.Game.storage.SetBossKillCount(6, 3);
            h.Game.InitLevel(7);
            h.Tap(1000, 352);
            WinRandomFight(h);

            using (var later = h.Restart())
                Assert.DoesNotContain(81, later.Game.storage.CompletedQuests);
        }
    }

    [Fact]
    public void FindingTheBossUnlocksItsBattleOnce()
    {
        using (var h = Start())
        {
            h.Game.InitLevel(2);
            while (h.Game.level != null)
                Walk(h, 1360, (int)h.Game.level.player.Position.Y);
            Assert.Contains(1, h.Game.storage.AvailableBattles);
            Assert.Equal(6, h.Game.storage.StoryPage);
            Assert.True(h.Game.mainScreen.drawNewBattle);

            h.Game.InitLevel(2);
            Assert.True(h.Game.level.bossAlreadyFound);
        }
    }
}
