/*
 * Eleven gear slots, from Head to Weapon, as enum values.
 */
namespace Brarovan.Gear
{
	public enum SlotEnum
	{
		Head,
		Neck,
		Chest,
		Bracelets,
		Arms,
		Belt,
		Legs,
		Shoes,
		Ring,
		Trinket,
		Weapon
	}
}
