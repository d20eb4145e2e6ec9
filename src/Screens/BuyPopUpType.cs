/*
 * Two buy pop-up modes, Buy and Sell.
 */
namespace Brarovan.Screens {
	public enum BuyPopUpType {
		Buy,
		Sell
	}
}
