/*
 * Seven game states, from Unlaunched through Story, as enum values.
 */
namespace Brarovan.StateMachines {
	public enum GameState {
		Unlaunched, EnterScreen, MainScreen, ChallengeScreen, Battle, Level, Story
	}
}
