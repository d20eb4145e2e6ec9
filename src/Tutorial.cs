/*
 * Shows a five-step tutorial overlay with a pointing arrow, a text box and a hint for the current
 * step, and saves progress to game storage. tutorialIndex picks the step from three lists that are
 * kept in parallel. indexSeenAlready hides the overlay once that step has been seen. UpdateIndex
 * only moves the step forward and clears the seen flag. UpdateTutorial sets the flag and saves
 * when the matching page is reached.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Brarovan
{
    public class Tutorial
    {
        /// <summary>
        /// HandPositions, BoxPositions and Texts are indexed together, so tutorialIndex must stay
        /// from 0 to 4.
        /// </summary>
        public List<Rectangle> HandPositions;
        public List<Rectangle> BoxPositions;
        public List<string> Texts;

        public int tutorialIndex;
        public bool indexSeenAlready;

        private Game1 Game;

        public Tutorial(int index, bool seenAlready, Game1 game)
        {
            HandPositions = new List<Rectangle>();
            HandPositions.Add(new Rectangle(241, 348, 41, 180));
            HandPositions.Add(new Rectangle(1080, 179, 41, 180));
            HandPositions.Add(new Rectangle(94, 336, 41, 180));
            HandPositions.Add(new Rectangle(1024, -382, 41, 180));
            HandPositions.Add(new Rectangle(1057, 347, 41, 180));

            BoxPositions = new List<Rectangle>();
            BoxPositions.Add(new Rectangle(63, 239, 400, 225));
            BoxPositions.Add(new Rectangle(900, 70, 400, 225));
            BoxPositions.Add(new Rectangle(0, 120, 400, 225));
            BoxPositions.Add(new Rectangle(844, 335, 400, 225));
            BoxPositions.Add(new Rectangle(877, 238, 400, 225));

            Texts = new List<string>();
            Texts.Add("Enter in your first level \nby tapping level name.");
            Texts.Add("Tab screen and hero will \nwalk towards tapped location.");
            Texts.Add("You can attack when skill \ncooldown is over \nand opponent isn't attacking. \nTap skill to strike enemy.");
            Texts.Add("You can try to hit critically \nby dragging the bar from left\nto right. If you are accurate \nenough you will hit critically!");
            Texts.Add("Fighting battles requires 3 \nbattle energy. Battle energy \ngrants you always full health. \nBattles are hard so it's \ngood to have latest gear on.");

            tutorialIndex = index;
            indexSeenAlready = seenAlready;

            Game = game;
        }

        public void UpdateTutorial(int pageSeen)
        {
            // Only a page equal to the current step counts, and the save happens once, because the
            // flag stops it from repeating.
            if (!indexSeenAlready && pageSeen == tutorialIndex)
            {
                indexSeenAlready = true;
                Game.storage.LastSeenTutorialPage = tutorialIndex;
                Game.storage.SaveChanges();
            }
        }

        public void UpdateIndex(int newIndex)
        {
            // Lower or equal indices are ignored. This method sets TutorialPage in storage but
            // leaves SaveChanges to the caller.
            if (newIndex > tutorialIndex)
            {
                tutorialIndex = newIndex;
                indexSeenAlready = false;
                Game.storage.TutorialPage = newIndex;
            }
        }

        public void Draw(SpriteBatch spritebatch)
        {
            if (!indexSeenAlready)
            {
                spritebatch.Draw(TextureEngine.GetTexture("GUI2\\arrow"), HandPositions[tutorialIndex], Color.White);
                spritebatch.Draw(TextureEngine.GetTexture("GUI2\\tutorial"), BoxPositions[tutorialIndex], Color.White);
                int offset = 0;
                // Steps 3 and 4 have longer text, so it starts 30 px higher: the text sits at the
                // box origin plus (65, 73) instead of (65, 103).
                if (tutorialIndex == 3) offset = -30;
                if (tutorialIndex == 4) offset = -30;
                spritebatch.DrawString(TextureEngine.GetFont(4), Texts[tutorialIndex], 
                    new Vector2(BoxPositions[tutorialIndex].X+65, BoxPositions[tutorialIndex].Y+103+offset), Color.White);
                //special case
                if (tutorialIndex == 3)
                {
                    // Step 3 also draws an extra image at a fixed screen position.
                    spritebatch.Draw(TextureEngine.GetTexture("GUI2\\tutorial3"), new Rectangle(966, 596, 328, 78), Color.White);
                }
            }
        }
    }
}
