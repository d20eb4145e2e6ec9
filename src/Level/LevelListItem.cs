/*
 * Holds one level's listing data, and fetches that level's quests once, in the constructor, from
 * the id it is given.
 */
using System.Collections.Generic;

namespace Brarovan.Level
{
    public class LevelListItem
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Text { get; set; }
        public int BossId { get; set; }
        public int BattleId { get; set; }
        public int StoryPage { get; set; }


        public List<LevelQuest> Quests;

        public LevelListItem(int id)
        {
            Id = id;
            // Setting Id afterwards does not reload Quests.
            Quests = LevelQuestData.GetLevelQuests(id);
        }

    }
}
