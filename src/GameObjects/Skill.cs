/*
 * Describes one battle skill: its display text, cooldown counters and animation placement, plus
 * two ways to use it in a fight. getDamage turns a hero's strength into a randomised hit, and
 * getBuff wraps the skill's multiplier in a timed damage-reducing effect for the battle.
 */
using System;
using Brarovan.Battles;

namespace Brarovan.GameObjects
{
    public class Skill : GameObject
    {
        public Skill()
        {
            // Defaults are a 128 by 128 animation with no offset, melee, and no time left; every
            // other property is set by whoever builds the skill.
            TimeLeft = 0;
            AnimationHeight = 128;
            AnimationWidth = 128;
            FixY = 0;
            FixX = 0;
            isRanged = false;
        }

        public string Name { get; set; }
        public double DamageMultiplier { get; set; }
        public bool TargetOpponent { get; set; }
        public string AnimationName { get; set; }
        public string ImageName { get; set; }
        public int SkillPosition { get; set; }
        public int intID { get; set; }
        public int Cooldown { get; set; }
        public int CooldownLeft { get; set; }
        public int CooldownCounter { get; set; }
        public string Description { get; set; }
        public string Description2 { get; set; }
        public string Description3 { get; set; }
        public int TimeLeft { get; set; }
        public int RequiresInt { get; set; }
        public string RequiresString { get; set; }
        public string SoundEffectName { get; set; }
        public int AnimationHeight { get; set; }
        public int AnimationWidth { get; set; }
        public int FixY { get; set; }
        public int FixX { get; set; }
        public bool isRanged { get; set; }
        public Microsoft.Xna.Framework.Rectangle ScreenPosition { get; set; }

        public int getDamage(HeroBase hero)
        {
            // Example: Strength 50 and multiplier 1.5 give 75; a roll of 90 scales it to 67.5,
            // which Convert.ToInt32 rounds to the even 68.
            double d = hero.Strength * DamageMultiplier;
            Random rnd = new Random(DateTime.Now.Millisecond);
            // Next excludes its upper bound, so the factor runs from 0.80 to 0.99 and a hit never
            // reaches the full base value.
            double factor = rnd.Next(80, 100);
            factor = factor / 100;
            d = d * factor;
            int damage = Convert.ToInt32(d);
            return damage;
        }

        public BattlePuff getBuff(int index)
        {
            // Each call makes a new buff with a fresh Guid; the icon is found by the skill's
            // numeric id, and index is copied through unchanged.
            BattlePuff b = new BattlePuff { ID = Guid.NewGuid(),Position = new Microsoft.Xna.Framework.Rectangle(0,135,36 ,36),
                textureName = "Skills\\" + this.intID.ToString(),
                TimeLeft = 15000 , 
                PuffType = BattlePuffType.LessDamage,
                DamageMultiplier = this.DamageMultiplier,
                Index = index
            };

            return b;
        }

    }
}
