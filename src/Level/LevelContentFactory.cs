/*
 * Builds the dialog for a level: two images at fixed rectangles, then the name and text of each
 * quest of that level not yet completed, one quest per 140-pixel row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brarovan.GameObjects;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace Brarovan.Level
{
    public static class LevelContentFactory
    {
        public static DialogContent CreateLevelDialogContent(int levelId, SpriteFont font, List<int> completed)
        {
            var dialogContent = new DialogContent(font);

            // Graphics and GraphicsPositions are parallel lists, so each image is added together
            // with its rectangle; the same pairing holds for Texts and TextsPositions.
            dialogContent.Graphics.Add(TextureEngine.GetTexture("Level\\level" + levelId + "title"));
            dialogContent.GraphicsPositions.Add(new Rectangle(44, 70, 430, 70));

            dialogContent.Graphics.Add(TextureEngine.GetTexture("Level\\level1"));
            dialogContent.GraphicsPositions.Add(new Rectangle(90, 130, 339, 141));


            var quests = LevelQuestData.GetLevelQuests(levelId);

            // Poista ne, jotka on jo suoritettu
            quests = quests.Where(p => !completed.Contains(p.Id)).ToList();

            // Tehtävien nimet ja kuvaukset
            for (int i = 0; i < quests.Count; i++)
            {
                dialogContent.Texts.Add(quests[i].Name);
                // i counts only the quests left after filtering, so completed ones leave no gap:
                // the second quest shown has its name at y 420 and its text 30 pixels lower at
                // 450.
                dialogContent.TextsPositions.Add(new Vector2(110, 280 + i * 140));

                dialogContent.Texts.Add(quests[i].Text);
                dialogContent.TextsPositions.Add(new Vector2(110, 310 + i * 140));
            }

            return dialogContent;
        }
    }
}
