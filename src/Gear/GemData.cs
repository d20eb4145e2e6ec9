/*
 * Defines gem records and the dialog layouts that display them. GetGem maps ids 1 to 10 to fixed
 * Gem values, with Data1 holding the bonus amount for the stat named by Type. Ids 5 to 8 add a
 * GoldPrice, and ids 9 and 10 add CurrencyPrice 1 with LevelRequirement 8. Both dialog builders
 * take such a Gem and fill a DialogContent by appending each text together with its position and
 * each texture together with its rectangle, which keeps the paired lists aligned index for index.
 */
using System;
using Brarovan.GameObjects;
using Microsoft.Xna.Framework;

namespace Brarovan.Gear
{
    /// <summary>
    /// Plain data holder. GetGem never sets Data2, so it stays 0 for every gem defined here.
    /// </summary>
    public class Gem
    {
        public int Id { get; set; }
        public GemType Type { get; set; }
        public int Data1 { get; set; }
        public int Data2 { get; set; }
        public string Name { get; set; }
        public int GoldPrice { get; set; }
        public int CurrencyPrice { get; set; }
        public int LevelRequirement { get; set; }
    }


    public static class GemData
    {
        public static Gem GetGem(int id)
        {
            // Fallback for ids without a case, including 0: a Gem with Id 0, null Name and all
            // numbers 0, since there is no default branch to replace it.
            var gem = new Gem();

            switch (id)
            {
                case 1:
                    // Basic gems 1 to 4 set no price, so GoldPrice and CurrencyPrice stay 0. The
                    // Health gem gives Data1 5 where the other stats give 1.
                    gem = new Gem() { Id = 1, Type = GemType.Strength, Data1 = 1, Name = "BASIC RED GEM", LevelRequirement = 0 };
                    break;
                case 2:
                    gem = new Gem() { Id = 2, Type = GemType.Speed, Data1 = 1, Name = "BASIC YELLOW GEM" ,LevelRequirement = 0};
                    break;
                case 3:
                    gem = new Gem() { Id = 3, Type = GemType.Health, Data1 = 5, Name = "BASIC BLUE GEM", LevelRequirement = 0 };
                    break;
                case 4:
                    gem = new Gem() { Id = 4, Type = GemType.Spirit, Data1 = 1, Name = "BASIC GREEN GEM" ,LevelRequirement = 0};
                    break; 

// specials

                case 5:
                    gem = new Gem() { Id = 5, Type = GemType.Strength, Data1 = 2, Name = "ORANGE GEM", LevelRequirement = 0, GoldPrice = 35 };
                    break;
                case 6:
                    gem = new Gem() { Id = 6, Type = GemType.Health, Data1 = 10, Name = "PURPLE GEM", LevelRequirement = 0 , GoldPrice = 35};
                    break;
                case 7:
                    gem = new Gem() { Id = 7, Type = GemType.Strength, Data1 = 3, Name = "LARGE RED GEM", LevelRequirement = 0 , GoldPrice = 100};
                    break;
                case 8:
                    gem = new Gem() { Id = 8, Type = GemType.Speed, Data1 = 2, Name = "LARGE YELLOW GEM", LevelRequirement = 0 , GoldPrice = 70};
                    break;

                case 9:
                    // Data1 150 is shown as "+150" by both dialog builders.
                    gem = new Gem() { Id = 9, Type = GemType.Health, Data1 = 150, Name = "STAR GEM" ,CurrencyPrice= 1 ,LevelRequirement = 8};
                    break;
                case 10:
                    gem = new Gem() { Id = 10, Type = GemType.Strength, Data1 = 20, Name = "POLISHED GEM" , CurrencyPrice= 1 ,LevelRequirement = 8};
                    break;
            
            }

            return gem;
        }

        /// <summary>
        /// Full layout: the title at (200,95), a 70x70 frame at (120,95) and the gem icon at
        /// (123,99) sized 64x64, so the icon sits 3 px in from the left and 4 px down inside the
        /// frame. The stat label follows, then "+Data1" at (325,135) and a footer line.
        /// </summary>
        public static DialogContent CreateDialogContent(Gem g)
        {
            var content = new DialogContent(TextureEngine.GetFont(5));
            content.Texts.Add(g.Name);
            content.TextsPositions.Add(new Vector2(200, 95));

            content.Graphics.Add(TextureEngine.GetTexture("GUI\\skillboxsmall"));
            content.GraphicsPositions.Add(new Rectangle(120, 95, 70, 70));

            // The texture path is built from Id: id 7 loads Gems\gem7, and a fallback Gem with Id
            // 0 would request gem0.
            content.Graphics.Add(TextureEngine.GetTexture("Gems\\gem" + g.Id));
            content.GraphicsPositions.Add(new Rectangle(123, 99, 64, 64));

            // A Type with no case adds no label, but the value text below is still added. Each
            // case adds a text and its position together, so the two lists never drift apart.
            switch (g.Type)
            {
                case GemType.Strength:
                    content.Texts.Add("Strength:");
                    content.TextsPositions.Add(new Vector2(200, 135));
                    break;
                case GemType.Spirit:
                    content.Texts.Add("Spirit:");
                    content.TextsPositions.Add(new Vector2(200, 135));
                    break;
                case GemType.Speed:
                    content.Texts.Add("Speed:");
                    content.TextsPositions.Add(new Vector2(200, 135));
                    break;
                case GemType.Health:
                    content.Texts.Add("Health:");
                    content.TextsPositions.Add(new Vector2(200, 135));
                    break;
            }
            content.Texts.Add("+" + g.Data1.ToString());
            content.TextsPositions.Add(new Vector2(325, 135));

            content.Texts.Add("- Used to empower gear -");
            content.TextsPositions.Add(new Vector2(120, 250));

            return content;
        }

        /// <summary>
        /// Compact layout that uses font 4 instead of 5, adds the owned count over the frame and
        /// drops the footer line.
        /// </summary>
        public static DialogContent CreateShortDialogContent(Gem g, int count)
        {
            var content = new DialogContent(TextureEngine.GetFont(4));
            content.Texts.Add(g.Name);
            content.TextsPositions.Add(new Vector2(200, 95));

            content.Graphics.Add(TextureEngine.GetTexture("GUI\\skillboxsmall"));
            content.GraphicsPositions.Add(new Rectangle(120, 95, 70, 70));

            content.Graphics.Add(TextureEngine.GetTexture("Gems\\gem" + g.Id));
            content.GraphicsPositions.Add(new Rectangle(123, 99, 64, 64));

            content.Texts.Add(count.ToString());
            // Counts with two or more digits start 12 px further left: count 12 is drawn at x 162,
            // count 7 at x 174, and counts of 100 or more also use 162.
            if (count > 9)
            {
                content.TextsPositions.Add(new Vector2(162, 140));
            }
            else
            {
                content.TextsPositions.Add(new Vector2(174, 140));
            }

                switch (g.Type)
                {
                    case GemType.Strength:
                        content.Texts.Add("Strength:");
                        content.TextsPositions.Add(new Vector2(200, 135));
                        break;
                    case GemType.Spirit:
                        content.Texts.Add("Spirit:");
                        content.TextsPositions.Add(new Vector2(200, 135));
                        break;
                    case GemType.Speed:
                        content.Texts.Add("Speed:");
                        content.TextsPositions.Add(new Vector2(200, 135));
                        break;
                    case GemType.Health:
                        content.Texts.Add("Health:");
                        content.TextsPositions.Add(new Vector2(200, 135));
                        break;
                }
            content.Texts.Add("+" + g.Data1.ToString());
            content.TextsPositions.Add(new Vector2(325, 135));


            return content;
        }
    }
}
