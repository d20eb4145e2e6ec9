/*
 * Base object that gets a fresh random Guid when constructed; ReceiveMessage does nothing unless
 * overridden.
 */
using System;
using Brarovan.Message;

namespace Brarovan.GameObjects
{
    public class GameObject
    {
        public Guid ID { get; set; }

        public GameObject()
        {
            ID = Guid.NewGuid();
        }

        public virtual void ReceiveMessage(MessageBase msg)
        {

        }
    }
}
