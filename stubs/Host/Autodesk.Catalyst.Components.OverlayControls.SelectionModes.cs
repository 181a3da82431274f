// Stand-in for the overlay selection modes (Autodesk.Catalyst.Components.OverlayControls.SelectionModes):
// the mode in which a gesture picks. Not the real API.
using Autodesk.Catalyst.Components.Framework.Selections;

namespace Autodesk.Catalyst.Components.OverlayControls.SelectionModes
{
    public partial class GestureSelectionMode : FilterSelectionMode
    {
    }
}
