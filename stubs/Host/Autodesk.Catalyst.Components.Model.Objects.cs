// Stands in for the platform's model objects (Autodesk.Catalyst.Components.Model.Objects): the document, its
// active sheet and camera, and the model window with its MDI child, as folder 003 reaches them. Properties
// hold what was set; the virtual calls let a caller see what the project hands over.
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;

namespace Autodesk.Catalyst.Components.Model.Objects
{
    public partial class ModelDocument : Document
    {
        public ModelSheet ActiveModelSheet { get; set; }

        public ModelDocument()
        {
        }

        public ModelDocument(IStorageProvider provider)
            : base(provider)
        {
        }

        public ModelWindow DefaultModelWindow
        {
            get { return DefaultWindow; }
        }
    }

    public partial class ModelSheet : Sheet, IDisplayNode
    {
        public Camera ActiveCamera { get; set; }
        public Scene Scene { get; set; }

        public ModelDocument ModelDocument { get; set; }

        public IDisplayNodeGraphicsFactory GraphicsFactory { get; set; }
        public IStorageObject GraphicsCache { get; set; }

        /// <summary>The document of the sheet.</summary>
        public ModelDocument Document { get { return ModelDocument; } }
    }

    public partial class Camera : ITraitOwner
    {
        public Autodesk.Catalyst.Components.Display.Window Window { get; set; }

        private readonly List<ITrait> mTraits = new List<ITrait>();

        public Point3d Target { get; set; }
        public Vector3d Up { get; set; }
        public IEnumerable<ITrait> Traits { get { return mTraits; } }

        public Vector3d Direction { get; set; }

        public Matrix3d ViewingMatrix { get; set; } = Matrix3d.Identity;

        /// <summary>The width of the view in model units.</summary>
        public double Width { get; set; }

        public CameraProjection Projection { get; set; }
        public Autodesk.Catalyst.Components.Display.Scene.Scene Scene { get; set; }
    }

    public partial class ModelWindow : Autodesk.Catalyst.Components.Display.Window, View3D
    {
        public ModelDocument ModelDocument { get; set; }

        /// <summary>
        /// In this stub, activating the cursor does nothing.
        /// </summary>
        public virtual void ActivateCursor()
        {
        }

        /// <summary>The height above the model a device point's ray starts from.</summary>
        public const double ViewHeight = 1.0e6;

        /// <summary>
        /// In this stub the device point maps straight onto the plane z = 0, with no camera or
        /// window transform applied.
        /// </summary>
        public Point3d DeviceToWorld(Point2d point)
        {
            return new Point3d(point.x, point.y, 0);
        }

        /// <summary>
        /// In this stub every ray starts ViewHeight above the device point and runs down the
        /// negative Z axis, whatever the camera holds.
        /// </summary>
        public Ray3d GetRayFromDevice(Point2d point)
        {
            return new Ray3d(new Point3d(point.x, point.y, ViewHeight), -Vector3d.kAxisZ);
        }

        /// <summary>
        /// In this stub the depth argument is ignored, so the ray is the same as for the point
        /// alone.
        /// </summary>
        public Ray3d GetRayFromDevice(Point2d point, double depth)
        {
            return GetRayFromDevice(point);
        }

        /// <summary>
        /// In this stub the pixels argument is ignored, and the point's own z is dropped in favour
        /// of ViewHeight.
        /// </summary>
        public Ray3d GetRayFromWorld(Point3d point, double pixels)
        {
            return new Ray3d(new Point3d(point.x, point.y, ViewHeight), -Vector3d.kAxisZ);
        }

        /// <summary>
        /// In this stub the aperture is ignored, and the pixel coordinates are used directly as the
        /// device point.
        /// </summary>
        public Ray3d GetPickRay(int x, int y, double aperture)
        {
            return GetRayFromDevice(new Point2d(x, y));
        }

        /// <summary>
        /// In this stub the ray is ignored and the size comes back unchanged, so one device unit
        /// counts as one model unit.
        /// </summary>
        public double GetWorldSizeForDeviceSize(Ray3d ray, double deviceSize)
        {
            return deviceSize;
        }

        /// <summary>
        /// In this stub the depth is ignored and the size comes back unchanged, the inverse of
        /// GetWorldSizeForDeviceSize.
        /// </summary>
        public double GetDeviceSizeForWorldSize(double worldSize, double depth)
        {
            return worldSize;
        }
    }

    public partial class MDIChild
    {
        public Size ClientWindowSize { get; set; }
        public Cursor Cursor { get; set; }

        /// <summary>The client point on the screen: offset by where the client area sits.</summary>
        public virtual Point PointToScreen(Point clientPoint)
        {
            return new Point(clientPoint.X + ClientWindowRectangle.X, clientPoint.Y + ClientWindowRectangle.Y);
        }

        public System.Drawing.Rectangle ClientWindowRectangle { get; set; }

        public FormWindowState WindowState { get; set; }

        /// <summary>
        /// In this stub, Focus does nothing.
        /// </summary>
        public void Focus()
        {
        }

        /// <summary>
        /// In this stub the point comes back unchanged, so it does not undo the
        /// ClientWindowRectangle offset that PointToScreen adds.
        /// </summary>
        public Point PointToClientWindow(Point screenPoint)
        {
            return screenPoint;
        }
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

        public Matrix3d ChildToParentTransform { get; set; } = Matrix3d.Identity;
        public ProteinMaterial ProteinMaterial { get; set; }
        public ProteinMaterialResolution ProteinMaterialResolution { get; set; }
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

    /// <summary>Samples curves into points for display; the samples are not computed here (none).</summary>
    public partial class CurveTesselator
    {
        /// <summary>
        /// In this stub the document is ignored.
        /// </summary>
        public CurveTesselator(ModelDocument document) { }

        public Point3d[] getSamplePoints(Curve3d curve, double lower, double upper) { return new Point3d[0]; }

        public List<Point3f> Tesselate(Curve3d curve) { return new List<Point3f>(); }
    }

    /// <summary>The work geometry of a component's origin (its planes, axes and point), shown or hidden
    /// together.</summary>
    public partial class OriginWorkGeometry : IEnumerable
    {
        private readonly List<object> mItems = new List<object>();

        public bool Visible { get; set; }

        public void Add(object workGeometry) { mItems.Add(workGeometry); }

        public IEnumerator GetEnumerator() { return mItems.GetEnumerator(); }
    }

    /// <summary>A window showing the model in 3D.</summary>
    public partial interface View3D
    {
    }

    /// <summary>A pick in the model, with the item picked.</summary>
    public partial class ModelSelection : Selection
    {
        public ModelSelection(DefaultSelectionContext context, PathedObject pathedObject, PickItem pickItem)
            : base(pathedObject)
        {
            PickItem = pickItem;
        }

        public PickItem PickItem { get; private set; }
    }

    public partial class DefaultSelectionContext
    {
    }
}
