// Stand-in for the platform's display window (Autodesk.Catalyst.Components.Display): the renderer's window is
// a window of the application, so the model windows and camera windows are framework windows. Not the real
// API.
namespace Autodesk.Catalyst.Components.Display
{
    public partial class Window : Autodesk.Catalyst.Components.Framework.Objects.Window
    {
    }
}
