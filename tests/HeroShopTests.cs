using System;
using Xunit;
using Xunit.Abstractions;

public class HeroShopTests
{
    private readonly ITestOutputHelper output;
    public HeroShopTests(ITestOutputHelper o) { output = o; }

    [Fact]
    public void Debug()
    {
        using (var h = new GameHarness())
        {
            h.Boot();
            AppDomain.CurrentDomain.FirstChanceException += (s, e) => output.WriteLine(e.Exception.GetType() + ": " + e.Exception.Message + "\n" + e.Exception.StackTrace);
            h.Frames(5);
        }
    }
}
