// Stands in for the platform's model objects (Autodesk.Catalyst.Components.Model.Objects): the document, its
// active sheet and camera, and the model window with its MDI child, as folder 003 reaches them. Properties
// hold what was set; the virtual calls let a caller see what the project hands over.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Display;

namespace Autodesk.Catalyst.Components.Model.Objects
{
    public partial class ModelDocument
    {
        public ModelSheet ActiveModelSheet { get; set; }
    }

    public partial class ModelSheet
    {
        public Camera ActiveCamera { get; set; }
        public Scene Scene { get; set; }
    }

    public partial class Camera
    {
        public Window Window { get; set; }
    }

    public partial class ModelWindow : Window
    {
        public ModelDocument ModelDocument { get; set; }
        public MDIChild MDIChild { get; set; }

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
    }

    public partial class ModelSheet3D : ModelSheet
    {
        public Model Model { get; set; }
    }

    public partial class Model
    {
        public ComponentDefinition ComponentDefinition { get; set; }
    }

    public partial class ComponentDefinition
    {
        public MaterialResolution MaterialResolution { get; set; }
        public List<ComponentInstance> ReferencedComponentInstances { get; } = new List<ComponentInstance>();
        public Bodies Bodies { get; set; }
    }

    public partial class ComponentInstance
    {
        public ComponentDefinition Child { get; set; }
        public MaterialResolution MaterialResolution { get; set; }
        public bool Visible { get; set; }
    }
}
