/*
 * Shows a chapter of the story: the drawings from the launch page up to the one before the next
 * launch page (or the last drawing), full screen, one per tap. It plays the story song, and after
 * the last drawing it hands the last page shown to Game1.EndStory. The phases run on timed
 * messages to itself: StoryEnter, StoryNextDrawing for each tap, StoryLeave.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Brarovan.GameObjects;
using Brarovan.Message;

namespace Brarovan
{
    public class Story : GameObject
    {
        private MessageRouter router;
        private List<Texture2D> drawings;
        private Game1 game;

        private StoryState State { get; set; }
        private int Page { get; set; }
        private int LastPage { get; set; }

        public Story(MessageRouter router, List<Texture2D> drawings, int page, Game1 game, int x)
        {
            this.router = router;
            this.drawings = drawings;
            this.game = game;
            Page = page;

            List<int> laterLaunches = game.StoryPageLaunch.Where(p => p > page).ToList();
            LastPage = laterLaunches.Count > 0 ? laterLaunches.Min() - 1 : drawings.Count - 1;

            State = StoryState.StoryEnter;
            game.gameObjects.Add(this);
            Send(MessageName.StoryEnter, TimeSpan.Zero);
        }

        private void Send(MessageName name, TimeSpan delay)
        {
            router.SendMessage(new MessageBase()
            {
                Name = name,
                Target = ID,
                Source = ID,
                DeliveryTime = game.currentGameTime.TotalGameTime.Add(delay)
            }, false);
        }

        public override void ReceiveMessage(MessageBase msg)
        {
            switch (msg.Name)
            {
                case MessageName.StoryEnter:
                    // Game1 clears the playlist after creating the story, so the song is queued
                    // here.
                    game.soundEngine.AddToPlaylist("Sounds\\Story", game.currentGameTime.TotalGameTime,
                        game.currentGameTime.TotalGameTime.Add(new TimeSpan(0, 0, 1)), true);
                    State = StoryState.Drawing;
                    break;
                case MessageName.StoryNextDrawing:
                    if (Page < LastPage)
                        Page++;
                    else
                        Send(MessageName.StoryLeave, TimeSpan.Zero);
                    break;
                case MessageName.StoryLeave:
                    if (State == StoryState.StoryLeave)
                        break;
                    State = StoryState.StoryLeave;
                    game.gameObjects.Remove(this);
                    game.soundEngine.StopAll(true);
                    game.EndStory(Page);
                    break;
            }
        }

        public void Update(GameTime gameTime)
        {
        }

        public void UpdateMouse(int x, int y)
        {
            if (State != StoryState.Drawing)
                return;
            // One drawing a tap: a held button does not turn the following pages.
            game.NextClickIn = game.currentGameTime.TotalGameTime.Add(TimeSpan.FromMilliseconds(500));
            Send(MessageName.StoryNextDrawing, TimeSpan.Zero);
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            Texture2D drawing = drawings[Page];
            if (drawing != null)
                spriteBatch.Draw(drawing, new Rectangle(0, 0, 1366, 768), Color.White);
        }
    }
}
