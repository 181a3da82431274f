// Stands in for the platform's model objects (Autodesk.Catalyst.Components.Model.Objects): the document, its
// active sheet and camera, and the model window with its MDI child, as folder 003 reaches them. Properties
// hold what was set; the virtual calls let a caller see what the project hands over.
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;

namespace Autodesk.Catalyst.Components.Model.Objects
{
    public partial class ModelDocument : Document
    {
        public ModelSheet ActiveModelSheet { get; set; }

        public MDIChild MDIChild { get; set; }
    }

    public partial class ModelSheet : Sheet
    {
        public Camera ActiveCamera { get; set; }
        public Scene Scene { get; set; }

        public ModelDocument ModelDocument { get; set; }
    }

    public partial class Camera : ITraitOwner
    {
        public Autodesk.Catalyst.Components.Display.Window Window { get; set; }

        private readonly List<ITrait> mTraits = new List<ITrait>();

        public Point3d Target { get; set; }
        public Vector3d Up { get; set; }
        public IEnumerable<ITrait> Traits { get { return mTraits; } }

        public Vector3d Direction { get; set; }
    }

    public partial class ModelWindow : Autodesk.Catalyst.Components.Display.Window
    {
        public ModelDocument ModelDocument { get; set; }

        public virtual void ActivateCursor()
        {
        }
    }

    public partial class MDIChild
    {
        public Size ClientWindowSize { get; set; }
        public Cursor Cursor { get; set; }

        public virtual Point PointToScreen(Point clientPoint)
        {
            return default(Point);
        }

        public System.Drawing.Rectangle ClientWindowRectangle { get; set; }
    }

    public partial class ModelSheet3D : ModelSheet
    {
        public Model Model { get; set; }

        private readonly BackgroundValue mBackground = new BackgroundValue();

        public BackgroundValue Background { get { return mBackground; } }
    }

    public partial class Model
    {
        public ComponentDefinition ComponentDefinition { get; set; }

        public ComponentInstance ComponentInstance { get; set; }
    }

    public partial class ComponentDefinition : StorageObjectIdentified
    {
        public MaterialResolution MaterialResolution { get; set; }
        public List<ComponentInstance> ReferencedComponentInstances { get; } = new List<ComponentInstance>();
        public Bodies Bodies { get; set; }

        private readonly List<PropertySet> mPropertySets = new List<PropertySet>();

        public ComponentDefinition() : base(GlobalStorageProvider.Instance) { }

        public List<PropertySet> PropertySets { get { return mPropertySets; } }
        public SectionPlanes SectionPlanes { get; set; }
        public IDisplayNode Annotations { get; set; }
    }

    public partial class ComponentInstance : StorageObjectIdentified, IDisplayNode
    {
        public ComponentDefinition Child { get; set; }
        public MaterialResolution MaterialResolution { get; set; }
        public bool Visible { get; set; }

        private readonly List<PropertySet> mPropertySets = new List<PropertySet>();

        public ComponentInstance() : base(GlobalStorageProvider.Instance) { }

        public List<PropertySet> PropertySets { get { return mPropertySets; } }
        public IDisplayNodeGraphicsFactory GraphicsFactory { get; set; }
        public IStorageObject GraphicsCache { get; set; }
    }

    public enum CameraProjection : ushort
    {
        Orthographic,
        Perspective,
    }

    public partial class Dimension : StorageObject, IDisplayNode
    {
        public Dimension(IStorageProvider provider) : base(provider) { }

        public IDisplayNodeGraphicsFactory GraphicsFactory { get; set; }
        public IStorageObject GraphicsCache { get; set; }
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
}
