/*
 * Holds a texture and two rectangles together as one settable record with no behavior.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace Brarovan.Level
{
    public class DrawQueue
    {
        public Rectangle rect1 { get; set; }
        public Rectangle rect2 { get; set; }
        public Texture2D texture { get; set; }
    }
}
