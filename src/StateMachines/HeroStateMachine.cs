/*
 * Tracks one hero's battle state and reacts to routed messages. HandleMessage switches on the
 * message name and updates State, StateData and sometimes the hero's position or health. Some
 * cases schedule follow-up messages through SendMessage, timed relative to the incoming message's
 * DeliveryTime, either back to the hero itself or to the router's StringMachineID. CanAttack reads
 * the opponent's state machine, so the two heroes' machines depend on each other during a battle.
 */
using System;
using Microsoft.Xna.Framework;
using Brarovan.Message;
using Brarovan.GameObjects;
using Brarovan.Battles;

namespace Brarovan.StateMachines
{
	public class HeroStateMachine : StateMachineBase
	{	
		#region constructors
		/// <summary>
		/// The router goes to the base class and the machine starts in WaitingForInput. The hero
		/// must be non-null, because every named case in HandleMessage except the default reads
		/// Hero.
		/// </summary>
		public HeroStateMachine (MessageRouter router, HeroBase hero) : base (router)
		{
			State = HeroState.WaitingForInput;
			Hero = hero;
		}
		#endregion
		public HeroState State { get; set; }
		public HeroBase Hero { get; set; }
		/// <summary>
		/// Holds the integer payload of the last Attack, BattlePuff or Strike message. Return,
		/// Wait, Hit, Dodge and the other cases leave it unchanged.
		/// </summary>
		public int StateData { get; set; }


		#region state machine function members
		public override void HandleMessage (MessageBase msg)
		{
			switch (msg.Name)
			{
			case MessageName.HeroUp:
				// Only the Y coordinate is taken from the message; X is kept.
				Hero.Position = new Vector2(Hero.Position.X, msg.PositionData.Y); 
				break;
			case MessageName.Attack:
				// StateData is stored whether or not the attack is allowed. When the opponent is
				// busy, the hero is set back to WaitingForInput instead of Attacking.
				if (CanAttack())
				{
					State = HeroState.Attacking;
					StateData = msg.Data;
				}
				else
				{
					State = HeroState.WaitingForInput;
					StateData = msg.Data;
				}
				break;
			case MessageName.BattlePuff:
				State = HeroState.BattlePuff;
				StateData = msg.Data;
				break;
			case MessageName.Return:
				State = HeroState.ReturningToPosition;
				// Only player-controlled heroes reset gesture input on the battlefield when
				// returning.
				if (Hero.heroType == HeroBaseType.Player)
					Hero.battlefield.InitGesture();
				break;
			case MessageName.Strike:
				State = HeroState.Striking;
				StateData = msg.Data;
				break;
			case MessageName.Wait:
				State = HeroState.WaitingForInput;
				// Besides resetting the state, this snaps the hero back to InitialPosition, which
				// undoes any movement made during an attack.
				Hero.Position = Hero.InitialPosition;
				break;
			case MessageName.Hit:
				// Each LessDamage puff multiplies the running value and truncates it to int in
				// turn. For example, 10 with two puffs of 0.5 becomes 5, then 2 (2.5 truncated).
				int val = msg.Data;
				foreach (BattlePuff bp in Hero.battlePuffs)
				{
					if (bp.PuffType == BattlePuffType.LessDamage )
					{
						val = (int)(val * bp.DamageMultiplier);
					}
				}
				Hero.Health -= val;
				// A health of exactly zero counts as death. LayDown is scheduled for the end of
				// the "die" animation, measured from this message's delivery time. A surviving
				// hero gets Wait 200 ms later, which restores WaitingForInput and the initial
				// position.
				if (Hero.Health <= 0)
				{
					State = HeroState.Died;
					SendMessage (Hero.ID, Hero.ID, MessageName.LayDown, msg.DeliveryTime.Add (new TimeSpan (0,0,0,0,Hero.getAnimationLengthInMs("die"))), 0, false);
				}
				else
				{
					State = HeroState.Hit;
					SendMessage (Hero.ID, Hero.ID, MessageName.Wait, msg.DeliveryTime.Add (new TimeSpan (0,0,0,0,200)), 0, false);
				}

				// Combined with the fixed -20 below, the damage text sits 50 pixels left of the
				// hero's X.
				int damageTextXOffset = -30; 
				// Fourteen Damage messages carry "-" followed by the reduced damage, so 12 shows
				// as "-12". Start offsets run from 100 to 500 ms after the hit. Each message's
				// second time equals the next message's start, and the last one's second time is
				// 1000 ms. The Y offset climbs from 100 to 138 pixels above the hero in shrinking
				// steps, so the text rises and slows.
				SendMessage(messageRouter.StringMachineID, Hero.ID, MessageName.Damage, msg.DeliveryTime.Add (new TimeSpan (0,0,0,0,100)), 0, "-" + val, msg.DeliveryTime.Add (new TimeSpan (0,0,0,0,130)), 
				            new Vector2 (Hero.Position.X - 20 + damageTextXOffset, Hero.Position.Y - 100));
				SendMessage(messageRouter.StringMachineID, Hero.ID, MessageName.Damage, msg.DeliveryTime.Add (new TimeSpan (0,0,0,0,130)), 0, "-" + val, msg.DeliveryTime.Add (new TimeSpan (0,0,0,0,160)), 
				            new Vector2 (Hero.Position.X - 20 + damageTextXOffset, Hero.Position.Y - 104));
				SendMessage(messageRouter.StringMachineID, Hero.ID, MessageName.Damage, msg.DeliveryTime.Add (new TimeSpan (0,0,0,0,160)), 0, "-" + val, msg.DeliveryTime.Add (new TimeSpan (0,0,0,0,190)), 
				            new Vector2 (Hero.Position.X - 20 + damageTextXOffset, Hero.Position.Y - 108));
				SendMessage(messageRouter.StringMachineID, Hero.ID, MessageName.Damage, msg.DeliveryTime.Add (new TimeSpan (0,0,0,0,190)), 0, "-" + val, msg.DeliveryTime.Add (new TimeSpan (0,0,0,0,220)), 
				            new Vector2 (Hero.Position.X - 20 + damageTextXOffset, Hero.Position.Y - 112));
				SendMessage(messageRouter.StringMachineID, Hero.ID, MessageName.Damage, msg.DeliveryTime.Add (new TimeSpan (0,0,0,0,220)), 0, "-" + val, msg.DeliveryTime.Add (new TimeSpan (0,0,0,0,250)), 
				            new Vector2 (Hero.Position.X - 20 + damageTextXOffset, Hero.Position.Y - 116));
				SendMessage(messageRouter.StringMachineID, Hero.ID, MessageName.Damage, msg.DeliveryTime.Add (new TimeSpan (0,0,0,0,250)), 0, "-" + val, msg.DeliveryTime.Add (new TimeSpan (0,0,0,0,280)), 
				            new Vector2 (Hero.Position.X - 20 + damageTextXOffset, Hero.Position.Y - 123));
				SendMessage(messageRouter.StringMachineID, Hero.ID, MessageName.Damage, msg.DeliveryTime.Add (new TimeSpan (0,0,0,0,280)), 0, "-" + val, msg.DeliveryTime.Add (new TimeSpan (0,0,0,0,310)), 
				            new Vector2 (Hero.Position.X - 20 + damageTextXOffset, Hero.Position.Y - 126));
				SendMessage(messageRouter.StringMachineID, Hero.ID, MessageName.Damage, msg.DeliveryTime.Add (new TimeSpan (0,0,0,0,310)), 0, "-" + val, msg.DeliveryTime.Add (new TimeSpan (0,0,0,0,340)), 
				            new Vector2 (Hero.Position.X - 20 + damageTextXOffset, Hero.Position.Y - 129));
				SendMessage(messageRouter.StringMachineID, Hero.ID, MessageName.Damage, msg.DeliveryTime.Add (new TimeSpan (0,0,0,0,340)), 0, "-" + val, msg.DeliveryTime.Add (new TimeSpan (0,0,0,0,370)), 
				            new Vector2 (Hero.Position.X - 20 + damageTextXOffset, Hero.Position.Y - 131));
				SendMessage(messageRouter.StringMachineID, Hero.ID, MessageName.Damage, msg.DeliveryTime.Add (new TimeSpan (0,0,0,0,370)), 0, "-" + val, msg.DeliveryTime.Add (new TimeSpan (0,0,0,0,410)), 
				            new Vector2 (Hero.Position.X - 20 + damageTextXOffset, Hero.Position.Y - 133));
				SendMessage(messageRouter.StringMachineID, Hero.ID, MessageName.Damage, msg.DeliveryTime.Add (new TimeSpan (0,0,0,0,410)), 0, "-" + val, msg.DeliveryTime.Add (new TimeSpan (0,0,0,0,440)), 
				            new Vector2 (Hero.Position.X - 20 + damageTextXOffset, Hero.Position.Y - 135));
				SendMessage(messageRouter.StringMachineID, Hero.ID, MessageName.Damage, msg.DeliveryTime.Add (new TimeSpan (0,0,0,0,440)), 0, "-" + val, msg.DeliveryTime.Add (new TimeSpan (0,0,0,0,470)), 
				            new Vector2 (Hero.Position.X - 20 + damageTextXOffset, Hero.Position.Y - 136));
				SendMessage(messageRouter.StringMachineID, Hero.ID, MessageName.Damage, msg.DeliveryTime.Add (new TimeSpan (0,0,0,0,470)), 0, "-" + val, msg.DeliveryTime.Add (new TimeSpan (0,0,0,0,500)), 
				            new Vector2 (Hero.Position.X - 20 + damageTextXOffset, Hero.Position.Y - 137));
				SendMessage(messageRouter.StringMachineID, Hero.ID, MessageName.Damage, msg.DeliveryTime.Add (new TimeSpan (0,0,0,0,500)), 0, "-" + val, msg.DeliveryTime.Add (new TimeSpan (0,0,0,0,1000)), 
				            new Vector2 (Hero.Position.X - 20 + damageTextXOffset, Hero.Position.Y - 138));
				
				break;
			case MessageName.Dodge:
				// Dodge leaves State and health untouched and only sends the same fourteen-step
				// rising sequence, tagged Dodge. It uses no -30 offset, an empty string for the
				// first step and "-" for the rest.
				SendMessage(messageRouter.StringMachineID, Hero.ID, MessageName.Dodge, msg.DeliveryTime.Add (new TimeSpan (0,0,0,0,100)), 0, "" , msg.DeliveryTime.Add (new TimeSpan (0,0,0,0,130)), 
				            new Vector2 (Hero.Position.X - 20, Hero.Position.Y - 100));
				SendMessage(messageRouter.StringMachineID, Hero.ID, MessageName.Dodge, msg.DeliveryTime.Add (new TimeSpan (0,0,0,0,130)), 0, "-", msg.DeliveryTime.Add (new TimeSpan (0,0,0,0,160)), 
				            new Vector2 (Hero.Position.X - 20, Hero.Position.Y - 104));
				SendMessage(messageRouter.StringMachineID, Hero.ID, MessageName.Dodge, msg.DeliveryTime.Add (new TimeSpan (0,0,0,0,160)), 0, "-", msg.DeliveryTime.Add (new TimeSpan (0,0,0,0,190)), 
				            new Vector2 (Hero.Position.X - 20, Hero.Position.Y - 108));
				SendMessage(messageRouter.StringMachineID, Hero.ID, MessageName.Dodge, msg.DeliveryTime.Add (new TimeSpan (0,0,0,0,190)), 0, "-", msg.DeliveryTime.Add (new TimeSpan (0,0,0,0,220)), 
				            new Vector2 (Hero.Position.X - 20, Hero.Position.Y - 112));
				SendMessage(messageRouter.StringMachineID, Hero.ID, MessageName.Dodge, msg.DeliveryTime.Add (new TimeSpan (0,0,0,0,220)), 0, "-", msg.DeliveryTime.Add (new TimeSpan (0,0,0,0,250)), 
				            new Vector2 (Hero.Position.X - 20, Hero.Position.Y - 116));
				SendMessage(messageRouter.StringMachineID, Hero.ID, MessageName.Dodge, msg.DeliveryTime.Add (new TimeSpan (0,0,0,0,250)), 0, "-", msg.DeliveryTime.Add (new TimeSpan (0,0,0,0,280)), 
				            new Vector2 (Hero.Position.X - 20, Hero.Position.Y - 123));
				SendMessage(messageRouter.StringMachineID, Hero.ID, MessageName.Dodge, msg.DeliveryTime.Add (new TimeSpan (0,0,0,0,280)), 0, "-", msg.DeliveryTime.Add (new TimeSpan (0,0,0,0,310)), 
				            new Vector2 (Hero.Position.X - 20, Hero.Position.Y - 126));
				SendMessage(messageRouter.StringMachineID, Hero.ID, MessageName.Dodge, msg.DeliveryTime.Add (new TimeSpan (0,0,0,0,310)), 0, "-", msg.DeliveryTime.Add (new TimeSpan (0,0,0,0,340)), 
				            new Vector2 (Hero.Position.X - 20, Hero.Position.Y - 129));
				SendMessage(messageRouter.StringMachineID, Hero.ID, MessageName.Dodge, msg.DeliveryTime.Add (new TimeSpan (0,0,0,0,340)), 0, "-", msg.DeliveryTime.Add (new TimeSpan (0,0,0,0,370)), 
				            new Vector2 (Hero.Position.X - 20, Hero.Position.Y - 131));
				SendMessage(messageRouter.StringMachineID, Hero.ID, MessageName.Dodge, msg.DeliveryTime.Add (new TimeSpan (0,0,0,0,370)), 0, "-", msg.DeliveryTime.Add (new TimeSpan (0,0,0,0,410)), 
				            new Vector2 (Hero.Position.X - 20, Hero.Position.Y - 133));
				SendMessage(messageRouter.StringMachineID, Hero.ID, MessageName.Dodge, msg.DeliveryTime.Add (new TimeSpan (0,0,0,0,410)), 0, "-", msg.DeliveryTime.Add (new TimeSpan (0,0,0,0,440)), 
				            new Vector2 (Hero.Position.X - 20, Hero.Position.Y - 135));
				SendMessage(messageRouter.StringMachineID, Hero.ID, MessageName.Dodge, msg.DeliveryTime.Add (new TimeSpan (0,0,0,0,440)), 0, "-", msg.DeliveryTime.Add (new TimeSpan (0,0,0,0,470)), 
				            new Vector2 (Hero.Position.X - 20, Hero.Position.Y - 136));
				SendMessage(messageRouter.StringMachineID, Hero.ID, MessageName.Dodge, msg.DeliveryTime.Add (new TimeSpan (0,0,0,0,470)), 0, "-", msg.DeliveryTime.Add (new TimeSpan (0,0,0,0,500)), 
				            new Vector2 (Hero.Position.X - 20, Hero.Position.Y - 137));
				SendMessage(messageRouter.StringMachineID, Hero.ID, MessageName.Dodge, msg.DeliveryTime.Add (new TimeSpan (0,0,0,0,500)), 0, "-", msg.DeliveryTime.Add (new TimeSpan (0,0,0,0,1000)), 
				            new Vector2 (Hero.Position.X - 20, Hero.Position.Y - 138));
				break;
			// Unlike Wait, this resets only the state and leaves the position as it is.
			case MessageName.SetWaitTimeToZero:
				State = HeroState.WaitingForInput;
				break;
			case MessageName.LayDown:
				// Reached through the LayDown message that the Hit case sends to the hero itself
				// once a death is detected.
				State = HeroState.LayDown;
				break;
			// Unknown message names are ignored without changing any state.
			default:
				break;
			}
		}

		/// <summary>
		/// Returns true only when the opponent's machine is in WaitingForInput. It requires
		/// Hero.Opponent and its StateMachine to be non-null.
		/// </summary>
		public bool CanAttack()
		{
			if (Hero.Opponent.StateMachine.State == HeroState.WaitingForInput)
				return true;
			return false;
		}
		#endregion

		#region state machine enums
		/// <summary>
		/// These are the states that HandleMessage assigns. CanAttack compares the opponent's state
		/// against WaitingForInput.
		/// </summary>
		public enum HeroState 
		{
			WaitingForInput,
			Attacking,
			PassiveSkill,
			Striking,
			ReturningToPosition,
			Hit,
			Dodge,
			Died,
			LayDown,
			BattlePuff
		}
		#endregion
	}
}
