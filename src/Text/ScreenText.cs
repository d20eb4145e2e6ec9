/*
 * Carries one on-screen text item as plain public data: a position, the string, start and end
 * times, a texture, and a width and height that the constructor sets to zero.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace Brarovan.Text
{
    public class ScreenText
    {
        public int Width { get; set; }
        public int Height { get; set; }

        public  Vector2 Position;
        public String Text;
        public  TimeSpan StartTime;
        public TimeSpan EndTime;
        public Texture2D Texture;
        public ScreenText()
        {
            Width = 0;
            Height = 0;
        }
    }
}
