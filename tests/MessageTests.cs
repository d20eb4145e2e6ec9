using System;
using System.Collections.Generic;
using Brarovan.GameObjects;
using Brarovan.Message;
using Microsoft.Xna.Framework;
using Xunit;

public class MessageTests
{
    class Listener : GameObject
    {
        public List<int> Received = new List<int>();
        public override void ReceiveMessage(MessageBase msg) { Received.Add(msg.Data); }
    }

    static MessageBase At(Guid target, int ms, int data = 0, MessageName name = MessageName.Wait)
    {
        return new MessageBase() { Name = name, Target = target, Source = target, DeliveryTime = TimeSpan.FromMilliseconds(ms), Data = data };
    }

    [Fact]
    public void DueMessagesReachTheirObjectInTimeOrderAndAMissingTargetIsNotFound()
    {
        var objects = new List<GameObject>();
        var listener = new Listener();
        objects.Add(listener);
        using var game = new Brarovan.Game1();
        var router = new MessageRouter(objects, game);
        router.SendMessage(At(listener.ID, 300, 3), false);
        router.SendMessage(At(listener.ID, 100, 1), false);
        router.SendMessage(At(listener.ID, 200, 2), false);
        var lost = At(Guid.NewGuid(), 100);
        router.SendMessage(lost, false);

        router.Update(new GameTime(TimeSpan.FromMilliseconds(250), TimeSpan.Zero));
        Assert.Equal(new[] { 1, 2 }, listener.Received);
        Assert.Equal(MessageStatus.TargetNotFound, lost.Status);
        router.Update(new GameTime(TimeSpan.FromMilliseconds(300), TimeSpan.Zero));
        Assert.Equal(new[] { 1, 2, 3 }, listener.Received);
    }

    [Fact]
    public void OnlyTheComboMayQueueTheSameMessageTwice()
    {
        var objects = new List<GameObject>();
        var listener = new Listener();
        objects.Add(listener);
        using var game = new Brarovan.Game1();
        var router = new MessageRouter(objects, game);
        router.SendMessage(At(listener.ID, 100, 5, MessageName.Strike), false);
        router.SendMessage(At(listener.ID, 100, 5, MessageName.Strike), false);
        router.SendMessage(At(listener.ID, 100, 6, MessageName.Strike), false);
        router.SendMessage(At(listener.ID, 100, 6, MessageName.Strike), true);

        router.Update(new GameTime(TimeSpan.FromSeconds(1), TimeSpan.Zero));
        Assert.Equal(new[] { 5, 6, 6 }, listener.Received);
    }

    [Fact]
    public void EachGiveXPMessageToTheGameAddsOnePoint()
    {
        using (var h = new GameHarness())
        {
            h.Boot();
            int xp = h.Game.storage.PlayerXP;
            TimeSpan now = h.Game.currentGameTime.TotalGameTime;
            for (int i = 1; i <= 5; i++)
                h.Game.messageRouter.SendMessage(new MessageBase() { Name = MessageName.GiveXP, Data = 1, Target = h.Game.GameID, Source = h.Game.GameID, DeliveryTime = now.Add(TimeSpan.FromMilliseconds(30 * i)) }, false);
            h.Wait(TimeSpan.FromMilliseconds(400));
            Assert.Equal(xp + 5, h.Game.storage.PlayerXP);
        }
    }
}
