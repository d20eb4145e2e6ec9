/*
 * Five mouse buttons with explicit numbers 0 to 4, left first.
 */
namespace Brarovan {
	public enum MouseButtons {
        LeftButton = 0,
        MiddleButton = 1,
        RightButton = 2,
        ExtraButton1 = 3,
        ExtraButton2 = 4 
    }
}
