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
            Assert.Equal(22, h.Game.storydrawings.Count);
        }
    }

    [Fact]
    public void FirstHintShowsOnANewGameAndGoesOnceTheLevelPreviewIsOpened()
    {
        using (var h = new GameHarness())
        {
            h.Boot().Frames(3);
            for (int i = 0; i < 4; i++)
                h.Tap(600, 400).Frames(2);
            Assert.Equal(GameState.MainScreen, h.Game.StateMachine.State);
            Assert.Equal(0, h.Game.Tutorial.tutorialIndex);
            Assert.False(h.Game.Tutorial.indexSeenAlready);

            h.Tap(200, 590).Frames(2);
            Assert.True(h.Game.Tutorial.indexSeenAlready);
            using (var later = h.Restart().Boot())
                Assert.True(later.Game.Tutorial.indexSeenAlready);
        }
    }
}
