/*
 * Tracks which top-level screen the game shows, starting at MainScreen. Each Show message sets
 * State to the matching GameState, regardless of the current one.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Brarovan.Message;

namespace Brarovan.StateMachines
{
    public class GameStateMachine : StateMachineBase
    {
        public GameState State { get; set; }

        public GameStateMachine(MessageRouter router) : base(router)
        {
            State = GameState.MainScreen;
        }

        public override void HandleMessage(MessageBase msg)
        {
            switch (msg.Name)
            {
                case MessageName.ShowBattleScreen:
                    State = GameState.Battle;
                    break;
                case MessageName.ShowChallengeScreen:
                    State = GameState.ChallengeScreen;
                    break;
                case MessageName.ShowEnterScreen:
                    State = GameState.EnterScreen;
                    break;
                case MessageName.ShowMainScreen:
                    State = GameState.MainScreen;
                    break;
                // Any other message name is ignored and the current screen stays.
                default:
                    break;
            }
        }
    }
}
