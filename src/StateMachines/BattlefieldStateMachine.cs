/*
 * Tracks the battlefield's phase. The constructor starts it in Initializing, and HandleMessage
 * maps each battlefield message name directly to a BattleFieldState. The new state replaces State
 * without any check of which state came before, so any phase can follow any other.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Brarovan.Message;
using Brarovan.GameObjects;

namespace Brarovan.StateMachines
{
    public class BattlefieldStateMachine : StateMachineBase
    {
        private Battlefield Battlefield;
        /// <summary>
        /// This is a public field, so any code holding the machine can read it or overwrite it
        /// directly, bypassing HandleMessage.
        /// </summary>
        public BattleFieldState State;

        public BattlefieldStateMachine(MessageRouter router, Battlefield battlefield)
            : base(router)
        {
            Battlefield = battlefield;
            State = BattleFieldState.Initializing;
        }


        public override void HandleMessage(MessageBase msg)
        {
            switch (msg.Name)
            {
                case MessageName.BattlefieldInitialize:
                    State = BattleFieldState.Initializing;
                    break;

                case MessageName.BattlefieldOpponentDied:
                    State = BattleFieldState.OpponentDied;
                    break;

                case MessageName.BattlefieldPlauerDied:
                    State = BattleFieldState.PlayerDied;
                    break;

                case MessageName.BattlefieldClose:
                    State = BattleFieldState.CloseBattlefield;
                    break;

                case MessageName.BattlefieldBeginBatle:
                    State = BattleFieldState.BattleRunning;
                    break;

                case MessageName.BattlefieldWaitUserStart:
                    State = BattleFieldState.WaitingForStartSignal;
                    break; 
                    
                // Messages with no battlefield meaning leave State unchanged, so this machine can
                // be handed every routed message.
                default:
                    break;
            }
        }
    }
}
