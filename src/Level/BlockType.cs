/*
 * Two level block kinds, Obstacle and Chest, as enum values.
 */
namespace Brarovan.Level {
	public enum BlockType {
		Obstacle,
		Chest
	}
}
