// Stand-in for the platform's Freeway document model as part 019 reads it: occurrence paths (the instances from
// the root down to an entity), work geometry, components as component
// definitions, a document's materials; compiled into part 015's assembly; not the real API.
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Freeway.PlugIns.Objects
{
    public partial class FreewayComponent : ComponentDefinition
    {
    }

    public partial class FreewayDocument
    {
        public ProteinMaterials ProteinMaterials { get; } = new ProteinMaterials();
    }

    /// <summary>
    /// An occurrence path seen as a chain of component instances, root first.
    /// </summary>
    public partial class FreewayOccurrencePath : PathedObject
    {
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

    /// <summary>A work plane of a component, at its location.</summary>
    public partial class FreewayWorkPlane : WorkGeometry
    {
        public FreewayWorkPlane(FreewayComponent component, BoundedPlane location) : base(component) { Location = location; }

        public BoundedPlane Location { get; set; }
        public override string ToString(int precision) { return string.Empty; }
    }

    /// <summary>A work axis of a component, along its location.</summary>
    public partial class FreewayWorkAxis : WorkGeometry
    {
        public FreewayWorkAxis(FreewayComponent component, Line location) : base(component) { Location = location; }

        public Line Location { get; set; }
        public override string ToString(int precision) { return string.Empty; }
    }

    /// <summary>A work point of a component.</summary>
    public partial class FreewayWorkPoint : WorkGeometry
    {
        public FreewayWorkPoint(FreewayComponent component, Point3d location) : base(component, location) { }

        public override string ToString(int precision) { return string.Empty; }
    }
}
