/*
 * Lists the dialog kinds from BeginLevel to Reward; members take implicit numbers from zero, so
 * inserting one shifts every later number.
 */
namespace Brarovan.GameObjects {
	public enum DialogType {
		BeginLevel,
		MainMenu,
		BattleWin,
		BattleStart,
		BattleLose,
		SkillNew,
		SkillUpgrade,
		SkillUpgradeConfirm,
		BuyItem,
		BattlePreview,
		BossFound,
		LevelUp,
		Gear,
		GearPrize,
		Inventory,
		ExitLevel,
		Chest,
		Gem,
		Message,
		EquipNow,
		RebirthLevel,
		RebirthBattle,
		GetCrystals,
		PurchaseGranted,
		BuyConsumeable,
		PurchaseGem,
		BuyGem,
		Reward
	}
}
