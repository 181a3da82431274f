// Stands in for the platform's display objects (Autodesk.Catalyst.Components.Display): a window with its
// renderer and the scene picked against, as folder 003 reaches them.
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Common;

namespace Autodesk.Catalyst.Components.Display
{
    public partial class Window : Autodesk.Catalyst.Components.Framework.Objects.Window
    {
        public Autodesk.Catalyst.Components.Display.Renderer.Renderer Renderer { get; set; }

        public virtual void DrawLater()
        {
        }
    }
}

namespace Autodesk.Catalyst.Components.Display.Scene
{
    public partial class Scene
    {
        public virtual PickList Pick(Ray3d ray)
        {
            return null;
        }
    }
}
