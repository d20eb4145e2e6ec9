/*
 * Builds battle definitions and the dialogs that preview them. GetBattle is the single source:
 * each call builds a fresh Battle with all its tables from a switch on the id, and the dialog
 * builders and the boss lookup all call it instead of caching. Every table holds eleven entries,
 * one per level, so a tier from 0 to 10 indexes them directly. The dialog builders fill
 * DialogContent's paired lists (a graphic with its rectangle, a text with its position) in
 * matching order, and load textures by names built from the battle id.
 */
using System.Collections.Generic;
using System.Linq;
using Brarovan.GameObjects;
using Microsoft.Xna.Framework;

namespace Brarovan.Battles
{
    public static class BattleData
    {
        /// <summary>
        /// Tier is zero-based: tier 2 shows "Level 3" and reads the third strength and health
        /// entries. A tier outside 0-10 throws from the list indexer after the graphics have
        /// already been added.
        /// </summary>
        public static DialogContent GetBattlePreviewContent(int battleId, int tier)
        {
            DialogContent dialogContent = new DialogContent(TextureEngine.GetFont(4));

            // An id outside 0-7 yields the fallback Battle from GetBattle, which has no tables, so
            // reading its strength below throws on the null list.
            Battle battle = GetBattle(battleId);
            // Texture names come from the id, so battle 3 loads GUI2\battleTitle3 and
            // GUI2\battle3preview. Each graphic is added right before its rectangle so the two
            // lists stay index-aligned.
            dialogContent.Graphics.Add(TextureEngine.GetTexture("GUI2\\battleTitle" + battleId));
            dialogContent.GraphicsPositions.Add(new Rectangle(44, 67, 430, 70));

            dialogContent.Graphics.Add(TextureEngine.GetTexture("GUI2\\battle" + battleId + "preview"));
            dialogContent.GraphicsPositions.Add(new Rectangle(151, 150, 215, 205));
			

            dialogContent.BossTier = tier;

            dialogContent.Texts.Add("Level " + (tier + 1));
            dialogContent.TextsPositions.Add(new Vector2(140, 350));

            // Labels sit at x 140 and values at x 300 on the same y, giving two columns, with rows
            // 25 to 30 pixels apart.
            dialogContent.Texts.Add("Strength: ");
            dialogContent.TextsPositions.Add(new Vector2(140, 380));
            dialogContent.Texts.Add(battle.BossStrength[tier] .ToString());
            dialogContent.TextsPositions.Add(new Vector2(300, 380));
            dialogContent.Texts.Add("Health: ");
            dialogContent.TextsPositions.Add(new Vector2(140, 405));
            dialogContent.Texts.Add(battle.BossHealth[tier] .ToString());
            dialogContent.TextsPositions.Add(new Vector2(300, 405));
								
                 return dialogContent;
        }

        /// <summary>
        /// Uses the same title and picture layout as the preview, but shows a fixed message instead
        /// of level stats, so it takes no tier.
        /// </summary>
        public static DialogContent GetBattleBossFoundContent(int battleId)
        {
            DialogContent dialogContent = new DialogContent(TextureEngine.GetFont(4));

            Battle battle = GetBattle(battleId);
            dialogContent.Graphics.Add(TextureEngine.GetTexture("GUI2\\battleTitle" + battleId));
            dialogContent.GraphicsPositions.Add(new Rectangle(44, 67, 430, 70));

            dialogContent.Graphics.Add(TextureEngine.GetTexture("GUI2\\battle" + battleId + "preview"));
            dialogContent.GraphicsPositions.Add(new Rectangle(151, 150, 215, 205));


            // The embedded newlines split the message into five lines starting at (120, 380).
            dialogContent.Texts.Add("You found your next battle! \nYou must win this battle\nto unlock next level. \nPrepare yourself by learning \nnew skills and buying lates gear!");
            dialogContent.TextsPositions.Add(new Vector2(120, 380));

            return dialogContent;
        }

        /// <summary>
        /// Builds all eight battles and keeps the one whose BossId matches; for example, boss id 7
        /// gives battle 1. SingleOrDefault returns null when none matches and throws if two battles
        /// share a boss id.
        /// </summary>
        public static Battle GetBattleDataWithBossId(int id)
        {
            var data = new List<Battle>();

            // The bound 8 must match the number of cases in GetBattle, since battles at higher ids
            // are never searched.
            for (int i = 0; i < 8; i++)
            {
                data.Add(GetBattle(i));
            }


            return (from p in data
                    where p.BossId == id
                    select p).SingleOrDefault();
        }
			
        public static Battle GetBattle(int id) {
            // Fallback for an id that matches no case: a Battle with Id 0 and, through the
            // constructor, battle 0's challenges, but no name, boss or tables.
            var battleData = new Battle(0);

			// Each case builds with new Battle(id), which loads that id's challenges, then sets Id
			// again to the same value in the initializer.
			switch (id) {
				case 0: {
					// Every list has eleven entries, index 0 to 10, and rewards are sparse. For
					// the Thief, level 3 (index 2) pays 50 gold and 3 energy, and level 10 (index
					// 9) pays 300 gold, item 56 and 1 currency. The last entry has 99999 health.
					battleData = new Battle(id) { 
                        BossId = 10,
						Id = id, 
                        Name = "THIEF", 
						Text = "Thief text", 
                        TimeRewardGold=50,
                        Description = "Win the Thief to unclock next level",
						BossHealth = new List<int> { 50, 80, 150, 300, 1000, 1850, 2600, 3400, 4500, 8000, 99999 }, 
						BossStrength = new List<int> { 9, 11, 15, 22, 24, 29, 35, 38, 44, 60, 150 },
                        GoldRewards = new List<int>(){0,0,50,0,0,100,0,0,0, 300, 0},
                        ItemRewards = new List<int>(){0,0,0,0,0,0,0,0,0, 56, 0},
                        CurrencyRewards = new List<int>(){1,0,0,0,0,0,0,0,0, 1, 0},
                        EnergyRewards = new List<int>(){0,0, 3,0,0,3,0,0,0,0,0}
					};

					break;
				}

					

				case 1: {
                     // BossId does not follow battle order: battle 1 uses boss 7 while battle 2
                     // uses boss 3. Lookups by boss therefore go through GetBattleDataWithBossId
                     // rather than treating the two ids as equal.
                     battleData = new Battle(id) { 
                        BossId = 7, //  Pirate
						Id = id, 
                        Name = "PIRATE", 
						Text = "Battle against the furious caveman who wonders in path to Picos!", 
                        TimeRewardGold=100,
                        Description = "Follow the river to find this boss",
						BossHealth = new List<int> { 100, 180, 300, 450, 1500, 2000, 3050, 4000, 5500, 9000, 99999 }, 
						BossStrength = new List<int> { 13, 17, 21, 22, 28, 33, 37, 42, 50, 70, 160 },
                        GoldRewards = new List<int>(){0,0,75,0,0,150,0,0,0, 400, 0},
                        ItemRewards = new List<int>(){0,0,0,0,0,0,0,0,0, 57, 0},
                        CurrencyRewards = new List<int>(){1,0,0,0,0,0,0,0,0, 1, 0},
                        EnergyRewards = new List<int>(){0,0, 3,0,0,3,0,0,0,0,0}
						
                    };

                    break;
                }

				case 2: {
					// From the Caveman on, level 1 (index 0) pays gold, here 50, and no longer
					// pays currency, unlike the Thief and the Pirate.
					battleData = new Battle(id) { 
                        BossId = 3, //  Caveman
						Id = id, 
                        Name = "CAVEMAN", 
						Text = "Prove your skills against \nstrength and furious Caveman", 
                        TimeRewardGold=50,
                        Description = "Win the Caveman to unclock next level",
						BossHealth = new List<int> { 270, 350, 440, 550, 2000, 2900, 3500, 4500, 6000, 10000, 99999 }, 
						BossStrength = new List<int> { 18, 20, 24, 28, 33, 36, 42, 48, 55, 80, 170 },
                        GoldRewards = new List<int>(){50,0,100,0,0,200,0,0,0, 500, 0},
                        ItemRewards = new List<int>(){0,0,0,0,0,0,0,0,0, 58, 0},
                        CurrencyRewards = new List<int>(){0,0,0,0,0,0,0,0,0, 1, 0},
                        EnergyRewards = new List<int>(){0,0, 3,0,0,3,0,0,0,0,0}
					};


					break;
				}

				case 3: {
                    // Each battle has a single item reward, at index 9, rising by one per battle
                    // from 56 for the Thief to 63 for the King.
                    battleData = new Battle(id) { 
                        BossId = 6, //  The knight
						Id = id, 
                        Name = "THE KNIGHT", 
						Text = "Knight is man in charge at the Tower. Battle against him!", 
                        TimeRewardGold=50,
                        Description = "Clear your way to the castle to find this boss",
						BossHealth = new List<int> { 500, 600, 700, 900, 2500, 3000, 4000, 5000, 6500, 11000, 99999 }, 
						BossStrength = new List<int> { 18, 22, 26, 30, 35, 44, 50, 58, 65, 90, 175 },
                        GoldRewards = new List<int>(){100,0,200,0,0,300,0,0,0, 600, 0},
                        ItemRewards = new List<int>(){0,0,0,0,0,0,0,0,0, 59, 0},
                        CurrencyRewards = new List<int>(){0,0,0,0,0,0,0,0,0, 1, 0},
                        EnergyRewards = new List<int>(){0,0, 3,0,0,3,0,0,0,0,0}
					};

					break;
				}

				case 4: {
					// Health rises slowly over the first four levels, from 850 to 1300, then jumps
					// at index 4 and again at index 9, the pattern the other battles share.
					battleData = new Battle(id) { 
                        BossId = 8, //  The bear
						Id = id, 
                        Name = "THE BEAR", 
						Text = "Battle agains angry bear", 
                        TimeRewardGold=100,
                        Description = "bear description",
						BossHealth = new List<int> { 850, 900, 1000, 1300, 2300, 4500, 5500, 6500, 7500, 13000, 99999 }, 
						BossStrength = new List<int> { 30, 32, 34, 35, 42, 50, 58, 65, 67, 100, 180 },
                        GoldRewards = new List<int>(){150,0,300,0,0,450,0,0,0, 600, 0},
                        ItemRewards = new List<int>(){0,0,0,0,0,0,0,0,0, 60, 0},
                        CurrencyRewards = new List<int>(){0,0,0,0,0,0,0,0,0, 1, 0},
                        EnergyRewards = new List<int>(){0,0, 3,0,0,3,0,0,0,0,0}
					};

					break;
				}

				case 5: {
                         // The gold pattern repeats across battles at indexes 0, 2, 5 and 9, with
                         // only the amounts changing, here 150, 300, 650 and 600.
                         battleData = new Battle(id) { 
                            BossId = 14, // Spearman
						    Id = id, 
                            Name = "SPEARMAN", 
						    Text = "Defeat the frontline", 
                            TimeRewardGold=200,
                            Description = "Follow the lead",
						    BossHealth = new List<int> { 1300, 1500, 1800, 2400, 5000, 6600, 7800, 8000, 10000, 16000, 99999 }, 
						    BossStrength = new List<int> { 29, 33, 35, 42, 48, 53, 58, 62, 75, 110, 190 },
                           GoldRewards = new List<int>( ){150,0,300,0,0,650,0,0,0, 600, 0},
                           ItemRewards = new List<int>(){0,0,0,0,0,0,0,0,0, 61, 0},
                           CurrencyRewards = new List<int>(){0,0,0,0,0,0,0,0,0, 1, 0},
                           EnergyRewards = new List<int>(){0,0, 3,0,0,3,0,0,0,0,0}
					};

					break;
				}

				case 6: {
                    // Unlike the other battles, the Archer's index 10 holds 100 in every reward
                    // list, so a caller reading the last level gets those values instead of zeros.
                    battleData = new Battle(id) { 
                        BossId = 5, // archer
						Id = id, 
                        Name = "ARCHER", 
						Text = "Archer is the guardian of castle gate", 
                        TimeRewardGold=200,
                        Description = "Get in to the Castle",
						BossHealth = new List<int> { 1700, 1800, 2000, 2200, 4500, 4900, 5300, 6700, 7000, 10000, 99999 }, 
						BossStrength = new List<int> { 21, 23, 24, 25, 25, 28, 32, 40, 48, 65, 200 },
                        GoldRewards = new List<int>(){200,0,400,0,0,600,0,0,0, 800, 100},
                        ItemRewards = new List<int>(){0,0,0,0,0,0,0,0,0, 62, 100},
                        CurrencyRewards = new List<int>(){0,0,0,0,0,0,0,0,0, 1, 100},
                        EnergyRewards = new List<int>(){0,0, 3,0,0,3,0,0,0,0,100}
					};

					break;
				}

				case 7: {
					// The King's strength jumps from 130 to 1210 at index 10, while its health
					// there is 99999, the same as every other battle.
					battleData = new Battle(id) { 
                        BossId = 4, //  KING
						Id = id, 
                        Name = "KING",
						Text = "Beat the king in the battle \nand win your wife back!", 
                        TimeRewardGold=200,
                        Description = "Finally you can battle againts the King",
						BossHealth = new List<int> { 10000, 15000, 20000, 25000, 30000, 35000, 40000, 50000, 60000, 75000, 99999 }, 
						BossStrength = new List<int> { 48, 51, 55, 66, 75, 85, 95, 105, 115, 130, 1210 },
                        GoldRewards = new List<int>(){0,0,500,0,0,750,0,0,0, 1000, 0},
                        ItemRewards = new List<int>(){0,0,0,0,0,0,0,0,0, 63, 0},
                        CurrencyRewards = new List<int>(){1,0,0,0,0,0,0,0,0, 1, 0},
                        EnergyRewards = new List<int>(){0,0, 3,0,0,3,0,0,0,0,0}
					};

					break;
				}				
			}

			// A new object is built on every call, so callers can change it without affecting
			// later results.
			return battleData;
		}
    }


}
