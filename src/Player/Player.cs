/*
 * Wraps saved progress for the player's hero. Stats are base values from storage plus gear,
 * matching gems and some skill multipliers; they are cached in fields and copied onto the hero by
 * Update. RefreshState reloads XP and level, applies at most one level-up per call with stat and
 * skill point gains, and saves. Gold, currency, skill points, records and challenges read and
 * write storage directly, and each setter saves at once. CurrentGame must be set before anything
 * reads storage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Brarovan.StateMachines;
using Brarovan.Message;
using Brarovan.Gear;
using Brarovan.Skills;
using Brarovan.GameObjects;
using Brarovan.Inventory;

namespace Brarovan.Player
{
    public class Player
    {

        /// <summary>
        /// Cached combined stats, where zero means not yet computed. Update refills any zero field
        /// from the matching ReadOnce property, so ReCalcStats forces a full recompute.
        /// </summary>
        private int _strength;
        private int _health;
        private int _speed;
        private int _spirit;

        public HeroBase Hero { get; set; }
        public int Experience { get; set; }
        public int Level { get; set; }
        public Game1 CurrentGame { get; set; }
        public List<Gear.Gear> PlayerInventory { get; set; }


        public Player(MessageRouter router, Game1 game, int health)
        {

            // This must be assigned before SetUpHero, which reads storage through it.
            CurrentGame = game;

            Vector2 pos = new Vector2(250, 430);

            Hero = new HeroBase("Barbarian", pos, router);
            this.SetUpHero(health);

            this.Experience = this.CurrentXP;
            this.Level = this.CurrentLevel;
        }

        /// <summary>
        /// Strength and speed come from base storage values only, and Spirit comes from the cached
        /// field, which is zero before Initialize; Update later replaces these with gear and gem
        /// totals. The health argument is written after CalcMaxHealth, so the clamp there acts on
        /// the previous value and the argument is taken as given.
        /// </summary>
        public void SetUpHero(int health)
        {
            Hero.Strength = CurrentGame.storage.BaseStrength;
            Hero.Speed = CurrentGame.storage.BaseSpeed;
            Hero.Armor = 0;
            Hero.Spirit = _spirit;
            this.CalcMaxHealth();
            Hero.Health = health;
            // The health bar may not exist yet; when it does, it is synced to the new health and
            // maximum.
            if (Hero.healtbar != null)
            {
                Hero.healtbar.Update(Hero.Health, Hero.MaxHealth);
            }
            Hero.StateMachine.State = HeroStateMachine.HeroState.WaitingForInput;
            
        }

        /// <summary>
        /// Sets Hero.Spirit from base spirit plus gear Spirit only; unlike SpiritReadOnce, it adds
        /// no spirit gems and no skill 7 multiplier.
        /// </summary>
        private void CalcSpirit()
        {
            Hero.Spirit = CurrentGame.storage.BaseSpirit;
            foreach (Gear.Gear g in this.PlayerGear)
            {
                Hero.Spirit += g.Spirit;
            }
        }

        /// <summary>
        /// Writes to Hero.MaxHealth the same total that GetMaxHealth and HealthReadOnce return.
        /// </summary>
        public void CalcMaxHealth()
        {
            Hero.MaxHealth = CurrentGame.storage.BaseHealth;
            foreach (Gear.Gear g in this.PlayerGear)
            {
                Hero.MaxHealth += g.Health;
                //get any gear buffs from gems
                List<Gem> gems = CurrentGame.storage.GetGearGems(g.Id);
                foreach (Gem gem in gems)
                {
                    if (gem.Type == GemType.Health)
                    {
                        Hero.MaxHealth += gem.Data1;
                    }
                }
            }

            //Check if player has special
            if (CurrentGame.storage.PlayerSkills.Contains((int)SkillIds.Stamina))
            {
                // Skill 4 scales the whole total by its DamageMultiplier at the stored level, and
                // the int cast truncates. Example: base 100, gear 20 and a 5 health gem give 125;
                // a multiplier of 1.1 gives 137.5, stored as 137.
                Skill skill = SkillData.Get((int)SkillIds.Stamina, CurrentGame.storage.SkillLevels[(int)SkillIds.Stamina]);
                Hero.MaxHealth = (int)(Hero.MaxHealth * skill.DamageMultiplier);
            }

            //if healht > max health reset health to max health
            if (Hero.Health > Hero.MaxHealth)
            {
                // Keeps current health within the new maximum, for example after gear is removed.
                Hero.Health = Hero.MaxHealth;
            }
        }

        /// <summary>
        /// Computes the same value as CalcMaxHealth without touching the hero.
        /// </summary>
        public int GetMaxHealth()
        {
            int health = CurrentGame.storage.BaseHealth;
            foreach (Gear.Gear g in this.PlayerGear)
            {

                health += g.Health;
                //get any gear buffs from gems
                List<Gem> gems = CurrentGame.storage.GetGearGems(g.Id);
                foreach (Gem gem in gems)
                {
                    if (gem.Type == GemType.Health)
                    {
                        health += gem.Data1;
                    }
                }
            }
            //Check if player has special
            if (CurrentGame.storage.PlayerSkills.Contains((int)SkillIds.Stamina))
            {
                Skill skill = SkillData.Get((int)SkillIds.Stamina, CurrentGame.storage.SkillLevels[(int)SkillIds.Stamina]);
                health = (int)(health * skill.DamageMultiplier);
            }

            return health;


        }

        /// <summary>
        /// XP and level are reloaded from storage first, so at most one level is gained per call
        /// even if XP passes several thresholds. Returns true only when a level is gained.
        /// </summary>
        public bool RefreshState()
        {
            this.Experience = this.CurrentXP;
            this.Level = this.CurrentLevel;
            bool levelUp = false;

             // Example: if XPNextLevel(3) returns 500 and stored XP is 520, Level becomes 4.
             if (this.Experience >= ExperienceService.XPNextLevel(Level))
            {
                this.Level += 1;


                // Built on CurrentSkillPoints, so a negative stored count becomes 1. It is written
                // to storage directly and saved once with the other changes below.
                CurrentGame.storage.PlayerSkillPoints = (CurrentSkillPoints + 1);
                CurrentGame.mainScreen.homeScreen.talentScreen.UpdateSkillAnimations();

                //update db
                CurrentGame.storage.PlayerLevel = this.Level;

                //Add stats
                CurrentGame.storage.BaseHealth += 10;
                // Each level adds 10 base health and 2 each to base speed, spirit and strength,
                // all persisted by the save below.
                CurrentGame.storage.BaseSpeed += 2;
                CurrentGame.storage.BaseSpirit += 2;
                CurrentGame.storage.BaseStrength += 2;

                // Max health is rebuilt from the raised base and health is refilled to it. Only
                // _strength is recomputed; _speed and _spirit keep their cached values until
                // ReCalcStats clears them.
                CalcMaxHealth();
                _strength = this.StrengthReadOnce;
                Hero.Health = Hero.MaxHealth;
                CurrentGame.storage.PlayerHealth = Hero.Health;

               
                CurrentGame.storage.SaveChanges();

                levelUp = true;
                
            }
            else
            {
                // Without a level-up, max health and cached strength are still refreshed, which
                // picks up gear changes.
                CalcMaxHealth();
                _strength = this.StrengthReadOnce;
            }

             // The XP bar reads XP and level back from storage, including any level just written
             // above.
             CurrentGame.xbbar.Update(this.CurrentXP, this.CurrentLevel);

            return levelUp;
        }

        /// <summary>
        /// Negative stored gold reads as 0, and every assignment saves storage immediately.
        /// </summary>
        public int CurrentGold
        {
            get
            {
                int g = CurrentGame.storage.PlayerGold;
                if (g < 0) { g = 0; }
                return g;
            }

            set
            {
                CurrentGame.storage.PlayerGold = value;
                CurrentGame.storage.SaveChanges();
            }
        }

        /// <summary>
        /// Same clamping and immediate save as CurrentGold.
        /// </summary>
        public int CurrentCurrency
        {
            get
            {
                int g = CurrentGame.storage.PlayerCurrency;
                if (g < 0) { g = 0; }
                return g;
            }

            set
            {
                CurrentGame.storage.PlayerCurrency = value;
                CurrentGame.storage.SaveChanges();
            }
        }

        public int CurrentSkillPoints
        {
            get
            {
                int g = CurrentGame.storage.PlayerSkillPoints;
                if (g < 0) { g = 0; }
                return g;
            }

            set
            {
                CurrentGame.storage.PlayerSkillPoints = value;
                CurrentGame.storage.SaveChanges();
            }
        }

        /// <summary>
        /// Returned as storage gives it, with no null fallback, unlike CompletedChallenges.
        /// </summary>
        public List<int> DoneQuests
        {
            get
            {
                return CurrentGame.storage.CompletedQuests;
            }
        }

        /// <summary>
        /// Overwrites the millisecond record at index battleId and saves; the List indexer throws
        /// if battleId is outside the list's current count.
        /// </summary>
        public void SaveRecord(int battleId, int recordMs)
        {
            List<int> records = CurrentGame.storage.PlayerRecords;
            records[battleId] = recordMs;
            CurrentGame.storage.PlayerRecords = records;
            CurrentGame.storage.SaveChanges();
        }

        public List<decimal> PlayerRecords
        {
            get
            {
                List<int> records = CurrentGame.storage.PlayerRecords;
                List<decimal> recordstimes = new List<decimal>();
                // The result always starts with twelve zero entries, so battles without a stored
                // record, or a null list, read as 0 seconds.
                for (int i = 0; i < 12; i++)
                {
                    recordstimes.Add(new decimal(0.0));
                }

                if (records != null)
                {

                    for (int i = 0; i < records.Count; i++)
                    {
                        decimal tosec = Convert.ToDecimal(records[i]);
                        // Example: a stored 45230 ms becomes exactly 45.23 seconds, since decimal
                        // division is used.
                        decimal seconds = tosec / 1000;

                        recordstimes[i] = seconds;
                    }
                }

                return recordstimes;
            }
        }

        public List<int> CompletedChallenges
        {
            get
            {
                var chalengs = CurrentGame.storage.CompletedChallenges;
                // A null stored list reads as a new empty list, which is not written back.
                if (chalengs == null)
                {
                    chalengs = new List<int>();
                }
                return chalengs;

            }
            // Assigning merges rather than replaces: stored IDs are kept, new ones are added once,
            // and the list is sorted ascending and saved. Example: stored {1, 4} with value {4, 2}
            // gives {1, 2, 4}.
            set
            {
                var chalengs = CurrentGame.storage.CompletedChallenges;
                if (chalengs == null)
                {
                    chalengs = new List<int>();
                }

                //setting adds to the stored list
                foreach (var completed in value)
                {
                    if (!chalengs.Contains(completed))
                    {
                        chalengs.Add(completed);
                    }
                }


                chalengs.Sort();
                CurrentGame.storage.CompletedChallenges = chalengs;
                CurrentGame.storage.SaveChanges();
            }
        }

        /// <summary>
        /// A negative stored level reads as 1, while zero stays 0.
        /// </summary>
        public int CurrentLevel
        {
            get
            {
                int l = CurrentGame.storage.PlayerLevel;
                if (l < 0) { l = 1; }
                return l;
            }
        }

        /// <summary>
        /// A negative stored XP reads as 1.
        /// </summary>
        public int CurrentXP
        {
            get
            {
                int g = CurrentGame.storage.PlayerXP;
                if (g < 0) { g = 1; }
                return g;
            }
        }

        /// <summary>
        /// Rebuilt from storage on every read.
        /// </summary>
        public List<InventoryItemBase> Inventory
        {
            get
            {
                return ItemService.GetInventory(CurrentGame.storage.Inventory, CurrentGame.storage.Gear);
            }
        }

        /// <summary>
        /// Rebuilt on every read, and each stat calculation here walks it again, so gear changes
        /// show up in the next calculation.
        /// </summary>
        public List<Gear.Gear> PlayerGear
        {
            get
            {
                return ItemService.GetGear(CurrentGame.storage.Gear);
            }
        }

        /// <summary>
        /// Returns the first item whose Slot, cast to int, equals slot, or null when nothing fills
        /// that slot.
        /// </summary>
        public Gear.Gear GetSlotGear(int slot)
        {
            foreach (Gear.Gear gear in PlayerGear)
            {
                if((int)gear.Slot == slot)
                {
                    return gear;
                }
            }
            return null;
        }

        /// <summary>
        /// Fills the caches from current storage, except that health comes from the argument rather
        /// than HealthReadOnce.
        /// </summary>
        public void Initialize(ContentManager Content, int health)
        {
            _spirit = SpiritReadOnce;
            _health = health;
            _speed = SpeedReadOnce;
            _strength = StrengthReadOnce;
            
        }

        /// <summary>
        /// Recomputed on every read: base strength plus gear strength and strength gems, then
        /// scaled by skill 5's multiplier with truncation.
        /// </summary>
        public int StrengthReadOnce
        {
            get
            {
                int str = CurrentGame.storage.BaseStrength;
                foreach (Gear.Gear g in this.PlayerGear)
                {
                    str += g.Strength;
                    //get any gear buffs from gems
                    List<Gem> gems = CurrentGame.storage.GetGearGems(g.Id);
                    foreach (Gem gem in gems)
                    {
                        if (gem.Type == GemType.Strength)
                        {
                            str += gem.Data1;
                        }
                    }
                }

                //Check if player has special
                if (CurrentGame.storage.PlayerSkills.Contains((int)SkillIds.Superman))
                {
                    Skill skill = SkillData.Get((int)SkillIds.Superman, CurrentGame.storage.SkillLevels[(int)SkillIds.Superman]);
                    str = (int)(str * skill.DamageMultiplier);
                }

                return str;
            }
        }

        public int HealthReadOnce
        {
            get
            {
                int health = CurrentGame.storage.BaseHealth;
                foreach (Gear.Gear g in this.PlayerGear)
                {

                    health += g.Health;
                    //get any gear buffs from gems
                    List<Gem> gems = CurrentGame.storage.GetGearGems(g.Id);
                    foreach (Gem gem in gems)
                    {
                        if (gem.Type == GemType.Health)
                        {
                            health += gem.Data1;
                        }
                    }
                }
                //Check if player has special
                if (CurrentGame.storage.PlayerSkills.Contains((int)SkillIds.Stamina))
                {
                    Skill skill = SkillData.Get((int)SkillIds.Stamina, CurrentGame.storage.SkillLevels[(int)SkillIds.Stamina]);
                    health = (int)(health * skill.DamageMultiplier);
                }

                return health;
            }
        }

        /// <summary>
        /// Base speed plus gear speed and speed gems; no skill multiplier applies.
        /// </summary>
        public int SpeedReadOnce
        {
            get
            {
                int speed = CurrentGame.storage.BaseSpeed;
                foreach (Gear.Gear g in this.PlayerGear)
                {

                    speed += g.Speed;
                    //get any gear buffs from gems
                    List<Gem> gems = CurrentGame.storage.GetGearGems(g.Id);
                    foreach (Gem gem in gems)
                    {
                        if (gem.Type == GemType.Speed)
                        {
                            speed += gem.Data1;
                        }
                    }
                }
                return speed;
            }
        }


        /// <summary>
        /// Base spirit plus gear spirit and spirit gems, then scaled by skill 7's multiplier with
        /// truncation.
        /// </summary>
        public int SpiritReadOnce
        {
            get
            {
                int sp = CurrentGame.storage.BaseSpirit;
                foreach (Gear.Gear g in this.PlayerGear)
                {
                    sp += g.Spirit;
                    //get any gear buffs from gems
                    List<Gem> gems = CurrentGame.storage.GetGearGems(g.Id);
                    foreach (Gem gem in gems)
                    {
                        if (gem.Type == GemType.Spirit)
                        {
                            sp += gem.Data1;
                        }
                    }
                }

                //Check if player has special
                if (CurrentGame.storage.PlayerSkills.Contains((int)SkillIds.Meditation))
                {
                    Skill skill = SkillData.Get((int)SkillIds.Meditation, CurrentGame.storage.SkillLevels[(int)SkillIds.Meditation]);
                    sp = (int)(sp * skill.DamageMultiplier);
                }

                return sp;
            }
        }

        /// <summary>
        /// Returns the cached value, which stays zero until Initialize or Update fills it.
        /// </summary>
        public int Spirit
        {
            get { return _spirit; }
        }

        /// <summary>
        /// Zeroing marks every cached stat stale, so the next Update recomputes all four from
        /// storage and gear.
        /// </summary>
        public void ReCalcStats()
        {
            _strength = 0;
            _health = 0;
            _speed = 0;
            _spirit = 0;
        }

        public void Update(GameTime gametime)
        {

            //Calc current str
            if (_strength == 0)
            {
                // A stat that truly totals zero is recomputed on every frame, since zero also
                // means stale.
                _strength = this.StrengthReadOnce;
            }
            if (_speed == 0)
            {
                _speed = this.SpeedReadOnce;
            }
            if(_spirit == 0)
            {
                _spirit = this.SpiritReadOnce;
            }
            if (_health == 0)
            {
                _health = this.HealthReadOnce;
            }
            
            // Only strength, speed and spirit are copied onto the hero here.
            Hero.Strength = _strength;
            Hero.Speed = _speed;
            Hero.Spirit = _spirit;
            Hero.Update(gametime);

            
        }

        /// <summary>
        /// drawHealtbar is passed straight through; the Opponent always draws with true.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, bool drawHealtbar = true)
        {
            Hero.Draw(spriteBatch, drawHealtbar);
        }
    }
}
