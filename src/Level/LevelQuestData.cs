/*
 * The quests of the levels: each level's kill quests, in order, and its main quest, finding the
 * level's boss. Quest ids are unique over all levels.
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
            return quests.Where(p => p.LevelId == levelId).ToList();
        }

        public static LevelQuest GetLevelMainQuest(int levelId)
        {
            return new LevelQuest() { Id = 100 + levelId, LevelId = levelId, Type = QuestType.MainQuest, Name = "FIND THE BOSS" };
        }
    }
}
