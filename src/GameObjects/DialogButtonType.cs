/*
 * Lists the kinds of button a dialog can show, from Buy to Leaderboards.
 */
namespace Brarovan.GameObjects {
	public enum DialogButtonType {
		Buy,
		Cancel,
		Close,
		CloseSmall,
		Empower, 
		Equip, 
		Ok,
		Sell,
		Start,
		Learn,
		Upgrade,
		TakeOff,
		Battle,
		Rebirth, 
		Getmore,
		Leaderboards
	}
}
