/*
 * Queues timed messages and delivers them in time order. A message addressed to the game goes to
 * Game1.handleMessage; any other goes to the live game object whose ID is its target. Handlers may
 * send new messages and replace game objects while messages are delivered, so each pass works on a
 * snapshot of the due messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Brarovan.GameObjects;

namespace Brarovan.Message
{
    public class MessageRouter
    {
        private List<GameObject> gameObjects;

        public Game1 CurrentGame { get; private set; }

        public Guid StringMachineID { get; set; }

        public List<MessageBase> Messages { get; private set; }

        public MessageRouter(List<GameObject> gameObjects, Game1 game)
        {
            this.gameObjects = gameObjects;
            CurrentGame = game;
            Messages = new List<MessageBase>();
        }

        /// <summary>
        /// Queues a message. Without allowCombo a message the same as one already waiting (same
        /// name, target, source, time and data) is not queued twice; messages that differ only in
        /// their delivery time are all kept.
        /// </summary>
        public void SendMessage(MessageBase message, bool allowCombo)
        {
            if (!allowCombo && Messages.Any(m => m.Status == MessageStatus.Waiting && m.Name == message.Name
                && m.Target == message.Target && m.Source == message.Source
                && m.DeliveryTime == message.DeliveryTime && m.Data == message.Data))
            {
                return;
            }
            message.Status = MessageStatus.Waiting;
            Messages.Add(message);
        }

        public void Update(GameTime gameTime)
        {
            List<MessageBase> due = Messages
                .Where(m => m.Status == MessageStatus.Waiting && m.DeliveryTime <= gameTime.TotalGameTime)
                .OrderBy(m => m.DeliveryTime).ToList();

            foreach (MessageBase msg in due)
            {
                Messages.Remove(msg);
                if (msg.Target == CurrentGame.GameID)
                {
                    msg.Status = MessageStatus.Sent;
                    CurrentGame.handleMessage(msg);
                    continue;
                }

                GameObject target = gameObjects.FirstOrDefault(o => o.ID == msg.Target);
                if (target == null)
                {
                    msg.Status = MessageStatus.TargetNotFound;
                    continue;
                }
                msg.Status = MessageStatus.Sent;
                target.ReceiveMessage(msg);
            }
        }
    }
}
