// Stand-in for the platform's component utilities (Autodesk.Catalyst.Freeway.Components.ComponentUtility):
// walks over the components of a document collecting bodies, profiles and occurrences; the stand-in finds
// none. Not the real API.
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.Components.ComponentUtility
{
    public static partial class ComponentUtil
    {
        public static void RecursivelyCollectAllDocumentBodies(FreewayComponent root, ref int occurrenceCount, ref int count, ref List<FreewayBody> bodies) { }

        public static void RecursivelyCollectAllDocumentProfiles(FreewayDocument document, ref int count, ref List<Body> profiles, ref List<FreewayOccurrencePath> paths, bool visibleOnly) { }

        public static void RecursivelyFindInstance(ComponentInstance instance, ComponentInstance root, FreewayOccurrencePath path, List<FreewayOccurrencePath> occurrences) { }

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
