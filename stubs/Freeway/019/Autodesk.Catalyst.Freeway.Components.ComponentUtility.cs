// Stand-in for the platform's component utility as part 019 calls it: collecting the bodies, mesh bodies and
// sketches of a component and the components it places, and the occurrence a move acts on; not the real API.
// There is no grounding or solving here: a path is its own lowest ungrounded occurrence and nothing needs a
// solve.
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.Components.ComponentUtility
{
    public static partial class ComponentUtil
    {
        public static void RecursivelyCollectAllDocumentBodies(ComponentDefinition definition, ref int bodyCount, ref int meshBodyCount, ref List<FreewayBody> bodies)
        {
            FreewayComponent component = definition as FreewayComponent;
            if (component == null)
                return;
            List<FreewayBody> found = new List<FreewayBody>();
            component.GetAllBodies(true, ref found);
            bodies.AddRange(found);
            bodyCount += found.Count;
        }

        public static void RecursivelyCollectAllDocumentMeshBodies(ComponentDefinition definition, ref int bodyCount, ref int meshBodyCount, ref List<FreewayMeshBody> meshBodies)
        {
            FreewayComponent component = definition as FreewayComponent;
            if (component == null)
                return;
            meshBodies.AddRange(component.MeshBodies);
            meshBodyCount += component.MeshBodies.Count;
            foreach (ComponentInstance instance in definition.ReferencedComponentInstances)
                RecursivelyCollectAllDocumentMeshBodies(instance.Child, ref bodyCount, ref meshBodyCount, ref meshBodies);
        }

        public static void RecursivelyCollectAllDocumentSketches(ComponentDefinition definition, ref List<Sketch> sketches)
        {
            FreewayComponent component = definition as FreewayComponent;
            if (component == null)
                return;
            sketches.AddRange(component.Sketches);
            foreach (ComponentInstance instance in definition.ReferencedComponentInstances)
                RecursivelyCollectAllDocumentSketches(instance.Child, ref sketches);
        }

        public static FreewayOccurrencePath GetLowestUngroundedOccPath(FreewayOccurrencePath path) { return path; }

        public static bool IsSolveNeeded(PathedObject path) { return false; }
    }
}
