// Stand-in for the platform's selection events: the deselect of a picked object.
namespace Autodesk.Catalyst.Components.Framework.Events
{
    public partial class SelectionEvents
    {
        public void FireUnSelect(SelectionEventContext context) { OnSelectionEventUnSelect?.Invoke(context); }
    }
}
