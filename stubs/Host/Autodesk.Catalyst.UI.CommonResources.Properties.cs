// Stand-in for the common UI resources (Autodesk.Catalyst.UI.CommonResources.Properties): the unit
// label measurements are shown with. Not the real API.
namespace Autodesk.Catalyst.UI.CommonResources.Properties
{
    public partial class Resources
    {
        public static string IDS_COMMON_CM { get { return "cm"; } }
    }
}
