// Stand-in for the platform's presentation layers (the depth layers and the view layers that scene
// attributes apply to); not the real API.
namespace Autodesk.Catalyst.Components.Interfaces.Presentation
{
    public static partial class DepthLayer
    {
        public const byte ANNOTATION = 1;
        public const byte DRAWINGINFO_SHEETNOTES = 2;
    }

    public static partial class VisibilityLayers
    {
        public const byte ALLVIEWS = 255;
    }
}
