using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Threading;
using BetterHeroAndroid;
using Brarovan;
using Microsoft.Xna.Framework.Graphics;
using Xamarin.InAppBilling;
using Xunit;

public class BillingTests
{
    // Starts the game through Activity1.OnCreate, where the billing connection and its handlers are
    // set up, on a saved game past the opening story, and ends game.Run() once the main screen runs.
    static Activity1 Start(out Game1 game)
    {
        string folder = Path.Combine(Path.GetTempPath(), "betterhero-test-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("ANDROID_DATA_DIR", Path.Combine(folder, "data"));
        Environment.SetEnvironmentVariable("MOBILESERVICE_DIR", Path.Combine(folder, "mobileservice"));
        var saved = new Storage();
        saved.InitGame();
        saved.PlayerName = "player12345";
        saved.StoryPage = 3;
        saved.SaveChanges();
        // MonoGame keeps the GL contexts of games disposed earlier in this process and deletes them
        // in Run(), after SDL has been restarted, which crashes; they went with their SDL session.
        ((IList)typeof(GraphicsDevice).GetField("_disposeContexts", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
        var activity = new Activity1();
        FieldInfo gameField = typeof(Activity1).GetField("game", BindingFlags.NonPublic | BindingFlags.Instance);
        new Thread(() =>
        {
            Game1 g;
            DateTime giveUp = DateTime.Now.AddMinutes(2);
            while (((g = (Game1)gameField.GetValue(activity)) == null || g.mainScreen == null || g.mainScreen.currentGameTime == null) && DateTime.Now < giveUp)
                Thread.Sleep(10);
            g?.Exit();
        }) { IsBackground = true }.Start();
        typeof(Activity1).GetMethod("OnCreate", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(activity, new object[] { null });
        game = (Game1)gameField.GetValue(activity);
        return activity;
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
            game.dialog.UpdateMouse(780, 330);
            Assert.Contains("not made", Message(game));
            Assert.Equal(crystals, game.storage.PlayerCurrency);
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
            handler.OnProductPurchasedError += (code, sku) => asked = sku;
            // Test-only store: completes the purchase the stand-in refused, by raising the event itself.
            var completed = (System.Action<int, Purchase>)typeof(InAppBillingHandler).GetField("OnProductPurchaseCompleted", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(handler);
            int crystals = game.storage.PlayerCurrency;

            foreach (string sku in new[] { "crystal1a", "crystal1b", "crystal1c", "crystal1d" })
            {
                asked = null;
                game.BuyConsumable("Crystal1");
                Assert.Equal(sku, asked);
                completed(0, new Purchase { PurchaseState = 0, ProductId = sku });
            }
            // 1 crystal a pack, and 1 more the first time.
            Assert.Equal(crystals + 5, game.storage.PlayerCurrency);
            Assert.Equal(",crystal1a,crystal1b,crystal1c,crystal1d", game.storage.GetAndroidPurchases());

            asked = null;
            game.BuyConsumable("Crystal1");
            Assert.Null(asked);
            Assert.Contains("already purchased", Message(game));
        }
        finally { game.Dispose(); }
    }
}
