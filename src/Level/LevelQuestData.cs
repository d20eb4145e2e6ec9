/*
 * The quests of the levels: each level's kill quests, in order, and its main quest, finding the
 * level's boss. Quest ids are unique over all levels. A kill quest's monster (Data1, a boss id) is
 * the one the level's random fights bring (Game1.SetUpRandomFight); Data2 is the kills needed.
 */
using System.Collections.Generic;
using System.Linq;

namespace Brarovan.Level
{
    public static class LevelQuestData
    {
        public static List<LevelQuest> GetLevelQuests(int levelId)
        {
            List<LevelQuest> quests = new List<LevelQuest>();
            quests.Add(KillQuest(11, 1, "KILL 3 WOLVES", 0, 3, 20));
            quests.Add(KillQuest(12, 1, "KILL 10 WOLVES", 0, 10, 45));
            quests.Add(KillQuest(21, 2, "KILL 3 RATS", 11, 3, 40));
            quests.Add(KillQuest(22, 2, "KILL 10 RATS", 11, 10, 100));
            quests.Add(KillQuest(31, 3, "KILL 3 RAMS", 1, 3, 60));
            quests.Add(KillQuest(32, 3, "KILL 10 RAMS", 1, 10, 145));
            quests.Add(KillQuest(41, 4, "KILL 3 DOGS", 9, 3, 100));
            quests.Add(KillQuest(42, 4, "KILL 10 DOGS", 9, 10, 195));
            quests.Add(KillQuest(51, 5, "KILL 3 EAGLES", 12, 3, 150));
            quests.Add(KillQuest(52, 5, "KILL 10 EAGLES", 12, 10, 270));
            quests.Add(KillQuest(61, 6, "KILL 3 TIGERS", 13, 3, 200));
            quests.Add(KillQuest(62, 6, "KILL 10 TIGERS", 13, 10, 390));
            quests.Add(KillQuest(71, 7, "KILL 3 COUGARS", 15, 3, 300));
            quests.Add(KillQuest(72, 7, "KILL 10 COUGARS", 15, 10, 500));
            quests.Add(KillQuest(81, 8, "KILL 3 KNIGHTS", 6, 3, 400));
            quests.Add(KillQuest(82, 8, "KILL 10 KNIGHTS", 6, 10, 600));
            return quests.Where(p => p.LevelId == levelId).ToList();
        }

        static LevelQuest KillQuest(int id, int levelId, string name, int bossId, int kills, int gold)
        {
            return new LevelQuest() { Id = id, LevelId = levelId, Type = QuestType.KillQuest, Name = name,
                Text = "Win " + kills + " random fights against them.", Data1 = bossId, Data2 = kills, RewardGold = gold };
        }

        /// <summary>
        /// The main quest: walk to the level's boss, which unlocks its battle.
        /// </summary>
        public static LevelQuest GetLevelMainQuest(int levelId)
        {
            string[] bosses = { "", "THIEF", "PIRATE", "CAVEMAN", "KNIGHT", "BEAR", "SPEARMAN", "ARCHER", "KING" };
            string boss = bosses[levelId];
            return new LevelQuest() { Id = 100 + levelId, LevelId = levelId, Type = QuestType.MainQuest,
                Name = "FIND THE " + boss, Text = "Walk east to find the\n" + boss.ToLower() + " and unlock\nthe next battle." };
        }
    }
}
