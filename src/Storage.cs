/*
 * The game's in-memory copy of everything it saves. Values are read and written through
 * StorageService under the StorageKeys names. Callers change the values and lists in place and
 * then call SaveChanges, which writes every value; Refresh reads every value back, and InitGame
 * sets and saves a new game. A list property returns the same list until the next Refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brarovan.Gear;
using Brarovan.GameObjects;

namespace Brarovan
{
    public class Storage
    {
        public string PlayerName { get; set; }
        public int PlayerGold { get; set; }
        public int PlayerCurrency { get; set; }
        public int PlayerXP { get; set; }
        public int PlayerLevel { get; set; }
        public int PlayerSkillPoints { get; set; }
        public int PlayerHealth { get; set; }
        public int BaseHealth { get; set; }
        public int BaseStrength { get; set; }
        public int BaseSpeed { get; set; }
        public int BaseSpirit { get; set; }
        public int BattleEnergy { get; set; }
        public int OnlineEnergy { get; set; }
        public DateTime LastEnergy { get; set; }
        public DateTime LastBattleEnergy { get; set; }
        public DateTime LastOnlineEnergy { get; set; }
        public int StoryPage { get; set; }
        public int TutorialPage { get; set; }
        public int LastSeenTutorialPage { get; set; }
        public int CurrencyPurchaseCount { get; set; }
        public int RateAppDone { get; set; }
        public int DamageRecord { get; set; }
        public int OnlinePoints { get; set; }
        public int OnlineWins { get; set; }
        public int OnlineLosses { get; set; }

        // AvailableBattles, CompletedChallenges and PlayerRecords may be null: their callers test
        // for it.
        public List<int> AvailableBattles { get; set; }
        public List<int> AvailableLevels { get; set; }
        public List<int> Inventory { get; set; }
        public List<int> Gear { get; set; }
        public List<int> PlayerGems { get; set; }
        public List<int> PlayerSkills { get; set; }
        public List<int> SkillLevels { get; set; }
        public List<int> BattleTiers { get; set; }
        public List<int> FoundChests { get; set; }
        public List<int> CompletedQuests { get; set; }
        public List<int> CompletedChallenges { get; set; }
        public List<int> PlayerRecords { get; set; }
        public List<int> LeaderboardRewards { get; set; }

        // Gem ids set in each gear item, by gear id, kept under "playerGear" + gear id.
        private Dictionary<int, List<int>> gearGems = new Dictionary<int, List<int>>();

        /// <summary>
        /// The constructor starts every list empty except AvailableBattles, CompletedChallenges and
        /// PlayerRecords, which stay null, and the three energy dates at DateTime.MinValue. None of
        /// these are saved values: the properties hold the stored game only after Refresh or
        /// InitGame.
        /// </summary>
        public Storage()
        {
            AvailableLevels = new List<int>();
            Inventory = new List<int>();
            Gear = new List<int>();
            PlayerGems = new List<int>();
            PlayerSkills = new List<int>();
            SkillLevels = new List<int>();
            BattleTiers = new List<int>();
            FoundChests = new List<int>();
            CompletedQuests = new List<int>();
            LeaderboardRewards = new List<int>();
            LastEnergy = DateTime.MinValue;
            LastBattleEnergy = DateTime.MinValue;
            LastOnlineEnergy = DateTime.MinValue;
        }

        /// <summary>
        /// A new game: level 1 and level map 1, skill 0 owned, both energies full. The dates stay
        /// unset, so Game1 starts the health and energy clocks as on a first run.
        /// </summary>
        public void InitGame()
        {
            // Every scalar is reset except PlayerName, so a new game keeps the stored name.
            PlayerGold = 0;
            PlayerCurrency = 0;
            PlayerXP = 0;
            PlayerLevel = 1;
            PlayerSkillPoints = 0;
            BaseHealth = 80;
            BaseStrength = 10;
            BaseSpeed = 10;
            BaseSpirit = 10;
            // This is set after BaseHealth, so a new game starts at full health of 80.
            PlayerHealth = BaseHealth;
            BattleEnergy = 10;
            OnlineEnergy = 10;
            StoryPage = 0;
            TutorialPage = 0;
            // This is one below TutorialPage, whose first page is 0.
            LastSeenTutorialPage = -1;
            CurrencyPurchaseCount = 0;
            RateAppDone = 0;
            DamageRecord = 0;
            OnlinePoints = 0;
            OnlineWins = 0;
            OnlineLosses = 0;

            // AvailableBattles and PlayerRecords are set to null, while CompletedChallenges gets
            // an empty list.
            AvailableBattles = null;
            AvailableLevels = new List<int> { 1 };
            Inventory = new List<int>();
            Gear = new List<int>();
            PlayerGems = new List<int>();
            PlayerSkills = SkillFactory.InitPlayerSkills();
            SkillLevels = SkillFactory.InitSkillLevelList();
            // There is one zero tier for each of the eight battles that ItemService.GetBattles
            // lists, ids 0 to 7.
            BattleTiers = Enumerable.Repeat(0, 8).ToList();
            FoundChests = new List<int>();
            CompletedQuests = new List<int>();
            CompletedChallenges = new List<int>();
            PlayerRecords = null;
            LeaderboardRewards = Enumerable.Repeat(0, 9).ToList();
            // Emptying the gem cache keeps the following SaveChanges from writing gem lists loaded
            // during the previous game.
            gearGems = new Dictionary<int, List<int>>();

            // SaveChanges writes the new game at once, so it is stored even if the app closes
            // before any other save.
            SaveChanges();
        }

        /// <summary>
        /// Every field is replaced from storage, so in-memory changes made since the last
        /// SaveChanges are lost. Callers must save first to keep them.
        /// </summary>
        public void Refresh()
        {
            PlayerName = StorageService.GetString(StorageKeys.playerName);
            PlayerGold = StorageService.Get(StorageKeys.PlayerGold);
            PlayerCurrency = StorageService.Get(StorageKeys.PlayerCurrency);
            PlayerXP = StorageService.Get(StorageKeys.PlayerXP);
            PlayerLevel = StorageService.Get(StorageKeys.PlayerLevel);
            PlayerSkillPoints = StorageService.Get(StorageKeys.PlayerSkillPoints);
            // The current health is kept under the Energy key, and SaveChanges writes it there
            // too.
            PlayerHealth = StorageService.Get(StorageKeys.Energy);
            BaseHealth = StorageService.Get(StorageKeys.BaseHealth);
            BaseStrength = StorageService.Get(StorageKeys.BaseStrength);
            BaseSpeed = StorageService.Get(StorageKeys.BaseSpeed);
            BaseSpirit = StorageService.Get(StorageKeys.BaseSpirit);
            BattleEnergy = StorageService.Get(StorageKeys.BattleEnergy);
            OnlineEnergy = StorageService.Get(StorageKeys.OnlineEnergy);
            LastEnergy = StorageService.GetDateTime(StorageKeys.LastEnergyIn);
            LastBattleEnergy = StorageService.GetDateTime(StorageKeys.LastBattleEnergyIn);
            LastOnlineEnergy = StorageService.GetDateTime(StorageKeys.LastOnlineEnergyIn);
            StoryPage = StorageService.Get(StorageKeys.StoryPage);
            TutorialPage = StorageService.Get(StorageKeys.TutorialPage);
            LastSeenTutorialPage = StorageService.Get(StorageKeys.LastSeenTutorialPage);
            CurrencyPurchaseCount = StorageService.Get(StorageKeys.currencyPurchaseCount);
            RateAppDone = StorageService.Get(StorageKeys.RateAppDone);
            DamageRecord = StorageService.Get(StorageKeys.DamageRecord);
            OnlinePoints = StorageService.Get(StorageKeys.OnlinePoints);
            OnlineWins = StorageService.Get(StorageKeys.OnlineWins);
            OnlineLosses = StorageService.Get(StorageKeys.OnlineLosses);

            // AvailableBattles, CompletedChallenges and PlayerRecords are read without the
            // empty-list fallback, so a missing key leaves them null. The other lists come back
            // empty instead.
            AvailableBattles = StorageService.GetList(StorageKeys.AvailableBattles);
            AvailableLevels = GetList(StorageKeys.AvailableLevels);
            Inventory = GetList(StorageKeys.Inventory);
            Gear = GetList(StorageKeys.Gear);
            PlayerGems = GetList(StorageKeys.PlayerGems);
            PlayerSkills = GetList(StorageKeys.PlayerSkills);
            SkillLevels = GetList(StorageKeys.SkillLevels);
            BattleTiers = GetList(StorageKeys.BattleTiers);
            FoundChests = GetList(StorageKeys.FoundChests);
            CompletedQuests = GetList(StorageKeys.CompletedQuests);
            CompletedChallenges = StorageService.GetList(StorageKeys.CompletedChallenges);
            PlayerRecords = StorageService.GetList(StorageKeys.PlayerRecords);
            LeaderboardRewards = GetList(StorageKeys.LeaderboardRewards);
            // Gem lists loaded earlier are dropped. The next GearGemIds call for a gear id reads
            // that gear's list from storage again.
            gearGems = new Dictionary<int, List<int>>();
        }

        /// <summary>
        /// All scalars are written first, then the lists, then the gem lists of the gear items
        /// touched since the last Refresh or InitGame.
        /// </summary>
        public void SaveChanges()
        {
            // A null name is not written, so the stored name stays as it is.
            if (PlayerName != null)
                StorageService.SaveString(PlayerName, StorageKeys.playerName);
            StorageService.Save(PlayerGold, StorageKeys.PlayerGold);
            StorageService.Save(PlayerCurrency, StorageKeys.PlayerCurrency);
            StorageService.Save(PlayerXP, StorageKeys.PlayerXP);
            StorageService.Save(PlayerLevel, StorageKeys.PlayerLevel);
            StorageService.Save(PlayerSkillPoints, StorageKeys.PlayerSkillPoints);
            StorageService.Save(PlayerHealth, StorageKeys.Energy);
            StorageService.Save(BaseHealth, StorageKeys.BaseHealth);
            StorageService.Save(BaseStrength, StorageKeys.BaseStrength);
            StorageService.Save(BaseSpeed, StorageKeys.BaseSpeed);
            StorageService.Save(BaseSpirit, StorageKeys.BaseSpirit);
            StorageService.Save(BattleEnergy, StorageKeys.BattleEnergy);
            StorageService.Save(OnlineEnergy, StorageKeys.OnlineEnergy);
            StorageService.Save(LastEnergy, StorageKeys.LastEnergyIn);
            StorageService.Save(LastBattleEnergy, StorageKeys.LastBattleEnergyIn);
            StorageService.Save(LastOnlineEnergy, StorageKeys.LastOnlineEnergyIn);
            StorageService.Save(StoryPage, StorageKeys.StoryPage);
            StorageService.Save(TutorialPage, StorageKeys.TutorialPage);
            StorageService.Save(LastSeenTutorialPage, StorageKeys.LastSeenTutorialPage);
            StorageService.Save(CurrencyPurchaseCount, StorageKeys.currencyPurchaseCount);
            StorageService.Save(RateAppDone, StorageKeys.RateAppDone);
            StorageService.Save(DamageRecord, StorageKeys.DamageRecord);
            StorageService.Save(OnlinePoints, StorageKeys.OnlinePoints);
            StorageService.Save(OnlineWins, StorageKeys.OnlineWins);
            StorageService.Save(OnlineLosses, StorageKeys.OnlineLosses);

            // Level.CheckQuests saves completed quests straight through StorageService; those are
            // kept.
            List<int> storedQuests = StorageService.GetList(StorageKeys.CompletedQuests);
            // The merge changes CompletedQuests in place and adds only quest ids it does not
            // already hold. For example, memory [11] and storage [11, 12] become [11, 12] before
            // the save.
            if (storedQuests != null)
                CompletedQuests.AddRange(storedQuests.Where(q => !CompletedQuests.Contains(q)).ToList());

            // SaveList skips a null list, so a null property leaves the value already stored under
            // its key unchanged.
            SaveList(AvailableBattles, StorageKeys.AvailableBattles);
            SaveList(AvailableLevels, StorageKeys.AvailableLevels);
            SaveList(Inventory, StorageKeys.Inventory);
            SaveList(Gear, StorageKeys.Gear);
            SaveList(PlayerGems, StorageKeys.PlayerGems);
            SaveList(PlayerSkills, StorageKeys.PlayerSkills);
            SaveList(SkillLevels, StorageKeys.SkillLevels);
            SaveList(BattleTiers, StorageKeys.BattleTiers);
            SaveList(FoundChests, StorageKeys.FoundChests);
            SaveList(CompletedQuests, StorageKeys.CompletedQuests);
            SaveList(CompletedChallenges, StorageKeys.CompletedChallenges);
            SaveList(PlayerRecords, StorageKeys.PlayerRecords);
            SaveList(LeaderboardRewards, StorageKeys.LeaderboardRewards);
            // Only gear items whose gems were loaded through GearGemIds are written, so gear that
            // was never asked for keeps its stored list.
            foreach (KeyValuePair<int, List<int>> gems in gearGems)
                SaveList(gems.Value, StorageKeys.PlayerGear + gems.Key);
        }

        /// <summary>
        /// Kill counts are not cached in this class. Each call reads storage directly under
        /// "killcount_" plus the boss id, for example "killcount_11" for boss 11.
        /// </summary>
        public int GetBossKillCount(int bossId)
        {
            return StorageService.Get("killcount_" + bossId);
        }

        /// <summary>
        /// The count is written at once, without waiting for SaveChanges.
        /// </summary>
        public void SetBossKillCount(int bossId, int kills)
        {
            StorageService.Save(kills, "killcount_" + bossId);
        }

        /// <summary>
        /// The returned list is new, so adding to it changes nothing. AddGemToGear is the way to
        /// set a gem.
        /// </summary>
        public List<Gem> GetGearGems(int gearId)
        {
            return GearGemIds(gearId).Select(id => GemData.GetGem(id)).ToList();
        }

        /// <summary>
        /// The gem goes into the cached list, which is stored only by the next SaveChanges. Nothing
        /// here stops the same gem id from being added twice.
        /// </summary>
        public void AddGemToGear(int gearId, int gemId)
        {
            GearGemIds(gearId).Add(gemId);
        }

        /// <summary>
        /// The purchases string is read from and written to storage directly, outside the cached
        /// fields and SaveChanges.
        /// </summary>
        public string GetAndroidPurchases()
        {
            return StorageService.GetString(StorageKeys.AndroidPurchases);
        }

        public void SaveAndroidPurchases(string purchases)
        {
            StorageService.SaveString(purchases, StorageKeys.AndroidPurchases);
        }

        /// <summary>
        /// The first call for a gear id loads that gear's stored gem ids, or an empty list, and
        /// caches it. Later calls return the same cached list, so changes made through it reach
        /// SaveChanges. The key is StorageKeys.PlayerGear joined with the id as text, so gear 17 is
        /// kept under that name followed by "17".
        /// </summary>
        private List<int> GearGemIds(int gearId)
        {
            if (!gearGems.ContainsKey(gearId))
                gearGems[gearId] = GetList(StorageKeys.PlayerGear + gearId);
            return gearGems[gearId];
        }

        /// <summary>
        /// A missing list reads as a new empty list. Nothing is written under the key until
        /// SaveChanges stores it.
        /// </summary>
        private static List<int> GetList(string key)
        {
            return StorageService.GetList(key) ?? new List<int>();
        }

        private static void SaveList(List<int> list, string key)
        {
            if (list != null)
                StorageService.Save(list, key);
        }
    }
}
