// Stand-in for the platform's component utilities (Autodesk.Catalyst.Freeway.Components.ComponentUtility):
// walks over the components of a document collecting bodies, profiles and occurrences; the stand-in finds
// none. Not the real API.
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.Components.ComponentUtility
{
    public static partial class ComponentUtil
    {
        public static void RecursivelyCollectAllDocumentBodies(FreewayComponent root, ref int occurrenceCount, ref int count, ref List<FreewayBody> bodies) { }

        public static void RecursivelyCollectAllDocumentProfiles(FreewayDocument document, ref int count, ref List<Body> profiles, ref List<FreewayOccurrencePath> paths, bool visibleOnly) { }

        public static void RecursivelyFindInstance(ComponentInstance instance, ComponentInstance root, FreewayOccurrencePath path, List<FreewayOccurrencePath> occurrences) { }
    }
}
