/*
 * Defines the pieces a dialog is built from: a button whose texture is chosen by its type, a text
 * entry with its own font and color, and a container that draws its images and texts relative to a
 * given origin. DialogContent keeps images and plain texts in paired lists. Each pair must be
 * filled in step, one position per item, because Draw reads both lists by the same index. Drawing
 * goes images first, then white texts in the container's font, then colored texts, so each layer
 * lands over the previous one.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;


namespace Brarovan.GameObjects
{
    /// <summary>
    /// Holds one dialog button. Rect keeps its default until the caller assigns it, and Visible
    /// starts false.
    /// </summary>
    public class DialogButton
    {
        public Texture2D Texture { get; set; }
        public Rectangle Rect { get; set; }
        public bool Visible { get; set; }

        public DialogButton(DialogButtonType type)
        {
            Visible = false;

            // Each case loads one texture from the GUI2 folder. A type with no case here leaves
            // Texture null.
            switch (type)
            {

                case DialogButtonType.Leaderboards:
                    Texture = TextureEngine.GetTexture("GUI2\\btn-show");
                    break;

                case DialogButtonType.Getmore:
                    Texture = TextureEngine.GetTexture("GUI2\\btn-getmore");
                    break;

                case DialogButtonType.Rebirth:
                    Texture = TextureEngine.GetTexture("GUI2\\btn-rebirth");
                    break;

                case DialogButtonType.Buy:
                    Texture = TextureEngine.GetTexture("GUI2\\btn-buy");
                    break;

                case DialogButtonType.Cancel:
                    Texture = TextureEngine.GetTexture("GUI2\\btn-cancel-small");
                    break;

                case DialogButtonType.Close:
                    Texture = TextureEngine.GetTexture("GUI2\\btn-close");
                    break;

                case DialogButtonType.CloseSmall:
                    Texture = TextureEngine.GetTexture("GUI2\\btn-close-small");
                    break;

                case DialogButtonType.Empower:
                    Texture = TextureEngine.GetTexture("GUI2\\btn-empower");
                    break;

                case DialogButtonType.Equip:
                    Texture = TextureEngine.GetTexture("GUI2\\btn-equip");
                    break;

                case DialogButtonType.Ok:
                    Texture = TextureEngine.GetTexture("GUI2\\btn-ok");
                    break;

                case DialogButtonType.Sell:
                    Texture = TextureEngine.GetTexture("GUI2\\btn-sell");
                    break;

                case DialogButtonType.Start:
                    Texture = TextureEngine.GetTexture("GUI2\\btn-start");
                    break;

                case DialogButtonType.Learn:
                    Texture = TextureEngine.GetTexture("GUI2\\btn-learn");
                    break;

                case DialogButtonType.Upgrade:
                    Texture = TextureEngine.GetTexture("GUI2\\btn-upgrade");
                    break;

                case DialogButtonType.TakeOff:
                    Texture = TextureEngine.GetTexture("GUI2\\btn-takeoff");
                    break;

                case DialogButtonType.Battle:
                    Texture = TextureEngine.GetTexture("GUI2\\btn-battle");
                    break;
            }
        }

        /// <summary>
        /// Draws the texture stretched to Rect with no tint. Visible is not checked here, so the
        /// caller decides whether to call this.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(Texture, Rect, Color.White);
        }
    }

    /// <summary>
    /// Text with its own font, position and color, drawn by DialogContent after its plain white
    /// texts.
    /// </summary>
    public class DialogText
    {
        public SpriteFont _font;
        public string _text;
        public Vector2 _position;
        public Color _color;

        public DialogText(SpriteFont font, string text, Vector2 position, Color color)
        {
            _font = font;
            _text = text;
            _position = position;
            _color = color;
        }
    }

    public class DialogContent
    {
        /// <summary>
        /// Graphics and GraphicsPositions are parallel: the rectangle at index i places the texture
        /// at index i, relative to the dialog origin.
        /// </summary>
        public List<Texture2D> Graphics { get; set; }
        public List<Rectangle> GraphicsPositions { get; set; }
        /// <summary>
        /// Texts pairs with TextsPositions the same way, each position being an offset from the
        /// dialog origin.
        /// </summary>
        public List<string> Texts { get; set; }
        public List<Vector2> TextsPositions { get; set; }
        public List<DialogText> DialogTexts { get; set; } // Text in special color
        private SpriteFont Font { get; set; }
        public int BossTier { get; set; }

        public DialogContent(SpriteFont font)
        {
            Font = font;
            Graphics = new List<Texture2D>();
            GraphicsPositions = new List<Rectangle>();
            Texts = new List<string>();
            TextsPositions = new List<Vector2>();
            DialogTexts = new List<DialogText>();
            // BossTier starts at -1, and nothing in this class reads it.
            BossTier = -1;
        }

        public void Draw(SpriteBatch spriteBatch, Vector2 zeroPosition)
        {
            // Each rectangle is shifted by the origin truncated to whole pixels. For example,
            // origin (100.7, 50) and rectangle (10, 20, 64, 64) give (110, 70, 64, 64). A texture
            // with no matching position throws on indexing.
            for (var i = 0; i < Graphics.Count; i++)
            {
                spriteBatch.Draw(Graphics[i], new Rectangle(GraphicsPositions[i].X + (int)zeroPosition.X,
                    GraphicsPositions[i].Y + (int)zeroPosition.Y, GraphicsPositions[i].Width,
                    GraphicsPositions[i].Height), Color.White);
            }

            for (var i = 0; i < Texts.Count; i++)
            {
                // Plain texts use the container's font in white. Their positions keep fractional
                // offsets because DrawString takes a Vector2.
                spriteBatch.DrawString(Font, Texts[i],
                    new Vector2(zeroPosition.X + TextsPositions[i].X, zeroPosition.Y + TextsPositions[i].Y),
                    Color.White);
            }

            // Drawn last so colored texts appear above images and plain texts.
            foreach (var text in DialogTexts)
            {
                spriteBatch.DrawString(text._font, text._text, new Vector2(zeroPosition.X + text._position.X, zeroPosition.Y + text._position.Y), text._color);
            }
        }
    }
}
