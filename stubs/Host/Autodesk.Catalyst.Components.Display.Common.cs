// Stands in for the platform's pick results (Autodesk.Catalyst.Components.Display.Common): a list of pick
// items, each with its world point.
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Components.Display.Common
{
    public partial class PickList : LinkedList<PickItem>
    {
    }

    public partial class PickItem
    {
        public Point3d PointWorld { get; set; }
    }

    public partial class RealisticOptions
    {
        public FilterType ActiveFilterType { get; set; }

        public LightingMode ActiveLightingMode { get; set; }
    }
}
