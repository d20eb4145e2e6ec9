/*
 * Two gear pop-up modes, Inventory and Equipped.
 */
namespace Brarovan.Screens {
	public enum GearPopUpType {
		Inventory,
		Equipped
	}
}
