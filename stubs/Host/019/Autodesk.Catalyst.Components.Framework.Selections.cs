// Stand-in for the platform's filter selection mode, the part that part 019 asks: whether a pick in a window
// passes the mode's filters, that is whether the mode allows the picked object; not the real API.
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.Framework.Selections
{
    public partial class FilterSelectionMode
    {
        public bool IsSelectionAllowedByFilters(ModelWindow window, ModelSelection selection)
        {
            return selection != null && selection.PathedObject != null && IsAllowed(selection.PathedObject.Object);
        }
    }
}
