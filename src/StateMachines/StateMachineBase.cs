/*
 * Base for the message-driven state machines. It holds the shared MessageRouter and wraps message
 * construction, while subclasses override HandleMessage to react to delivered messages. The base
 * HandleMessage ignores every message.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Brarovan.Message;

namespace Brarovan.StateMachines
{
    public class StateMachineBase
    {
        public MessageRouter messageRouter { get; set; }

        public StateMachineBase(MessageRouter router)
        {
            messageRouter = router;
        }

        public virtual void HandleMessage(MessageBase msg)
        {
            
        }

        /// <summary>
        /// Builds a message that carries only an int payload and hands it to the router with the
        /// caller's allowCombo flag, which defaults to false.
        /// </summary>
        public void SendMessage(Guid target, Guid source, MessageName name, TimeSpan deliveryTime, int data, bool allowCombo = false)
        {
            MessageBase message = new MessageBase()
            {
                Data = data,
                Name = name,
                DeliveryTime = deliveryTime,
                Source = source,
                Target = target
            };
            messageRouter.SendMessage(message, allowCombo);
        }

        /// <summary>
        /// A fuller overload that also sets the string, time and position payloads. It always sends
        /// with allowCombo false.
        /// </summary>
        public void SendMessage(Guid target, Guid source, MessageName name, TimeSpan deliveryTime, int data, string stringData, TimeSpan timeData, Vector2 positionData)
        {
            MessageBase message = new MessageBase()
            {
                Data = data,
                Name = name,
                DeliveryTime = deliveryTime,
                Source = source,
                Target = target,
                PositionData = positionData,
                StringData = stringData,
                timeData = timeData
            };
            messageRouter.SendMessage(message, false);
        }
    }
}
