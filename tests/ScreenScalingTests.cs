using Brarovan.ResolutionIndependence;
using Microsoft.Xna.Framework;
using Xunit;

public class ScreenScalingTests
{
    [Theory]
    [InlineData(800, 480)]
    [InlineData(1024, 768)]
    public void TapsMapIntoTheVirtualScreenAndNoPressStaysNonPositive(int width, int height)
    {
        var renderer = new ResolutionIndependentRenderer(null) { ScreenWidth = width, ScreenHeight = height };
        renderer.Initialize();
        var camera = new Camera2D(renderer) { Zoom = 1f, Position = new Vector2(683, 384) };
        camera.RecalculateTransformationMatrices();

        // A virtual point drawn through the camera lands on the real pixel that maps back to it.
        Vector2 drawn = Vector2.Transform(new Vector2(1286, 200), camera.GetViewTransformationMatrix());
        float barX = (width - 1366 * renderer.Scale) / 2, barY = (height - 768 * renderer.Scale) / 2;
        Vector2 tapped = renderer.ScaleMouseToScreenCoordinates(drawn + new Vector2(barX, barY));
        Assert.InRange(tapped.X, 1285, 1287);
        Assert.InRange(tapped.Y, 199, 201);

        Vector2 none = renderer.ScaleMouseToScreenCoordinates(new Vector2(-1, -1));
        Assert.True(none.X <= 0 && none.Y <= 0);
    }
}
