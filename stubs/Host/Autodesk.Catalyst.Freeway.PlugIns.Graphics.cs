// Stand-in for the platform's work-plane graphics factory: it adds a work plane's graphics to a group (here it
// adds nothing); not the real API.
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Scene;

namespace Autodesk.Catalyst.Freeway.PlugIns.Graphics
{
    public static partial class FreewayWorkPlaneGraphicsFactory
    {
        public static void CreateGraphicalRepresentation(object workPlane, BoundedPlane plane, Group group, bool highlighted, bool transparent) { }
    }
}
