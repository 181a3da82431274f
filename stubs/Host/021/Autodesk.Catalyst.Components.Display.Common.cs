// Stand-in for the platform's display common constants (the depth layer numbers of grab handles and
// pixel-scaled widgets); not the real API.
namespace Autodesk.Catalyst.Components.Display.Common
{
    public static partial class DepthLayer
    {
        public const byte GrabHandles = 250;
        public const byte WidgetScaleToPixel = 128;
    }
}
