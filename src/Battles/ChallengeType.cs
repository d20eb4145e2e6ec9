/*
 * Lists five challenge kinds, from Win through NotUsingItem, as enum values.
 */
namespace Brarovan.Battles {
	public enum ChallengeType {
		Win,
		Time,
		Skill,
		LeaderBoards,
		NotUsingItem
	}
}
