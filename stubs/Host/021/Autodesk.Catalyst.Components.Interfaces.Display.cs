// Stand-in for the platform's display interfaces (Autodesk.Catalyst.Components.Interfaces.Display) the
// command framework (021) uses: the update request of a display node and the points of a mesh. Not the real
// API.
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Components.Interfaces.Display
{
    public partial interface IBaseMesh
    {
        /// <summary>A point of the mesh's tessellation.</summary>
        Point3d GetVertex(int index);
    }

    public partial class DisplayNodeGraphicsFactoryUpdateRequest
    {
        public DisplayNodeGraphicsFactoryUpdateRequest(TypedPathedObject<IDisplayNode, IDisplayNode> displayNode)
            : this(displayNode, UpdateFlags.All)
        {
        }
    }
}
