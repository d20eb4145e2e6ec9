/*
 * Maps a player level to its XP threshold.
 */
namespace Brarovan
{
    public class ExperienceService
    {
        /// <summary>
        /// Valid levels are 0 to 24; level 3 returns 200, and any other level throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static int XPNextLevel(int currentLevel)
        {
            
            int[] xp = {0,10,50,200,500,1100,2200,4500,8000,12500,18000,25000,35000,50000,65000,90000,100000,120000,145000,180000,210000,240000,280000,330000,400000};
            
            return xp[currentLevel];
        }
    }
}
