// Stand-in for the platform's body selection modes (Autodesk.Catalyst.Components.Body.Selections): element
// modes allow nothing of their own. Not the real API.
using System.Collections.Generic;
using System;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Selections;

namespace Autodesk.Catalyst.Components.Body.Selections
{    public partial class FaceSelectionMode : FilterSelectionMode
    {
        public static FaceSelectionMode Instance { get; } = new FaceSelectionMode();
    }

    public partial class EdgeSelectionMode : FilterSelectionMode
    {
        public static EdgeSelectionMode Instance { get; } = new EdgeSelectionMode();
    }

    public partial class FreewayVertexSelectionMode : FilterSelectionMode
    {
        public static FreewayVertexSelectionMode Instance { get; } = new FreewayVertexSelectionMode();
    }

    public partial class FreewayWorkPlaneSelectionMode : FilterSelectionMode
    {
        public static FreewayWorkPlaneSelectionMode Instance { get; } = new FreewayWorkPlaneSelectionMode();
    }

    public partial class FreewayWorkAxisSelectionMode : FilterSelectionMode
    {
        public static FreewayWorkAxisSelectionMode Instance { get; } = new FreewayWorkAxisSelectionMode();
    }

    public partial class FreewayWorkPointSelectionMode : FilterSelectionMode
    {
        public static FreewayWorkPointSelectionMode Instance { get; } = new FreewayWorkPointSelectionMode();
    }

    public partial class SketchCurveSelectionMode : FilterSelectionMode
    {
        public static SketchCurveSelectionMode Instance { get; } = new SketchCurveSelectionMode();
    }

    public partial class SketchPointSelectionMode : FilterSelectionMode
    {
        public static SketchPointSelectionMode Instance { get; } = new SketchPointSelectionMode();
    }
}
