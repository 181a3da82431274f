// Stand-in for the platform's events, the part that part 019 adds: the mouse hovering begun and ended, and the
// permission query of a selection as a selection event; not the real API.
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Framework.Events
{
    public partial class MouseEvents
    {
        public event MouseEventContextHandler OnMouseEventHoverBegin;
        public event MouseEventContextHandler OnMouseEventHoverEnd;
    }

    public partial class SelectionEventContext
    {
        protected SelectionEventContext() { }
    }

    public partial class SelectionEventQueryContext : SelectionEventContext
    {
    }
}
