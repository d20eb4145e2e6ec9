/*
 * Builds the hero's skill definitions and the content for the skill-upgrade dialog. Get is a
 * factory keyed on a numeric skill id. It fills a fresh Skill with a fixed name, cooldown,
 * multiplier, animation, skill-tree slot and prerequisite, then overwrites the multiplier, and in
 * a few cases the cooldown, for levels 2 and 3. Every call makes a new object with a new Guid, so
 * the caller owns the result and changing it never affects another skill instance.
 * CreateSkillUpgradeContent is independent of Get and only assembles fixed dialog graphics and
 * text.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Brarovan;
using Brarovan.GameObjects;

namespace Brarovan.Skills
{
    public class SkillData
    {
        //Get new Content to display for an Upgraded Skill
        public static DialogContent CreateSkillUpgradeContent(int skillId)
        {
            // The dialog content keeps graphics and texts in separate lists, each with a matching
            // list of positions. Every Add to Graphics is paired with one Add to
            // GraphicsPositions, and likewise for Texts, so index i in both lists always describes
            // the same item.
            DialogContent content = new DialogContent(TextureEngine.GetFont(5));
            content.Graphics.Add(TextureEngine.GetTexture("GUI\\crystal"));
            content.GraphicsPositions.Add(new Rectangle(220, 190, 70, 70));

                // The heading sits above and to the left of the crystal. The text is drawn at y
                // 115 and the image spans y 190 to 260, so moving either one means checking that
                // they do not overlap.
                content.Texts.Add("UPGRADE COSTS");
                content.TextsPositions.Add(new Vector2(185, 115));

            return content;
        }

        //Create given a known Skill.
        public static Skill Get(int id, int level) 
        {
            // s starts as a plain Skill, so an id that matches no case still returns a non-null
            // Skill with default field values rather than null.
            Skill s = new Skill();
            // x shifts every skill-tree slot left by the same amount. The three columns land at
            // 984 - 337 = 647, 850 - 337 = 513 and 1118 - 337 = 781, with rows at y 160, 270, 382,
            // 494 and 604.
            int x = 337;

            // Each case replaces s with an object-initialized Skill and then adjusts it for level.
            // Any level other than 2 or 3, including 1, 0 and anything above 3, keeps the base
            // values, which correspond to the first Description.
            switch (id) 
            {
                // Strike has no level branch and no descriptions, so every level gives cooldown
                // 4204 and multiplier 1. Its ScreenPosition is not shifted by x.
                case (int)SkillIds.Strike:

                    s = new Skill()
                    {
                        ID = Guid.NewGuid(),
                        Name = "Strike",
                        TargetOpponent = true,
                        SkillPosition = 1,
                        Cooldown = 4204,
                        CooldownLeft = 4204,
                        DamageMultiplier = 1,
                        AnimationName = "striking",
                        intID = id,
                        ScreenPosition = new Rectangle(100, 0, 110, 106),
                        RequiresInt = 0,
                        RequiresString = ""
                    }; 
                    break;
                // Smash's multipliers track its three descriptions: 1.3, 1.6 and 2.0 give 130%,
                // 160% and 200%. AnimationWidth, AnimationHeight and FixY give it its own
                // animation frame size and vertical offset.
                case (int)SkillIds.Smash:
                    s = new Skill()
                    {
                        ID = Guid.NewGuid(),
                        AnimationWidth = 109, 
                        AnimationHeight = 148,
                        FixY = -10,
                        Name = "Smash",
                        TargetOpponent = true,
                        SkillPosition = 2,
                        Cooldown = 13000,
                        CooldownLeft = 13000,
                        DamageMultiplier = 1.3, //Increases with level
                        AnimationName = "smash", 
                        Description = "Smash your enemy causing him \n130% damage.",
                        Description2 = "Smash your enemy causing him \n160% damage.",
                        Description3 = "Smash your enemy causing him \n200% damage.",
                        intID = id,
                        ScreenPosition = new Rectangle(984 - x, 160, 70, 70),
                        RequiresInt = 0,
                        RequiresString = ""
                    };

                    // Level 3 raises the cooldown as well as the damage: Cooldown goes from 13000
                    // to 18000 while the multiplier becomes 2.0.
                    if (level == 2)
                    {
                        s.DamageMultiplier = 1.6;
                    }
                    else if (level == 3)
                    {
                         s.DamageMultiplier = 2.0;
                         s.Cooldown = 18000;
                    }
                    break;
                // Stoneskin is the only skill here that sets TimeLeft, to 15000, which agrees with
                // the 15-second duration in its descriptions and shows these values are in
                // milliseconds. Its prerequisite is Cleave.
                case (int)SkillIds.Stoneskin:
                    s = new Skill()
                    {
                        ID = Guid.NewGuid(),
                        AnimationName = "wait",
                        Name = "Stoneskin",
                        TargetOpponent = true,
                        SkillPosition = 4,
                        Cooldown = 60000,
                        CooldownLeft = 60000,
                        DamageMultiplier = 0.5,  //Decreases with level
                        Description = "Damage taken reduces by 50%. \nLasts 15 seconds.",
                        Description2 = "Damage taken reduces by 70%. \nLasts 15 seconds.",
                        Description3 = "Damage taken reduces by 90%. \nLasts 15 seconds.",
                        intID = id,
                        ScreenPosition = new Rectangle(850 - x, 270, 70, 70),
                        TimeLeft = 15000,
                        RequiresInt = (int)SkillIds.Cleave,
                        RequiresString = "Requires Cleave"
                    };
                    if (level == 2)
                    {
                        s.DamageMultiplier = 0.3;
                    }
                    else if (level == 3)
                    {
                        s.DamageMultiplier = 0.1;
                        s.Cooldown = 60000;
                    }
                    break;
                // Jumphit requires Superman. Its multipliers 2, 2.5 and 3.0 match the 200%, 250%
                // and 300% descriptions, and its larger 185 by 176 frame comes with both FixX and
                // FixY offsets.
                case (int)SkillIds.Jumphit:
                    s = new Skill()
                    {
                        ID = Guid.NewGuid(),
                        AnimationName = "jumphit",
                        Name = "Jumphit",
                        TargetOpponent = true,
                        SkillPosition = 5,
                        Cooldown = 30000,
                        CooldownLeft = 30000,
                        DamageMultiplier = 2,  //Increases with level
                        Description = "Jump and hit causing 200% damage.",
                        Description2 = "Jump and hit causing 250% damage.",
                        Description3 = "Jump and hit causing 300% damage.",
                        intID = id,
                        ScreenPosition = new Rectangle(984 - x, 494, 70, 70),
                        RequiresString = "Requires Superman",
                        RequiresInt = (int)SkillIds.Superman,
                        AnimationWidth = 185, AnimationHeight = 176, FixY = -24, FixX = 5,
                    };
                    if (level == 2)
                    {
                        s.DamageMultiplier = 2.5;
                    }
                    else if (level == 3)
                    {
                        s.DamageMultiplier = 3.0;
                    }
                    break;
                // Stamina, Superman and Meditation share TargetOpponent false, SkillPosition -3
                // and a zero cooldown. Their multipliers read as 1 plus the stat increase, so
                // Stamina's 1.3, 1.45 and 1.6 match +30%, +45% and +60% health.
                case (int)SkillIds.Stamina:
                    s = new Skill()
                    {
                        ID = Guid.NewGuid(),
                        AnimationName = "wait",
                        Name = "Stamina",
                        TargetOpponent = false,
                        SkillPosition = -3,
                        Cooldown = 0,
                        CooldownLeft = 0,
                        DamageMultiplier = 1.3,  //Increases with level
                        Description = "Increases total health by 30%",
                        Description2 = "Increases total health by 45%",
                        Description3 = "Increases total health by 60%",
                        intID = id,
                        ScreenPosition = new Rectangle(850 - x, 382, 70, 70),
                        RequiresInt = (int)SkillIds.Stoneskin,
                        RequiresString = "Requires Stoneskin"
                    };
                    if (level == 2)
                    {
                        s.DamageMultiplier = 1.45;
                    }
                    else if (level == 3)
                    {
                        s.DamageMultiplier = 1.6;
                    }

                    break;
                // Superman follows the same pattern: 1.2, 1.3 and 1.4 stand for +20%, +30% and
                // +40% strength. It sits at (647, 382), directly above Jumphit in the same column,
                // and is itself gated by Cleave.
                case (int)SkillIds.Superman:
                    s = new Skill()
                    {
                        ID = Guid.NewGuid(),
                        AnimationName = "wait",
                        Name = "Superman",
                        TargetOpponent = false,
                        SkillPosition = -3,
                        Cooldown = 0,
                        CooldownLeft = 0,
                        DamageMultiplier = 1.2,  //Increases with level
                        Description = "Increases total strength by 20%",
                        Description2 = "Increases total strength by 30%",
                        Description3 = "Increases total strength by 40%",
                        intID = id,
                        ScreenPosition = new Rectangle(984 - x, 382, 70, 70),
                        RequiresInt = (int)SkillIds.Cleave,
                        RequiresString = "Requires Cleave"
                    };
                    if (level == 2)
                    {
                        s.DamageMultiplier = 1.3;
                    }
                    else if (level == 3)
                    {
                        s.DamageMultiplier = 1.4;
                    }
                    break;
                // Combo's descriptions give a two-strike total that is twice the stored
                // multiplier: 1.1, 1.3 and 1.5 become 220%, 260% and 300%. It reuses the striking
                // animation with the default frame size.
                case (int)SkillIds.Combo:
                    s = new Skill()
                    {
                        ID = Guid.NewGuid(),
                        AnimationName = "striking",
                        Name = "Combo",
                        TargetOpponent = true,
                        SkillPosition = 6,
                        Cooldown = 45000,
                        CooldownLeft = 45000,
                        DamageMultiplier = 1.1,  //Increases with level
                        Description = "Two strike combo causing \n220% total damage",
                        Description2 = "Two strike combo causing \n260% total damage",
                        Description3 = "Two strike combo causing \n300% total damage",
                        intID = id,
                        ScreenPosition = new Rectangle(850 - x, 494, 70, 70),
                        RequiresString = "Requires jumphit",
                        RequiresInt = (int)SkillIds.Jumphit
                    };
                    if (level == 2)
                    {
                        s.DamageMultiplier = 1.3;
                    }
                    else if (level == 3)
                    {
                        s.DamageMultiplier = 1.5;
                    }
                    break;
                // Meditation's 1.5, 1.75 and 2.0 give +50%, +75% and +100% spirit. It unlocks
                // after Jumphit and is in turn the prerequisite of Regen.
                case (int)SkillIds.Meditation:
                    s = new Skill()
                    {
                        ID = Guid.NewGuid(),
                        AnimationName = "wait",
                        Name = "Meditation",
                        TargetOpponent = false,
                        SkillPosition = -3,
                        Cooldown = 0,
                        CooldownLeft = 0,
                        DamageMultiplier = 1.5,  //Increases with level
                        Description = "Increases total spirit by 50%",
                        Description2 = "Increases total spirit by 75%",
                        Description3 = "Increases total spirit by 100%",
                        intID = id,
                        ScreenPosition = new Rectangle(1118 - x, 494, 70, 70),
                        RequiresInt = (int)SkillIds.Jumphit,
                        RequiresString = "Requires Jumphit"
                    };
                    if (level == 2)
                    {
                        s.DamageMultiplier = 1.75;
                    }
                    else if (level == 3)
                    {
                        s.DamageMultiplier = 2.0;
                    }
                    break;
                // Cleave is named as the prerequisite of Stoneskin, Superman and Critical Bonus,
                // so renumbering it changes three other entries. Its whirlwind animation uses the
                // widest frame here, 276 by 128, with a small upward FixY.
                case (int)SkillIds.Cleave:
                    s = new Skill()
                    {
                        ID = Guid.NewGuid(),
                        AnimationName = "cleave",
                        Name = "Cleave",
                        TargetOpponent = true,
                        SkillPosition = 3,
                        Cooldown = 22000,
                        CooldownLeft = 22000,
                        DamageMultiplier = 1.5,  //Increases with level
                        Description = "Whirlwind attack causing \n150% damage",
                        Description2 = "Whirlwind attack causing \n175% damage",
                        Description3 = "Whirlwind attack causing \n200% damage",
                        intID = id,
                        ScreenPosition = new Rectangle(984 - x, 270, 70, 70),
                        RequiresInt = 1,
                        RequiresString = "Requires combo",
                        AnimationWidth = 276, AnimationHeight = 128, FixY = -5
                    };
                    if (level == 2)
                    {
                        s.DamageMultiplier = 1.75;
                    }
                    else if (level == 3)
                    {
                        s.DamageMultiplier = 2.0;
                    }
                    break;
                // Critical Bonus and Chain Bonus use the same 1.5, 1.75 and 2.0 scale, read as a
                // +50%, +75% and +100% bonus. Unlike the three stat skills, they keep
                // TargetOpponent true and an 18000 cooldown.
                case (int)SkillIds.CriticalBonus:
                    s = new Skill()
                    {
                        ID = Guid.NewGuid(),
                        AnimationName = "wait",
                        Name = "Critical Bonus",
                        TargetOpponent = true,
                        SkillPosition = -3,
                        Cooldown = 18000,
                        CooldownLeft = 18000,
                        DamageMultiplier = 1.5,  //Increases with level
                        Description = "Increases critical hit \nbonus by 50%",
                        Description2 = "Increases critical hit \nbonus by 75%",
                        Description3 = "Increases critical hit \nbonus by 100%",
                        intID = id,
                        ScreenPosition = new Rectangle(1118 - x, 270, 70, 70),
                        RequiresInt = (int)SkillIds.Cleave,
                        RequiresString = "Requires Cleave"
                    };
                    if (level == 2)
                    {
                        s.DamageMultiplier = 1.75;
                    }
                    else if (level == 3)
                    {
                        s.DamageMultiplier = 2.0;
                    }
                    break;
                // Rage occupies the bottom of the middle column at (647, 604), beneath Jumphit,
                // which it requires. Its multiplier steps through 2, 2.5 and 3.0 by level.
                case (int)SkillIds.Rage: 
                    s = new Skill()
                    {
                        ID = Guid.NewGuid(),
                        AnimationName = "wait",
                        Name = "Rage",
                        TargetOpponent = true,
                        SkillPosition = 7,
                        Cooldown = 30000,
                        CooldownLeft = 30000,
                        DamageMultiplier = 2, 
                        Description = "Reduces all your running \ncooldowns by 50%",
                        Description2 = "Reduces all your running \ncooldowns by 75%",
                        Description3 = "Reduces all your running \ncooldowns by 100%",
                        intID = id,
                        ScreenPosition = new Rectangle(984 - x, 604, 70, 70),
                        RequiresInt = (int)SkillIds.Jumphit,
                        RequiresString = "Requires Jumphit"
                    };
                    if (level == 2)
                    {
                        s.DamageMultiplier = 2.5;
                    }
                    else if (level == 3)
                    {
                        s.DamageMultiplier = 3.0;
                    }
                    break;
                // Regen's multiplier is a fraction of health per second, not a percentage. 0.006,
                // 0.008 and 0.01 correspond to the 0.60%, 0.80% and 1% in its descriptions; for
                // example, 0.006 × 1000 health gives 6 health each second.
                case (int)SkillIds.Regen:
                    s = new Skill()
                    {
                        ID = Guid.NewGuid(),
                        AnimationName = "wait",
                        Name = "Regen",
                        TargetOpponent = true,
                        SkillPosition = -3,
                        Cooldown = 18000,
                        CooldownLeft = 18000,
                        DamageMultiplier = 0.006,  //Increases with level
                        Description = "You receive 0.60% of your health \nevery second.",
                        Description2 = "You receive 0.80% of your health \nevery second.",
                        Description3 = "You receive 1% of your health \nevery second.",
                        intID = id,
                        ScreenPosition = new Rectangle(1118 - x, 604, 70, 70),
                        RequiresInt = (int)SkillIds.Meditation,
                        RequiresString = "Requires Meditation"
                    };
                    if (level == 2)
                    {
                        s.DamageMultiplier = 0.008;
                    }
                    else if (level == 3)
                    {
                        s.DamageMultiplier = 0.01;
                    }
                    break;
                // Chain Bonus fills the middle row of the right column at (781, 382) and requires
                // Superman, its left neighbour in that row.
                case (int)SkillIds.ChainBonus:
                    s = new Skill()
                    {
                        ID = Guid.NewGuid(),
                        AnimationName = "wait",
                        Name = "Chain Bonus",
                        TargetOpponent = true,
                        SkillPosition = -3,
                        Cooldown = 18000,
                        CooldownLeft = 18000,
                        DamageMultiplier = 1.5,  //Increases with level
                        Description = "Increases your Chain Bonus \nby 50%",
                        Description2 = "Increases your Chain Bonus \nby 75%",
                        Description3 = "Increases your Chain Bonus \nby 100%",
                        intID = id,
                        ScreenPosition = new Rectangle(1118 - x, 382, 70, 70),
                        RequiresInt = (int)SkillIds.Superman,
                        RequiresString = "Requires Superman"
                    };
                    if (level == 2)
                    {
                        s.DamageMultiplier = 1.75;
                    }
                    else if (level == 3)
                    {
                        s.DamageMultiplier = 2.0;
                    }
                    break;
                // Ids 50 and 92 are matched as literal numbers rather than SkillIds members, and
                // neither sets ScreenPosition or a prerequisite. Shoot is the only skill with
                // isRanged true, and it has no level branch, so it keeps cooldown 5000 and
                // multiplier 1 at every level.
                case 50: 
                    s = new Skill()
                    {
                        ID = Guid.NewGuid(),
                        Name = "Shoot",
                        TargetOpponent = true,
                        SkillPosition = 0,
                        Cooldown = 5000,
                        CooldownLeft = 5000,
                        DamageMultiplier = 1,
                        AnimationName = "shoot",
                        intID = id,
                        isRanged = true
                    }; break;
                // Kick is a case where both values change with level: level 2 gives 0.4 with
                // cooldown 1750, and level 3 gives 0.5 with cooldown 1500, so higher levels hit
                // harder and more often.
                case 92:
                    s = new Skill()
                    {
                        ID = Guid.NewGuid(),
                        Name = "Kick",
                        SkillPosition = 0,
                        TargetOpponent = true,
                        Cooldown = 2000,
                        CooldownLeft = 2000,
                        DamageMultiplier = .3,
                        AnimationName = "wait",
                        intID = id
                    }; 
                    if (level == 2)
                    {
                        s.DamageMultiplier = .4;
                        s.Cooldown = 1750;
                    }
                    else if (level == 3)
                    {
                        s.DamageMultiplier = .5;
                        s.Cooldown = 1500;
                    }
                    break;
            }
            // Returns the filled Skill, or the default Skill created at the top when the id
            // matched no case.
            return s;
        }
    }
}
