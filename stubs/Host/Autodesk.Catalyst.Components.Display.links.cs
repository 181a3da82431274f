// Stands in for the platform's display window (Autodesk.Catalyst.Components.Display): the draws pended on it,
// as folder 003's redraw request reaches it.
namespace Autodesk.Catalyst.Components.Display
{
    public partial class Window
    {
        /// <summary>The draws requested of the window.</summary>
        public int DrawCount { get; private set; }
    }
}
