/*
 * Drives the game's activities through the Android stubs: each test scripts touchscreen lines on
 * standard input, from a fixed StringReader or a Touchscreen fed step by step, and then opens a
 * page. It then waits with WaitWhileLayoutShown until the layout is gone or the input ends. After
 * that it checks the saved name, the views, the focus or the console output.
 */
using System;
using System.IO;
using Android.App;
using Android.Widget;
using BetterHeroAndroid;
using Brarovan;
using Xunit;

public class AndroidDeviceTests
{
    /// <summary>
    /// The touches are fixed before the page opens, and the wait returns when the layout is gone or
    /// the reader runs out of lines, whichever comes first.
    /// </summary>
    static GameHarness RenameWith(string touches)
    {
        var h = new GameHarness();
        Console.SetIn(new StringReader(touches));
        h.Activity.redirectToNamePage();
        h.Activity.WaitWhileLayoutShown();
        return h;
    }

    [Fact]
    public void AGoodNameIsSavedWithItsSuffixAndTheGameShownAgain()
    {
        using (var h = RenameWith("type editText Hero\ntap MyButton\n"))
        {
            Assert.Matches("^Hero.{5}$", StorageService.GetString("playername"));
            Assert.Equal(StorageService.GetString("playername"), h.Game.storage.PlayerName);
            // Null means the activity no longer shows a layout, because the game's view was set
            // again.
            Assert.Null(h.Activity.FindViewById<EditText>(Resource.Id.editText));
        }
    }

    [Fact]
    public void ANameIsSavedAlsoWhenNoViewHasTheFocus()
    {
        var h = new GameHarness();
        var touches = new Touchscreen();
        Console.SetIn(touches);
        h.Activity.redirectToNamePage();
        // Setting Text directly, not by a type line, never calls RequestFocus, so no view has the
        // focus when the button is tapped.
        h.Activity.FindViewById<EditText>(Resource.Id.editText).Text = "Hero";
        touches.Do("tap MyButton");
        touches.End();
        h.Activity.WaitWhileLayoutShown();
        using (h)
            Assert.Matches("^Hero.{5}$", StorageService.GetString("playername"));
    }

    [Fact]
    public void ATooShortNameIsRefusedAndTheFieldKeepsTheFocus()
    {
        using (var h = RenameWith("type editText ab\ntap MyButton\n"))
        {
            // Here the wait ends because the input ran out while the layout was still shown, so
            // the field can still be found.
            Assert.Equal("player12345", StorageService.GetString("playername"));
            Assert.Same(h.Activity.FindViewById<EditText>(Resource.Id.editText), h.Activity.CurrentFocus);
        }
    }

    [Fact]
    public void WithoutTheExpansionFileTheSplashShowsDownloadAndTheGameDoesNotStart()
    {
        // An empty folder means no obb file is found, and the variable is cleared afterwards so
        // later tests look beside the program again.
        Environment.SetEnvironmentVariable("ANDROID_OBB_DIR", Directory.CreateTempSubdirectory().FullName);
        try
        {
            Console.SetIn(new StringReader(""));
            var splash = Activity.Start(typeof(SplashActivity));
            splash.WaitWhileLayoutShown();
            Assert.NotNull(splash.FindViewById<TextView>(Resource.Id.lblProgress));
        }
        finally
        {
            Environment.SetEnvironmentVariable("ANDROID_OBB_DIR", null);
        }
    }

    [Fact]
    public void BackOnTheNicknamePageFinishesTheActivityAndEndsTheGame()
    {
        var touches = new Touchscreen();
        var console = Console.Out;
        var printed = new StringWriter();
        bool endedInTime;
        // The console is swapped to capture the lines the stubs print, and it is put back before
        // the touches end.
        Console.SetOut(printed);
        try
        {
            Game1 game;
            GameHarness.Launch(touches, (activity, g) =>
            {
                activity.redirectToNamePage();
                touches.Do("back");
            }, out game, out endedInTime);
            game.Dispose();
        }
        finally
        {
            Console.SetOut(console);
            touches.End();
        }
        Assert.Contains("Layout NicknameLayout", printed.ToString());
        Assert.True(endedInTime);
        Assert.Contains("Activity finished: BetterHeroAndroid.Activity1", printed.ToString());
    }
}
