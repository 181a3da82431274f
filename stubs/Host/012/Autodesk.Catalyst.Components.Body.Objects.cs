// Stand-in for the platform's Autodesk.Catalyst.Components.Body.Objects (bodies and their meshes),
// with the members folder 012 (DWF translator) calls.
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Interfaces.Core;

namespace Autodesk.Catalyst.Components.Body.Objects
{
    public partial class Bodies
    {
        public List<Body> Items { get; } = new List<Body>();
        public Body ActiveBody() { return Items.Count > 0 ? Items[0] : null; }
    }

    public partial class Body
    {
        public Meshes Meshes { get; set; }
    }

    public partial class Meshes : List<Mesh>
    {
    }

    public partial class Mesh : Geometry, ITriangleMesh
    {
        public Material Material { get; set; }
    }
}
