/*
 * One 32x32 cell of a level map, filled by LevelLoader: its ground tile, and the obstacle tile
 * standing on it, if any.
 */
using Microsoft.Xna.Framework;

namespace Brarovan.Level
{
    public class Block
    {
        public string EnemyId { get; set; }
        public int EnemyProb { get; set; }
        public bool hasObstacle { get; set; }
        public Rectangle Position { get; set; }
        public Rectangle SourceTextureRect { get; set; }
        public int GroundTexture { get; set; }
        public Rectangle SourceObstacleTextureRect { get; set; }
        public int ObstacleTexture { get; set; }
        public BlockType blockType { get; set; }
    }
}
