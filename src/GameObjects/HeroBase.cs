/*
 * Drives one combatant in a turn-based battle: it loads sprite animations, and on each frame it
 * applies health regeneration, ticks skill cooldowns and buffs, then acts according to the state
 * of its HeroStateMachine. In the Attacking state it closes the gap to the opponent, or flies an
 * arrow toward it. Once close enough it schedules Strike, Return and Hit or Dodge messages
 * through the state machine and computes the damage, including random, critical and chained
 * bonuses. The Battlefield's chainedAttacks and totalDamage counters are shared with the
 * opponent's hero and are reset when a player or online opponent gets back to its start point. A
 * player's best total is saved and uploaded at that point. Initialize must run after the
 * constructor and before Update or Draw, because it builds the animations, skills and health bar
 * those methods use.
 */
namespace Brarovan.GameObjects {
    using Brarovan.Battles;
    using Brarovan.Message;
    using Brarovan.Skills;
    using Brarovan.StateMachines;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    
    /// <summary>
    /// Position is the live drawing position. InitialPosition is where the hero returns after each
    /// attack, and RangedAttackX is the x of the arrow sprite while a ranged skill is in flight.
    /// </summary>
    public class HeroBase : GameObject {
        public HeroBaseType heroType { get; set; }

        public List<Animation> Animations;

        public List<Skill> HeroSkills;

        private string Name { get; set; }

        public int Health { get; set; }

        public int MaxHealth { get; set; }

        public int Strength { get; set; }

        public int Speed { get; set; }

        public int Armor { get; set; }

        public int Spirit { get; set; }

        public int WaitTime { get; set; }

        public int MaxWaitTime { get; set; }

        public HeroStateMachine StateMachine { get; set; }

        public Vector2 Position { get; set; }

        public Vector2 InitialPosition { get; set; }

        public HeroBase Opponent { get; set; }

        public bool Initialized { get; set; }

        public Battlefield battlefield { get; set; }

        /// <summary>
        /// Gates the per-frame approach step of the combo skill (intID 6). It is set back to true
        /// each time the hero reaches its start point.
        /// </summary>
        private bool combomove = true;

        /// <summary>
        /// Game time of the last arrow or strike sound. The arrow sound is queued again only after
        /// 500 ms have passed since this time.
        /// </summary>
        private TimeSpan lastSoundPlayed;

        public HealtBar healtbar;

        public List<BattlePuff> battlePuffs;

        /// <summary>
        /// The start position is stored twice so that ReturningToPosition has a fixed target while
        /// Position moves. The animation list created here is replaced by Initialize.
        /// </summary>
        public HeroBase(string Name, Vector2 position, MessageRouter router) {
            this.Name = Name;
            Position = position;
            InitialPosition = position;
            StateMachine = new HeroStateMachine(router,this);
            Animations = new List<Animation>();
            battlePuffs = new List<BattlePuff>();
        }

        /// <summary>
        /// Name and Speed must already be set: Name builds every texture path, and Speed shortens
        /// each skill's starting cooldown.
        /// </summary>
        public void Initialize(List<Skill> skills) {
            Animations = new List<Animation>();

            // Every base animation is anchored at InitialPosition. Update later moves the active
            // one to follow Position.
            Animation runAnimationP = new Animation(0, 0) { Name = "run", intID = 900 };
            runAnimationP.Initialize(getTexture(runAnimationP.Name), InitialPosition, 128, 128, 70, Color.White, 1.25f, true);
            Animations.Add(runAnimationP);

            Animation waitAnimationP = new Animation(0, 0) { Name = "wait", intID = 901 };
            // Only the hero named "Eagle" gets 110 in place of 500 for its wait animation.
            if (Name.Equals("Eagle")) {
                waitAnimationP.Initialize(getTexture(waitAnimationP.Name), InitialPosition, 128, 128, 110, Color.White, 1.25f, true);
            } else {
                waitAnimationP.Initialize(getTexture(waitAnimationP.Name), InitialPosition, 128, 128, 500, Color.White, 1.25f, true);
            }
            Animations.Add(waitAnimationP);

            Animation hitAnimationP = new Animation(0, 0) { Name = "hit", intID = 902 };
            hitAnimationP.Initialize(getTexture(hitAnimationP.Name), InitialPosition, 128, 128, 60, Color.White, 1.25f, true);
            Animations.Add(hitAnimationP);

            Animation returningToPositionAnimationP = new Animation(0, 0) { Name = "returning", intID = 903 };
            returningToPositionAnimationP.Initialize(getTexture(returningToPositionAnimationP.Name), InitialPosition, 128, 128, 30, Color.White, 1.25f, true);
            Animations.Add(returningToPositionAnimationP);

            Animation dieAnimation = new Animation(0, 0) { Name = "die", intID = 904 };
            dieAnimation.Initialize(getTexture(dieAnimation.Name), InitialPosition, 128, 128, 100, Color.White, 1.25f, false);
            Animations.Add(dieAnimation);

            Animation layAnimation = new Animation(0,0) { Name = "lay", intID= 905};
            layAnimation.Initialize(getTexture(layAnimation.Name), InitialPosition, 128, 128, 100, Color.White, 1.25f, true);
            Animations.Add(layAnimation);

            // The right side is evaluated in integer arithmetic before it becomes a float. With
            // Speed 10 it is 96*40 = 3840, then /16 = 240, then /4 = 60.
            float availability = 96 * (Speed + 30) / 16 / 4;

            foreach (Skill skill in skills) {
                // One animation is added per skill, named by the skill's AnimationName and keyed
                // by its intID, so that ActiveAnimation can find it by StateData in the Striking
                // state.
                Animation animation = new Animation(skill.FixY, skill.FixX) { Name = skill.AnimationName, intID = skill.intID };
                animation.Initialize(getTexture(animation.Name), InitialPosition, skill.AnimationWidth, skill.AnimationHeight, 60, Color.White, 1.25f, true);
                Animations.Add(animation);
                availability = availability * skill.CooldownLeft / 1000;
                // Shortens the first wait before each skill can be used, based on Speed. With
                // Speed 10 and Cooldown 4000, it subtracts 60*4000/2000 = 120.
                skill.CooldownLeft -= 96 * (Speed + 30) / 16 / 4 * skill.Cooldown / 2000;

                // A single ranged skill is enough to load the arrow texture. Draw shows that
                // texture during every Attacking frame once it is set.
                if (skill.isRanged) {
                    rangedTexture = TextureEngine.GetTexture("Battlefield\\archerarrow");
                }
            }

            // The list passed in is kept by reference, so cooldown changes made here are visible
            // to whoever holds the same list.
            HeroSkills = skills;

            healtbar = new HealtBar(new Vector2(InitialPosition.X - 150, 28f));

            Initialized = true;

            // The arrow starts at the hero's x. The ranged branch of Update moves it left from
            // there, and ReturningToPosition resets it.
            RangedAttackX = (int)this.Position.X;
        }

        /// <summary>
        /// Texture keys follow the pattern "&lt;hero name&gt;\&lt;animation name&gt;".
        /// </summary>
        public Texture2D getTexture(string animName) {
            return TextureEngine.GetTexture(Name + "\\" + animName);
        }

        public void UpdatePosition(int deltaX, int deltaY) {
            Position = new Vector2(Position.X+deltaX, Position.Y+deltaY);
        }

        public void SetPosition(float x, float y) {
            Position = new Vector2(x,y);
        }

        /// <summary>
        /// Returns true if at least one skill has CooldownLeft of zero or less, and false for an
        /// empty list. Update clamps cooldowns at 0, so a ready skill reads exactly 0.
        /// </summary>
        public bool SkillAvailable() {
            bool ret = false;

            foreach(Skill s in HeroSkills) {
                if(s.CooldownLeft <= 0) {
                    ret = true;
                }
            }            

            return ret;
        }

        /// <summary>
        /// Each buff is ticked and its list index is recorded when its TimeLeft reaches zero or
        /// below. The removals are made afterwards, because the list cannot be changed while the
        /// foreach runs over it.
        /// </summary>
        private void UpdateBuffs(GameTime gametime) {
            List<int> indexToRemove = new List<int>();

            int i = 0;

            foreach (BattlePuff puff in battlePuffs) {
                puff.Update(gametime);

                if (puff.TimeLeft <= 0) {
                    indexToRemove.Add(i);
                }

                i++;
            }

            // Removing from the highest index down keeps the lower recorded indexes pointing at
            // the right items. For example, with indexes [1, 3], removing 1 first would move item
            // 3 to position 2.
            indexToRemove.Reverse();

            foreach (int index in indexToRemove) {
                battlePuffs.RemoveAt(index);
            }

            // Renumbers the survivors so that each Index matches its list position. New buffs take
            // battlePuffs.Count as their index, so the numbering stays gap-free.
            for (int x = 0; x < battlePuffs.Count; x++) {
                battlePuffs[x].Index = x;
            }
        }

        /// <summary>
        /// Runs once per frame. The order is: clamp health, regenerate, tick buffs and cooldowns,
        /// run the state's behaviour, then advance the animation and the health bar.
        /// </summary>
        public void Update(GameTime gametime) {
            if (Health < 0) {
                Health = 0;
            }

            // The animation is chosen from the state at the start of the frame. Messages sent
            // during this frame do not change which animation is moved and updated below.
            Animation activeAnimation = ActiveAnimation;
            int regenAmount;
            // Regeneration only happens when the hero has skill 11. The multiplier is read lazily
            // at the stored skill level, and 0 means it has not been loaded yet.
            if (HeroSkills.Any(p => p.intID == (int)SkillIds.Regen)) {
                if (regenMultiplier == 0) {
                    regenMultiplier = SkillData.Get((int)SkillIds.Regen, StateMachine.messageRouter.CurrentGame.storage.SkillLevels[(int)SkillIds.Regen]).DamageMultiplier;
                }

                // Compares only the seconds part of the game time, so health grows about once per
                // second. The gain is a fraction of current health: Health 200 at 0.02 gives
                // +4, and a hero at 0 health gains nothing.
                if (lastRegen.Seconds != gametime.TotalGameTime.Seconds) {
                    regenAmount = (int)(Health * regenMultiplier);
                    Health += regenAmount;

                    if (Health > MaxHealth) {
                        Health = MaxHealth;
                    }
                    lastRegen = gametime.TotalGameTime;
                }
            }

            UpdateBuffs(gametime);

            foreach (Skill skill in HeroSkills) {
                // Counts cooldowns down by the milliseconds of the last frame and stops them at 0,
                // so SkillAvailable sees ready skills as exactly 0.
                skill.CooldownLeft = skill.CooldownLeft - gametime.ElapsedGameTime.Milliseconds;
                if (skill.CooldownLeft <= 0) {
                    skill.CooldownLeft = 0;
                }
            }

            switch (StateMachine.State) {
                case HeroStateMachine.HeroState.Attacking:
                    if (heroType == HeroBaseType.Player) {
                        battlefield.disableButtons = true;
                    }

                    // StateData holds the intID of the chosen skill. HeroSkills must contain
                    // exactly that skill, or skill is null and the next check throws.
                    int skillId = StateMachine.StateData;
                    Skill skill = HeroSkills.SingleOrDefault(p => p.intID == skillId);

                    float opponentDistance = 0;

                    int move = 10;

                    // A melee attack moves the hero 10 px per frame toward the opponent. The side
                    // is picked by comparing x positions.
                    if (!skill.isRanged) {
                        int direction = move;

                        if (this.Opponent.Position.X < Position.X) {
                            direction = -move;
                        }

                        if (skill.intID == (int)SkillIds.Combo) {
                            if (combomove) {
                                UpdatePosition(direction, 0);
                                activeAnimation.Position = Position;

                                opponentDistance = Opponent.Position.X - Position.X;

                                // If the opponent is to the left, the gap is flipped to a positive
                                // value and shortened by 64 px. A gap to the right is left as it
                                // is.
                                if (opponentDistance < 0) {
                                    opponentDistance = -opponentDistance - 64;
                                }
                            }
                        } else {
                            UpdatePosition(direction, 0);
                            activeAnimation.Position = Position;
                            opponentDistance = Opponent.Position.X - Position.X;

                            if (opponentDistance < 0) {
                                opponentDistance = -opponentDistance - 64;
                            }

                            // An online opponent's gap is lengthened by 64 px, so it triggers its
                            // strike later than the same gap would for other hero types.
                            if (heroType == HeroBaseType.OnlineOpponent) {
                                opponentDistance += 64;
                            }
                        }

                    } else {
                        // The arrow always travels left, 30 px per frame, and its gap is measured
                        // from RangedAttackX rather than from the hero.
                        move = 30;
                        RangedAttackX -= move;
                        opponentDistance = Opponent.Position.X - RangedAttackX;

                        if (opponentDistance < 0) {
                            opponentDistance = -opponentDistance - 64;
                        }

                        // The arrow sound is queued at most once every 500 ms, starting 100 ms
                        // from now.
                        if (gametime.TotalGameTime.Subtract(lastSoundPlayed).TotalMilliseconds > 500) {
                            string soundname = "Sounds\\arrow";
                            StateMachine.messageRouter.CurrentGame.soundEngine.AddToPlaylist(soundname, gametime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 100)), gametime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 999)), false, 1);
                            lastSoundPlayed = gametime.TotalGameTime;
                        }
                    }

                    int delta = getAnimationLengthInMs(skill.AnimationName);

                    // Triggers when the time left to close the gap, at the current frame length
                    // and speed, is shorter than the skill animation. With a 16 ms frame, a 300 px
                    // gap and move 10, that is 16*30 = 480 ms, which triggers for a 600 ms
                    // animation.
                    if (gametime.ElapsedGameTime.TotalMilliseconds * (opponentDistance / move) < delta) {
                        if (!skill.isRanged) {
                            StateMachine.SendMessage(ID, ID, MessageName.Strike, gametime.TotalGameTime, skill.intID, false);

                            // A skill named "Strike" must be in HeroSkills, because its
                            // SoundEffectName is used for every melee hit.
                            string soundname = "Sounds\\" + HeroSkills.SingleOrDefault(p => p.Name == "Strike").SoundEffectName;
                            StateMachine.messageRouter.CurrentGame.soundEngine.AddToPlaylist(soundname, gametime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 100)), gametime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 500)), false, 1);
                            lastSoundPlayed = gametime.TotalGameTime;
                        }

                        int gobackTime = delta;

                        // The combo skill queues a second strike and a second sound one animation
                        // length later. Its return is delayed until both have played.
                        if (skill.intID == (int)SkillIds.Combo) {
                            StateMachine.SendMessage(ID, ID, MessageName.Strike, gametime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, delta)), skill.intID, true);

                            string soundname = "Sounds\\" + HeroSkills.SingleOrDefault(p => p.Name == "Strike").SoundEffectName;

                            StateMachine.messageRouter.CurrentGame.soundEngine.AddToPlaylist(soundname, gametime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 100 + delta)), gametime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 500 + delta)), false, 1);
                            lastSoundPlayed = gametime.TotalGameTime;

                            gobackTime += delta;
                        }

                        StateMachine.SendMessage(ID, ID, MessageName.Return, gametime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, gobackTime)), 0, false);

                        float damage = skill.getDamage(this);
                        float randomdamage = 0;

                        // Hero type Opponent deals 70 to 90 percent of the base damage plus 0.5,
                        // because Next(7, 10) returns 7, 8 or 9. For example, base 100 with range
                        // 8 gives 80.5.
                        if (heroType == HeroBaseType.Opponent || heroType == HeroBaseType.OnlineOpponent) { // Opponent range
                            Random random = new Random();
                            float range = random.Next(7, 10);
                            randomdamage = damage * (range / 10) + 0.5f;
                        }

                        // A player without a battlefield.gest object keeps randomdamage at 0. That
                        // attack then falls into the miss branch below, which resets the chain.
                        if (heroType == HeroBaseType.Player || heroType == HeroBaseType.OnlineOpponent) {
                            if (battlefield.gest != null || heroType == HeroBaseType.OnlineOpponent) { //Controller connected
                                // Each qualifying attack adds one to the shared chain counter
                                // before the damage is scaled.
                                battlefield.chainedAttacks += 1;
                                randomdamage = 0.06f * damage;
                                // 0.06 * 5 = 0.3, so the damage becomes 70 percent of the base.
                                // Base 100 gives 70.
                                randomdamage = damage - (randomdamage * 5);

                                int chance = 2;

                                if (heroType == HeroBaseType.OnlineOpponent) {
                                    // The generator is seeded with the milliseconds part of the
                                    // game time, so chance falls between 2 and 8. The values 6, 7
                                    // and 8 make a critical hit, which is 3 of the 7 values.
                                    Random critRandom = new Random(gametime.TotalGameTime.Milliseconds);
                                    chance = critRandom.Next(2, 9);
                                }

                                bool ismult = false;

                                // A player's critical hit comes from the crit flag on
                                // battlefield.gest. An online opponent's comes from the roll
                                // above.
                                if (battlefield.gest != null && battlefield.gest.crit) {
                                    ismult = true;
                                }

                                if (heroType == HeroBaseType.OnlineOpponent && chance > 5) {
                                    ismult = true;
                                }

                                if (ismult) { //Critical hit!
                                    if (heroType == HeroBaseType.Player || heroType == HeroBaseType.OnlineOpponent) {
                                        // If skill 9 is present, its multiplier at the stored
                                        // level replaces the default 1.25 factor, and the product
                                        // is cut to a whole number.
                                        if (HeroSkills.Any(p => p.intID == (int)SkillIds.CriticalBonus)) {
                                            Skill cdm = SkillData.Get((int)SkillIds.CriticalBonus, StateMachine.messageRouter.CurrentGame.storage.SkillLevels[(int)SkillIds.CriticalBonus]);
                                            randomdamage = (int)(randomdamage * cdm.DamageMultiplier);
                                        } else {
                                            randomdamage *= 1.25f;
                                        }
                                    } else {
                                        randomdamage *= 1.25f;
                                    }

                                    // Thirteen "CRITICAL HIT" messages go to the string machine
                                    // every 30 ms from 300 ms to 690 ms. Each one is placed
                                    // slightly higher above the opponent, and the last few stay up
                                    // to 760, 890 and 1200 ms.
                                    StateMachine.SendMessage(StateMachine.messageRouter.StringMachineID, ID, MessageName.BattlefieldCriticalhit, gametime.TotalGameTime.Add(new TimeSpan(0,0,0,0,300)), 0, "CRITICAL HIT", gametime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 300 + 30)), new Vector2(Opponent.Position.X - 117, Opponent.Position.Y - 194));
                                    StateMachine.SendMessage(StateMachine.messageRouter.StringMachineID, ID, MessageName.BattlefieldCriticalhit, gametime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 330)), 0, "CRITICAL HIT", gametime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 330 + 30)), new Vector2(Opponent.Position.X - 119, Opponent.Position.Y - 198));
                                    StateMachine.SendMessage(StateMachine.messageRouter.StringMachineID, ID, MessageName.BattlefieldCriticalhit, gametime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 360)), 0, "CRITICAL HIT", gametime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 360 + 30)), new Vector2(Opponent.Position.X - 121, Opponent.Position.Y - 202));
                                    StateMachine.SendMessage(StateMachine.messageRouter.StringMachineID, ID, MessageName.BattlefieldCriticalhit, gametime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 390)), 0, "CRITICAL HIT", gametime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 390 + 30)), new Vector2(Opponent.Position.X - 119, Opponent.Position.Y - 206));
                                    StateMachine.SendMessage(StateMachine.messageRouter.StringMachineID, ID, MessageName.BattlefieldCriticalhit, gametime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 420)), 0, "CRITICAL HIT", gametime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 420 + 30)), new Vector2(Opponent.Position.X - 121, Opponent.Position.Y - 210));
                                    StateMachine.SendMessage(StateMachine.messageRouter.StringMachineID, ID, MessageName.BattlefieldCriticalhit, gametime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 450)), 0, "CRITICAL HIT", gametime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 450 + 30)), new Vector2(Opponent.Position.X - 123, Opponent.Position.Y - 215));

                                    StateMachine.SendMessage(StateMachine.messageRouter.StringMachineID, ID, MessageName.BattlefieldCriticalhit, gametime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 480)), 0, "CRITICAL HIT", gametime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 480 + 30)), new Vector2(Opponent.Position.X - 121, Opponent.Position.Y - 218));
                                    StateMachine.SendMessage(StateMachine.messageRouter.StringMachineID, ID, MessageName.BattlefieldCriticalhit, gametime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 510)), 0, "CRITICAL HIT", gametime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 510 + 30)), new Vector2(Opponent.Position.X - 119, Opponent.Position.Y - 220));
                                    StateMachine.SendMessage(StateMachine.messageRouter.StringMachineID, ID, MessageName.BattlefieldCriticalhit, gametime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 540)), 0, "CRITICAL HIT", gametime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 540 + 30)), new Vector2(Opponent.Position.X - 117, Opponent.Position.Y - 222));

                                    StateMachine.SendMessage(StateMachine.messageRouter.StringMachineID, ID, MessageName.BattlefieldCriticalhit, gametime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 570)), 0, "CRITICAL HIT", gametime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 570 + 30)), new Vector2(Opponent.Position.X - 119, Opponent.Position.Y - 223));
                                    StateMachine.SendMessage(StateMachine.messageRouter.StringMachineID, ID, MessageName.BattlefieldCriticalhit, gametime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 600)), 0, "CRITICAL HIT", gametime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 600 + 30)), new Vector2(Opponent.Position.X - 121, Opponent.Position.Y - 225));
                                    StateMachine.SendMessage(StateMachine.messageRouter.StringMachineID, ID, MessageName.BattlefieldCriticalhit, gametime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 630)), 0, "CRITICAL HIT", gametime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 760)), new Vector2(Opponent.Position.X - 123, Opponent.Position.Y - 227));

                                    StateMachine.SendMessage(StateMachine.messageRouter.StringMachineID, ID, MessageName.BattlefieldCriticalhit, gametime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 660)), 0, "CRITICAL HIT", gametime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 890)), new Vector2(Opponent.Position.X - 121, Opponent.Position.Y - 229));
                                    StateMachine.SendMessage(StateMachine.messageRouter.StringMachineID, ID, MessageName.BattlefieldCriticalhit, gametime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 690)), 0, "CRITICAL HIT", gametime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 1200)), new Vector2(Opponent.Position.X - 121, Opponent.Position.Y - 231));  
                                }

                                // The chain bonus adds 25 percent per extra chained attack. With
                                // chainedAttacks 3 the factor is 1 + 0.5*2/2 = 1.5, so 70 becomes
                                // 105.
                                if (randomdamage > 0 && battlefield.chainedAttacks > 1) { //Chained damages
                                    randomdamage = (randomdamage * (1 + (0.5f * (battlefield.chainedAttacks - 1)) / 2));

                                    if (heroType == HeroBaseType.Player || heroType == HeroBaseType.OnlineOpponent) {
                                        // If skill 13 is present, its multiplier at the stored
                                        // level is applied on top of the chain factor, and the
                                        // result is cut to a whole number.
                                        if (HeroSkills.Any(p => p.intID == (int)SkillIds.ChainBonus)) {
                                            Skill cdm = SkillData.Get((int)SkillIds.ChainBonus, StateMachine.messageRouter.CurrentGame.storage.SkillLevels[(int)SkillIds.ChainBonus]);

                                            randomdamage = (int)(randomdamage * cdm.DamageMultiplier);
                                        }
                                    }

                                    int pixelOffset = 50;

                                    // Eight "CHAINED BONUS" messages carry the chain count and
                                    // rise above the opponent every 30 ms from 300 ms. The last
                                    // one stays until 1.5 s.
                                    StateMachine.SendMessage(StateMachine.messageRouter.StringMachineID, ID, MessageName.BattlefieldChainedBonus, gametime.TotalGameTime.Add(new TimeSpan(0,0,0,0,300)), battlefield.chainedAttacks, "CHAINED BONUS", gametime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 300 + 30)), new Vector2(Opponent.Position.X - 80, Opponent.Position.Y + pixelOffset - 200));
                                    StateMachine.SendMessage(StateMachine.messageRouter.StringMachineID, ID, MessageName.BattlefieldChainedBonus, gametime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 330)), battlefield.chainedAttacks, "CHAINED BONUS", gametime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 330 + 30)), new Vector2(Opponent.Position.X - 80, Opponent.Position.Y + pixelOffset - 210));
                                    StateMachine.SendMessage(StateMachine.messageRouter.StringMachineID, ID, MessageName.BattlefieldChainedBonus, gametime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 360)), battlefield.chainedAttacks, "CHAINED BONUS", gametime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 360+30)), new Vector2(Opponent.Position.X - 80, Opponent.Position.Y + pixelOffset - 220));
                                    StateMachine.SendMessage(StateMachine.messageRouter.StringMachineID, ID, MessageName.BattlefieldChainedBonus, gametime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 390)), battlefield.chainedAttacks, "CHAINED BONUS", gametime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 390 +30)), new Vector2(Opponent.Position.X - 80, Opponent.Position.Y + pixelOffset - 225));
                                    StateMachine.SendMessage(StateMachine.messageRouter.StringMachineID, ID, MessageName.BattlefieldChainedBonus, gametime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 420)), battlefield.chainedAttacks, "CHAINED BONUS", gametime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 420 + 30)), new Vector2(Opponent.Position.X - 80, Opponent.Position.Y + pixelOffset - 230));
                                    StateMachine.SendMessage(StateMachine.messageRouter.StringMachineID, ID, MessageName.BattlefieldChainedBonus, gametime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 450)), battlefield.chainedAttacks, "CHAINED BONUS", gametime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 450 +30)), new Vector2(Opponent.Position.X - 80, Opponent.Position.Y + pixelOffset - 233));
                                    StateMachine.SendMessage(StateMachine.messageRouter.StringMachineID, ID, MessageName.BattlefieldChainedBonus, gametime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 480)), battlefield.chainedAttacks, "CHAINED BONUS", gametime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 480 +30)), new Vector2(Opponent.Position.X - 80, Opponent.Position.Y + pixelOffset - 235));
                                    StateMachine.SendMessage(StateMachine.messageRouter.StringMachineID, ID, MessageName.BattlefieldChainedBonus, gametime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 510)), battlefield.chainedAttacks, "CHAINED BONUS", gametime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 1, 500)), new Vector2(Opponent.Position.X - 80, Opponent.Position.Y + pixelOffset - 236));
                                }

                                // Adds up the damage of each attack in the chain.
                                // ReturningToPosition compares this total with the stored record
                                // and then clears it.
                                battlefield.totalDamage += (int)randomdamage;
                            }
                        }

                        // Damage of 1 or less counts as a miss: the shared chain is broken and
                        // Dodge is sent in place of Hit. For a player without battlefield.gest,
                        // this is always the case.
                        if (randomdamage > 1) {
                            float delay = delta;

                            if (skill.intID == 3) { //Viper shot cooldown
                                delay *= 0.75f;
                                delay = (int)delay;
                            }

                            // The hit reaches the opponent after one animation length (three
                            // quarters of it for skill 3). For the combo it arrives again after
                            // twice that length.
                            StateMachine.SendMessage(this.Opponent.ID, ID, MessageName.Hit, gametime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, (int)delay)), (int)randomdamage, false);

                            if (skill.intID == (int)SkillIds.Combo) {
                                StateMachine.SendMessage(this.Opponent.ID, ID, MessageName.Hit, gametime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, delta*2)), (int)randomdamage, true);
                            }
                        } else {
                            battlefield.chainedAttacks = 0;
                            StateMachine.SendMessage(this.Opponent.ID, ID, MessageName.Dodge, gametime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, delta)), (int)randomdamage, false);
                        }

                        // Restarts the cooldown, shortened by Speed. With Speed 10 and Cooldown
                        // 4000, that is 4000 - 60*4000/1000 = 3760.
                        skill.CooldownLeft = skill.Cooldown;
                        skill.CooldownLeft -= 96 * (Speed + 30) / 16 / 4 * skill.Cooldown / 1000;
                    }
                break;

                case HeroStateMachine.HeroState.BattlePuff:
                    // StateData 10 does not add a buff. It cuts the remaining cooldowns of every
                    // other skill by its level: level 1 halves them, level 2 quarters them, level
                    // 3 leaves 1 ms, and any other level leaves them unchanged.
                    if (StateMachine.StateData == (int)SkillIds.Rage) {
                        int skillLevel = StateMachine.messageRouter.CurrentGame.storage.SkillLevels[(int)SkillIds.Rage];
                        SkillData.Get((int)SkillIds.Rage, StateMachine.messageRouter.CurrentGame.storage.SkillLevels[(int)SkillIds.Rage]);

                        foreach (Skill s in HeroSkills) {
                            if (s.intID != 10) {
                                switch (skillLevel) {
                                    default:
                                        break;
                                    case 1:
                                        s.CooldownLeft = s.CooldownLeft / 2;
                                        break;
                                    case 2:
                                        s.CooldownLeft = s.CooldownLeft / 4;
                                        break;
                                    case 3:
                                        s.CooldownLeft = 0;
                                        s.CooldownLeft = 1;
                                        break;
                                }
                            }
                        }
                    } else {
                        // Any other StateData must match exactly one skill. Its buff is added with
                        // the current count as its index, matching the renumbering in UpdateBuffs.
                        Skill skillP = HeroSkills.Single(p => p.intID == StateMachine.StateData);
                        battlePuffs.Add(skillP.getBuff(battlePuffs.Count));
                    }

                    // Both messages are sent at the current time, so the buff step lasts a single
                    // frame.
                    StateMachine.SendMessage(this.ID, ID, MessageName.Game, gametime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 0)), 0, false);
                    StateMachine.SendMessage(ID, ID, MessageName.Wait, gametime.TotalGameTime, 0, false);
                break;

                case HeroStateMachine.HeroState.Striking:
                    // Steps 7 px per frame toward the opponent while the strike animation plays.
                    int movePixels = 7;

                    if (this.Opponent.Position.X < Position.X) {
                        movePixels = -7;
                    }

                    // Against a non-player opponent, the hero only steps while the opponent is
                    // more than 80 px to its right. Against a player, it always steps.
                    if (this.Opponent.heroType != HeroBaseType.Player) {
                        if (this.Opponent.Position.X - Position.X > 80) {
                            UpdatePosition(movePixels, 0);
                        }
                    } else {
                        UpdatePosition(movePixels, 0);
                    }

                    activeAnimation.Position = Position;
                    break;

                case HeroStateMachine.HeroState.ReturningToPosition:
                    // Moves 15 px per frame away from the opponent. The arrow position is kept at
                    // the hero, so the next ranged attack starts from here.
                    int returnPixels = 15;

                    if (this.Opponent.Position.X > Position.X) {
                        returnPixels = -15;
                    }

                    UpdatePosition(returnPixels, 0);
                    RangedAttackX = (int)this.Position.X;

                    float distance = InitialPosition.X - Position.X;

                    if (distance < 0) {
                        distance = -distance;
                    }

                    // Within 20 px of the start, the hero snaps back to InitialPosition, ends its
                    // turn with Game and Wait, and resets its animations to frame 0.
                    if (distance < 20) {
                        combomove = true;
                        if (heroType == HeroBaseType.Player) {
                            if (battlefield.gest != null) {
                                battlefield.gest = null;
                            }

                            // A player's total damage from this turn is saved locally and uploaded
                            // through MobileService only when it beats the stored DamageRecord.
                            if (battlefield.totalDamage > battlefield.CurrentGame.storage.DamageRecord) {
                                battlefield.CurrentGame.storage.DamageRecord = battlefield.totalDamage;
                                battlefield.CurrentGame.storage.SaveChanges();
                                MobileService.UpdateDamageRecord(battlefield.totalDamage, battlefield.CurrentGame.storage.PlayerName);
                            }

                            // Both player and online opponent clear the shared chain counter and
                            // damage total here, so the next turn starts from zero.
                            battlefield.chainedAttacks = 0;
                            battlefield.totalDamage = 0;
                        } else if (heroType == HeroBaseType.OnlineOpponent) {
                            battlefield.chainedAttacks = 0;
                            battlefield.totalDamage = 0;
                        }
                        StateMachine.SendMessage(ID, ID, MessageName.Game, gametime.TotalGameTime.Add(new TimeSpan(0, 0, 0, 0, 0)), 0, false);
                        StateMachine.SendMessage(ID, ID, MessageName.Wait, gametime.TotalGameTime, 0, false);
                        ResetAnimations();
                        Position = InitialPosition;
                    }else {
                        activeAnimation.Position = Position;
                    }
                break;

                case HeroStateMachine.HeroState.WaitingForInput:
                break;
            }

            activeAnimation.Update(gametime);
            
            healtbar.Update(Health, MaxHealth);
        }

        /// <summary>
        /// Rewinds every animation, so the next state starts its sprite from the first frame.
        /// </summary>
        public void ResetAnimations() {
            foreach (Animation animation in Animations) {
                animation.currentFrame = 0;
            }
        }

        /// <summary>
        /// Draws the sprite, then optionally the health bar, then the arrow, the health text and
        /// the buffs, in that order. Online opponents pass true to the animation's draw call.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, bool drawHealtBar) {
            Animation activeAnimation = ActiveAnimation;

            activeAnimation.Draw(spriteBatch, heroType == HeroBaseType.OnlineOpponent);

            if(drawHealtBar) {
                healtbar.Draw(spriteBatch);
            }

            // The arrow is drawn as a 73x50 rectangle at RangedAttackX during every Attacking
            // frame once a ranged texture is loaded, including for melee skills.
            if (StateMachine.State == HeroStateMachine.HeroState.Attacking && rangedTexture != null) {
                spriteBatch.Draw(rangedTexture, new Rectangle(RangedAttackX, (int)Position.Y, 73, 50), Color.White);
            }

            // Negative health is shown as 0, even though Update clamps it only at the start of the
            // next frame.
            int health = Health;
            if (health < 0) {
                health = 0;
            }
            spriteBatch.DrawString(TextureEngine.GetFont(4), health.ToString()+" / "+MaxHealth, new Vector2(healtbar.StringX+12,healtbar.Position.Y+12), Color.White);

            foreach (BattlePuff buff in battlePuffs) {
                buff.Draw(spriteBatch);
            }
        }

        /// <summary>
        /// The animation name must exist in Animations, because First throws when nothing matches.
        /// </summary>
        public int getAnimationLengthInMs(string animName) {
            Animation anim = Animations.First(p => p.Name == animName);
            return anim.AnimationLength;
        }

        public int RangedAttackX { get; set; }

        public Texture2D rangedTexture { get; set; }

        /// <summary>
        /// Maps the current state to the animation to play. Names looked up with Single must exist
        /// exactly once in Animations, and states not listed here give null.
        /// </summary>
        private Animation ActiveAnimation {
            get {
                switch (StateMachine.State) {
                    case HeroStateMachine.HeroState.Attacking:
                        // An Opponent whose first skill is ranged needs an animation named
                        // "shoot", which can only come from a skill's AnimationName.
                        if(heroType == HeroBaseType.Opponent && HeroSkills[0].isRanged) {
                            return Animations.Single(p => p.Name == "shoot");
                        } else {
                            return Animations.Single(p => p.Name == "run");
                        }

                    case HeroStateMachine.HeroState.BattlePuff:
                        return Animations.FirstOrDefault(p => p.Name == "wait");

                    case HeroStateMachine.HeroState.WaitingForInput:
                        return Animations.FirstOrDefault(p => p.Name == "wait");

                    case HeroStateMachine.HeroState.Striking:
                        // In the Striking state, StateData is a skill intID, and it selects the
                        // animation built for that skill in Initialize.
                        return Animations.Single(p => p.intID == StateMachine.StateData);

                    case HeroStateMachine.HeroState.Hit:
                        return Animations.Single(p => p.Name == "hit");

                    case HeroStateMachine.HeroState.ReturningToPosition:
                        return Animations.Single(p => p.Name == "returning");

                    case HeroStateMachine.HeroState.Died:
                        return Animations.Single(p => p.Name == "die");

                    case HeroStateMachine.HeroState.LayDown:
                        return Animations.Single(p => p.Name == "lay");

                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// Incoming messages only go to the state machine. Their effect shows when Update next
        /// reads StateMachine.State.
        /// </summary>
        public override void ReceiveMessage(MessageBase msg) {
            this.StateMachine.HandleMessage(msg);
        }

        /// <summary>
        /// Cached regeneration multiplier for skill 11. The value 0 means it has not been read yet.
        /// </summary>
        private double regenMultiplier = 0;

        /// <summary>
        /// Game time of the last regeneration. It starts at zero, so the first regeneration happens
        /// once the seconds part of the game time differs from 0.
        /// </summary>
        private TimeSpan lastRegen;
    }
}
