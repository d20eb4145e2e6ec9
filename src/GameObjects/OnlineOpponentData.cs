/*
 * Plain data for an online opponent: four stats plus two integer lists, for skill ids and levels,
 * that stay null until assigned.
 */
using System.Collections.Generic;

namespace Brarovan.GameObjects
{
    public class OnlineOpponentData
    {
        public int Health { get; set; }
        public int Strength { get; set; }
        public int Speed { get; set; }
        public int Level { get; set; }
        public List<int> Skills { get; set; }
        public List<int> SkillLevels { get; set; }


    }
}
