// Stands in for the platform's mouse events (Autodesk.Catalyst.Components.Framework.Events): the cursor entering
// and leaving a window, as part 017's child frames fire them.
namespace Autodesk.Catalyst.Components.Framework.Events
{
    public partial class MouseEvents
    {
        public event MouseEventContextHandler OnMouseEventEnter;
        public event MouseEventContextHandler OnMouseEventLeave;
    }
}
