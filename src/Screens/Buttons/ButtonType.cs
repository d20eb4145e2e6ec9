/*
 * Two screen button kinds, GearButton and MainTabButton.
 */
namespace Brarovan.Screens.Buttons {
	public enum ButtonType {
		GearButton,
		MainTabButton
	}
}
