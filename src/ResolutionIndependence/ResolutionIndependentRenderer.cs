/*
 * Maps the fixed virtual screen (1366x768) onto the real screen. The picture keeps its aspect:
 * it is scaled to fit and centred, with bars on the sides that do not fit. Touch and mouse points
 * arrive in real pixels and are scaled back into virtual coordinates.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Brarovan.ResolutionIndependence
{
    public class ResolutionIndependentRenderer
    {
        private readonly Game game;
        private Viewport viewport;

        public int VirtualWidth { get; set; }
        public int VirtualHeight { get; set; }
        public int ScreenWidth { get; set; }
        public int ScreenHeight { get; set; }

        // Real pixels per virtual pixel.
        private float Scale { get; set; }

        public ResolutionIndependentRenderer(Game game)
        {
            this.game = game;
            VirtualWidth = 1366;
            VirtualHeight = 768;
            Scale = 1f;
        }

        public void Initialize()
        {
            Scale = System.Math.Min((float)ScreenWidth / VirtualWidth, (float)ScreenHeight / VirtualHeight);
            int width = (int)(VirtualWidth * Scale + 0.5f);
            int height = (int)(VirtualHeight * Scale + 0.5f);
            viewport = new Viewport((ScreenWidth - width) / 2, (ScreenHeight - height) / 2, width, height);
        }

        /// <summary>
        /// Sets the letter-boxed viewport; the clear that follows leaves the bars black.
        /// </summary>
        public void BeginDraw()
        {
            game.GraphicsDevice.Viewport = viewport;
        }

        /// <summary>
        /// Real screen pixels to virtual coordinates. A point left of or above the picture, such
        /// as the (-1,-1) of "no press", stays non-positive.
        /// </summary>
        public Vector2 ScaleMouseToScreenCoordinates(Vector2 screenPosition)
        {
            return new Vector2((screenPosition.X - viewport.X) / Scale, (screenPosition.Y - viewport.Y) / Scale);
        }

        /// <summary>
        /// The scale from virtual coordinates to the viewport's pixels.
        /// </summary>
        public Matrix GetTransformationMatrix()
        {
            return Matrix.CreateScale(Scale, Scale, 1f);
        }
    }
}
