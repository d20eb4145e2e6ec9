/*
 * Six battlefield states, from Initializing through CloseBattlefield, declared on one line.
 */
namespace Brarovan.StateMachines {
	public enum BattleFieldState {
		Initializing, WaitingForStartSignal, BattleRunning, OpponentDied, PlayerDied, CloseBattlefield
	}
}
