/*
 * Keeps the game's textures and fonts in static lists that the whole program shares. Init must run
 * first: it fills TextureNames with every asset path in a fixed order, loads all fonts at once
 * through the ContentManager it is given, and creates the lists that LoadNext fills. LoadNext then
 * loads one texture per call by its position in TextureNames, appending it to Textures and, when
 * the path starts with Level\, also to LevelTextures, so textures exist only once callers have
 * stepped through the indexes. GetTexture finds a loaded texture by its Name, GetLevelTexture by
 * its position among the loaded Level textures, and GetFont by its position in the font list.
 */
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;

using BetterHeroAndroid;

namespace Brarovan
{
    /// <summary>
    /// All state is static, so every caller shares one set of lists and there is no instance to
    /// create; the getters see only what LoadNext has appended so far.
    /// </summary>
    public static class TextureEngine
    {
        /// <summary>
        /// Every texture LoadNext has loaded, in the order of the calls rather than the order of
        /// TextureNames; GetTexture scans it by Name.
        /// </summary>
        private static List<Texture2D> Textures;
        /// <summary>
        /// The subset of Textures whose path began with Level\, also in call order; GetLevelTexture
        /// indexes it directly, so its positions shift if Level names are loaded out of order,
        /// twice, or skipped.
        /// </summary>
        private static List<Texture2D> LevelTextures;
        /// <summary>
        /// Filled completely inside Init, unlike the textures, so fonts can be used as soon as Init
        /// returns.
        /// </summary>
        private static List<SpriteFont> Fonts;
        /// <summary>
        /// Public and addressed by position: LoadNext takes an index into this list, so inserting
        /// or removing a name in the middle renumbers every later entry for every caller that loads
        /// by index.
        /// </summary>
        public static List<string> TextureNames;

        /// <summary>
        /// Loads the single asset at position index and appends it; callers step index from 0 to
        /// TextureNames.Count - 1 to load everything. Init must have run, or TextureNames is null,
        /// and an index outside the list throws ArgumentOutOfRangeException before anything is
        /// loaded. Calling it twice for one index appends the texture twice.
        /// </summary>
        public static void LoadNext(int index, AndroidContentManager contentManager)
        {
            // This load goes through an AndroidContentManager, not the ContentManager Init used
            // for fonts; nothing here catches, so anything Load throws passes straight to the
            // caller and neither list changes.
            Texture2D texture = contentManager.Load<Texture2D>(TextureNames[index]);
            // A null result is dropped without notice: neither list grows, and when it is a Level
            // texture, every later Level texture sits one position lower in LevelTextures.
            if (texture != null)
            {
                Textures.Add(texture);
                // The test is a prefix match on the literal text Level followed by a backslash, so
                // Level\tileset matches while GUI\levelPreviewSmall, though listed among the Level
                // names, does not.
                if (TextureNames[index].StartsWith(@"Level\"))
                    LevelTextures.Add(texture);
            }
        }
        /// <summary>
        /// Builds the name table and loads the fonts; it loads no textures itself. Calling it again
        /// replaces all four lists with new ones, so textures loaded earlier can no longer be
        /// reached through GetTexture or GetLevelTexture and LoadNext must start over from index 0.
        /// </summary>
        public static void Init(ContentManager contentManager)
        {
            TextureNames = new List<string>();
            Textures = new List<Texture2D>();

            #region Page 0
            // The position of each Add is the index LoadNext uses: Story\story1 is index 0 and
            // Story\story20 is index 19.
            TextureNames.Add(@"Story\story1");
            TextureNames.Add(@"Story\story2");
            TextureNames.Add(@"Story\story3");
            TextureNames.Add(@"Story\story4");
            TextureNames.Add(@"Story\story5");

            TextureNames.Add(@"Story\story6");
            TextureNames.Add(@"Story\story7");
            TextureNames.Add(@"Story\story8");
            TextureNames.Add(@"Story\story9");
            TextureNames.Add(@"Story\story10");

            TextureNames.Add(@"Story\story11");
            TextureNames.Add(@"Story\story12");
            TextureNames.Add(@"Story\story13");
            TextureNames.Add(@"Story\story14");
            TextureNames.Add(@"Story\story15");

            TextureNames.Add(@"Story\story16");
            TextureNames.Add(@"Story\story17");
            TextureNames.Add(@"Story\story18");
            TextureNames.Add(@"Story\story19");
            TextureNames.Add(@"Story\story20");



            // Index 20, the first entry after the twenty story pages.
            TextureNames.Add(@"Map\mapj");
            TextureNames.Add(@"Map\flag");
            TextureNames.Add(@"GUI\coins");
            TextureNames.Add(@"GUI\crystal");
            TextureNames.Add(@"GUI\messageBig"); 
            TextureNames.Add(@"GUI\box75");
            TextureNames.Add(@"GUI\button64");

            TextureNames.Add(@"GUI\textBG32");
            TextureNames.Add(@"GUI\textBG43");
            TextureNames.Add(@"GUI\textBG51");
            TextureNames.Add(@"GUI\textBG55");
            TextureNames.Add(@"GUI\textBG74");
            TextureNames.Add(@"GUI\tabright");
            TextureNames.Add(@"GUI\tableft");
            TextureNames.Add(@"GUI\locked");
            TextureNames.Add(@"GUI\skillboxsmall");
            TextureNames.Add(@"GUI2\onlinebattle");
            TextureNames.Add(@"GUI2\onlineself");
            TextureNames.Add(@"GUI2\equip");
            TextureNames.Add(@"GUI2\HUD");
            TextureNames.Add(@"GUI2\buygearbg");
            TextureNames.Add(@"GUI2\battleSelect");
            TextureNames.Add(@"GUI2\dialogbig");
            TextureNames.Add(@"GUI2\dialogmedium");
            TextureNames.Add(@"GUI2\dialogsmall");
            TextureNames.Add(@"GUI2\head");
            TextureNames.Add(@"GUI2\xp-box-bg");
            TextureNames.Add(@"GUI2\xp-box");
            TextureNames.Add(@"GUI2\xp-box2");
            TextureNames.Add(@"GUI2\xp-box3");
            TextureNames.Add(@"GUI2\healthbar");
            TextureNames.Add(@"GUI2\healthbarbg");
            TextureNames.Add(@"GUI2\btn-buy");
            TextureNames.Add(@"GUI2\exitlevel");
            TextureNames.Add(@"GUI2\needcoins");
            TextureNames.Add(@"GUI2\btn-cancel-small");
            TextureNames.Add(@"GUI2\btn-close-small");
            TextureNames.Add(@"GUI2\btn-close");
            TextureNames.Add(@"GUI2\btn-empower");
            TextureNames.Add(@"GUI2\btn-equip");
            TextureNames.Add(@"GUI2\btn-learn");            
            TextureNames.Add(@"GUI2\btn-ok");
            TextureNames.Add(@"GUI2\btn-sell");
            TextureNames.Add(@"GUI2\btn-start");
            TextureNames.Add(@"GUI2\btn-takeoff");
            TextureNames.Add(@"GUI2\ratepage");
            TextureNames.Add(@"GUI2\btn-readmore");
            TextureNames.Add(@"GUI2\btn-upgrade");
            TextureNames.Add(@"GUI2\btn-battle");
            TextureNames.Add(@"GUI2\btn-rebirth");
            TextureNames.Add(@"GUI2\btn-getmore");
            TextureNames.Add(@"GUI2\getcrystals");
            TextureNames.Add(@"GUI2\hero");
            TextureNames.Add(@"GUI2\Rebirth");
            TextureNames.Add(@"GUI2\rewardCoins");
            TextureNames.Add(@"GUI2\rewardXP");
            TextureNames.Add(@"GUI2\rewardLB");
            TextureNames.Add(@"GUI2\victory");
            TextureNames.Add(@"GUI2\window");
            TextureNames.Add(@"GUI2\battle0");
            TextureNames.Add(@"GUI2\battle1");            
            TextureNames.Add(@"GUI2\battle2");
            TextureNames.Add(@"GUI2\battle3");
            TextureNames.Add(@"GUI2\battle4");
            TextureNames.Add(@"GUI2\battle5");
            TextureNames.Add(@"GUI2\battle6");
            TextureNames.Add(@"GUI2\battle7");
            
            // Titles and previews are interleaved for battles 0 to 2 and then split into separate
            // runs, so index arithmetic over these entries cannot assume a fixed stride.
            TextureNames.Add(@"GUI2\battleTitle0");
            TextureNames.Add(@"GUI2\battle0preview");

            TextureNames.Add(@"GUI2\battleTitle1");
            TextureNames.Add(@"GUI2\battle1preview");

            TextureNames.Add(@"GUI2\battleTitle2");
            TextureNames.Add(@"GUI2\battle2preview");
            TextureNames.Add(@"GUI2\battle3preview");
            TextureNames.Add(@"GUI2\battle4preview");
            TextureNames.Add(@"GUI2\battle5preview");
            TextureNames.Add(@"GUI2\battle6preview");
            TextureNames.Add(@"GUI2\battle7preview");


            TextureNames.Add(@"GUI2\battleTitle3");
            TextureNames.Add(@"GUI2\battleTitle4");
            TextureNames.Add(@"GUI2\battleTitle5");
            TextureNames.Add(@"GUI2\battleTitle6");
            TextureNames.Add(@"GUI2\battleTitle7");

            TextureNames.Add(@"GUI2\rewardCurrency");
            TextureNames.Add(@"GUI2\defeated");
            TextureNames.Add(@"GUI2\gamenews");
            TextureNames.Add(@"GUI2\levelup");
            TextureNames.Add(@"GUI2\leveluptextbg");
            TextureNames.Add(@"GUI2\begin2");
            TextureNames.Add(@"GUI2\inventory");
            TextureNames.Add(@"GUI2\geargems");
            TextureNames.Add(@"GUI2\earned");
            TextureNames.Add(@"GUI2\ribbonbig");
            TextureNames.Add(@"GUI2\TierBg");
            TextureNames.Add(@"GUI2\TierRewards");
            TextureNames.Add(@"GUI2\epicenergy");
            TextureNames.Add(@"GUI2\onlineenergy");
            TextureNames.Add(@"GUI2\epicenergy1");
            TextureNames.Add(@"GUI2\purchasedone");
            TextureNames.Add(@"GUI2\potion");
            TextureNames.Add(@"GUI2\btnExitLevel");
            TextureNames.Add(@"GUI2\level1ribbon");
            TextureNames.Add(@"GUI2\ribbon1");
            TextureNames.Add(@"GUI2\waterwall");
            TextureNames.Add(@"GUI2\rewardtitle");
            TextureNames.Add(@"GUI2\damagedonepage");
            TextureNames.Add(@"GUI2\ribbon");
            TextureNames.Add(@"GUI2\ribbonanim");
            TextureNames.Add(@"GUI2\ribbonname1");
            TextureNames.Add(@"GUI2\ribbonname2");
            TextureNames.Add(@"GUI2\ribbonname3");
            TextureNames.Add(@"GUI2\ribbonname4");
            TextureNames.Add(@"GUI2\ribbonname5");
            TextureNames.Add(@"GUI2\ribbonname6");
            TextureNames.Add(@"GUI2\ribbonname7");
            TextureNames.Add(@"GUI2\ribbonname8");
            TextureNames.Add(@"GUI2\arenaprog0");
            TextureNames.Add(@"GUI2\arenaprog1");
            TextureNames.Add(@"GUI2\arenaprog2");
            TextureNames.Add(@"GUI2\arenaprog3");
            TextureNames.Add(@"GUI2\arenaprog4");
            TextureNames.Add(@"GUI2\arenaprog5");
            TextureNames.Add(@"GUI2\arenaprog6");
            TextureNames.Add(@"GUI2\arenaprog7");
            TextureNames.Add(@"GUI2\arenaprog8");
            TextureNames.Add(@"GUI2\arenaprog9");
            TextureNames.Add(@"GUI2\arenaprog10");
            TextureNames.Add(@"GUI2\battlestitle");
            TextureNames.Add(@"GUI2\credits");
            TextureNames.Add(@"GUI2\online");
            TextureNames.Add(@"GUI2\chest");

            // These previews sit under GUI2, not Level, so LoadNext never adds them to
            // LevelTextures.
            TextureNames.Add(@"GUI2\level1preview");
            TextureNames.Add(@"GUI2\level2preview");
            TextureNames.Add(@"GUI2\level3preview");
            TextureNames.Add(@"GUI2\level4preview");
            TextureNames.Add(@"GUI2\level5preview");
            TextureNames.Add(@"GUI2\level6preview");
            TextureNames.Add(@"GUI2\level7preview");
            TextureNames.Add(@"GUI2\level8preview");
            TextureNames.Add(@"GUI2\windowsmall");
            TextureNames.Add(@"GUI2\gestureBg");
            TextureNames.Add(@"GUI2\gestureFg");
            TextureNames.Add(@"GUI2\lock");
            TextureNames.Add(@"GUI2\portraithighlight");
            TextureNames.Add(@"GUI2\vendorlayer");
            TextureNames.Add(@"GUI2\killcountleaderboards");
            TextureNames.Add(@"GUI2\killcountloading");
            TextureNames.Add(@"GUI2\newskill");
            TextureNames.Add(@"GUI2\newgear");
            TextureNames.Add(@"GUI2\newbattle");
            TextureNames.Add(@"GUI2\newlevel");
            TextureNames.Add(@"GUI2\tutorial");
            TextureNames.Add(@"GUI2\arrow");
            TextureNames.Add(@"GUI2\tutorial3");
            TextureNames.Add(@"GUI2\portraittrophy");
            TextureNames.Add(@"GUI2\portraitgems");
            TextureNames.Add(@"GUI2\leaderboards");
            TextureNames.Add(@"GUI2\btn-show");
            TextureNames.Add(@"GUI2\gems");
            // This one Gems path is listed with page 0, apart from the gem1 to gem10 entries
            // further down.
            TextureNames.Add(@"Gems\gemanim");
            TextureNames.Add(@"GUI2\attach");
            TextureNames.Add(@"GUI2\levelupArror");

            // GUI\portrait1 through GUI2\mapPortrait close page 0 at indexes 182 to 188.
            TextureNames.Add(@"GUI\portrait1");
            TextureNames.Add(@"GUI\portrait2");
            TextureNames.Add(@"GUI\portrait3");
            TextureNames.Add(@"GUI\portrait4");
            TextureNames.Add(@"GUI\portrait5");
            TextureNames.Add(@"GUI\portraithero");
            TextureNames.Add(@"GUI2\mapPortrait");
            





            // Fonts load through the ContentManager passed to Init and load right away; if a Load
            // call throws, Init stops here with the page 0 names already added and LevelTextures
            // still null.
            Fonts = new List<SpriteFont>();
            // Font index 0, the one the parameterless GetFont returns. List order is the index, so
            // the assets whose names end in 14, 16, 12 and 11 sit at 4, 5, 6 and 7, not in size
            // order.
            Fonts.Add(contentManager.Load<SpriteFont>(@"Fonts\Practique11"));
            Fonts.Add(contentManager.Load<SpriteFont>(@"Fonts\Practique12"));
            Fonts.Add(contentManager.Load<SpriteFont>(@"Fonts\Practique13"));
            Fonts.Add(contentManager.Load<SpriteFont>(@"Fonts\Practique18"));
            Fonts.Add(contentManager.Load<SpriteFont>(@"Fonts\Gungsuh14"));
            Fonts.Add(contentManager.Load<SpriteFont>(@"Fonts\Gungsuh16"));
            Fonts.Add(contentManager.Load<SpriteFont>(@"Fonts\Gungsuh12"));
            Fonts.Add(contentManager.Load<SpriteFont>(@"Fonts\Gungsuh11"));
            
            #endregion

            #region Page 1
            // Page 1 starts at index 189, because page 0 added 189 names.
            TextureNames.Add(@"Gear\head01");
            TextureNames.Add(@"Gear\head02");
            TextureNames.Add(@"Gear\head03");
            TextureNames.Add(@"Gear\head04");
            TextureNames.Add(@"Gear\head05");
            TextureNames.Add(@"Gear\head06");
            TextureNames.Add(@"Gear\head07");

            // Most gear kinds come in seven numbered pieces, each block contiguous: Gear\head01 to
            // head07 are 189 to 195, so Gear\belt01 is 196.
            TextureNames.Add(@"Gear\belt01");
            TextureNames.Add(@"Gear\belt02");
            TextureNames.Add(@"Gear\belt03");
            TextureNames.Add(@"Gear\belt04");
            TextureNames.Add(@"Gear\belt05");
            TextureNames.Add(@"Gear\belt06");
            TextureNames.Add(@"Gear\belt07");

            TextureNames.Add(@"Gear\neck01");
            TextureNames.Add(@"Gear\neck02");
            TextureNames.Add(@"Gear\neck03");
            TextureNames.Add(@"Gear\neck04");
            TextureNames.Add(@"Gear\neck05");
            TextureNames.Add(@"Gear\neck06");
            TextureNames.Add(@"Gear\neck07");

            TextureNames.Add(@"Gear\chest01");
            TextureNames.Add(@"Gear\chest02");
            TextureNames.Add(@"Gear\chest03");
            TextureNames.Add(@"Gear\chest04");
            TextureNames.Add(@"Gear\chest05");
            TextureNames.Add(@"Gear\chest06");
            TextureNames.Add(@"Gear\chest07");
            
            TextureNames.Add(@"Gear\bracelets01");
            TextureNames.Add(@"Gear\bracelets02");
            TextureNames.Add(@"Gear\bracelets03");
            TextureNames.Add(@"Gear\bracelets04");
            TextureNames.Add(@"Gear\bracelets05");
            TextureNames.Add(@"Gear\bracelets06");
            TextureNames.Add(@"Gear\bracelets07");

            TextureNames.Add(@"Gear\hands01");
            TextureNames.Add(@"Gear\hands02");
            TextureNames.Add(@"Gear\hands03");
            TextureNames.Add(@"Gear\hands04");
            TextureNames.Add(@"Gear\hands05");
            TextureNames.Add(@"Gear\hands06");
            TextureNames.Add(@"Gear\hands07");

            TextureNames.Add(@"Gear\legs01");
            TextureNames.Add(@"Gear\legs02");
            TextureNames.Add(@"Gear\legs03");
            TextureNames.Add(@"Gear\legs04");
            TextureNames.Add(@"Gear\legs05");
            TextureNames.Add(@"Gear\legs06");
            TextureNames.Add(@"Gear\legs07");

            // Rings have three pieces and trinkets six, so from here on the gear offsets no longer
            // step by seven.
            TextureNames.Add(@"Gear\ring01");
            TextureNames.Add(@"Gear\ring02");
            TextureNames.Add(@"Gear\ring03");

            TextureNames.Add(@"Gear\shoes01");
            TextureNames.Add(@"Gear\shoes02");
            TextureNames.Add(@"Gear\shoes03");
            TextureNames.Add(@"Gear\shoes04");
            TextureNames.Add(@"Gear\shoes05");
            TextureNames.Add(@"Gear\shoes06");
            TextureNames.Add(@"Gear\shoes07");

            TextureNames.Add(@"Gear\trinket01");
            TextureNames.Add(@"Gear\trinket02");
            TextureNames.Add(@"Gear\trinket03");
            TextureNames.Add(@"Gear\trinket04");
            TextureNames.Add(@"Gear\trinket05");
            TextureNames.Add(@"Gear\trinket06");

            // Gems\gem1 to gem10 take indexes 254 to 263, after the 65 gear names.
            TextureNames.Add(@"Gems\gem1");
            TextureNames.Add(@"Gems\gem2");
            TextureNames.Add(@"Gems\gem3");
            TextureNames.Add(@"Gems\gem4");
            TextureNames.Add(@"Gems\gem5");
            TextureNames.Add(@"Gems\gem6");
            TextureNames.Add(@"Gems\gem7");
            TextureNames.Add(@"Gems\gem8");
            TextureNames.Add(@"Gems\gem9");
            TextureNames.Add(@"Gems\gem10");
            
            TextureNames.Add(@"Battleground\rock1");
            TextureNames.Add(@"Battleground\damage");
            TextureNames.Add(@"Battleground\0");
            TextureNames.Add(@"Battleground\1");
            TextureNames.Add(@"Battleground\2");
            TextureNames.Add(@"Battleground\3");
            TextureNames.Add(@"Battleground\4");
            TextureNames.Add(@"Battleground\5");
            TextureNames.Add(@"Battleground\6");
            TextureNames.Add(@"Battleground\7");
            TextureNames.Add(@"Battleground\8");
            TextureNames.Add(@"Battleground\9");

            TextureNames.Add(@"GUI\skillbox2");
            TextureNames.Add(@"GUI\emptyskillbox");
            TextureNames.Add(@"GUI\overlay");
            TextureNames.Add(@"GUI\bossbg");
            TextureNames.Add(@"GUI\skillsbg");
            TextureNames.Add(@"Skills\0");
            TextureNames.Add(@"Skills\1");
            TextureNames.Add(@"Skills\2");
            TextureNames.Add(@"Skills\3");
            TextureNames.Add(@"Skills\4");
            TextureNames.Add(@"Skills\5");
            TextureNames.Add(@"Skills\6");
            TextureNames.Add(@"Skills\7");
            TextureNames.Add(@"Skills\8");

            TextureNames.Add(@"GUI\EmptyBar");
            TextureNames.Add(@"GUI\RedBar");
            TextureNames.Add(@"GUI\GreenBar");
            TextureNames.Add(@"GUI\BlueBar");
            TextureNames.Add(@"GUI\RedBar4");

            // Each skill number N adds a skillb entry and then a skillc entry, so Skills\skillbN
            // sits 2N places after Skills\skillb0 and its skillc partner comes right after it.
            TextureNames.Add(@"Skills\skillb0");
            TextureNames.Add(@"Skills\skillc0");

            TextureNames.Add(@"Skills\skillb1");
            TextureNames.Add(@"Skills\skillc1");

            TextureNames.Add(@"Skills\skillb2");
            TextureNames.Add(@"Skills\skillc2");

            TextureNames.Add(@"Skills\skillb3");
            TextureNames.Add(@"Skills\skillc3");

            TextureNames.Add(@"Skills\skillb4");
            TextureNames.Add(@"Skills\skillc4");

            TextureNames.Add(@"Skills\skillb5");
            TextureNames.Add(@"Skills\skillc5");

            TextureNames.Add(@"Skills\skillb6");
            TextureNames.Add(@"Skills\skillc6");

            TextureNames.Add(@"Skills\skillb7");
            TextureNames.Add(@"Skills\skillc7");

            TextureNames.Add(@"Skills\skillb8");
            TextureNames.Add(@"Skills\skillc8");

            TextureNames.Add(@"Skills\skillb9");
            TextureNames.Add(@"Skills\skillc9");

            TextureNames.Add(@"Skills\skillb10");
            TextureNames.Add(@"Skills\skillc10");

            TextureNames.Add(@"Skills\skillb11");
            TextureNames.Add(@"Skills\skillc11");

            TextureNames.Add(@"Skills\skillb12");
            TextureNames.Add(@"Skills\skillc12");

            TextureNames.Add(@"Skills\skillb13");
            TextureNames.Add(@"Skills\skillc13");

            TextureNames.Add(@"Skills\skillarrow1");
            TextureNames.Add(@"Skills\skillarrow2");
            TextureNames.Add(@"Skills\skillarrow3");

            TextureNames.Add(@"Skills\skills");

            TextureNames.Add(@"Skills\skillanim");

            TextureNames.Add(@"Skills\point0");
            TextureNames.Add(@"Skills\point1");
            TextureNames.Add(@"Skills\point2");
            TextureNames.Add(@"Skills\point3");

            TextureNames.Add(@"Battlefield\archerarrow");
            TextureNames.Add(@"Battlefield\battlebg1");
            TextureNames.Add(@"Battlefield\inside");
            TextureNames.Add(@"Battlefield\chain2x");
            TextureNames.Add(@"Battlefield\chain3x");
            TextureNames.Add(@"Battlefield\chain4x");
            TextureNames.Add(@"Battlefield\chain5x");
            TextureNames.Add(@"Battlefield\combo2x");
            TextureNames.Add(@"Battlefield\combo3x");
            TextureNames.Add(@"Battlefield\criticalhit");
            TextureNames.Add(@"Battlefield\gesturearea");
            TextureNames.Add(@"Battlefield\followLine");

            // From here each character gets a block of animation names. Most blocks have seven,
            // but Barbarian has eleven and Caveman and Archer have eight, so block starts cannot
            // be computed from one fixed size.
            TextureNames.Add(@"Barbarian\cleave");
            TextureNames.Add(@"Barbarian\defend");
            TextureNames.Add(@"Barbarian\die");
            TextureNames.Add(@"Barbarian\hit");
            TextureNames.Add(@"Barbarian\lay");
            TextureNames.Add(@"Barbarian\returning");
            TextureNames.Add(@"Barbarian\run");
            TextureNames.Add(@"Barbarian\smash");

            TextureNames.Add(@"Barbarian\jumphit");
            TextureNames.Add(@"Barbarian\striking");
            TextureNames.Add(@"Barbarian\wait");

            TextureNames.Add(@"Caveman\die");
            TextureNames.Add(@"Caveman\hit");
            TextureNames.Add(@"Caveman\lay");
            TextureNames.Add(@"Caveman\returning");
            TextureNames.Add(@"Caveman\run");
            TextureNames.Add(@"Caveman\kick");
            TextureNames.Add(@"Caveman\striking");
            TextureNames.Add(@"Caveman\wait");

            TextureNames.Add(@"King\die");
            TextureNames.Add(@"King\hit");
            TextureNames.Add(@"King\lay");
            TextureNames.Add(@"King\returning");
            TextureNames.Add(@"King\run");
            TextureNames.Add(@"King\striking");
            TextureNames.Add(@"King\wait");

            TextureNames.Add(@"Cougar\die");
            TextureNames.Add(@"Cougar\hit");
            TextureNames.Add(@"Cougar\lay");
            TextureNames.Add(@"Cougar\returning");
            TextureNames.Add(@"Cougar\run");
            TextureNames.Add(@"Cougar\striking");
            TextureNames.Add(@"Cougar\wait");

            TextureNames.Add(@"Archer\die");
            TextureNames.Add(@"Archer\hit");
            TextureNames.Add(@"Archer\lay");
            TextureNames.Add(@"Archer\returning");
            TextureNames.Add(@"Archer\run");
            TextureNames.Add(@"Archer\striking");
            TextureNames.Add(@"Archer\wait");
            TextureNames.Add(@"Archer\shoot");

            TextureNames.Add(@"Spearman\die");
            TextureNames.Add(@"Spearman\hit");
            TextureNames.Add(@"Spearman\lay");
            TextureNames.Add(@"Spearman\returning");
            TextureNames.Add(@"Spearman\run");
            TextureNames.Add(@"Spearman\striking");
            TextureNames.Add(@"Spearman\wait");

            TextureNames.Add(@"Knight\die");
            TextureNames.Add(@"Knight\hit");
            TextureNames.Add(@"Knight\lay");
            TextureNames.Add(@"Knight\returning");
            TextureNames.Add(@"Knight\run");
            TextureNames.Add(@"Knight\striking");
            TextureNames.Add(@"Knight\wait");

            TextureNames.Add(@"Rat\die");
            TextureNames.Add(@"Rat\hit");
            TextureNames.Add(@"Rat\lay");
            TextureNames.Add(@"Rat\returning");
            TextureNames.Add(@"Rat\run");
            TextureNames.Add(@"Rat\striking");
            TextureNames.Add(@"Rat\wait");

            TextureNames.Add(@"Tiger\die");
            TextureNames.Add(@"Tiger\hit");
            TextureNames.Add(@"Tiger\lay");
            TextureNames.Add(@"Tiger\returning");
            TextureNames.Add(@"Tiger\run");
            TextureNames.Add(@"Tiger\striking");
            TextureNames.Add(@"Tiger\wait");

            TextureNames.Add(@"Thief\die");
            TextureNames.Add(@"Thief\hit");
            TextureNames.Add(@"Thief\lay");
            TextureNames.Add(@"Thief\returning");
            TextureNames.Add(@"Thief\run");
            TextureNames.Add(@"Thief\striking");
            TextureNames.Add(@"Thief\wait");

            TextureNames.Add(@"Pirate\die");
            TextureNames.Add(@"Pirate\hit");
            TextureNames.Add(@"Pirate\lay");
            TextureNames.Add(@"Pirate\returning");
            TextureNames.Add(@"Pirate\run");
            TextureNames.Add(@"Pirate\striking");
            TextureNames.Add(@"Pirate\wait");

            TextureNames.Add(@"Wolf\die");
            TextureNames.Add(@"Wolf\hit");
            TextureNames.Add(@"Wolf\lay");
            TextureNames.Add(@"Wolf\returning");
            TextureNames.Add(@"Wolf\run");
            TextureNames.Add(@"Wolf\striking");
            TextureNames.Add(@"Wolf\wait");

            TextureNames.Add(@"Dog\die");
            TextureNames.Add(@"Dog\hit");
            TextureNames.Add(@"Dog\lay");
            TextureNames.Add(@"Dog\returning");
            TextureNames.Add(@"Dog\run");
            TextureNames.Add(@"Dog\striking");
            TextureNames.Add(@"Dog\wait");

            TextureNames.Add(@"Eagle\die");
            TextureNames.Add(@"Eagle\hit");
            TextureNames.Add(@"Eagle\lay");
            TextureNames.Add(@"Eagle\returning");
            TextureNames.Add(@"Eagle\run");
            TextureNames.Add(@"Eagle\striking");
            TextureNames.Add(@"Eagle\wait");

            TextureNames.Add(@"Ram\die");
            TextureNames.Add(@"Ram\hit");
            TextureNames.Add(@"Ram\lay");
            TextureNames.Add(@"Ram\returning");
            TextureNames.Add(@"Ram\run");
            TextureNames.Add(@"Ram\striking");
            TextureNames.Add(@"Ram\wait");

            TextureNames.Add(@"Bear\die");
            TextureNames.Add(@"Bear\hit");
            TextureNames.Add(@"Bear\lay");
            TextureNames.Add(@"Bear\returning");
            TextureNames.Add(@"Bear\run");
            TextureNames.Add(@"Bear\striking");
            TextureNames.Add(@"Bear\wait");

            // LevelTextures is created here as an empty list. The Level names below go into
            // TextureNames like all the others, and LoadNext places them in Textures and in
            // LevelTextures.
            LevelTextures = new List<Texture2D>();
            // Level\level1bg is index 462 in TextureNames. If the names are loaded in order, it is
            // also LevelTextures[0], since no earlier name carries the Level prefix.
            TextureNames.Add(@"Level\level1bg");
            TextureNames.Add(@"Level\level5bg");
            TextureNames.Add(@"Level\level6bg");
            TextureNames.Add(@"Level\level1title");
            TextureNames.Add(@"Level\level2title");
            TextureNames.Add(@"Level\level3title");
            TextureNames.Add(@"Level\level4title");
            TextureNames.Add(@"Level\level5title");
            TextureNames.Add(@"Level\level6title");
            TextureNames.Add(@"Level\level7title");
            TextureNames.Add(@"Level\level8title");
            TextureNames.Add(@"Level\level1");
            TextureNames.Add(@"Level\level2");
            TextureNames.Add(@"Level\level3");
            TextureNames.Add(@"Level\levelPreview");
            // This GUI name goes into Textures only. Loading in order, Level\levelPreview is
            // LevelTextures[14] and Level\tileset below is [15], not [16].
            TextureNames.Add(@"GUI\levelPreviewSmall");
            TextureNames.Add(@"Level\tileset");
            TextureNames.Add(@"Level\walkingE");
            TextureNames.Add(@"Level\walkingN");
            TextureNames.Add(@"Level\walkingNE");
            TextureNames.Add(@"Level\walkingNW");
            TextureNames.Add(@"Level\walkingS");
            TextureNames.Add(@"Level\walkingSE");
            TextureNames.Add(@"Level\walkingSW");
            TextureNames.Add(@"Level\walkingW");
            TextureNames.Add(@"Level\wait");

            // The boss names continue the LevelTextures count: loading in order, Level\boss1E is
            // 25 and Level\boss8W is 40, the last Level entry, at index 503 in TextureNames.
            TextureNames.Add(@"Level\boss1E");
            TextureNames.Add(@"Level\boss1W");
            TextureNames.Add(@"Level\boss2E");
            TextureNames.Add(@"Level\boss2W");
            TextureNames.Add(@"Level\boss3E");
            TextureNames.Add(@"Level\boss3W");
            TextureNames.Add(@"Level\boss4E");
            TextureNames.Add(@"Level\boss4W");
            TextureNames.Add(@"Level\boss5E");
            TextureNames.Add(@"Level\boss5W");
            TextureNames.Add(@"Level\boss6E");
            TextureNames.Add(@"Level\boss6W");
            TextureNames.Add(@"Level\boss7E");
            TextureNames.Add(@"Level\boss7W");
            TextureNames.Add(@"Level\boss8E");
            TextureNames.Add(@"Level\boss8W");

            // Names the code draws that had no entry; added last so no index before them moves.
            TextureNames.Add(@"Battleground\-");
            // The six appended names take indexes 504 to 509, so TextureNames holds 510 names when
            // Init returns.
            TextureNames.Add(@"Battlefield\dodge");
            TextureNames.Add(@"GUI2\record");
            TextureNames.Add(@"GUI\battleStart");
            TextureNames.Add(@"GUI\BattlePopUp");
            TextureNames.Add(@"GUI\header");

            #endregion
        }
        /// <summary>
        /// Scans every loaded texture and compares Name with alias using ordinal string equality,
        /// so each call costs one pass over Textures and matches only exact case.
        /// </summary>
        public static Texture2D GetTexture(string alias)
        {
            // SingleOrDefault returns null when nothing matches, as before any LoadNext call, and
            // throws InvalidOperationException when two entries match, as when one index was
            // loaded twice. Before Init, Textures is null and the call throws
            // ArgumentNullException.
            return Textures.SingleOrDefault(p => p.Name == alias);
        }

        /// <summary>
        /// Index counts the loaded Level textures in the order of their names.
        /// </summary>
        public static Texture2D GetLevelTexture(int index)
        {
            // Valid indexes run from 0 to LevelTextures.Count - 1, and anything else throws
            // ArgumentOutOfRangeException. An index can point to a different texture than expected
            // if a Level load returned null or the loads ran out of order.
            return LevelTextures[index];
        }

        public static SpriteFont GetFont()
        {
            // The first font Init loaded. Fonts is null before Init, so a call made then throws
            // NullReferenceException.
            return Fonts[0];
        }

        public static SpriteFont GetFont(int index)
        {
            // Indexes 0 to 7 are valid after Init. Nothing clamps the value, so any other index
            // throws ArgumentOutOfRangeException.
            return Fonts[index];
        }
    }
}
