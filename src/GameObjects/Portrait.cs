/*
 * Holds a portrait texture chosen once from its index and draws it stretched to a fixed screen
 * rectangle. LastClick is only stored here and never read.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Brarovan.GameObjects
{
    public class Portrait :GameObject
    {

        public int Index { get; set; }
        public Texture2D Texture { get; set; }
        public Rectangle Position { get; set; }
        public TimeSpan LastClick { get; set; }

        public Portrait(Rectangle pos,int index)
        {
            this.Index = index;
            this.Position = pos;
            // Indexes 0 to 5 each map to one texture; any other index leaves Texture null.
            if (index == 0)
            { 
                this.Texture = TextureEngine.GetTexture("GUI2\\mapPortrait"); 
                return;
            }
            else if(index == 1)
            {
                this.Texture = TextureEngine.GetTexture("GUI\\portraithero");
                return;
            }
            else if (index == 2)
            {
                this.Texture = TextureEngine.GetTexture("GUI\\portrait2");
                return;
            }
            else if (index == 3)
            {
                this.Texture = TextureEngine.GetTexture("GUI\\portrait3");
                return;
            }
            else if (index == 4)
            {
                this.Texture = TextureEngine.GetTexture("GUI\\portrait5");
                return;
            }
            else if (index == 5)
            {
                this.Texture = TextureEngine.GetTexture("GUI\\portrait1");
                return;
            }

        }

        public virtual void Draw(SpriteBatch spritebatch)
        {
            // Position is a destination rectangle, so the texture is scaled to fill it rather than
            // drawn at its own size.
            spritebatch.Draw(Texture,Position,Color.White);
        }
    }
}
