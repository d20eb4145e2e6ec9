using System;
using System.IO;
using Xunit;

public class LinkTests
{
    [Fact]
    public void RatingOpensTheStorePageAndRewardsACrystalOnceAndNewsOpensItsPage()
    {
        var console = Console.Out;
        var printed = new StringWriter();
        using (var h = new GameHarness())
        {
            h.Game.storage.StoryPage = 3;
            h.Boot();
            int crystals = h.Game.storage.PlayerCurrency;
            Console.SetOut(printed);
            try
            {
                h.Tap(1330, 240).Tap(1000, 510).Tap(670, 470);
                h.Wait(TimeSpan.FromSeconds(16));
                h.Game.mainScreen.ShowRateApp = false;
                h.Game.DestroyDialog();
                h.Tap(1000, 340);
            }
            finally { Console.SetOut(console); }

            Assert.Contains("market://details?id=pelriza.betterhero", printed.ToString());
            Assert.Contains("https://plus.google.com/", printed.ToString());
            Assert.Equal(crystals + 1, h.Game.storage.PlayerCurrency);
            Assert.Equal(1, h.Game.storage.RateAppDone);

            h.Tap(1000, 510);
            Assert.Contains("already given the rating", string.Join(" ", h.Game.dialog._content.Texts));
        }
    }
}
