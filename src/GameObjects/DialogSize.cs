/*
 * Three dialog sizes, Small, Medium and Large, as enum values.
 */
namespace Brarovan.GameObjects {
	public enum DialogSize {
		Small,
		Medium,
		Large
	}
}
