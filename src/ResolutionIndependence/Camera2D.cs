/*
 * A camera over the virtual screen: Position is the virtual point shown at the centre, Zoom
 * scales around it. Its view matrix takes virtual coordinates to the renderer's viewport.
 */
using Microsoft.Xna.Framework;

namespace Brarovan.ResolutionIndependence
{
    public class Camera2D
    {
        private readonly ResolutionIndependentRenderer renderer;
        private Matrix transform = Matrix.Identity;

        public float Zoom { get; set; }
        public Vector2 Position { get; set; }

        public Camera2D(ResolutionIndependentRenderer renderer)
        {
            this.renderer = renderer;
            Zoom = 1f;
        }

        public void RecalculateTransformationMatrices()
        {
            Vector2 centre = new Vector2(renderer.VirtualWidth / 2f, renderer.VirtualHeight / 2f);
            transform = Matrix.CreateTranslation(-Position.X, -Position.Y, 0f)
                * Matrix.CreateScale(Zoom, Zoom, 1f)
                * Matrix.CreateTranslation(centre.X, centre.Y, 0f)
                * renderer.GetTransformationMatrix();
        }

        public Matrix GetViewTransformationMatrix()
        {
            return transform;
        }
    }
}
