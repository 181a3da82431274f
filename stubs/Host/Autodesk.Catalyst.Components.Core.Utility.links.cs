// Stands in for the platform's bounds (Autodesk.Catalyst.Components.Core.Utility): the box a scene node spans,
// which the scene picks against.
using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Components.Core.Utility
{
    public partial class Bounds
    {
        /// <summary>The box the node spans; none until set.</summary>
        public BoundBlock3d Box { get; set; }
    }
}
