// Stand-in for the platform's overlay menus (Autodesk.Catalyst.Components.OverlayControls.Menus): items of a
// graphical menu with an identifier, and the items of the marking (air) menu. Properties hold what was set;
// not the real API.
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.OverlayControls.Menus
{
    public partial class GraphicalMenuItem : HeadsUpDisplayItem
    {
        public GraphicalMenuItem(HeadsUpDisplay headsUpDisplay) : base(headsUpDisplay) { }
    }

    public partial class GraphicalMenuIdItem : GraphicalMenuItem
    {
        public GraphicalMenuIdItem(HeadsUpDisplay headsUpDisplay, string uniqueIdentifier) : base(headsUpDisplay)
        {
            UniqueIdentifier = uniqueIdentifier;
        }
    }

    public partial class AirMenuItem
    {
        public AirMenuItem(string id) { Id = id; }

        public string Id { get; private set; }
    }

    public partial class GraphicalMenuItems : List<GraphicalMenuItem>
    {
    }
}
