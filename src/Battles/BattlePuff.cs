/*
 * A timed battle power-up icon. Update counts TimeLeft down by each frame's milliseconds. Draw
 * places a 48-pixel icon in a row, 55 pixels apart per Index starting at x 120, at the Y of
 * Position.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Brarovan.GameObjects;

namespace Brarovan.Battles {
    public class BattlePuff : GameObject
    {
		
        public BattlePuffType PuffType {get;set;}
		
		public int TimeLeft { get; set; }
		
        public string textureName { get; set; }
		
        public Rectangle Position { get; set; } 

        public double DamageMultiplier { get; set; }

        public int Index { get; set; }
			
        public BattlePuff()
        {  
            
        }

        public void Update(GameTime gametime)
        {
            // Milliseconds is only the millisecond component of the elapsed TimeSpan, and TimeLeft
            // is not clamped, so it goes below zero once time runs out.
            TimeLeft -= gametime.ElapsedGameTime.Milliseconds;
        }      

        public void Draw(SpriteBatch spritebatch)
        {
            spritebatch.Draw(TextureEngine.GetTexture(textureName), new Rectangle(120+Index*55, Position.Y, 48, 48), Color.White);
        }
    }
}
