using System;
using Xunit;
using Xunit.Abstractions;

public class HeroShopTests
{
    private readonly ITestOutputHelper output;
    public HeroShopTests(ITestOutputHelper o) { output = o; }

    static void Snap(GameHarness h, string f)
    {
        var gd = h.Game.GraphicsDevice;
        int w = gd.PresentationParameters.BackBufferWidth, ht = gd.PresentationParameters.BackBufferHeight;
        var data = new Microsoft.Xna.Framework.Color[w * ht];
        gd.GetBackBufferData(data);
        var t = new Microsoft.Xna.Framework.Graphics.Texture2D(gd, w, ht);
        t.SetData(data);
        using (var fs = System.IO.File.Create(f)) t.SaveAsPng(fs, w, ht);
    }

    [Fact]
    public void Debug()
    {
        using (var h = new GameHarness())
        {
            h.Boot();
            AppDomain.CurrentDomain.FirstChanceException += (s, e) => output.WriteLine(e.Exception.GetType() + ": " + e.Exception.Message + "\n" + e.Exception.StackTrace);
            h.Frames(5);
            Snap(h, "/tmp/hero-run/h1.png");
            output.WriteLine(h.Game.StateMachine.State + " " + Brarovan.TextureEngine.GetTexture("Map\\mapj")?.Width);
        }
    }
}
