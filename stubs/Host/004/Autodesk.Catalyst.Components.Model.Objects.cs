// Stand-in for the platform's model objects as parts 004 and 005 use them (model documents and sheets,
// component definitions and instances, cameras, section planes and groups, snapshots and storyboard
// sequences, property sets); not the real API. Objects keep what is set on them and the members added.
using System.Collections;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;

namespace Autodesk.Catalyst.Components.Model.Objects
{
    public enum CameraProjection : ushort
    {
        Orthographic,
        Perspective,
    }

    public partial class ModelDocument : Document
    {
        public ModelSheet ActiveModelSheet { get; set; }
    }

    public partial class ModelSheet : Sheet
    {
        public ModelSheet(ModelDocument document) : base(document._StorageProvider) { ModelDocument = document; }

        public ModelDocument ModelDocument { get; private set; }
    }

    public partial class ModelSheet3D : ModelSheet
    {
        public ModelSheet3D(ModelDocument document) : base(document) { Background = new BackgroundValue(); }

        public Model Model { get; set; }
        public BackgroundValue Background { get; private set; }
    }

    /// <summary>The model of a 3D sheet: its top component instance and that instance's definition.</summary>
    public partial class Model
    {
        public ComponentInstance ComponentInstance { get; set; }
        public ComponentDefinition ComponentDefinition { get; set; }
    }

    public partial class ComponentDefinition : StorageObjectIdentified
    {
        private readonly List<PropertySet> mPropertySets = new List<PropertySet>();

        public ComponentDefinition(IStorageProvider provider) : base(provider) { }

        public List<PropertySet> PropertySets { get { return mPropertySets; } }
        public SectionPlanes SectionPlanes { get; set; }
        public IDisplayNode Annotations { get; set; }
    }

    public partial class ComponentInstance : StorageObjectIdentified, IDisplayNode
    {
        private readonly List<PropertySet> mPropertySets = new List<PropertySet>();

        public ComponentInstance(IStorageProvider provider) : base(provider) { Visible = true; }

        public ComponentDefinition Child { get; set; }
        public List<PropertySet> PropertySets { get { return mPropertySets; } }
        public bool Visible { get; set; }
        public IDisplayNodeGraphicsFactory GraphicsFactory { get; set; }
        public IStorageObject GraphicsCache { get; set; }
    }

    public partial class Dimension : StorageObject, IDisplayNode
    {
        public Dimension(IStorageProvider provider) : base(provider) { }

        public IDisplayNodeGraphicsFactory GraphicsFactory { get; set; }
        public IStorageObject GraphicsCache { get; set; }
    }

    public partial class Camera : ITraitOwner
    {
        private readonly List<ITrait> mTraits = new List<ITrait>();

        public Point3d Target { get; set; }
        public Vector3d Up { get; set; }
        public IEnumerable<ITrait> Traits { get { return mTraits; } }
    }

    public partial class PropertySet
    {
        private readonly PropertyCollection mProperties = new PropertyCollection();

        public PropertyCollection Properties { get { return mProperties; } }
    }

    public partial class PropertyCollection
    {
        private readonly Dictionary<string, Property> mProperties = new Dictionary<string, Property>();

        public void Add(string key, Property property) { mProperties[key] = property; }
        public bool ContainsKey(string key) { return mProperties.ContainsKey(key); }
        public Property Obtain(string key) { return mProperties[key]; }
    }

    /// <summary>A property value, and the value a user put over it.</summary>
    public partial class Property
    {
        public object Value { get; set; }
        public object OverrideValue { get; set; }
        public bool HasOverride { get { return OverrideValue != null; } }
    }

    /// <summary>The section groups of a component definition.</summary>
    public partial class SectionPlanes : IEnumerable<SectionGroup>
    {
        private readonly List<SectionGroup> mGroups = new List<SectionGroup>();

        public SectionPlanes(ModelDocument document) { Document = document; }

        public ModelDocument Document { get; private set; }

        public void Add(SectionGroup group) { mGroups.Add(group); }
        public IEnumerator<SectionGroup> GetEnumerator() { return mGroups.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public partial class SectionGroup : StorageObjectIdentified, IEnumerable<SectionPlane>
    {
        private readonly List<SectionPlane> mPlanes = new List<SectionPlane>();

        public SectionGroup(ModelDocument document, string displayName) : base(document._StorageProvider)
        {
            Document = document;
            DisplayName = displayName;
            Visibility = true;
        }

        public ModelDocument Document { get; private set; }
        public string DisplayName { get; set; }
        public bool Visibility { get; set; }
        public SavedSelection IncludedInstances { get; set; }

        public void Add(SectionPlane plane)
        {
            mPlanes.Add(plane);
            plane.Parent = this;
        }

        public IEnumerator<SectionPlane> GetEnumerator() { return mPlanes.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public partial class SectionPlane : StorageObjectIdentified, ITraitOwner
    {
        private readonly List<ITrait> mTraits = new List<ITrait>();

        public SectionPlane(ModelDocument document, string displayName) : base(document._StorageProvider)
        {
            Document = document;
            DisplayName = displayName;
        }

        public ModelDocument Document { get; private set; }
        public string DisplayName { get; set; }
        public SectionGroup Parent { get; set; }
        public List<ITrait> Traits { get { return mTraits; } }
        IEnumerable<ITrait> ITraitOwner.Traits { get { return mTraits; } }
    }

    /// <summary>The state of objects kept at one step of a storyboard.</summary>
    public partial class Snapshot : TraitLayer
    {
        public bool Dirty { get; set; }
    }

    public partial class Sequence : List<SequenceEntry>
    {
    }

    public partial class SequenceEntry
    {
    }

    public partial class SnapshotSequenceEntry : SequenceEntry
    {
        public Snapshot Snapshot { get; set; }
    }

    public partial class StoryboardSequenceEntry : SequenceEntry
    {
        public Storyboard Storyboard { get; set; }
    }

    public partial class Storyboard
    {
        private readonly Sequence mSequence = new Sequence();

        public Sequence Sequence { get { return mSequence; } }
    }
}
