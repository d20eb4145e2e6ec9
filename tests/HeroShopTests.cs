/*
 * The hero's gear, skills and shops (issue 11): HOME, talents, merchant, gem store, empower,
 * currency store and rebirth, each played by taps from the main screen and checked in storage,
 * also after a restart.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Brarovan.GameObjects;
using Brarovan.Skills;
using Brarovan.StateMachines;
using Xunit;

public class HeroShopTests
{
    const int Map = 0, Home = 1, Merchant = 3, CurrencyStore = 4;

    /// <summary>
    /// A new game past the opening story, with gold and crystals set in storage.
    /// </summary>
    static GameHarness Start(int gold = 0, int crystals = 0)
    {
        var h = new GameHarness();
        var s = h.Game.storage;
        s.StoryPage = 3;
        s.PlayerGold = gold;
        s.PlayerCurrency = crystals;
        s.SaveChanges();
        h.Boot().Frames(2);
        return h;
    }

    /// <summary>
    /// A tap once the main screen's own click delay (set by tabs and shop taps) has passed.
    /// </summary>
    static GameHarness Tap(GameHarness h, int x, int y)
    {
        h.RunUntil(() => h.Game.mainScreen.NextClickIn <= h.Game.currentGameTime.TotalGameTime, 100000);
        return h.Tap(x, y);
    }

    static GameHarness Tab(GameHarness h, int tab)
    {
        int[] y = { 140, 245, 455, 350, 360, 560 };
        return Tap(h, tab == CurrencyStore ? 50 : 1330, y[tab]);
    }

    static string Dialog(GameHarness h)
    {
        return h.Game.dialog == null ? null
            : typeof(Dialog).GetField("_type", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(h.Game.dialog).ToString();
    }

    [Fact]
    public void HomeShowsGearAndInventory_EquipTakeOffSellAndCredits()
    {
        using (var h = Start(gold: 5))
        {
            h.Game.storage.Gear.Add(0);                         // BASIC SHIRT, chest, +6 HP
            h.Game.storage.Inventory.AddRange(new[] { 2, 1 });  // Knitted Shirt (chest, +10 HP, 40), necklace (20)
            h.Game.storage.SaveChanges();

            // J13: the tab rebuilds HOME from storage (built at start, before the gear was set)
            Tab(h, Home);
            Assert.True(h.Game.mainScreen.homeScreen.Visible);
            Assert.Equal(86, h.Game.mainScreen.homeScreen.PlayerHealth);

            // J17: inventory slot 0 -> Inventory dialog -> Equip swaps the chest piece
            Tap(h, 155, 580);
            Assert.Equal("Inventory", Dialog(h));
            Tap(h, 770, 652);
            Assert.Equal(new[] { 2 }, h.Game.storage.Gear);
            Assert.Equal(new[] { 1, 0 }, h.Game.storage.Inventory);
            Assert.Equal(90, h.Game.mainScreen.homeScreen.PlayerHealth);

            // J18: worn chest -> Gear dialog -> Take off
            Tap(h, 172, 384);
            Assert.Equal("Gear", Dialog(h));
            Tap(h, 770, 532);
            Assert.Empty(h.Game.storage.Gear);
            Assert.Equal(80, h.Game.mainScreen.homeScreen.PlayerHealth);

            // J19: first inventory item (necklace, 20) sells for 20 / 3 = 6
            Tap(h, 155, 580);
            Tap(h, 650, 545);
            Assert.Null(h.Game.dialog);
            Assert.Equal(11, h.Game.storage.PlayerGold);
            Assert.Equal(new[] { 0, 2 }, h.Game.storage.Inventory);

            // J29: credits open, any tap closes them
            Tap(h, 1000, 670);
            Assert.True(h.Game.mainScreen.homeScreen.CreditsVisible);
            Tap(h, 700, 60);
            Assert.False(h.Game.mainScreen.homeScreen.CreditsVisible);

            // one tap reaches the HOME screen once: "read more" opens one link
            var console = Console.Out;
            var links = new StringWriter();
            Console.SetOut(links);
            try { Tap(h, 1000, 340); } finally { Console.SetOut(console); }
            Assert.Single(links.ToString().Split('\n'), l => l.StartsWith("Opening link"));

            using (var later = h.Restart().Boot())
            {
                Assert.Empty(later.Game.storage.Gear);
                Assert.Equal(new[] { 0, 2 }, later.Game.storage.Inventory);
                Assert.Equal(11, later.Game.storage.PlayerGold);
            }
        }
    }

    [Fact]
    public void LearnNeedsAPoint_UpgradeNeedsACrystal()
    {
        using (var h = Start())
        {
            var smash = SkillData.Get((int)SkillIds.Smash, 1).ScreenPosition.Center;
            Tab(h, Home);

            // J14 without points: no Learn button, the tap on its place does nothing
            Tap(h, smash.X, smash.Y);
            Assert.Equal("SkillNew", Dialog(h));
            Tap(h, 770, 462);
            Assert.Equal("SkillNew", Dialog(h));
            Assert.DoesNotContain(1, h.Game.storage.PlayerSkills);
            Tap(h, 600, 462);

            h.Game.storage.PlayerSkillPoints = 1;
            Tap(h, smash.X, smash.Y);
            Tap(h, 770, 462);
            Assert.Null(h.Game.dialog);
            Assert.Contains(1, h.Game.storage.PlayerSkills);
            Assert.Equal(1, h.Game.storage.SkillLevels[1]);
            Assert.Equal(0, h.Game.storage.PlayerSkillPoints);

            // J15: Upgrade -> confirm; with 0 crystals nothing happens, with 1 the level rises
            Tap(h, smash.X, smash.Y);
            Assert.Equal("SkillUpgrade", Dialog(h));
            Tap(h, 770, 532);
            Assert.Equal("SkillUpgradeConfirm", Dialog(h));
            Tap(h, 770, 462);
            Assert.Equal("SkillUpgradeConfirm", Dialog(h));
            Assert.Equal(1, h.Game.storage.SkillLevels[1]);
            h.Game.storage.PlayerCurrency = 1;
            Tap(h, 770, 462);
            Assert.Null(h.Game.dialog);
            Assert.Equal(2, h.Game.storage.SkillLevels[1]);
            Assert.Equal(0, h.Game.storage.PlayerCurrency);

            using (var later = h.Restart().Boot())
            {
                Assert.Contains(1, later.Game.storage.PlayerSkills);
                Assert.Equal(2, later.Game.storage.SkillLevels[1]);
                Assert.Equal(0, later.Game.storage.PlayerSkillPoints);
            }
        }
    }

    [Fact]
    public void MerchantSellsByLevelAndGold_OneOfEach()
    {
        using (var h = Start(gold: 15))
        {
            Tab(h, Merchant);
            Tap(h, 30, 199);                                      // Neck page
            Tap(h, 300, 200);                                     // Greenstone necklace, 20, level 2
            Assert.Null(h.Game.dialog);

            // after a level-up the merchant tab shows the necklace for sale
            h.Game.storage.PlayerXP = Brarovan.ExperienceService.XPNextLevel(1);
            h.Game.player.RefreshState();
            Tab(h, Map);
            Tab(h, Merchant);
            Tap(h, 300, 200);
            Assert.Equal("BuyItem", Dialog(h));
            Tap(h, 770, 462);
            Assert.Equal("Message", Dialog(h));
            Assert.Contains("Buy more coins with crystal", h.Game.dialog._content.Texts);
            Assert.Empty(h.Game.storage.Inventory);

            h.Wait(TimeSpan.FromSeconds(6));                     // the message closes itself
            h.Game.storage.PlayerGold = 30;
            Tap(h, 300, 200);
            Tap(h, 770, 462);
            Assert.Equal(10, h.Game.storage.PlayerGold);
            Assert.Equal(new[] { 1 }, h.Game.storage.Inventory);
            Assert.Equal("EquipNow", Dialog(h));
            Tap(h, 600, 462);                                     // not now

            Tap(h, 300, 200);
            Tap(h, 770, 462);
            Assert.Equal("Message", Dialog(h));
            Assert.Contains("You can only carry one Greenstone neclace", h.Game.dialog._content.Texts);
            Assert.Equal(10, h.Game.storage.PlayerGold);

            // J17 from the purchase: the chest page's shirt, then "Equip now?" -> Equip
            h.Wait(TimeSpan.FromSeconds(6));
            Tap(h, 30, 249);
            Tap(h, 300, 200);
            Tap(h, 770, 462);
            Tap(h, 770, 462);
            Assert.Equal(new[] { 0 }, h.Game.storage.Gear);
            Assert.Equal(new[] { 1 }, h.Game.storage.Inventory);
            Tap(h, 300, 200);                                     // worn: the card ignores taps
            Assert.Null(h.Game.dialog);

            using (var later = h.Restart().Boot())
            {
                Assert.Equal(0, later.Game.storage.PlayerGold);
                Assert.Equal(new[] { 0 }, later.Game.storage.Gear);
                Assert.Equal(new[] { 1 }, later.Game.storage.Inventory);
            }
        }
    }

    [Fact]
    public void GemsAreBoughtThenSetInGearForTheirPrice()
    {
        using (var h = Start(gold: 105))
        {
            h.Game.storage.Gear.Add(0);

            // J20: the gem icon opens the store; level 8 gems ignore a level 1 hero
            Tap(h, 50, 260);
            Tap(h, 610, 470);                                     // gem 9, crystal, level 8
            Assert.Null(h.Game.dialog);
            Tap(h, 300, 620);                                     // gem 8 (70), second row, near its card's foot
            Assert.Equal("BuyGem", Dialog(h));
            Tap(h, 770, 462);
            Tap(h, 300, 200);                                     // gem 5 (35)
            Tap(h, 770, 462);
            Tap(h, 610, 200);                                     // gem 6 (35): no gold left
            Tap(h, 770, 462);
            Assert.Equal("BuyGem", Dialog(h));
            Assert.Equal(0, h.Game.storage.PlayerGold);
            Assert.Equal(new[] { 8, 5 }, h.Game.storage.PlayerGems);
            Tap(h, 600, 462);

            // J21: worn shirt -> gem strip -> first row (gem 8, listed highest first): slot 1 costs 1*1*3+1 = 4
            Tap(h, 50, 260);
            Tab(h, Home);
            Tap(h, 172, 384);
            Tap(h, 600, 450);
            Tap(h, 500, 300);
            Assert.Equal("PurchaseGem", Dialog(h));
            Assert.Contains("4", h.Game.dialog._content.Texts);
            Tap(h, 770, 462);                                     // not enough gold: OK hidden and inert
            Assert.Equal("PurchaseGem", Dialog(h));
            h.Game.storage.PlayerGold = 10;
            Tap(h, 770, 462);
            Assert.Equal("Gear", Dialog(h));
            Assert.Equal(6, h.Game.storage.PlayerGold);
            Assert.Equal(new[] { 5 }, h.Game.storage.PlayerGems);
            Assert.Equal(new[] { 8 }, h.Game.storage.GetGearGems(0).Select(g => g.Id));

            using (var later = h.Restart().Boot())
            {
                Assert.Equal(new[] { 5 }, later.Game.storage.PlayerGems);
                Assert.Equal(new[] { 8 }, later.Game.storage.GetGearGems(0).Select(g => g.Id));
            }
        }
    }

    [Fact]
    public void CrystalsBuyEnergyHealthAndGold_TooFewOpenGetCrystals()
    {
        using (var h = Start(crystals: 0))
        {
            Tab(h, CurrencyStore);
            Assert.True(h.Game.mainScreen.PartialScreens[3].Visible);
            Tap(h, 610, 470);                                     // 250 gold coin (id 5), second row
            Assert.Equal("BuyConsumeable", Dialog(h));
            Tap(h, 770, 462);
            Assert.Equal("GetCrystals", Dialog(h));
            Tap(h, 600, 652);

            h.Game.storage.PlayerCurrency = 3;
            h.Game.player.Hero.Health = 10;
            int energy = h.Game.storage.BattleEnergy;
            foreach (int x in new[] { 950, 610 })                 // energy x10, full health
            {
                Tap(h, x, 200);
                Tap(h, 770, 462);
                Assert.Equal("PurchaseGranted", Dialog(h));
                Tap(h, 770, 462);
            }
            Tap(h, 610, 470);
            Tap(h, 770, 462);
            Assert.Equal(0, h.Game.storage.PlayerCurrency);
            Assert.Equal(energy + 10, h.Game.storage.BattleEnergy);
            Assert.Equal(h.Game.player.Hero.MaxHealth, h.Game.player.Hero.Health);
            Assert.Equal(250, h.Game.storage.PlayerGold);

            using (var later = h.Restart().Boot())
            {
                Assert.Equal(energy + 10, later.Game.storage.BattleEnergy);
                Assert.Equal(250, later.Game.storage.PlayerGold);
                Assert.Equal(later.Game.player.GetMaxHealth(), later.Game.storage.PlayerHealth);
            }
        }
    }

    static void LoseTheFight(GameHarness h, string rebirthDialog)
    {
        h.Frames(2);
        h.Game.player.Hero.Health = 0;
        h.Game.battleField.StateMachine.State = BattleFieldState.PlayerDied;
        h.RunUntil(() => Dialog(h) == rebirthDialog, 100000);   // a level fight's lose message closes itself first
    }

    [Fact]
    public void RebirthAfterALostFightCostsACrystal_NoneOffersMore()
    {
        using (var h = Start(crystals: 1))
        {
            // J24 in a boss battle with a crystal: full health, the battle goes on
            h.Game.SetUpBattle(0, 0);
            LoseTheFight(h, "RebirthBattle");
            Tap(h, 770, 532);
            Assert.Null(h.Game.dialog);
            Assert.Equal(BattleFieldState.BattleRunning, h.Game.battleField.StateMachine.State);
            Assert.Equal(h.Game.player.GetMaxHealth(), h.Game.player.Hero.Health);
            Assert.Equal(0, h.Game.storage.PlayerCurrency);

            // a random fight in a level with no crystal: the button is Getmore
            h.Game.InitLevel(1);
            h.Game.SetUpRandomFight(1);
            LoseTheFight(h, "RebirthLevel");
            Tap(h, 770, 532);
            Assert.Equal("GetCrystals", Dialog(h));

            using (var later = h.Restart().Boot())
            {
                Assert.Equal(0, later.Game.storage.PlayerCurrency);
                Assert.Equal(later.Game.player.GetMaxHealth(), later.Game.storage.PlayerHealth);
            }
        }
    }
}
