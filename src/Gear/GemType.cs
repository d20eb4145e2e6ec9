/*
 * Four gem kinds, Strength, Health, Speed and Spirit, as enum values.
 */
namespace Brarovan.Gear
{
	public enum GemType
	{
		Strength,
		Health,
		Speed,
		Spirit
	}
}
