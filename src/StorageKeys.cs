/*
 * Collects the key strings under which saved values are named, as compile-time constants so that
 * callers share one spelling. C# copies const values into the code that uses them, so an edited
 * value takes effect only where callers are rebuilt, and data saved under the old text is no
 * longer found.
 */
namespace Brarovan
{
	public static class StorageKeys
	{
		public const string AvailableBattles = "AvailableBattles";
		public const string AvailableLevels = "AvailableLevels";
		public const string PlayerCurrency = "PlayerCurrency";
		public const string PlayerGold = "PlayerGold";
		public const string PlayerXP = "PlayerXP";
		public const string PlayerRecords = "PlayerRecords";
		/// <summary>
		/// Keys are case-sensitive and follow no single casing rule: this one is lowercase, while
		/// PlayerGold is PascalCase. Lookups must match the text exactly.
		/// </summary>
		public const string Inventory = "inventory";
		public const string Gear = "gear";
		public const string CompletedChallenges = "CompletedChallenges";
		public const string CompletedQuests = "completedQuests";
		public const string PlayerLevel = "PlayerLevel";
		public const string PlayerSkillPoints = "PlayerSkillPoints";
		public const string PlayerSkills = "playerSkills";
		public const string SkillLevels = "skillLevels";
		public const string BaseStrength = "baseStrength";
		public const string BaseSpeed = "baseSpeed";
		public const string BaseHealth = "baseHealth";
		public const string BaseSpirit = "baseSpirit";
		public const string PlayerGear = "playerGear";
		public const string BattleEnergy = "battleEnergy";
		/// <summary>
		/// The constant's name and its text differ here, and only the text counts. A key passed to
		/// StorageService's DateTime methods fills six entries, so "lastenergy" becomes
		/// "lastenergyyear", "lastenergymonth" and so on, and no other key may equal such a
		/// combination.
		/// </summary>
		public const string LastBattleEnergyIn = "lastBattleEnergy";
		public const string LastOnlineEnergyIn = "lastOnlineEnergy";
		public const string BattleTiers = "battleTiers";
		public const string FoundChests = "foundChests";
		public const string PlayerGems = "playerGems";
		public const string LastEnergyIn = "lastenergy";
		public const string Energy = "energy";
		public const string StoryPage = "storypage";
		public const string TutorialPage = "tutorialPage";
		public const string LastSeenTutorialPage = "lastSeenTutorialPage";
		public const string GrantedConsumableTransactionIds = "grantedConsumableTransactionIds";
		public const string currencyPurchaseCount = "currencypurchasecount";
		public const string playerName = "playername";
		public const string DamageRecord = "damageRecord";
		public const string LeaderboardRewards = "leaderboardrewards";
		public const string PlayerNameValidated = "namevalidated";
		public const string RateAppDone = "rateappdone";
		public const string OnlinePoints = "onlinepoints";
		public const string OnlineWins = "onlinewins";
		public const string OnlineLosses = "onlinelosses";
		public const string OnlineEnergy = "onlineenergy";
		public const string AndroidPurchases = "androidpurchases";
	}
}
