using System;
using System.Collections.Generic;
using Brarovan.StateMachines;
using Xunit;
using Xunit.Abstractions;

public class BattleTests
{
    private readonly ITestOutputHelper output;
    public BattleTests(ITestOutputHelper output) { this.output = output; }

    static GameHarness Tap(GameHarness h, int x, int y)
    {
        h.RunUntil(() => h.Game.mainScreen.NextClickIn <= h.Game.currentGameTime.TotalGameTime, 100000);
        return h.Tap(x, y);
    }

    [Fact]
    public void Explore()
    {
        using (var h = new GameHarness())
        {
            h.Game.storage.StoryPage = 1;
            h.Game.storage.AvailableBattles = new List<int> { 0 };
            h.Game.storage.BaseStrength = 100;
            h.Boot();
            output.WriteLine("state " + h.Game.StateMachine.State + " energy " + h.Game.storage.BattleEnergy);
            Tap(h, 1336, 455);
            Tap(h, 300, 260);
            output.WriteLine("tier visible " + h.Game.mainScreen.battleTier.Visible);
            Tap(h, 1080, 647);
            output.WriteLine("state " + h.Game.StateMachine.State + " energy " + h.Game.storage.BattleEnergy);
            var start = DateTime.Now;
            int taps = 0;
            while (h.Game.battleField != null && (h.Game.battleField.StateMachine.State == BattleFieldState.BattleRunning || h.Game.battleField.StateMachine.State == BattleFieldState.WaitingForStartSignal|| h.Game.battleField.StateMachine.State == BattleFieldState.Initializing) && DateTime.Now - start < TimeSpan.FromSeconds(90))
            {
                Tap(h, 115, 644);
                if (taps % 20 == 0) output.WriteLine(h.Game.currentGameTime.TotalGameTime + " " + h.Game.battleField.StateMachine.State + " ph " + h.Game.player.Hero.Health + " oh " + h.Game.battleField.opponent.Hero.Health + " " + h.Game.player.Hero.StateMachine.State + " " + h.Game.battleField.opponent.Hero.StateMachine.State);
                taps++;
                h.Frames(5);
            }
            output.WriteLine("xp " + h.Game.storage.PlayerXP + " tiers " + string.Join(",", h.Game.storage.BattleTiers) + " levels " + string.Join(",", h.Game.storage.AvailableLevels)+ " cur " + h.Game.storage.PlayerCurrency + " dialog " + h.Game.dialog?.GetType());
            h.Wait(TimeSpan.FromSeconds(6));
            output.WriteLine("state " + h.Game.StateMachine.State + " dialog " + h.Game.dialog + " xp " + h.Game.storage.PlayerXP + " health " + h.Game.player.Hero.Health);
            h.Wait(TimeSpan.FromSeconds(5));
            output.WriteLine("state " + h.Game.StateMachine.State + " dialog " + h.Game.dialog + " xp " + h.Game.storage.PlayerXP + " lvl " + h.Game.storage.PlayerLevel+ " health " + h.Game.player.Hero.Health);
            output.WriteLine("after " + (DateTime.Now - start) + " taps " + taps + " bf " + h.Game.battleField?.StateMachine.State + " ph " + h.Game.player.Hero.Health + " oh " + h.Game.battleField?.opponent.Hero.Health + " dialog " + h.Game.dialog + " rec " + h.Game.storage.DamageRecord + " err " + h.Game.gestureText);
        }
    }
}
