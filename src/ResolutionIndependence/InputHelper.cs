/*
 * Input helper of the virtual screen. Game1 only creates it; input is read in Game1.UpdateMouse.
 */
namespace Brarovan.ResolutionIndependence
{
    public class InputHelper
    {
    }
}
