/*
 * A chest in a level: the gold and the item (a gear id, none when 0 or less) it gives, at a
 * position in the level's projection space.
 */
using Microsoft.Xna.Framework;

namespace Brarovan.Level
{
    public class Chest
    {
        public int Id { get; set; }
        public int LevelId { get; set; }
        public int Gold { get; set; }
        public int ItemId { get; set; }
        public Vector2 Position { get; set; }
    }
}
