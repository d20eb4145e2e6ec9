/*
 * Builds a playable Level for a level id: a switch supplies per-level door, entrance and boss
 * coordinates, then the level's TMX map file is read as plain text and turned into one Block per
 * kept tile. Load must run first, because it sets the level field that GetLevelInfoFromFile reads
 * and fills. The map is not parsed as XML; width, height and the CSV data of the ground and
 * obstacle layers are found by searching for fixed markers and slicing the text between them.
 */
using System;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Brarovan.Level
{
    /// <summary>
    /// Lataa pelin sisällön 
    /// </summary>
    public class LevelLoader
    {
        /// <summary>
        /// Whole text of the last map file read; it stays here after parsing.
        /// </summary>
        private string contents;
        /// <summary>
        /// Level being built; Load sets it before parsing, and GetLevelInfoFromFile needs it
        /// non-null to name the file and collect blocks.
        /// </summary>
        private Level level;

        /// <summary>
        /// Ids outside 1 to 8, including 0, match no case and leave door and entrance at (0, 0) and
        /// the boss rectangle empty. The map file is read within this call, since
        /// GetLevelInfoFromFile contains no await and runs to its end before returning.
        /// </summary>
        public Level Load(int levelId, Game1 game)
        {
            Vector2 doorPosition = new Vector2();
            Vector2 entrancePosition = new Vector2();
            Rectangle bossPosition = new Rectangle(); 

            // Tasot on customitu manuaalisesti
            switch (levelId)
            {
                case 1:
                    doorPosition = new Vector2(651, 352);
                    entrancePosition = new Vector2(170, -220);
                    bossPosition = new Rectangle(-2260, -150, 100, 200);
                    break;

                case 2:
                    doorPosition = new Vector2(651, 422);
                    entrancePosition = new Vector2(400, 90);
                    bossPosition = new Rectangle(-2500, 60, 100, 200);
                    break;

                case 3:
                    doorPosition = new Vector2(651, 352);
                    entrancePosition = new Vector2(270, 80);
                    bossPosition = new Rectangle(-2500, -110, 100, 200);
                    break;

                case 4:
                    doorPosition = new Vector2(651, 352);
                    entrancePosition = new Vector2(400, -300);
                    bossPosition = new Rectangle(-2250, -250, 100, 200);
                    break;

                case 5:
                    doorPosition = new Vector2(651, 352);
                    entrancePosition = new Vector2(270, 80);
                    bossPosition = new Rectangle(-2500, -200, 100, 200);
                    break;

                case 6:
                    doorPosition = new Vector2(651, 402);
                    entrancePosition = new Vector2(270, -170);
                    bossPosition = new Rectangle(-5600, -50, 100, 200);
                    break;

                case 7:
                    doorPosition = new Vector2(651, 402);
                    entrancePosition = new Vector2(200, 130);
                    bossPosition = new Rectangle(-2400, -320, 100, 200);
                    break;

                case 8:
                    doorPosition = new Vector2(651, 402);
                    entrancePosition = new Vector2(100, -430);
                    bossPosition = new Rectangle(-2800, 200, 100, 200);
                    break;
                
            }

            level = new Level(game, doorPosition, entrancePosition, levelId);
            level.BossPosition = bossPosition;


            // Must follow the Level construction, since the file name comes from
            // level.LevelNumber. Because the method is async void, an exception it throws while
            // parsing is not thrown back to Load's caller.
            GetLevelInfoFromFile();


            return level;
        }

        /// <summary>
        /// Keeps every character except control characters, so line breaks and tabs inside a CSV
        /// block vanish: "1,2,\r\n3" becomes "1,2,3". Null in gives null out.
        /// </summary>
        private string RemoveControlCharacters(string inString)
        {
            if (inString == null) return null;

            var newString = new StringBuilder();
            foreach (var ch in inString)
            {
                if (!char.IsControl(ch))
                {
                    newString.Append(ch);
                }
            }
            return newString.ToString();
        }

        public async void GetLevelInfoFromFile()
        {
            int cols = 20;

            string fileName = "level" + level.LevelNumber + ".tmx";

            using (var stream = TitleContainer.OpenStream(fileName))
            using (var reader = new System.IO.StreamReader(stream))
            {
                contents = reader.ReadToEnd();

                int from = 0, to = 1;

                // Tallenna kartan leveys
                from = contents.IndexOf("width", from) + 7;
                // The +7 skips the seven characters of width=" so from lands on the first digit,
                // and the value ends at the next quote; width="20" yields "20". This takes the
                // first "width" in the file.
                to = contents.IndexOf("\"", from);
                string levelWidth = contents.Substring(from, to - from);
                cols = int.Parse(levelWidth); 

                // Tallenna kartan korkeus
                from = contents.IndexOf("height", from) + 8;
                // The search starts at the width value, so this finds the first "height" after it;
                // +8 skips height=" the same way.
                to = contents.IndexOf("\"", from);
                string levelHeight = contents.Substring(from, to - from);
                int rows = int.Parse(levelHeight); 

                // Ground
                from = contents.IndexOf("\"ground\"");
                // The quoted layer name locates the layer, then +5 skips csv"> to the first value,
                // and the data runs to the next '<'. Each marker must be present, since IndexOf
                // returns -1 when it is not.
                from = contents.IndexOf("csv", from) + 5;
                to = contents.IndexOf("<", from);
                string groundData = contents.Substring(from, to - from);
                groundData = RemoveControlCharacters(groundData);
                // Splitting gives one token per cell in row order; an empty or non-numeric token
                // makes int.Parse in the loop throw.
                string[] groundDataArray = groundData.Split(',');

                // Obstacles
                from = contents.IndexOf("\"obstacles\"");
                from = contents.IndexOf("csv", from) + 5;
                to = contents.IndexOf("<", from);
                string obstacleData = contents.Substring(from, to - from);
                obstacleData = RemoveControlCharacters(obstacleData);
                // The loop indexes this array with the ground index i, so the obstacle layer needs
                // at least as many entries as the ground layer.
                string[] obstacleDataArray = obstacleData.Split(',');


                // Tää on hardcoodattu tässä nyt, koska meillä on vain 1 sprite
                int[] groundTextureArray = { 32 };

                int[] obstacletextureArray = { 1 };


                // Alimman layerin tile-id:t
                for (int i = 0; i < groundDataArray.Length; i++)
                {
                    int tileId = int.Parse(groundDataArray[i]);
                    
                    // Määritä sprite, jota halutaan käyttää, mutta ensin määritä tarvittavat muuttujat
                    int texture = 0;
                    // 32 serves as the number of tiles per sheet row: it is the divisor that turns
                    // a tile id into a column and a row.
                    int actualTileId = groundTextureArray[texture];
                    int actualTileIdTemp = groundTextureArray[texture];
                    int actualTileMargin = obstacletextureArray[texture];

                    
                    // Spriten id
                    int val = tileId;

                    int index = 0;

                    // Määritä sprite, josta tämä laatta on muodostettu
                    int xActual = 0;
                    int yActual = 0;
                    // Id 0 marks an empty cell and keeps the source at (0, 0).
                    if (val > 0)
                    {
                        // Ids count from 1: id 40 gives x (39 % 32) * 32 = 224 and y 32, and id 32
                        // the last sprite of the first row.
                        xActual = (((val - 1) % actualTileId) * 32);
                        yActual = (((val - 1) / actualTileId) * 32);
                    }

                    // Määritä source spriten laatoitus
                    Rectangle sourceGroundRect = new Rectangle(xActual, yActual, 32, 32);


                    // Samat toistot tässä obstacles bla bla
                    int obstacleTileId = int.Parse(obstacleDataArray[i]);

                    index = 0;
                    Rectangle sourceRect = new Rectangle(0, 0, 32, 32);

                    bool hasObstacle = false;
                    // Jos tässä smibelissä on jotakin, niin määritetään textuuri
                    if (obstacleTileId > 0)
                    {
                        hasObstacle = true;

                        int ttid = groundTextureArray[index];
                        actualTileId = groundTextureArray[index];
                        actualTileMargin = obstacletextureArray[index];
                        val = obstacleTileId;

                        if (val == 1766)
                        {
                            var ae = "Tässä on pomo!";
                        }


                        xActual = 0;
                        yActual = 0;
                        if (val > 0)
                        {
                            // Same id-to-sheet mapping as the ground: obstacle id 65 gives x (64 %
                            // 32) * 32 = 0 and y (64 / 32) * 32 = 64.
                            xActual = (((val - 1) % actualTileId) * 32);
                            yActual = (((val - 1) / actualTileId) * 32);
                        }


                        // Määritä source spriten laatoitus
                        sourceRect = new Rectangle(xActual, yActual, 32, 32);
                    }
                    else
                        if (tileId == 73)
                        {

                            // A cell with no obstacle and ground id 73 gets no Block at all, so
                            // LevelBlocks can hold fewer entries than the map has cells.
                            continue;
                        }

                    // position keksitään indeksin mukaan
                    int x = 0;
                    int y = 0;
                    // Cells run left to right, then down, cols per row: with cols 20, cell 45 sits
                    // at x (45 % 20) * 32 = 160 and y (45 / 20) * 32 = 64; cell 0 keeps (0, 0),
                    // which the formula also gives.
                    if (i > 0)
                    {
                        x = (i % cols) * 32;
                        y = (i / cols) * 32;

                    }

                    Rectangle position = new Rectangle(x, y, 32, 32);


                    // Every block gets the same enemy id and probability and starts as Obstacle
                    // even when hasObstacle is false; both texture indexes are 0 here.
                    Block block = new Block()
                                        {
                                            EnemyId = "01",
                                            EnemyProb = 10,
                                            hasObstacle = hasObstacle,
                                            Position = position,
                                            SourceTextureRect = sourceGroundRect,
                                            GroundTexture = texture,
                                            SourceObstacleTextureRect = sourceRect,
                                            ObstacleTexture = index,
                                            blockType = BlockType.Obstacle,
                                        };
                    
                    // Jos kohtaa olisi arkku, niin vaihdetaan typpi väliaikaisesti
                    if (obstacleTileId == 1145)
                        block.blockType = BlockType.Chest;

                    level.LevelBlocks.Add(block);

                }
            }
        }

        /// <summary>
        /// Does no setup; Load assigns the loader's state.
        /// </summary>
        public LevelLoader()
        { 
        }
    }
}
