/*
 * Maps a level id to a hard-coded LevelListItem with its name, boss id, battle id and story page.
 * For ids 1 to 8, BattleId is id minus 1 and StoryPage is 2 × id + 2, so level 5 gets battle 4 and
 * page 12; boss ids follow no pattern. Id 0 gets the same values as id 1, and every Text is empty.
 */
namespace Brarovan.Level
{
    public class LevelData
    {
        /// <summary>
        /// Each call builds a new LevelListItem, so changes to one result's properties do not reach
        /// later calls.
        /// </summary>
        public static LevelListItem GetLevel(int id)
        {
            // Fallback for ids with no case: an item built from id 0, whose Name is null and whose
            // BossId, BattleId and StoryPage are 0, unlike the case for 0 itself.
            LevelListItem ret = new LevelListItem(0);

            // Every matched case replaces the fallback, so the constructor and its quest lookup
            // run a second time with the real id.
            switch (id)
            {
                case 0:
                    ret = new LevelListItem(id) { 
                        Id = id, 
                        Name="OUT FROM THE WOODS", 
                        Text="",
                        BossId = 10,
                        BattleId = 0,
                        StoryPage = 4,
                    };
                    break;

                case 1:
                    ret = new LevelListItem(id)
                    {
                        Id = id,
                        Name = "OUT FROM THE WOODS",
                        Text = "",
                        BossId = 10,
                        BattleId = 0,
                        StoryPage = 4,
                    };
                    break;


                case 2:
                    ret = new LevelListItem(id)
                    {
                        Id = id,
                        Name = "THE VILLAGE",
                        Text = "",
                        BossId = 7,
                        BattleId = 1,
                        StoryPage = 6,
                    };
                    break;

                case 3:
                    ret = new LevelListItem(id)
                    {
                        Id = id,
                        Name = "MOUNTAINS",
                        Text = "",
                        BossId = 3,
                        BattleId = 2,
                        StoryPage = 8,
                    };
                    break;

                case 4:
                    ret = new LevelListItem(id)
                    {
                        Id = id,
                        Name = "THE TOWER",
                        Text = "",
                        BossId = 6,
                        BattleId = 3,
                        StoryPage = 10,
                    };
                    break;

                case 5:
                    ret = new LevelListItem(id)
                    {
                        Id = id,
                        Name = "THE CLIFFS",
                        Text = "",
                        BossId = 8,
                        BattleId = 4,
                        StoryPage = 12,
                    };
                    break;

                case 6:
                    ret = new LevelListItem(id)
                    {
                        Id = id,
                        Name = "THE FIELDS",
                        Text = "",
                        BossId = 14,
                        BattleId = 5,
                        StoryPage = 14,
                    };
                    break;

                case 7:
                    ret = new LevelListItem(id)
                    {
                        Id = id,
                        Name = "THE GATE",
                        Text = "",
                        BossId = 5,
                        BattleId = 6,
                        StoryPage = 16,
                    };
                    break;

                case 8:
                    ret = new LevelListItem(id)
                    {
                        Id = id,
                        Name = "THE CASTLE",
                        Text = "",
                        BossId = 4,
                        BattleId = 7,
                        StoryPage = 18,
                    };
                    break;
            }


            // An id below 0 or above 8 returns the fallback, whose Id is 0 rather than the id
            // asked for.
            return ret;
        }
    }

}
