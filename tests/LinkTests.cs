/*
 * Checks that main-screen taps print the right "Opening link" lines to the console and that the
 * rating crystal is paid only once. Start boots a game with StoryPage 3, the value StoryTests
 * shows is stored once the intro ends. Printed captures console output around an action.
 */
using System;
using System.IO;
using Xunit;

public class LinkTests
{
    static GameHarness Start()
    {
        var h = new GameHarness();
        h.Game.storage.StoryPage = 3;
        return h.Boot();
    }

    static string Printed(Action act)
    {
        var console = Console.Out;
        var printed = new StringWriter();
        Console.SetOut(printed);
        // The original writer is put back in finally, so a throwing action cannot leave later code
        // writing into this StringWriter.
        try { act(); } finally { Console.SetOut(console); }
        return printed.ToString();
    }

    [Fact]
    public void RatingOpensTheStorePageAndRewardsACrystalOnce()
    {
        using (var h = Start())
        {
            int crystals = h.Game.storage.PlayerCurrency;
            string printed = Printed(() =>
            {
                h.Tap(1330, 240).Tap(1000, 510).Tap(670, 470);
                // The crystal and RateAppDone are checked only after the game has run on for these
                // 16 seconds.
                h.Wait(TimeSpan.FromSeconds(16));
            });

            Assert.Contains("market://details?id=pelriza.betterhero", printed);
            Assert.Equal(crystals + 1, h.Game.storage.PlayerCurrency);
            Assert.Equal(1, h.Game.storage.RateAppDone);

            // Clearing ShowRateApp and closing the dialog lets the same tap at 1000, 510 be tried
            // again. The second attempt yields the "already given" text instead of a second
            // crystal.
            h.Game.mainScreen.ShowRateApp = false;
            h.Game.DestroyDialog();
            h.Tap(1000, 510);
            Assert.Contains("already given the rating", string.Join(" ", h.Game.dialog._content.Texts));
        }
    }

    [Fact]
    public void OneTapOnReadMoreOpensTheNewsPageOnce()
    {
        using (var h = Start())
        {
            string printed = Printed(() => h.Tap(1330, 240).Tap(1000, 340));
            // Assert.Single fails if a tap printed the news link twice, as well as if it printed
            // it not at all.
            Assert.Single(printed.Split('\n'), l => l.StartsWith("Opening link: https://plus.google.com/"));
        }
    }
}
