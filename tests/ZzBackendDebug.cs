using System;
using System.Reflection;
using Xunit;
using Xunit.Abstractions;
public class ZzBackendDebug
{
    readonly ITestOutputHelper o; public ZzBackendDebug(ITestOutputHelper o) { this.o = o; }
    [Fact]
    public void Dbg()
    {
        var m = typeof(BillingTests).GetMethod("Start", BindingFlags.NonPublic | BindingFlags.Static);
        var args = new object[] { null };
        var a = (BetterHeroAndroid.Activity1)m.Invoke(null, args);
        var g = (Brarovan.Game1)args[0];
        o.WriteLine("conn " + (a._serviceConnection != null));
        o.WriteLine("products " + (typeof(BetterHeroAndroid.Activity1).GetField("PlayStoreProducts", BindingFlags.NonPublic|BindingFlags.Instance).GetValue(a) != null));
        try { a.PurchaseGooglePlayStoreProduct("Crystal1"); } catch (Exception e) { o.WriteLine(e.ToString()); }
        o.WriteLine("dialog " + (g.dialog != null));
    }
}
