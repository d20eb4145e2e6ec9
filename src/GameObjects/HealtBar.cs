/*
 * Draws a health bar as a fill strip sized by the current-to-maximum energy ratio, under a fixed
 * 300 by 48 frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;


namespace Brarovan.GameObjects
{
    public class HealtBar : GameObject
    {
        public Texture2D EmptyTexture;
        public Texture2D RedTexture;

        public int Width { get; set; }
        public int Wait { get; set; }
        public Vector2 Position { get; set; }
        public int StringX { get; set; }

        public HealtBar(Vector2 position)
        {
            EmptyTexture = TextureEngine.GetTexture("GUI2\\healthbar");
            RedTexture = TextureEngine.GetTexture("GUI2\\healthbarbg");

            // Positions left of x = 600 move 30 pixels right, and StringX keeps the adjusted x.
            if (position.X < 600)
            {
                position.X += 30;
            }

            Position = position;

            StringX = (int)position.X;
        }

        public void Update(double energy, double maxEnergy)
        {
            // Energy 50 of 100 gives 50 * 2.93 = 146.5, truncated to 146. Full energy gives 293.
            var procentage = energy / maxEnergy * 100;
            procentage *= 2.93;
            Width = (int)procentage;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // The fill is inset 3 right and 5 down so the frame drawn next sits over it.
            spriteBatch.Draw(RedTexture, new Rectangle((int)Position.X + 3, (int)Position.Y + 5, Width, 41), Color.White);
            spriteBatch.Draw(EmptyTexture, new Rectangle((int)Position.X, (int)Position.Y, 300, 48), Color.White);
        }
    }
}
