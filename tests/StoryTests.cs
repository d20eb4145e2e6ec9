/*
 * Walks a new game through the intro, expecting Story state for four taps, then MainScreen with
 * StoryPage 3 and TutorialPage 0.
 */
using Brarovan.StateMachines;
using Xunit;

public class StoryTests
{
    [Fact]
    public void IntroShowsPagesZeroToThreeOneATapThenTheMapWithTheFirstHint()
    {
        using (var h = new GameHarness())
        {
            h.Boot().Frames(3);
            for (int page = 0; page < 4; page++)
            {
                Assert.Equal(GameState.Story, h.Game.StateMachine.State);
                // Each tap advances one page.
                h.Tap(600, 400).Frames(3);
            }
            Assert.Equal(GameState.MainScreen, h.Game.StateMachine.State);
            Assert.Equal(3, h.Game.storage.StoryPage);
            Assert.Equal(0, h.Game.storage.TutorialPage);
        }
    }
}
