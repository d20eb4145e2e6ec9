/*
 * Plays early tutorial hints through the harness and checks the Tutorial step index, its seen
 * flag, and the stored pages, also after a Restart. The first test taps through the intro from a
 * new game. The second seeds storage at step 3 with battle 0 available, opens the battle tier and
 * starts the battle.
 */
using System.Collections.Generic;
using Brarovan.StateMachines;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstHintShowsOnANewGameAndGoesOnceTheLevelPreviewIsOpened()
    {
        using (var h = new GameHarness())
        {
            h.Boot().Frames(3);
            // Four taps pass story pages 0 to 3 and reach the main screen.
            for (int i = 0; i < 4; i++)
                h.Tap(600, 400).Frames(2);
            Assert.Equal(GameState.MainScreen, h.Game.StateMachine.State);
            Assert.Equal(0, h.Game.Tutorial.tutorialIndex);
            Assert.False(h.Game.Tutorial.indexSeenAlready);

            // This tap opens the level preview, as LevelTests shows, and marks hint 0 as seen.
            h.Tap(200, 590).Frames(2);
            Assert.True(h.Game.Tutorial.indexSeenAlready);
            using (var later = h.Restart().Boot())
                Assert.True(later.Game.Tutorial.indexSeenAlready);
        }
    }

    [Fact]
    public void AfterStepThreeTheBattleEnergyHintShowsOverTheBattleTierAndStartMarksItSeen()
    {
        using (var h = new GameHarness())
        {
            var s = h.Game.storage;
            s.StoryPage = 3;
            s.TutorialPage = 3;
            s.LastSeenTutorialPage = 3;
            s.AvailableBattles = new List<int> { 0 };
            // Saved before Boot so the booted game starts from these seeded pages.
            s.SaveChanges();
            h.Boot();

            h.Tap(1336, 455);
            h.Tap(300, 260);
            Assert.True(h.Game.mainScreen.battleTier.Visible);
            // Game1.Draw draws the step over an open screen unless the stored step is 0.
            Assert.Equal(4, h.Game.Tutorial.tutorialIndex);
            Assert.False(h.Game.Tutorial.indexSeenAlready);
            // The stored TutorialPage already moves to 4 when the hint is shown, before it is
            // marked seen.
            Assert.Equal(4, s.TutorialPage);

            h.Tap(1080, 647);
            Assert.Equal(GameState.Battle, h.Game.StateMachine.State);
            Assert.True(h.Game.Tutorial.indexSeenAlready);
            using (var later = h.Restart())
                Assert.Equal(new[] { 4, 4 }, new[] { later.Game.storage.TutorialPage, later.Game.storage.LastSeenTutorialPage });
        }
    }
}
