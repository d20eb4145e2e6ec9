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

    static GameHarness Tab(GameHarness h, int tab)
    {
        int[] y = { 140, 245, 455, 350, 360, 560 };
        return h.Tap(tab == CurrencyStore ? 50 : 1330, y[tab]);
    }

    /// <summary>
    /// HOME opened on a hero wearing the basic shirt (chest, +6 HP) with a knitted shirt (chest,
    /// +10 HP, 40) and a necklace (20) in the inventory.
    /// </summary>
    static GameHarness OnHome(int gold = 0)
    {
        var h = Start(gold);
        h.Game.storage.Gear.Add(0);
        h.Game.storage.Inventory.AddRange(new[] { 2, 1 });
        h.Game.storage.SaveChanges();
        return Tab(h, Home);
    }

    [Fact]
    public void TheHomeTabShowsTheStoredGear()
    {
        // J13: the tab rebuilds HOME from storage (built at start, before the gear was set)
        using (var h = OnHome())
        {
            Assert.True(h.Game.mainScreen.homeScreen.Visible);
            Assert.Equal(86, h.Game.mainScreen.homeScreen.PlayerHealth);
        }
    }

    [Fact]
    public void EquipFromTheInventorySwapsTheWornPiece()
    {
        // J17: inventory slot 0 -> Inventory dialog -> Equip swaps the chest piece
        using (var h = OnHome())
        {
            h.Tap(155, 580);
            Assert.Equal("Inventory", h.DialogType);
            h.Tap(770, 652);
            Assert.Equal(new[] { 2 }, h.Game.storage.Gear);
            Assert.Equal(new[] { 1, 0 }, h.Game.storage.Inventory);
            Assert.Equal(90, h.Game.mainScreen.homeScreen.PlayerHealth);
            using (var later = h.Restart())
                Assert.Equal(new[] { 2 }, later.Game.storage.Gear);
        }
    }

    [Fact]
    public void TakeOffMovesTheWornPieceToTheInventory()
    {
        // J18: worn chest -> Gear dialog -> Take off
        using (var h = OnHome())
        {
            h.Tap(172, 384);
            Assert.Equal("Gear", h.DialogType);
            h.Tap(770, 532);
            Assert.Empty(h.Game.storage.Gear);
            Assert.Equal(new[] { 2, 1, 0 }, h.Game.storage.Inventory);
            Assert.Equal(80, h.Game.mainScreen.homeScreen.PlayerHealth);
        }
    }

    [Fact]
    public void SellingPaysAThirdOfThePrice()
    {
        // J19: first inventory item (knitted shirt, 40) sells for 40 / 3 = 13
        using (var h = OnHome(gold: 5))
        {
            h.Tap(155, 580);
            h.Tap(650, 545);
            Assert.Null(h.Game.dialog);
            Assert.Equal(18, h.Game.storage.PlayerGold);
            Assert.Equal(new[] { 1 }, h.Game.storage.Inventory);
        }
    }

    [Fact]
    public void CreditsOpenAndAnyTapClosesThem()
    {
        // J29
        using (var h = OnHome())
        {
            h.Tap(1000, 670);
            Assert.True(h.Game.mainScreen.homeScreen.CreditsVisible);
            h.Tap(700, 60);
            Assert.False(h.Game.mainScreen.homeScreen.CreditsVisible);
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
            h.Tap(smash.X, smash.Y);
            Assert.Equal("SkillNew", h.DialogType);
            h.Tap(770, 462);
            Assert.Equal("SkillNew", h.DialogType);
            Assert.DoesNotContain(1, h.Game.storage.PlayerSkills);
            h.Tap(600, 462);

            h.Game.storage.PlayerSkillPoints = 1;
            h.Tap(smash.X, smash.Y);
            h.Tap(770, 462);
            Assert.Null(h.Game.dialog);
            Assert.Contains(1, h.Game.storage.PlayerSkills);
            Assert.Equal(1, h.Game.storage.SkillLevels[1]);
            Assert.Equal(0, h.Game.storage.PlayerSkillPoints);

            // J15: Upgrade -> confirm; with 0 crystals nothing happens, with 1 the level rises
            h.Tap(smash.X, smash.Y);
            Assert.Equal("SkillUpgrade", h.DialogType);
            h.Tap(770, 532);
            Assert.Equal("SkillUpgradeConfirm", h.DialogType);
            h.Tap(770, 462);
            Assert.Equal("SkillUpgradeConfirm", h.DialogType);
            Assert.Equal(1, h.Game.storage.SkillLevels[1]);
            h.Game.storage.PlayerCurrency = 1;
            h.Tap(770, 462);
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
            h.Tap(30, 199);                                      // Neck page
            h.Tap(300, 200);                                     // Greenstone necklace, 20, level 2
            Assert.Null(h.Game.dialog);

            // after a level-up the merchant tab shows the necklace for sale
            h.Game.storage.PlayerXP = Brarovan.ExperienceService.XPNextLevel(1);
            h.Game.player.RefreshState();
            Tab(h, Map);
            Tab(h, Merchant);
            h.Tap(300, 200);
            Assert.Equal("BuyItem", h.DialogType);
            h.Tap(770, 462);
            Assert.Equal("Message", h.DialogType);
            Assert.Contains("Buy more coins with crystal", h.Game.dialog._content.Texts);
            Assert.Empty(h.Game.storage.Inventory);

            h.Wait(TimeSpan.FromSeconds(6));                     // the message closes itself
            h.Game.storage.PlayerGold = 30;
            h.Tap(300, 200);
            h.Tap(770, 462);
            Assert.Equal(10, h.Game.storage.PlayerGold);
            Assert.Equal(new[] { 1 }, h.Game.storage.Inventory);
            Assert.Equal("EquipNow", h.DialogType);
            h.Tap(600, 462);                                     // not now

            h.Tap(300, 200);
            h.Tap(770, 462);
            Assert.Equal("Message", h.DialogType);
            Assert.Contains("You can only carry one Greenstone neclace", h.Game.dialog._content.Texts);
            Assert.Equal(10, h.Game.storage.PlayerGold);

            // J17 from the purchase: the chest page's shirt, then "Equip now?" -> Equip
            h.Wait(TimeSpan.FromSeconds(6));
            h.Tap(30, 249);
            h.Tap(300, 200);
            h.Tap(770, 462);
            h.Tap(770, 462);
            Assert.Equal(new[] { 0 }, h.Game.storage.Gear);
            Assert.Equal(new[] { 1 }, h.Game.storage.Inventory);
            h.Tap(300, 200);                                     // worn: the card ignores taps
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
            h.Tap(50, 260);
            h.Tap(610, 470);                                     // gem 9, crystal, level 8
            Assert.Null(h.Game.dialog);
            h.Tap(300, 620);                                     // gem 8 (70), second row, near its card's foot
            Assert.Equal("BuyGem", h.DialogType);
            h.Tap(770, 462);
            h.Tap(300, 200);                                     // gem 5 (35)
            h.Tap(770, 462);
            h.Tap(610, 200);                                     // gem 6 (35): no gold left
            h.Tap(770, 462);
            Assert.Equal("BuyGem", h.DialogType);
            Assert.Equal(0, h.Game.storage.PlayerGold);
            Assert.Equal(new[] { 8, 5 }, h.Game.storage.PlayerGems);
            h.Tap(600, 462);

            // J21: worn shirt -> gem strip -> first row (gem 8, listed highest first): slot 1 costs 1*1*3+1 = 4
            h.Tap(50, 260);
            Tab(h, Home);
            h.Tap(172, 384);
            h.Tap(600, 450);
            h.Tap(500, 300);
            Assert.Equal("PurchaseGem", h.DialogType);
            Assert.Contains("4", h.Game.dialog._content.Texts);
            h.Tap(770, 462);                                     // not enough gold: OK hidden and inert
            Assert.Equal("PurchaseGem", h.DialogType);
            h.Game.storage.PlayerGold = 10;
            h.Tap(770, 462);
            Assert.Equal("Gear", h.DialogType);
            Assert.Equal(6, h.Game.storage.PlayerGold);
            Assert.Equal(new[] { 5 }, h.Game.storage.PlayerGems);
            Assert.Equal(new[] { 8 }, h.Game.storage.GetGearGems(0).Select(g => g.Id));

            using (var later = h.Restart().Boot())
            {
                Assert.Equal(new[] { 5 }, later.Game.storage.PlayerGems);
                Assert.Equal(new[] { 8 }, later.Game.storage.GetGearGems(0).Select(g => g.Id));

                // Five kinds of gem: only four rows are drawn, and below them nothing is set.
                later.Game.storage.PlayerGems.AddRange(new[] { 1, 2, 3, 4 });
                Tab(later, Home);
                later.Tap(172, 384);
                later.Tap(600, 450);
                later.Tap(450, 700);
                Assert.Equal("Gear", later.DialogType);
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
            h.Tap(610, 470);                                     // 250 gold coin (id 5), second row
            Assert.Equal("BuyConsumeable", h.DialogType);
            h.Tap(770, 462);
            Assert.Equal("GetCrystals", h.DialogType);
            h.Tap(600, 652);

            h.Game.storage.PlayerCurrency = 3;
            h.Game.player.Hero.Health = 10;
            int energy = h.Game.storage.BattleEnergy;
            foreach (int x in new[] { 950, 610 })                 // energy x10, full health
            {
                h.Tap(x, 200);
                h.Tap(770, 462);
                Assert.Equal("PurchaseGranted", h.DialogType);
                h.Tap(770, 462);
            }
            h.Tap(610, 470);
            h.Tap(770, 462);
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
        h.RunUntil(() => h.DialogType == rebirthDialog, 100000);   // a level fight's lose message closes itself first
    }

    [Fact]
    public void RebirthAfterALostFightCostsACrystal_NoneOffersMore()
    {
        using (var h = Start(crystals: 1))
        {
            // J24 in a boss battle with a crystal: full health, the battle goes on
            h.Game.SetUpBattle(0, 0);
            LoseTheFight(h, "RebirthBattle");
            h.Tap(770, 532);
            Assert.Null(h.Game.dialog);
            Assert.Equal(BattleFieldState.BattleRunning, h.Game.battleField.StateMachine.State);
            Assert.Equal(h.Game.player.GetMaxHealth(), h.Game.player.Hero.Health);
            Assert.Equal(0, h.Game.storage.PlayerCurrency);

            // a random fight in a level with no crystal: the button is Getmore
            h.Game.InitLevel(1);
            h.Game.SetUpRandomFight(1);
            LoseTheFight(h, "RebirthLevel");
            h.Tap(770, 532);
            Assert.Equal("GetCrystals", h.DialogType);

            using (var later = h.Restart().Boot())
            {
                Assert.Equal(0, later.Game.storage.PlayerCurrency);
                Assert.Equal(later.Game.player.GetMaxHealth(), later.Game.storage.PlayerHealth);
            }
        }
    }
}
