// Stand-in for the platform's model objects (Autodesk.Catalyst.Components.Model.Objects), the members the
// command framework (021) adds: the model window is a plain top view of unit scale (world x, y are device
// x, y; a device point's ray looks down the z axis), a sheet is a display node, a model selection keeps
// its pick. Not the real API.
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Components.Model.Objects
{
    public partial class Camera
    {
        public Matrix3d ViewingMatrix { get; set; } = Matrix3d.Identity;

        /// <summary>The width of the view in model units.</summary>
        public double Width { get; set; }
    }

    public partial class ModelDocument
    {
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

    /// <summary>Samples curves into points for display; the samples are not computed here (none).</summary>
    public partial class CurveTesselator
    {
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

    public partial class ModelWindow : View3D
    {
        /// <summary>The height above the model a device point's ray starts from.</summary>
        public const double ViewHeight = 1.0e6;

        public Point3d DeviceToWorld(Point2d point)
        {
            return new Point3d(point.x, point.y, 0);
        }

        public Ray3d GetRayFromDevice(Point2d point)
        {
            return new Ray3d(new Point3d(point.x, point.y, ViewHeight), -Vector3d.kAxisZ);
        }

        public Ray3d GetRayFromDevice(Point2d point, double depth)
        {
            return GetRayFromDevice(point);
        }

        public Ray3d GetRayFromWorld(Point3d point, double pixels)
        {
            return new Ray3d(new Point3d(point.x, point.y, ViewHeight), -Vector3d.kAxisZ);
        }

        public Ray3d GetPickRay(int x, int y, double aperture)
        {
            return GetRayFromDevice(new Point2d(x, y));
        }

        public double GetWorldSizeForDeviceSize(Ray3d ray, double deviceSize)
        {
            return deviceSize;
        }

        public double GetDeviceSizeForWorldSize(double worldSize, double depth)
        {
            return worldSize;
        }
    }

    public partial class MDIChild
    {
        public FormWindowState WindowState { get; set; }

        public void Focus()
        {
        }

        public Point PointToClientWindow(Point screenPoint)
        {
            return screenPoint;
        }
    }

    /// <summary>A sheet draws its scene through the graphics factory the platform gives it.</summary>
    public partial class ModelSheet : IDisplayNode
    {
        public IDisplayNodeGraphicsFactory GraphicsFactory { get; set; }
        public IStorageObject GraphicsCache { get; set; }

        /// <summary>The document of the sheet.</summary>
        public ModelDocument Document { get { return ModelDocument; } }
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
