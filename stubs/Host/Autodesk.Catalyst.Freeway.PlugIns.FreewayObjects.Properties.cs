// Stand-in for the Freeway objects' resources (Autodesk.Catalyst.Freeway.PlugIns.FreewayObjects.Properties):
// the group name option controls are listed under. Not the real API.
namespace Autodesk.Catalyst.Freeway.PlugIns.FreewayObjects.Properties
{
    public partial class Resources
    {
        public static string IDS_NAME_TEXT { get { return "Name"; } }
    }
}
