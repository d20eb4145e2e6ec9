/*
 * Shows the player's level and progress toward the next level as a bar whose fill width follows
 * the share of this level's experience already earned. Update must run before Draw, since it sets
 * Level, the delta counts and Width. Draw renders the fill, the frame and the texts, and when
 * animate is set it alternates the frame texture on a timer kept in lastframetime.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Brarovan.GameObjects
{
    public class XPbar
    {
        public Texture2D Bar;
        public Texture2D Bar2;
        public Texture2D Bar3;
        public Texture2D BG;
        public int Width { get; set; }
        public int Wait { get; set; }
        public Rectangle Position { get; set; }

        public int StringX { get; set; }

        private Game1 CurrentGame { get; set; }

        public string Level { get; set; }

        public XPbar(int x,int y,Game1 game)
        {
            Position = new Rectangle(x, y, 180, 90);
            this.Width = 1;
            Bar = TextureEngine.GetTexture("GUI2\\xp-box");
            Bar2 = TextureEngine.GetTexture("GUI2\\xp-box2");
            Bar3 = TextureEngine.GetTexture("GUI2\\xp-box3");
            BG = TextureEngine.GetTexture("GUI2\\xp-box-bg");
            this.CurrentGame = game;
        } 

        public int CurrentXP { get; set; }

        public int RequiredXP { get; set; }

        public int RequiredDelta { get; set; }

        public int CurrentDelta { get; set; }

        public bool animate = false;

        public int currentFrame = 0;

        public int lastframetime = 0;

        public void Update(double xp,int level)
        {
            this.Level = level.ToString();
            // Both thresholds come from the same function one level apart, so the bar measures
            // only progress inside the current level.
            double required = ExperienceService.XPNextLevel(level);
            double prevXp = ExperienceService.XPNextLevel(level - 1);
            RequiredDelta = (int)(required - prevXp);
            CurrentDelta = (int)(xp - prevXp);
            CurrentXP = (int)xp;
            RequiredXP = (int)required;
            // Zero experience or a zero threshold gives the minimum 1-pixel fill without dividing.
            if (xp == 0 || required == 0)
            {
                this.Width = 1;
            }
            else
            {
                double delta = xp - prevXp;
                double reqDelta = required - prevXp;

                double value = 1;
                if (delta > 0 && reqDelta > 0)
                {
                 
                    // Example: prevXp 100, required 200 and xp 150 give 50 of 100, which is 50
                    // percent; times 1.15 that is 57.5, cut to a Width of 57, and a completed
                    // level reaches 115.
                    value = (delta / reqDelta) * 100;
                    value *= 1.15;
                }
                int fillWidth = (int)value;
                // Width never drops below 1, including when xp sits at or below the previous
                // threshold.
                if (fillWidth > 1)
                    this.Width = fillWidth;
                else
                    this.Width = 1;
            }
        }

        public void Draw(SpriteBatch spriteBatch, GameTime gametime)
        {
            // The fill starts 30 pixels into the frame and is drawn first, so the frame texture is
            // drawn over it.
            spriteBatch.Draw(BG,new Rectangle(Position.X + 30,Position.Y + 9 , Width,70),Color.White);
            if (!animate)
                spriteBatch.Draw(Bar, Position, Color.White);
            else
            {
                // Elapsed milliseconds build up until they pass 90; then the frame flips between 0
                // and 1 and the counter restarts, and the tick that flips adds no time.
                if (lastframetime > 90)
                {
                    currentFrame++;
                    if (currentFrame > 1)
                        currentFrame = 0;
                    lastframetime = 0;
                }
                else
                    lastframetime = lastframetime + (int)gametime.ElapsedGameTime.TotalMilliseconds;
                switch (currentFrame)
                {
                    case 0:
                        spriteBatch.Draw(Bar, Position, Color.White);
                        break;
                    case 1:
                        spriteBatch.Draw(Bar2, Position, Color.White);
                        break;
                    case 2:
                        spriteBatch.Draw(Bar3, Position, Color.White);
                        break;
                }
            }
            
            spriteBatch.DrawString(TextureEngine.GetFont(4),"LEVEL " + this.Level,new Vector2(Position.X + 54,Position.Y + 25),Color.White);
            // The text shows progress within the level, not total experience, for example 50/100.
            spriteBatch.DrawString(TextureEngine.GetFont(2),CurrentDelta.ToString() + "/" + RequiredDelta.ToString(),new Vector2(Position.X + 65,Position.Y + 46),Color.White);
        }

    }
}
