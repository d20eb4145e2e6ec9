/*
 * The chests of the levels. Chest ids are unique over all levels, since the found chests are kept
 * in one list. A chest's Position is the level Projection at which the hero stands by it: X is
 * compared without its sign, so it is the distance walked east of the door (level{N}.tmx holds
 * tile 1145 there), and Y has the sign of the Projection at that point.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Brarovan.GameObjects;
using Brarovan.Gear;

namespace Brarovan.Level
{
    public static class ChestData
    {
        public static IEnumerable<Chest> AllChests()
        {
            List<Chest> chests = new List<Chest>();
            chests.Add(new Chest() { Id = 1, LevelId = 1, Gold = 20, ItemId = 11, Position = new Vector2(741, -112) });
            chests.Add(new Chest() { Id = 2, LevelId = 2, Gold = 40, ItemId = 17, Position = new Vector2(741, 182) });
            chests.Add(new Chest() { Id = 3, LevelId = 3, Gold = 60, ItemId = 23, Position = new Vector2(741, 176) });
            chests.Add(new Chest() { Id = 4, LevelId = 4, Gold = 80, ItemId = 42, Position = new Vector2(741, -208) });
            chests.Add(new Chest() { Id = 5, LevelId = 5, Gold = 100, ItemId = 30, Position = new Vector2(741, 176) });
            chests.Add(new Chest() { Id = 6, LevelId = 6, Gold = 150, ItemId = 24, Position = new Vector2(741, -62) });
            chests.Add(new Chest() { Id = 7, LevelId = 7, Gold = 200, ItemId = 7, Position = new Vector2(741, 226) });
            chests.Add(new Chest() { Id = 8, LevelId = 8, Gold = 250, ItemId = 31, Position = new Vector2(741, -350) });
            return chests;
        }

        public static List<Chest> GetLevelChests(int levelId)
        {
            return AllChests().Where(p => p.LevelId == levelId).ToList();
        }

        /// <summary>
        /// The body of the Small chest dialog: the title, the gold and, if the chest holds one, the
        /// item with its name. The dialog's OK pays them.
        /// </summary>
        public static DialogContent CreateChestContent(int chestId)
        {
            Chest chest = AllChests().Single(p => p.Id == chestId);
            DialogContent content = new DialogContent(TextureEngine.GetFont(4));
            content.Graphics.Add(TextureEngine.GetTexture("GUI2\\chest"));
            content.GraphicsPositions.Add(new Rectangle(44, 67, 430, 70));

            content.Texts.Add("You found a chest!");
            content.TextsPositions.Add(new Vector2(180, 165));

            content.Graphics.Add(TextureEngine.GetTexture("GUI2\\rewardCoins"));
            content.GraphicsPositions.Add(new Rectangle(165, 205, 70, 70));
            content.Texts.Add(chest.Gold.ToString());
            content.TextsPositions.Add(new Vector2(193, 250));

            if (chest.ItemId > 0)
            {
                var item = GearData.getGear(chest.ItemId);
                content.Graphics.Add(TextureEngine.GetTexture("GUI\\skillboxsmall"));
                content.GraphicsPositions.Add(new Rectangle(282, 205, 70, 70));
                content.Graphics.Add(TextureEngine.GetTexture(item.TextureName));
                content.GraphicsPositions.Add(new Rectangle(285, 208, 64, 64));
                content.Texts.Add(item.Name);
                content.TextsPositions.Add(new Vector2(180, 290));
            }

            return content;
        }
    }
}
