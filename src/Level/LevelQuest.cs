/*
 * Settable record of one quest: id, display name and text, quest type, owning level, two integer
 * data fields, and gold, crystal and item rewards.
 */
using System;

namespace Brarovan.Level
{
    public class LevelQuest
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Text { get; set; }
        public QuestType Type { get; set; }
        public int LevelId { get; set; }

        public int Data1 { get; set; }
        public int Data2 { get; set; }

        public int RewardGold { get; set; }
        public int RewardCrystal { get; set; }
        public int RewardItem { get; set; }

    }
}
