/*
 * Draws one attack bar: an Animation built from the background texture sits at StartPos, and the
 * foreground texture is stretched over it to a width the caller passes each frame. Update only
 * re-pins the animation to StartPos, while Draw both advances and renders it, so the animation
 * moves only on frames where Draw runs.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Brarovan
{
    public class MyGesture
    {
        public Animation anim;

        public Vector2 StartPos { get; set; }

        public int Width { get; set; }

        public TimeSpan startTime { get; set; }

        public TimeSpan endTime { get; set; }

        public Texture2D bg { get; set; }

        public Texture2D fg { get; set; }

        public float DamagePercentage { get; set; }

        public bool crit { get; set; }

        public MyGesture(Texture2D b,Texture2D f,Vector2 vector)
        {
            this.bg = b;
            this.fg = f;
            anim = new Animation(0, 0);
            anim.Initialize(b, vector, 330, 20, 50, Color.White, 1f, true);
            this.StartPos = vector;
            this.DamagePercentage = 0;
            this.crit = false;
        }

        public void Update()
        {
           anim.Position = StartPos; 
        }

        public void Draw(SpriteBatch spriteBatch,int w,GameTime gametime)
        {
            anim.Update(gametime);
            anim.Draw(spriteBatch,false);
            if (w > 1)
            {
                // The fill begins 165 pixels left of StartPos and 14 above it, and grows
                // rightward; a width of 0 or 1 draws no fill.
                spriteBatch.Draw(fg, new Rectangle((int)StartPos.X - 165,(int)StartPos.Y - 14,w,28),Color.White);
            }
        }
    }
}
