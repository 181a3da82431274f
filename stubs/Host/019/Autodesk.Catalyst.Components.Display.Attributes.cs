// Stand-in for the platform's display attribute values part 019 passes: the depth layers and the kinds of
// selectability; not the real API.
using System;

namespace Autodesk.Catalyst.Components.Display.Attributes
{
    public static partial class DepthLayerManager
    {
        public static class Layers
        {
            public const byte Foreground = 250;
        }
    }

    [Flags]
    public enum SelectabilityType
    {
        Selectable_All = 1,
        Selectable_Context_Pick = 2,
    }
}
