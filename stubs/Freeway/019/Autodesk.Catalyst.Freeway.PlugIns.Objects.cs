// Stand-in for the Freeway work planes as part 019 names them in its menus: their display name; not the real
// API.
namespace Autodesk.Catalyst.Freeway.PlugIns.Objects
{
    public partial class FreewayWorkPlane
    {
        public string FreewayDisplayName { get; set; }
    }
}
