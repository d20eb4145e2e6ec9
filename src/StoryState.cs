/*
 * Three story states: StoryEnter, Drawing and StoryLeave.
 */
namespace Brarovan {
	public enum StoryState {
		StoryEnter, Drawing, StoryLeave
	}
}
