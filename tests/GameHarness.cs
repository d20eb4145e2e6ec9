/*
 * Test helper: starts the game the way Activity1.OnCreate does (expansion file, new or saved game,
 * the activity handed to the game), but runs it frame by frame instead of game.Run(), with its
 * saved data and backend rows in a fresh folder. Taps go where Game1.UpdateMouse sends a scaled
 * press: to the open dialog, else to the screen of the current state.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Threading;
using BetterHeroAndroid;
using Brarovan;
using Brarovan.StateMachines;
using Microsoft.Xna.Framework.Graphics;

public sealed class GameHarness : IDisposable
{
    public Game1 Game { get; private set; }
    public Activity1 Activity { get; private set; }
    public string Folder { get; private set; }

    public GameHarness(string folder = null)
    {
        Folder = folder ?? Path.Combine(Path.GetTempPath(), "betterhero-test-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("ANDROID_DATA_DIR", Path.Combine(Folder, "data"));
        Environment.SetEnvironmentVariable("MOBILESERVICE_DIR", Path.Combine(Folder, "mobileservice"));

        Activity = new Activity1();
        Game = new Game1();
        typeof(Activity1).GetField("game", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Activity, Game);
        Activity.LoadZipFile();
        if (string.IsNullOrEmpty(StorageService.GetString("playername")))
        {
            Game.storage.InitGame();
            StorageService.SaveString("player12345", "playername");
            Game.storage.PlayerName = "player12345";
        }
        else
        {
            Game.storage.Refresh();
        }
        Game.myActivity = Activity;
        Game.AndroidContent.MyActivity = Activity;
        Game.IsFixedTimeStep = false;
    }

    /// <summary>
    /// Runs frames until the loading screen is done and the main screen is built, and one more
    /// for the first update of the state it starts in.
    /// </summary>
    public GameHarness Boot()
    {
        return RunUntil(() => Game.mainScreen != null && Game.StateMachine.State != GameState.Unlaunched).Frames(1);
    }

    public GameHarness RunUntil(Func<bool> done, int maxFrames = 5000)
    {
        for (int i = 0; i < maxFrames; i++)
        {
            Game.RunOneFrame();
            if (done())
                return this;
        }
        throw new TimeoutException("The game did not reach the expected state.");
    }

    public GameHarness Frames(int count)
    {
        for (int i = 0; i < count; i++)
            Game.RunOneFrame();
        return this;
    }

    /// <summary>
    /// Runs frames for the given game time.
    /// </summary>
    public GameHarness Wait(TimeSpan time)
    {
        TimeSpan end = Game.currentGameTime.TotalGameTime + time;
        return RunUntil(() => Game.currentGameTime.TotalGameTime >= end, 100000);
    }

    /// <summary>
    /// A tap at a point of the virtual 1366x768 screen, after the click debounce.
    /// </summary>
    public GameHarness Tap(int x, int y)
    {
        RunUntil(() => Game.NextClickIn <= Game.currentGameTime.TotalGameTime
            && (Game.mainScreen == null || Game.mainScreen.NextClickIn <= Game.currentGameTime.TotalGameTime), 100000);
        if (Game.dialog != null)
            Game.dialog.UpdateMouse(x, y);
        else if (Game.StateMachine.State == GameState.MainScreen)
            Game.mainScreen.UpdateMouse(x, y);
        else if (Game.StateMachine.State == GameState.Level)
            Game.level.UpdateMouse(x, y);
        else if (Game.StateMachine.State == GameState.Battle)
            Game.battleField.UpdateMouse(x, y);
        else if (Game.StateMachine.State == GameState.Story)
            Game.Story.UpdateMouse(x, y);
        return Frames(1);
    }

    /// <summary>
    /// The type of the open dialog, or null.
    /// </summary>
    public string DialogType
    {
        get
        {
            return Game.dialog == null ? null
                : typeof(Brarovan.GameObjects.Dialog).GetField("_type", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game.dialog).ToString();
        }
    }

    static readonly JsonSerializerOptions Json = new JsonSerializerOptions { IncludeFields = true };

    static string TablePath<T>()
    {
        return Path.Combine(Environment.GetEnvironmentVariable("MOBILESERVICE_DIR"), typeof(T).Name + ".json");
    }

    /// <summary>
    /// Replaces a backend table's rows, as rows put in the backend folder by hand for other
    /// players; returns the table's file.
    /// </summary>
    public static string WriteRows<T>(params T[] rows)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(TablePath<T>()));
        File.WriteAllText(TablePath<T>(), JsonSerializer.Serialize(rows, Json));
        return TablePath<T>();
    }

    public static List<T> ReadRows<T>()
    {
        return File.Exists(TablePath<T>()) ? JsonSerializer.Deserialize<List<T>>(File.ReadAllText(TablePath<T>()), Json) : new List<T>();
    }

    /// <summary>
    /// The same game started again on the saved data, as a later start of the program.
    /// </summary>
    public GameHarness Restart()
    {
        Dispose();
        return new GameHarness(Folder);
    }

    public void Dispose()
    {
        Game.Dispose();
    }

    /// <summary>
    /// Starts the game as the device does, through Activity1.OnCreate (billing set up, game.Run()),
    /// on a saved game past the opening story in a fresh folder, with the touchscreen read from
    /// <paramref name="touches"/>. Once the main screen runs, <paramref name="running"/> is called on
    /// another thread to end game.Run(); <paramref name="endedInTime"/> is false when it did not
    /// within 30 s and the game was exited here instead.
    /// </summary>
    public static Activity1 Launch(TextReader touches, Action<Activity1, Game1> running, out Game1 game, out bool endedInTime)
    {
        string folder = Path.Combine(Path.GetTempPath(), "betterhero-test-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("ANDROID_DATA_DIR", Path.Combine(folder, "data"));
        Environment.SetEnvironmentVariable("MOBILESERVICE_DIR", Path.Combine(folder, "mobileservice"));
        var saved = new Storage();
        saved.InitGame();
        saved.PlayerName = "player12345";
        saved.StoryPage = 3;
        saved.SaveChanges();
        Console.SetIn(touches);
        // MonoGame keeps the GL contexts of games disposed earlier in this process and deletes them
        // in Run(), after SDL has been restarted, which crashes; they went with their SDL session.
        ((IList)typeof(GraphicsDevice).GetField("_disposeContexts", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
        var activity = new Activity1();
        FieldInfo gameField = typeof(Activity1).GetField("game", BindingFlags.NonPublic | BindingFlags.Instance);
        var ended = new ManualResetEventSlim();
        bool forced = false;
        new Thread(() =>
        {
            Game1 g;
            DateTime giveUp = DateTime.Now.AddMinutes(2);
            while (((g = (Game1)gameField.GetValue(activity)) == null || g.mainScreen == null || g.mainScreen.currentGameTime == null) && DateTime.Now < giveUp)
                Thread.Sleep(10);
            if (g != null && DateTime.Now < giveUp)
                running(activity, g);
            if (!ended.Wait(TimeSpan.FromSeconds(30)))
            {
                forced = true;
                g?.Exit();
            }
        }) { IsBackground = true }.Start();
        typeof(Activity1).GetMethod("OnCreate", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(activity, new object[] { null });
        ended.Set();
        game = (Game1)gameField.GetValue(activity);
        endedInTime = !forced;
        return activity;
    }
}

/// <summary>
/// The touchscreen as standard input: each line is read when a test does it; the input ends with End.
/// </summary>
public sealed class Touchscreen : TextReader
{
    readonly BlockingCollection<string> lines = new BlockingCollection<string>();

    public void Do(string line) => lines.Add(line);

    public void End() => lines.CompleteAdding();

    public override string ReadLine() => lines.TryTake(out string line, Timeout.Infinite) ? line : null;
}
