/*
 * The chests of the levels. Chest ids are unique over all levels, since the found chests are kept
 * in one list.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Brarovan.GameObjects;

namespace Brarovan.Level
{
    public static class ChestData
    {
        public static IEnumerable<Chest> AllChests()
        {
            List<Chest> chests = new List<Chest>();
            chests.Add(new Chest() { Id = 1, LevelId = 1, Gold = 20, ItemId = 0, Position = new Vector2(0, 0) });
            return chests;
        }

        public static List<Chest> GetLevelChests(int levelId)
        {
            return AllChests().Where(p => p.LevelId == levelId).ToList();
        }

        public static DialogContent CreateChestContent(int chestId)
        {
            DialogContent content = new DialogContent(TextureEngine.GetFont(4));
            return content;
        }
    }
}
