// Stand-in for the platform's marking menu (Autodesk.Catalyst.Components.OverlayControls.MarkingMenu): what an
// interactor that offers a marking menu tells it. Not the real API.
namespace Autodesk.Catalyst.Components.OverlayControls.MarkingMenu
{
    public partial interface ISupportMarkingMenu
    {
        int GetMarkingMenuType();
    }
}
