// Stand-in for the platform's model display collections (the component instances and the dimensions
// of a definition), compiled into part 005 because each is drawn by that part's own graphics
// factory, as the platform's objects are, and for the component instance occurrence, which offers the
// actions of part 020; not the real API. They keep the members added.
using System.Collections.Generic;
using System.Collections;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Actions;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Model.Graphics;

namespace Autodesk.Catalyst.Components.Model.Objects
{
    public partial class ComponentInstances : StorageObject, IDisplayNode, IEnumerable<ComponentInstance>
    {
        private readonly List<ComponentInstance> mInstances = new List<ComponentInstance>();

        public ComponentInstances(IStorageProvider provider) : base(provider) { }

        public IDisplayNodeGraphicsFactory GraphicsFactory { get { return ComponentInstancesGraphicsFactory.Instance; } }
        public IStorageObject GraphicsCache { get; set; }

        public void Add(ComponentInstance instance) { mInstances.Add(instance); }
        public IEnumerator<ComponentInstance> GetEnumerator() { return mInstances.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public partial class Dimensions : StorageObject, IDisplayNode, IEnumerable<Dimension>
    {
        private readonly List<Dimension> mDimensions = new List<Dimension>();

        public Dimensions(IStorageProvider provider) : base(provider) { Visibility = true; }

        public bool Visibility { get; set; }
        public IDisplayNodeGraphicsFactory GraphicsFactory { get { return DimensionsGraphicsFactory.Instance; } }
        public IStorageObject GraphicsCache { get; set; }

        public void Add(Dimension dimension) { mDimensions.Add(dimension); }
        public IEnumerator<Dimension> GetEnumerator() { return mDimensions.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>A component instance where it occurs in the assembly; actions are offered on it.</summary>
    public partial class ComponentInstanceOccurrence : IActionOwner, ITraitOwner
    {
        private readonly List<ITrait> mTraits = new List<ITrait>();

        public List<ITrait> Traits { get { return mTraits; } }
        IEnumerable<ITrait> ITraitOwner.Traits { get { return mTraits; } }
    }

    public partial class WorkPlane : WorkGeometry
    {
        private BoundedPlane mLocation;

        public WorkPlane(ComponentDefinition provider, BoundedPlane location) : base(provider) { Location = location; }

        /// <summary>Where the plane lies; each read gives a copy, which the caller may change.</summary>
        public BoundedPlane Location
        {
            get { return mLocation == null ? null : new BoundedPlane(mLocation.pointOnPlane, mLocation.directionU, mLocation.directionV); }
            set { mLocation = value; }
        }

        public override string ToString(int precision) { return Text; }
    }

    public partial class WorkPoint : WorkGeometry
    {
        public WorkPoint(ComponentDefinition provider, Point3d location) : base(provider, location) { Location = location; }

        public Point3d Location { get; set; }

        public override string ToString(int precision) { return Text; }
    }
}
