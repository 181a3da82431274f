// Stand-in for the platform's graphical menus, the part that part 019 reads: the items of a menu as a
// collection; not the real API.
using System.Collections.Generic;

namespace Autodesk.Catalyst.Components.OverlayControls.Menus
{
    public partial class GraphicalMenuItems : List<GraphicalMenuItem>
    {
    }
}
