/*
 * Builds the enemy hero either from online opponent data or from a boss record, optionally with
 * tier stats from the boss's battle, and then drives its turns. Each Update first advances the
 * hero. When both heroes are in a state that allows it, it picks the ready skill with the highest
 * ID, sends an Attack message to the hero's own state machine, and clears the battlefield gesture.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Brarovan.GameObjects;
using Brarovan.Message;
using Brarovan.StateMachines;
using Brarovan.Boss;
using Brarovan.Gear;
using Brarovan.Skills;
using Brarovan.Inventory;
using Brarovan.Battles;


namespace Brarovan.Opponent
{
    public class Opponent : GameObject
    {
        public HeroBase Hero { get; set; }
        public Boss.Boss CurrentBoss { get; set; }

        /// <summary>
        /// Online opponents always use the Barbarian sprite and a fixed 4000 wait time, taking
        /// health, strength and speed from the data; armor and spirit keep whatever HeroBase gives
        /// them.
        /// </summary>
        public Opponent(MessageRouter router, OnlineOpponentData opponentData)
        {
            Vector2 pos = new Vector2(1100, 430);
            Hero = new HeroBase("Barbarian", pos, router);

            Hero.MaxHealth = opponentData.Health;
            Hero.Health = opponentData.Health;
            Hero.MaxWaitTime = 4000;
            Hero.Strength = opponentData.Strength;
            Hero.Speed = opponentData.Speed;
        }

        /// <summary>
        /// Boss stats are applied first. A tier of zero or more then replaces health and strength
        /// with that tier's entries from the battle linked to the boss, while wait time and speed
        /// stay the boss's own; the default of -1 keeps the boss record as is.
        /// </summary>
        public Opponent(MessageRouter router, int bossId, int tier = -1)
        {
            Vector2 heropos = new Vector2(1100, 426);
            this.CurrentBoss = BossData.GetBoss(bossId);
            Hero = new HeroBase(CurrentBoss.Name, heropos, router);

            Hero.MaxHealth = CurrentBoss.MaxHealth;
            Hero.Health = CurrentBoss.MaxHealth;
            Hero.MaxWaitTime = CurrentBoss.MaxWaitTime;
            Hero.Strength = CurrentBoss.Strength;
            Hero.Speed = CurrentBoss.Speed;

            if (tier > -1)
            {
                Battle battle = BattleData.GetBattleDataWithBossId(bossId);
                Hero.MaxHealth = battle.BossHealth[tier];
                Hero.Health = Hero.MaxHealth;
                Hero.Strength = battle.BossStrength[tier];   

            }
        }

        /// <summary>
        /// Resets the hero for a replay with fixed values and puts it back to waiting for input;
        /// Health is set to 5 against a MaxHealth of 100, and Y moves to 530.
        /// </summary>
        public void Replay()
        {
            Hero.MaxHealth = 100;
            Hero.Health = 5;
            Hero.MaxWaitTime = 6000;
            Hero.Strength = 13;
            Hero.Position = new Vector2(1100, 530);
            Hero.StateMachine.State = HeroStateMachine.HeroState.WaitingForInput;
        }

        public void Update(GameTime gametime, Battlefield battlefield)
        {
            Hero.Update(gametime);
            //Pick the highest ranked skill that is off cooldown
            var skill = Hero.HeroSkills.OrderByDescending(p => p.intID).Where(p => p.CooldownLeft <= 0).FirstOrDefault();
            if (skill != null)
            {
                if (Hero.StateMachine.State == HeroStateMachine.HeroState.WaitingForInput || Hero.StateMachine.State == HeroStateMachine.HeroState.ReturningToPosition)
                {

                    // The enemy only acts while its opponent waits for input, so it never starts
                    // an attack while the other hero is mid-action.
                    if (Hero.Opponent.StateMachine.State == HeroStateMachine.HeroState.WaitingForInput)
                    {
                        // A skill with ID 9 to 48 is never cast here: its cooldown restarts and
                        // the frame ends, so a later frame can pick another ready skill if that
                        // Cooldown is positive.
                        if (skill.intID > 8 && skill.intID < 49)
                        {
                            skill.CooldownLeft = skill.Cooldown;
                            return;
                        }

                        if (Hero.StateMachine.State == HeroStateMachine.HeroState.ReturningToPosition)
                        {
                            // This is positive when this hero is to the right of its opponent.
                            // Example: opponent at X 250 and hero returning at X 700 gives 450,
                            // above 360, so it attacks; at X 560 it gives 310 and the hero keeps
                            // returning.
                            float distance = Hero.Position.X - Hero.Opponent.Position.X;

                            if (distance > 360.0f)
                            {
                                Hero.StateMachine.SendMessage(Hero.ID, Hero.ID, MessageName.Attack, gametime.TotalGameTime, skill.intID, false);
                                //update battlefield to reset gestures
                                battlefield.gest = null;
                            }
                        }
                        else
                        {
                            Hero.StateMachine.SendMessage(Hero.ID, Hero.ID, MessageName.Attack, gametime.TotalGameTime, skill.intID, false);
                            //update battlefield to reset gestures
                            battlefield.gest = null;
                        }
                    }
                }
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            Hero.Draw(spriteBatch, true);
        }


    }
}
