/*
 * A timed message between game objects. It waits in the MessageRouter until its DeliveryTime has
 * come, then goes to the object whose ID is its Target.
 */
using System;
using Microsoft.Xna.Framework;

namespace Brarovan.Message
{
    public class MessageBase
    {
        public MessageName Name { get; set; }
        public MessageStatus Status { get; set; }
        public Guid Target { get; set; }
        public Guid Source { get; set; }

        // Absolute game time at which the message is delivered.
        public TimeSpan DeliveryTime { get; set; }

        public int Data { get; set; }
        public string StringData { get; set; }

        // End time of a floating text.
        public TimeSpan timeData { get; set; }
        public Vector2 PositionData { get; set; }
    }
}
