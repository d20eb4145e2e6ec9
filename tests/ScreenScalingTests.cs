using System.Reflection;
using Brarovan.ResolutionIndependence;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

public class ScreenScalingTests
{
    static T Field<T>(object owner, string name)
    {
        return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
    }

    [Fact]
    public void TheGameLetterBoxesItsVirtualScreenAndMapsTapsBackIntoIt()
    {
        using (var h = new GameHarness())
        {
            h.Boot();
            var renderer = Field<ResolutionIndependentRenderer>(h.Game, "_resolutionIndependence");
            var camera = Field<Camera2D>(h.Game, "_camera");
            // The 800x480 back buffer holds the 1366x768 picture full width, with bars above and below.
            Viewport picture = h.Game.GraphicsDevice.Viewport;
            Assert.Equal(800, picture.Width);
            Assert.InRange(picture.Y, 14, 16);

            // A virtual point drawn through the camera lands on the real pixel that maps back to it.
            Vector2 drawn = Vector2.Transform(new Vector2(1286, 200), camera.GetViewTransformationMatrix()) + new Vector2(picture.X, picture.Y);
            Vector2 tapped = renderer.ScaleMouseToScreenCoordinates(drawn);
            Assert.InRange(tapped.X, 1285, 1287);
            Assert.InRange(tapped.Y, 199, 201);

            Vector2 none = renderer.ScaleMouseToScreenCoordinates(new Vector2(-1, -1));
            Assert.True(none.X <= 0 && none.Y <= 0);
        }
    }
}
