// Stand-in for the platform's Freeway document model as part 019 reads it: components (bodies found by tag,
// mesh bodies, sketches, work features, surface groups, annotations, graphics), bodies (name, material, edges
// and faces by tag), preview bodies over a component's bodies, occurrence paths as chains of instances (the
// document's, an edge's), features and face sets with their faces, the document's active component and
// materials, error codes; compiled into part 015's assembly; not the real API. Properties hold what was set.
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.Components.FITag;

namespace Autodesk.Catalyst.Freeway.PlugIns.Objects
{
    /// <summary>
    /// A component: its bodies (found by their tags, and those of the components below it), mesh bodies,
    /// sketches, work features, surface groups and annotation planes.
    /// </summary>
    public partial class FreewayComponent : ComponentDefinition
    {
        public List<FreewayMeshBody> MeshBodies { get; } = new List<FreewayMeshBody>();
        public Sketches Sketches { get; } = new Sketches();
        public FreewayWorkGeometries WorkFeatures { get; } = new FreewayWorkGeometries();
        public FreewaySurfaceGroups FreewaySurfaceGroups { get; } = new FreewaySurfaceGroups();
        public List<FreewayAnnotationPlane> AnnotationPlanes { get; } = new List<FreewayAnnotationPlane>();

        public Body GetBodyFromTag(TagIdType tag)
        {
            if (Bodies != null)
            {
                foreach (Body body in Bodies)
                {
                    FreewayBody freewayBody = body as FreewayBody;
                    if (freewayBody != null && freewayBody.Tag == tag)
                        return body;
                }
            }
            return null;
        }

        public Face GetFaceFromId(TagIdType tag)
        {
            if (Bodies != null)
            {
                foreach (Body body in Bodies)
                {
                    FreewayBody freewayBody = body as FreewayBody;
                    Face face = freewayBody != null ? freewayBody.GetFaceFromTag(tag) : null;
                    if (face != null)
                        return face;
                }
            }
            return null;
        }

        /// <summary>Adds the component's bodies, and with recursive those of the components it places.</summary>
        public void GetAllBodies(bool recursive, ref List<FreewayBody> bodies)
        {
            if (Bodies != null)
            {
                foreach (Body body in Bodies)
                {
                    if (body is FreewayBody)
                        bodies.Add(body as FreewayBody);
                }
            }
            if (!recursive)
                return;
            foreach (ComponentInstance instance in ReferencedComponentInstances)
            {
                FreewayComponent child = instance.Child as FreewayComponent;
                if (child != null)
                    child.GetAllBodies(true, ref bodies);
            }
        }
    }

    public partial class FreewayBodies : Bodies
    {
    }

    public partial class Sketches : List<Sketch>
    {
    }

    public partial class FreewayWorkGeometries : List<WorkGeometry>
    {
    }

    public partial class FreewaySurfaceGroups : List<FreewaySurfaceGroup>
    {
        public List<FreewayBody> Bodies { get; } = new List<FreewayBody>();
        public int BodyCount { get { return Bodies.Count; } }

        public FreewaySurfaceGroup GetDefaultGroup() { return Count > 0 ? this[0] : null; }
    }

    public partial class FreewaySurfaceGroup
    {
        public List<FreewayBody> Bodies { get; } = new List<FreewayBody>();
        public int BodyCount { get { return Bodies.Count; } }
        public FreewayComponent FreewayComponent { get { return Component; } }
    }

    public partial class Freeway3DCreationContext
    {
        public FreewayOccurrencePath ActiveOccurrencePath { get; set; } = new FreewayOccurrencePath();
    }

    public partial class FreewayComponentInstance
    {
        public string FreewayDisplayName { get; set; }
    }

    /// <summary>A body: its name, and its edges and faces found by their tags.</summary>
    public partial class FreewayBody
    {
        public string FreewayDisplayName { get; set; }

        public Edge GetEdgeFromTag(TagIdType tag)
        {
            return Edges.Find(e => e.ProviderInformation is FreewayProviderInformationForEdge &&
                ((FreewayProviderInformationForEdge)e.ProviderInformation).mEdgeID == tag);
        }

        public Face GetFaceFromTag(TagIdType tag)
        {
            foreach (Face face in Faces)
            {
                FreewayProviderInformationForFace info = face.ProviderInformation as FreewayProviderInformationForFace;
                if (info != null && info.mFaceID == tag)
                    return face;
            }
            return null;
        }
    }

    public partial class FreewayDocument
    {
        public ProteinMaterials ProteinMaterials { get; } = new ProteinMaterials();
        public ComponentDefinition ActiveComponent { get; set; }
        public int ComponentCount { get; set; }

        /// <summary>The body of the tag in the active component, or null.</summary>
        public Body GetBodyFromTag(TagIdType tag)
        {
            FreewayComponent component = Sheet3D.Freeway3DCreationContext.ActiveComponent;
            return component != null ? component.GetBodyFromTag(tag) : null;
        }

        public void VisitAnnotations(FreewayAnnotationUpdater updater) { }
    }

    public partial class FreewayAnnotationPlane
    {
        public List<Freeway3DADimension> Freeway3DADimensions { get; } = new List<Freeway3DADimension>();
    }

    /// <summary>Visits the document's annotations to bring them up to date.</summary>
    public partial class FreewayAnnotationUpdater
    {
    }

    public partial class Freeway3DADimension
    {
        public bool Locked { get; set; }
        public bool FadeColor { get; set; }

        public void UpdateDimensionDisplayNode(Autodesk.Catalyst.Components.Interfaces.Display.UpdateFlags flags) { }
    }

    /// <summary>A feature of a component, with the faces it made.</summary>
    public partial class FreewayFeature
    {
        public FreewayComponent Component { get; set; }
        public List<FreewayFace> Faces { get; } = new List<FreewayFace>();

        public List<FreewayFace> GetFeatureFaces() { return Faces; }
    }

    public partial class FreewayFaceSet
    {
        public List<FreewayFace> Faces { get; } = new List<FreewayFace>();

        public List<FreewayFace> GetFeatureFaces() { return Faces; }
    }

    public partial class FreewayPatternOccurrence
    {
        public FreewayPattern Pattern { get; set; }
        public List<FreewayFace> Faces { get; } = new List<FreewayFace>();

        public List<FreewayFace> GetFeatureFaces() { return Faces; }
    }

    public partial class FreewayPattern
    {
        public FreewayComponent Component { get; set; }
    }

    /// <summary>
    /// An occurrence path seen as a chain of component instances, root first.
    /// </summary>
    public partial class FreewayOccurrencePath : PathedObject
    {
        /// <summary>The path, cut back to its last component instance when occurrenceOnly.</summary>
        public FreewayOccurrencePath(PathedObject path, bool occurrenceOnly) : this(path)
        {
            if (occurrenceOnly)
                PopToLast(typeof(ComponentInstance), true);
        }

        /// <summary>The component instances of the path, root first.</summary>
        public List<ComponentInstance> AllInstances()
        {
            List<ComponentInstance> instances = new List<ComponentInstance>();
            for (int i = 0; i < Count; i++)
            {
                ComponentInstance instance = this[i] as ComponentInstance;
                if (instance != null)
                    instances.Add(instance);
            }
            return instances;
        }

        public ComponentInstance LeafComponentInstance
        {
            get
            {
                List<ComponentInstance> instances = AllInstances();
                return instances.Count > 0 ? instances[instances.Count - 1] : null;
            }
        }

        public FreewayComponent LeafFreewayComponent
        {
            get
            {
                ComponentInstance leaf = LeafComponentInstance;
                return leaf != null ? leaf.Child as FreewayComponent : null;
            }
        }

        /// <summary>True when this path starts with every object of the other.</summary>
        public bool BeginsWith(PathedObject other)
        {
            if (other == null || other.Count > Count)
                return false;
            for (int i = 0; i < other.Count; i++)
            {
                if (!Equals(this[i], other[i]))
                    return false;
            }
            return true;
        }

        public bool Contains(PathedObject other) { return BeginsWith(other); }
    }

    public partial class FreewayComponent
    {
        public Autodesk.Catalyst.Components.Interfaces.Storage.IStorageObject GraphicsCache { get; set; }
    }

    /// <summary>Bodies shown as a preview over the bodies they are made from; drawn by the factory set.</summary>
    public partial class FreewayPreviewBodies : Autodesk.Catalyst.Components.Interfaces.Display.IDisplayNode
    {
        public FreewayPreviewBodies(Bodies bodies) : this((Autodesk.Catalyst.Components.Interfaces.Storage.IStorageProvider)null) { }

        public Autodesk.Catalyst.Components.Interfaces.Display.IDisplayNodeGraphicsFactory GraphicsFactory { get; set; }
        public Autodesk.Catalyst.Components.Interfaces.Storage.IStorageObject GraphicsCache { get; set; }
    }

    public partial class FreewayPreviewBody
    {
        public FreewayPreviewBody() { }

        public FreewayPreviewBody(FreewayPreviewBodies owner) { Owner = owner; }
    }

    public partial class FreewayBody
    {
        public Material Material { get; set; }
    }

    public partial class FreewayDocument
    {
        public Materials Materials { get; } = new Materials();

        /// <summary>The occurrence paths of the document: the root's, then one per component instance below it.</summary>
        public PathedObjectSet GetOccurrencePaths()
        {
            PathedObjectSet paths = new PathedObjectSet();
            paths.Add(new FreewayOccurrencePath());
            if (RootComponent != null)
                AddOccurrencePaths(RootComponent, new List<object>(), paths);
            return paths;
        }

        private static void AddOccurrencePaths(ComponentDefinition definition, List<object> parents, PathedObjectSet paths)
        {
            foreach (ComponentInstance instance in definition.ReferencedComponentInstances)
            {
                List<object> path = new List<object>(parents);
                path.Add(instance);
                paths.Add(new FreewayOccurrencePath(new PathedObject(path.ToArray())));
                AddOccurrencePaths(instance.Child, path, paths);
            }
        }
    }

    public partial class FreewayOccurrencePath
    {
        /// <summary>The path of an edge seen through the occurrence.</summary>
        public static PathedObject ConvertEdgeToScenePath(FreewayOccurrencePath occurrencePath, Edge edge)
        {
            List<object> path = new List<object>(occurrencePath.ToArray());
            path.Add(edge);
            return new PathedObject(path.ToArray());
        }
    }

    /// <summary>An error status code.</summary>
    public partial class FreewayErrorCode : FreewayStatusCode
    {
        public FreewayErrorCode(int code) : base(code, code.ToString()) { }
    }

    /// <summary>The status codes the commands report (errors are negative).</summary>
    public static partial class FreewayStatusCodes
    {
        public const int FWY_ERROR_EDIT_EDGE_FACES_INTERSECTED = -1;
    }
}
