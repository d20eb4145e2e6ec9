/*
 * Three gear button modes: Equipped, Inventory and Shop.
 */
namespace Brarovan.Screens.Buttons {
	public enum GearButtonMode {
		Equipped,
		Inventory,
		Shop
	}
}
