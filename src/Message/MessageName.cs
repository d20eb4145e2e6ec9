/*
 * Names each message kind, from Wait and Attack through the battlefield, quest and story names to
 * Game. No member has an explicit value, so each number is its position counted from zero, and
 * reordering changes those numbers.
 */
namespace Brarovan.Message {
	public enum MessageName {
		Wait,
		Attack,
		Strike,
		Return,
		Hit,
		Dodge,
		SetWaitTimeToZero,
		String,
		ShowChallengeScreen,
		ShowBattleScreen,
		ShowEnterScreen,
		ShowMainScreen,
		LayDown,
		BattlePuff,
		Damage,
		HeroUp,
		HeroDown,
		GiveXP,
		SaveXP,
		SkillsAvailable,
		NewItemsAvailable,
		GiveReward,
		BattlefieldInitialize,
		BattlefieldWaitUserStart,
		BattlefieldBeginBatle,
		BattlefieldOpponentDied,
		BattlefieldPlauerDied,
		BattlefieldClose,
		BattlefieldCriticalhit,
		BattlefieldChainedBonus,
		BattlefieldTotalDamage,
		QuestShowProgress,
		QuestHideProgress,
		StoryNextDrawing,
		StoryEnter,
		StoryLeave,
		Game
	}
}
