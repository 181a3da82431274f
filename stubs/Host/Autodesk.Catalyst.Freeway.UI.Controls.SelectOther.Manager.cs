// Stand-in for the select-other manager (Autodesk.Catalyst.Freeway.UI.Controls.SelectOther.Manager): ends
// an open cycling through overlapping objects. Not the real API.
namespace Autodesk.Catalyst.Freeway.UI.Controls.SelectOther.Manager
{
    public static partial class SelectOtherManager
    {
        public static void EndOperation() { }
    }
}
