/*
 * Plays crystal purchases through the billing connection that Activity1.OnCreate sets up. When the
 * store answers without a completed purchase, no crystals are granted and nothing is recorded.
 * When completion events are raised on the handler directly, the test checks the crystals granted,
 * the stored purchase list and the SKU requested for each pack.
 */
using System;
using System.IO;
using System.Reflection;
using BetterHeroAndroid;
using Brarovan;
using Xamarin.InAppBilling;
using Xunit;

public class BillingTests
{
    // Starts the game through Activity1.OnCreate, where the billing connection and its handlers are
    // set up, and ends game.Run() once the main screen runs.
    static Activity1 Start(out Game1 game)
    {
        // The empty reader gives the game no touches, and exiting once the main screen runs ends
        // game.Run(). The game is left undisposed, so each test disposes it in finally.
        return GameHarness.Launch(new StringReader(""), (activity, g) => g.Exit(), out game, out _);
    }

    static string Message(Game1 game)
    {
        return string.Join(" ", game.dialog._content.Texts);
    }

    [Fact]
    public void BuyIsAnsweredUnpaidAndGrantsNothing()
    {
        Game1 game;
        Start(out game);
        try
        {
            int crystals = game.storage.PlayerCurrency;
            game.SetUpCrystalBuyDialog();
            // The tap at (780, 330) in the crystal dialog asks the store for a pack.
            game.dialog.UpdateMouse(780, 330);
            Assert.Contains("not made", Message(game));
            Assert.Equal(crystals, game.storage.PlayerCurrency);
            // An empty list shows that nothing was recorded as bought.
            Assert.Equal("", game.storage.GetAndroidPurchases());
        }
        finally { game.Dispose(); }
    }

    [Fact]
    public void CompletedPurchasesGrantCrystalsAndRotateTheSkuUntilAllAreUsed()
    {
        Game1 game;
        var activity = Start(out game);
        try
        {
            var handler = activity._serviceConnection.BillingHandler;
            string asked = null;
            // The handler raises this error event with the SKU it asked for, so asked holds the
            // SKU that each BuyConsumable call chose.
            handler.OnProductPurchasedError += (code, sku) => asked = sku;
            // Test-only store: completes the purchase the stand-in refused, by raising the event itself.
            var completed = (System.Action<int, Purchase>)typeof(InAppBillingHandler).GetField("OnProductPurchaseCompleted", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(handler);
            int crystals = game.storage.PlayerCurrency;

            // Each pack in the loop must ask for the next SKU in this order, because the earlier
            // ones are already in the purchase list.
            foreach (string sku in new[] { "crystal1a", "crystal1b", "crystal1c", "crystal1d" })
            {
                asked = null;
                game.BuyConsumable("Crystal1");
                Assert.Equal(sku, asked);
                // PurchaseState 0 with the same SKU counts as a completed purchase of that pack.
                completed(0, new Purchase { PurchaseState = 0, ProductId = sku });
            }
            // 1 crystal a pack, and 1 more the first time.
            Assert.Equal(crystals + 5, game.storage.PlayerCurrency);
            // Every completed SKU is appended after a comma, which is why the list starts with
            // one.
            Assert.Equal(",crystal1a,crystal1b,crystal1c,crystal1d", game.storage.GetAndroidPurchases());

            asked = null;
            // With all four SKUs used, no request reaches the store and the dialog explains why.
            game.BuyConsumable("Crystal1");
            Assert.Null(asked);
            Assert.Contains("already purchased", Message(game));
        }
        finally { game.Dispose(); }
    }
}
