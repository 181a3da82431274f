// Stand-in for the platform's model objects (Autodesk.Catalyst.Components.Model.Objects), the members the
// command framework (021) adds: the model window is a plain top view of unit scale (world x, y are device
// x, y; a device point's ray looks down the z axis), a sheet is a display node, a model selection keeps
// its pick. Not the real API.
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

namespace Autodesk.Catalyst.Components.Display.Scene
{
    public partial class View
    {
        public double GetPixelSize(Point3d point)
        {
            return 1.0;
        }
    }
}

namespace Autodesk.Catalyst.Components.Display.Common
{
    public partial class PickItem
    {
        public Vector3d NormalWorld { get; set; }
        public PathedObject PathedObjectFull { get; set; }

        /// <summary>The entity picked.</summary>
        public object Evaluate(bool full)
        {
            return PathedObjectFull != null ? PathedObjectFull.Object : null;
        }
    }
}

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    /// <summary>The edit context of a sheet: which ribbon page categories show.</summary>
    public partial class EditContext
    {
        public int CategoryUpdates { get; private set; }

        public void UpdateActiveCommandPageCategories()
        {
            CategoryUpdates++;
        }
    }

    public partial class Sheet
    {
        public EditContext EditContext { get; } = new EditContext();
    }
}
