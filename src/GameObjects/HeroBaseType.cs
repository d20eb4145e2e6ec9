/*
 * Three hero base kinds: Player, Opponent and OnlineOpponent, as enum values.
 */
namespace Brarovan.GameObjects
{
	public enum HeroBaseType
	{
		Player,
		Opponent,
		OnlineOpponent
	}
}
