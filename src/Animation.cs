/* Animation.cs
 * 
 * Handles the use of a sprite strip, with basic animation control
 */

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Brarovan
{
    /// <summary>
    /// Plays a single-row sprite strip. Initialize with a texture must run before Update, and Draw
    /// only paints the rectangles the latest Update computed.
    /// </summary>
    public class Animation
    {
        public string Name{ get; set; }
		public int intID { get; set; }
        /// <summary>
        /// fixY shifts every frame vertically. fixX is multiplied by currentFrame, so later frames
        /// drift further right: fixX 4 places frame 3 twelve pixels right.
        /// </summary>
        public int fixY { get; set; }
        public int fixX { get; set; }
        Texture2D spriteStrip;
        float scale;
        int elapsedTime;
        int frameTime;
        int frameCount;
        Color color;
        Rectangle sourceRect = new Rectangle();
        Rectangle destinationRect = new Rectangle();

        public int FrameWidth;
        public int FrameHeight;
        public bool Active;
        public bool Looping;
        public Vector2 Position;

        public Animation(int y = 0, int x = 0)
        {
            fixY = y;
            fixX = x;
        }
        public void Initialize(Texture2D texture, Vector2 position, int frameWidth, int frameHeight, int frametime, Color color, float scale, bool looping)
        {
            this.color = color;
            FrameWidth = frameWidth;
            FrameHeight = frameHeight;

            // Integer division: a 400-pixel strip with 96-pixel frames gives 4 frames, and the
            // last 16 pixels are never shown. A frameWidth of zero throws.
            frameCount = texture.Width / frameWidth;
            frameTime = frametime;


            this.scale = scale;

            Looping = looping;
            Position = position;
            spriteStrip = texture;

            elapsedTime = 0;
            currentFrame = 0;

            Active = true;
        }
        /// <summary>
        /// Rewinds without touching Active, so a finished non-looping animation stays hidden until
        /// Active is set again.
        /// </summary>
        public void Initialize()
        {

            elapsedTime = 0;
            currentFrame = 0;
        }
        public void Update(GameTime gameTime)
        {

            if (!Active) return;
            elapsedTime += (int)gameTime.ElapsedGameTime.TotalMilliseconds;

            // At most one frame advances per Update, and the overshoot is dropped. With 16 ms
            // ticks and frameTime 50, the frame changes on the fourth tick, at 64 ms.
            if (elapsedTime > frameTime)
            {
                currentFrame++;

                if (currentFrame == frameCount)
                {
                    currentFrame = 0;
                    if (!Looping)
                        Active = false;
                }
                elapsedTime = 0;
            }
            sourceRect = new Rectangle(currentFrame * FrameWidth, 0, FrameWidth, FrameHeight);
            // Position is the centre of the scaled frame: FrameWidth 100 at scale 0.5 and X 200
            // gives a 50-wide rectangle starting at 175.
            destinationRect = new Rectangle((int)Position.X - (int)(FrameWidth * scale) / 2 + currentFrame * fixX,
            (int)Position.Y - (int)(FrameHeight * scale) / 2 + fixY,
            (int)(FrameWidth * scale),
            (int)(FrameHeight * scale));
        }
        public void Draw(SpriteBatch spriteBatch, bool flip = false)
        {
            if (Active)
            {
                if(flip)
                    spriteBatch.Draw(spriteStrip, destinationRect, sourceRect, color, 0, new Vector2(), SpriteEffects.FlipHorizontally, 0f);
                else
                    spriteBatch.Draw(spriteStrip, destinationRect, sourceRect, color);
            }
        }
        public int currentFrame { get; set; }

        /// <summary>
        /// One pass in milliseconds: 4 frames of 50 ms give 200. The overshoot dropped in Update
        /// makes real playback longer.
        /// </summary>
        public int AnimationLength { get { return frameTime * frameCount; } }



    }
}
