using Brarovan.StateMachines;
using Xunit;

public class StartTests
{
    [Fact]
    public void LoadingReachesTheMainScreen()
    {
        using (var h = new GameHarness())
        {
            h.Boot();
            Assert.NotNull(h.Game.mainScreen);
        }
    }
}
