/*
 * Defines two battle puff kinds, Heal and LessDamage, as enum values.
 */
namespace Brarovan.Battles {
	public enum BattlePuffType {
		Heal,
		LessDamage
	}
}
