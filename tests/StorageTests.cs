/*
 * Round-trips Storage through its files. One Storage sets values and calls SaveChanges; a second
 * one calls Refresh and is compared. The constructor points ANDROID_DATA_DIR at a new GUID-named
 * temp directory, and xUnit builds a new instance for each test, so each test gets its own
 * directory.
 */
using System;
using System.IO;
using System.Linq;
using Brarovan;
using Brarovan.GameObjects;
using Xunit;

public class StorageTests
{
    public StorageTests()
    {
        Environment.SetEnvironmentVariable("ANDROID_DATA_DIR", Path.Combine(Path.GetTempPath(), "betterhero-storage-" + Guid.NewGuid().ToString("N")));
    }

    [Fact]
    public void ChangesAreReadBackByANewStorageAndDirectWritesAreKept()
    {
        var storage = new Storage();
        storage.InitGame();
        storage.PlayerGold = 123;
        storage.FoundChests.Add(7);
        storage.AddGemToGear(3, 5);
        storage.LastBattleEnergy = new DateTime(2026, 1, 2, 3, 4, 5);
        storage.SetBossKillCount(11, 4);
        // Level.CheckQuests writes completed quests straight through StorageService.
        StorageService.Save(new System.Collections.Generic.List<int> { 42 }, "completedQuests");
        // SaveChanges runs after the direct StorageService write, and 42 still reads back, so this
        // save keeps completedQuests written elsewhere.
        storage.SaveChanges();

        var later = new Storage();
        later.Refresh();
        Assert.Equal(123, later.PlayerGold);
        Assert.Equal(new[] { 7 }, later.FoundChests);
        Assert.Equal(5, later.GetGearGems(3).Single().Id);
        Assert.Equal(new DateTime(2026, 1, 2, 3, 4, 5), later.LastBattleEnergy);
        Assert.Equal(4, later.GetBossKillCount(11));
        Assert.Contains(42, later.CompletedQuests);
    }

    [Fact]
    public void SkillsTakeTheirLevelBySkillIdAndEverySkillIdHasALevel()
    {
        var storage = new Storage();
        storage.InitGame();
        // The list order 1, 0 differs from the ids, so a level looked up by list position instead
        // of skill id would give skill 1 the wrong level.
        storage.PlayerSkills = new System.Collections.Generic.List<int> { 1, 0 };
        storage.SkillLevels[1] = 3;

        var smash = SkillFactory.GetPlayerSkills(storage).Single(s => s.intID == 1);
        Assert.Equal(2.0, smash.DamageMultiplier, 3);
        // Index 13 reads 0 right after InitGame, so a skill never levelled still has an entry.
        Assert.Equal(0, storage.SkillLevels[13]);
    }
}
