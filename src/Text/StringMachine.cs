/*
 * Keeps timed floating text and image labels for battles, built from game messages and removed
 * once they expire. ReceiveMessage turns each message into one or more ScreenText entries with a
 * start and an end time. Update drops entries whose end time has passed. Draw shows only entries
 * whose start time has passed. Entries with no texture are drawn as font text, and the rest as
 * textured rectangles of their set size.
 */
using System;
using System.Collections.Generic;
using Brarovan.GameObjects;
using Brarovan.Message;
using Brarovan.Skills;
using Brarovan.Text;
using Brarovan;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Brarovan.Text
{
    /// <summary>
    /// Receives messages as a GameObject and owns the list of active on-screen entries.
    /// </summary>
    public class StringMachine : GameObject
    {
        public List<ScreenText> Strings;

        public List<Texture2D> Textures;

        public SpriteFont Font1;

        public StringMachine(SpriteFont font)
        {
            Font1 = font;
            Strings = new List<ScreenText>();
            Textures = new List<Texture2D>();
        }

        /// <summary>
        /// Any message name not handled below is ignored.
        /// </summary>
        public override void ReceiveMessage(MessageBase msg)
        {
            if (msg.Name == MessageName.String)
            {
                ScreenText str = new ScreenText()
                {
                    Text = msg.StringData,
                    Position = msg.PositionData,
                    StartTime = msg.DeliveryTime,
                    EndTime = msg.timeData
                };
                this.Strings.Add(str);
            }
            else if (msg.Name == MessageName.BattlefieldChainedBonus)
            {
                // The texture name comes from the message data: Data 3 loads
                // "Battlefield\\chain3x".
                Texture2D tex = TextureEngine.GetTexture("Battlefield\\chain" + msg.Data.ToString() + "x");

                ScreenText str = new ScreenText()
                {
                    Text = "",
                    Texture = tex,
                    Position = msg.PositionData,
                    StartTime = msg.DeliveryTime,
                    EndTime = msg.timeData,
                    Width = 197,
                    Height = 39
                };
                this.Strings.Add(str);
            }
            else if (msg.Name == MessageName.BattlefieldCriticalhit)
            {
                Texture2D tex = TextureEngine.GetTexture("Battlefield\\criticalhit");

                ScreenText str = new ScreenText()
                {
                    Text = "",
                    Texture = tex,
                    Position = msg.PositionData,
                    StartTime = msg.DeliveryTime,
                    EndTime = msg.timeData,
                    Width = 274,
                    Height = 48
                };
                this.Strings.Add(str);
            }
            else if (msg.Name == MessageName.BattlefieldTotalDamage)
            {
                // Total damage is spelled out one digit image per character on a fixed row at y
                // 100. The x position is stepped before each draw, so "125" is placed at 620, 640
                // and 660.
                float xVal = 600;
                foreach (char g in msg.StringData.ToCharArray())
                {
                    xVal += 20;
                    Texture2D tex = TextureEngine.GetTexture("Battleground\\" + g.ToString());

                    ScreenText str = new ScreenText()
                    {
                        Text = "",
                        Position = new Vector2(xVal, 100),
                        StartTime = msg.DeliveryTime,
                        EndTime = msg.timeData,
                        Texture = tex,
                        Width = 22,
                        Height = 30
                    };
                    this.Strings.Add(str);
                }

            }
            else if (msg.Name == MessageName.Damage)
            {
                float xVal = msg.PositionData.X;

                // Same digit layout as total damage, but anchored at the message position: with X
                // 100, "42" is placed at 120 and 140. The glyphs are 22 px wide on a 20 px step,
                // so they overlap by 2 px.
                foreach(char g in msg.StringData.ToCharArray())
                {
                    xVal += 20;
                    Texture2D tex = TextureEngine.GetTexture("Battleground\\" + g.ToString());

                    ScreenText str = new ScreenText()
                    {
                        Text = "",
                        Position = new Vector2(xVal, msg.PositionData.Y),
                        StartTime = msg.DeliveryTime,
                        EndTime = msg.timeData,
                        Texture = tex,
                        Width = 22,
                        Height = 30
                    };
                    this.Strings.Add(str);
                }
            }
            else if (msg.Name == MessageName.Dodge)
            {
                Texture2D tex = TextureEngine.GetTexture("Battlefield\\dodge");

                ScreenText str = new ScreenText()
                {
                    Text = "",
                    Position = msg.PositionData,
                    StartTime = msg.DeliveryTime,
                    EndTime = msg.timeData,
                    Texture = tex,
                    Width = 114,
                    Height = 39
                };
                this.Strings.Add(str);
            }
        }

        public void Update(GameTime gametime)
        {
            // Expired entries are collected first and removed afterwards, so the list is not
            // changed while it is being indexed.
            List<ScreenText> removeList = new List<ScreenText>();

            for (int i = 0; i < Strings.Count; i++ )
            {
                //outdated messages, remove
                if (Strings[i].EndTime < gametime.TotalGameTime)
                {
                    removeList.Add(Strings[i]);
                }
            }

            foreach (ScreenText st in removeList)
            {
                Strings.Remove(st);
            }
            
        }

        public void Draw(SpriteBatch spritebatch, GameTime gametime)
        {
            for (int i = 0; i < Strings.Count; i++ )
            {
                //message ready to printed
                if (Strings[i].StartTime < gametime.TotalGameTime)
                {
                    // A null texture marks a text entry; Width and Height are used only for
                    // textured entries.
                    if (Strings[i].Texture == null)
                    {
                        spritebatch.DrawString(Font1, Strings[i].Text, Strings[i].Position, Color.White);
                    }
                    else
                    {
                        spritebatch.Draw(Strings[i].Texture, 
                            new Rectangle((int)Strings[i].Position.X, (int)Strings[i].Position.Y, Strings[i].Width, Strings[i].Height), Color.White);
                    }
                }
            }
        }
    }
}
